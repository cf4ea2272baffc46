// Stand-in of the game's server: the answers of game 3 (spin 10003), by game 1's rules (G1.cs) on G3's lines.
namespace GameServer
{
    public class G3 : G1
    {
        public override long GameID { get { return 3; } }
        public override int SpinComm { get { return 10003; } }
        protected override int[][] Lines { get { return new G3MainGameData().LineIndexList; } }
    }
}
