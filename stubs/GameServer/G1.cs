// Stand-in of the game's server: the answers of game 1 (spin 10001), a grid of 5 reels of 3 symbols on G1's 25 lines.
// A wild (8) stands for the other symbols; the jackpot (9) and bonus (10) symbols pay no line. The bonus symbol stands on
// reels 2 to 4 alone (the game's reel code has no reel after the fifth to play its suspense on). Bonus symbols on reels
// 2, 3 and 4 start 6, 9 or 12 free games, whose grids (the next named spins, else random ones) the answer holds; the
// jackpot symbol on every reel wins the jackpot. Games 2 and 3 answer by the same rules (G2.cs, G3.cs).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class G1 : SlotGame
    {
        public override long GameID { get { return 1; } }
        public override int SpinComm { get { return 10001; } }
        public override int LineCount { get { return 25; } }
        protected virtual int[][] Lines { get { return new G1MainGameData().LineIndexList; } }

        const long Wild = 8, Jackpot = 9, Bonus = 10;
        static readonly int[] freeGames = { 6, 9, 12 };
        // Each reel's symbols: all but the bonus on the first and the last.
        static readonly long[][] symbols = GameServer.Spin.Reels(10, 11, 11, 11, 10);

        public override Dictionary<string, object> Spin(Spin spin)
        {
            List<List<long>> grid = spin.Grid(3, symbols);
            LineWins main = spin.Lines(grid, Lines, Wild, Jackpot, Bonus);
            var d = main.AddTo(new Dictionary<string, object> { ["MainGameSymbolList"] = grid, ["MainGameTotalWin"] = main.total });
            spin.win += main.total;
            if (grid.Skip(1).Take(3).All(column => column.Contains(Bonus)))
            {
                List<List<List<long>>> free = Enumerable.Range(0, freeGames[spin.Next(freeGames.Length)]).Select(i => spin.Grid(3, symbols)).ToList();
                List<LineWins> wins = free.Select(g => spin.Lines(g, Lines, Wild, Jackpot, Bonus)).ToList();
                d["FreeGameSymbolList"] = free;
                LineWins.AddTo(d, "FreeGame", wins);
                d["FreeGameTotalWin"] = wins.Sum(w => w.total);
                spin.win += wins.Sum(w => w.total);
            }
            if (grid.All(column => column.Contains(Jackpot)))
            {
                d["JPTotalWin"] = spin.Jackpot;
                d["JPFlag"] = 1L;
                spin.win += spin.Jackpot;
            }
            return d;
        }
    }
}
