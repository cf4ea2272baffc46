// Stand-in of the game's server: the answers of game 2 (spin 10002), by game 1's rules (G1.cs) on G2's lines.
namespace GameServer
{
    public class G2 : G1
    {
        public override long GameID { get { return 2; } }
        public override int SpinComm { get { return 10002; } }
        protected override int[][] Lines { get { return new G2MainGameData().LineIndexList; } }
    }
}
