// Stand-in of the game's server: game 10's spin (10010, the next of the games' numbering: G10's is not in the tree). Five
// reels of three symbols, read on G1's 25 lines (the stand-in's own table: the tree has none for G10). Drawn symbols are
// 0 to 10: the plain ones, the wild (8), the jackpot (9) and the bonus (10); the wild stands for the plain ones, the
// jackpot and bonus pay no line. The bonus on reels 1, 3 and 5 starts the five free spins (IsFreeGame), whose grids (the
// next named spins, else drawn from the plain symbols and the wild) the answer holds; the jackpot symbol on reels 1, 3
// and 5 wins the jackpot. The hold and the big symbols are the game's own show of the same result.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class G10 : SlotGame
    {
        const long Wild = 8, JP = 9, Bonus = 10;
        const int FreeSpins = 5;
        static readonly int[][] lines = new G10MainGameData().LineIndexList;

        public override long GameID { get { return 10; } }
        public override int SpinComm { get { return 10010; } }
        public override int LineCount { get { return lines.Length; } }

        public override Dictionary<string, object> Spin(Spin spin)
        {
            List<List<long>> grid = spin.Grid(5, 3, 11);
            LineWins wins = spin.Lines(grid, lines, Wild, JP, Bonus);
            var d = wins.AddTo(new Dictionary<string, object> { ["MainGameSymbolList"] = grid, ["MainGameTotalWin"] = wins.total });
            spin.win += wins.total;
            if (new[] { 0, 2, 4 }.All(c => grid[c].Contains(JP)))
            {
                d["JPTotalWin"] = spin.Jackpot;
                spin.win += spin.Jackpot;
            }
            if (!new[] { 0, 2, 4 }.All(c => grid[c].Contains(Bonus))) return d;

            List<List<List<long>>> grids = Enumerable.Range(0, FreeSpins).Select(i => spin.Grid(5, 3, 9)).ToList();
            List<LineWins> free = grids.Select(g => spin.Lines(g, lines, Wild, JP, Bonus)).ToList();
            d["IsFreeGame"] = 1L;
            d["FreeGameSymbolList"] = grids;
            LineWins.AddTo(d, "FreeGame", free);
            d["FreeGameTotalWin"] = free.Sum(w => w.total);
            spin.win += free.Sum(w => w.total);
            return d;
        }
    }
}
