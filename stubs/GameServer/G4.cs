// Stand-in of the game's server: game 4's spin (10004). Five reels of three symbols, read on the game's own 25 lines.
// Drawn symbols are the fruits, sevens and bonus (0 to 5); the wild and the jackpot symbol come in named spins. A wild
// in columns 1 to 3 stands for all three, as the game draws one wild over them. A bonus symbol on each of columns 0,
// 2 and 4 starts the free spins; three or more jackpot symbols in the free spins win the jackpot.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class G4 : SlotGame
    {
        const long Bonus = 5, Wild = 6, JP = 7;
        const int FreeSpins = 5;
        static readonly int[][] lines = new G4MainGameData().LineIndexList;

        public override long GameID { get { return 4; } }
        public override int SpinComm { get { return 10004; } }
        public override int LineCount { get { return lines.Length; } }

        public override Dictionary<string, object> Spin(Spin spin)
        {
            List<List<long>> grid = Grid(spin);
            LineWins wins = Wins(spin, grid);
            var d = wins.AddTo(new Dictionary<string, object> { ["MainGameSymbolList"] = grid, ["MainGameTotalWin"] = wins.total });
            spin.win += wins.total;
            if (!new[] { 0, 2, 4 }.All(c => grid[c].Contains(Bonus))) return d;

            List<List<List<long>>> grids = Enumerable.Range(0, FreeSpins).Select(i => Grid(spin)).ToList();
            List<LineWins> free = grids.Select(g => Wins(spin, g)).ToList();
            d["FreeGameSymbolList"] = grids;
            LineWins.AddTo(d, "FreeGame", free);
            d["FreeGameTotalWin"] = free.Sum(w => w.total);
            spin.win += free.Sum(w => w.total);
            // The jackpot is counted into the free game's win and shown on its last panel (JPFlag 0).
            if (grids.Sum(g => GameServer.Spin.Count(g, JP)) >= 3)
            {
                d["JPTotalWin"] = spin.Jackpot;
                d["JPFlag"] = 0L;
                spin.win += spin.Jackpot;
            }
            return d;
        }

        static List<List<long>> Grid(Spin spin)
        {
            List<List<long>> grid = spin.Grid(5, 3, 6);
            if (grid.Skip(1).Take(3).Any(c => c.Contains(Wild))) for (int c = 1; c <= 3; c++) grid[c] = grid[c].Select(x => Wild).ToList();
            return grid;
        }

        static LineWins Wins(Spin spin, List<List<long>> grid) { return spin.Lines(grid, lines, Wild, Bonus, JP, -1); }
    }
}
