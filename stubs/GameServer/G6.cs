// Stand-in of the game's server: G6's spin (10006), on five reels of three and the game's own 25 lines. A wild (8)
// stands for the other symbols; the jackpot (9) and bonus (10) pay no line, and the bonus stands on reels 2 to 4 alone.
// The jackpot symbol on three reels or more wins the stand-in's jackpot. The bonus on reels 2, 3 and 4 opens the flower
// pick: its 12 results (the game's 0-11: 2, 2, 2, 3, 3, 3, 5, 5, 10 and three "Mcl") in the order the flowers open; the
// first five are picked, and pay their sum, doubled for each Mcl, times the total bet. A named spin may give the
// results' order as a sixth column.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class G6 : SlotGame
    {
        public override long GameID { get { return 6; } }
        public override int SpinComm { get { return 10006; } }
        public override int LineCount { get { return 25; } }

        const long Wild = 8, Jackpot = 9, Bonus = 10;
        static readonly int[][] lines = new G6MainGameData().LineIndexList;
        static readonly long[][] symbols = GameServer.Spin.Reels(10, 11, 11, 11, 10);
        // The score of each result; -1 doubles the others (G6BonusGame's map).
        static readonly long[] scores = { 2, 2, 2, 3, 3, 3, 5, 5, 10, -1, -1, -1 };

        public override Dictionary<string, object> Spin(Spin spin)
        {
            List<List<long>> grid = spin.Grid(3, symbols);
            List<long> flowers = grid.Count > 5 ? grid[5] : Enumerable.Range(0, 12).Select(i => (long)i).OrderBy(i => spin.Next(1000)).ToList();
            grid = grid.Take(5).ToList();
            LineWins wins = spin.Lines(grid, lines, Wild, Jackpot, Bonus);
            spin.win += wins.total;
            var d = wins.AddTo(new Dictionary<string, object> { ["MainGameSymbolList"] = grid, ["MainGameTotalWin"] = wins.total });
            if (grid.Count(c => c.Contains(Jackpot)) >= 3)
            {
                d["JPTotalWin"] = spin.Jackpot;
                d["JPFlag"] = 1L;
                spin.win += spin.Jackpot;
            }
            if (grid.Skip(1).Take(3).All(c => c.Contains(Bonus)))
            {
                long[] picked = flowers.Take(5).Select(f => scores[f]).ToArray();
                long bonusWin = (spin.totalBet * picked.Where(s => s > 0).Sum()) << picked.Count(s => s < 0);
                d["FreeGameSymbolList"] = flowers;
                d["FreeGameTotalWin"] = bonusWin;
                spin.win += bonusWin;
            }
            return d;
        }
    }
}
