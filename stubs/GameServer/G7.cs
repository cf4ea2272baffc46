// Stand-in of the game's server: game 7's spin (10007). 6 reels of 4 rows, symbols 0-10 (0-3 two-row bars, 4-7
// single ones, 8 wild, 9 jackpot, 10 bonus), wins on the game's 50 lines. Three reels full of jackpot symbols win
// the jackpot; a bonus symbol on reels 1, 3 and 5 starts 3 free games, each a board of two-row bars 0-3 (named
// spins give a free board as 6 columns of 2 symbols) on which the reels stop after its three locked re-spins.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class G7 : SlotGame
    {
        const long Wild = 8, Jackpot = 9, Bonus = 10;
        const int FreeGames = 3;
        static readonly int[][] lines = new G7MainGameData().LineIndexList;

        public override long GameID { get { return 7; } }
        public override int SpinComm { get { return 10007; } }
        public override int LineCount { get { return 50; } }

        public override Dictionary<string, object> Spin(Spin spin)
        {
            List<List<long>> grid = spin.Grid(6, 4, 11);
            LineWins wins = spin.Lines(grid, lines, Wild, Jackpot, Bonus);
            var d = wins.AddTo(new Dictionary<string, object>
            {
                ["MainGameSymbolList"] = Lists(grid),
                ["MainGameTotalWin"] = wins.total,
            });
            spin.win = wins.total;
            if (grid.Count(c => c.All(x => x == Jackpot)) >= 3)
            {
                d["JPTotalWin"] = spin.Jackpot;
                d["JPFlag"] = 1L;
                spin.win += spin.Jackpot;
            }
            if (new[] { 1, 3, 5 }.All(c => grid[c].Contains(Bonus)))
            {
                var boards = new List<object>();
                var free = new List<LineWins>();
                for (int i = 0; i < FreeGames; i++)
                {
                    List<List<long>> board = spin.Grid(6, 2, 4).Select(c => c.SelectMany(x => new[] { x, x }).ToList()).ToList();
                    free.Add(spin.Lines(board, lines));
                    boards.Add(Lists(board));
                }
                d["FreeGameSymbolList"] = boards;
                d["FreeGameTotalWin"] = free.Sum(w => w.total);
                LineWins.AddTo(d, "FreeGame", free);
                spin.win += free.Sum(w => w.total);
            }
            return d;
        }

        static List<object> Lists(List<List<long>> grid) { return grid.Select(c => (object)c.Cast<object>().ToList()).ToList(); }
    }
}
