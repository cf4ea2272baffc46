// Stand-in of the game's server: G13's spin (10013), on six reels of four and the game's own 50 lines. A wild (8)
// stands on reels 2 and 3 only, where the game expands it (drawn elsewhere, it is drawn again among 0-7): its
// reel turns all wild, with a multiplier of 2 on reel 2 and 3 on reel 3 (WildBaseList, one a wild reel), and
// the line wins are paid times their product (WildBase). Jackpot (9) and bonus (10) pay no line: on three reels or more, the jackpot
// pays the stand-in's jackpot, and the bonus opens the card pick. Its cards (four each of 0-3) are opened until
// four alike: those four pay their multiplier (50, 30, 20, 10), each three alike doubles it, times the total
// bet. A named spin may give the cards' order as a seventh column.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class G13 : SlotGame
    {
        public override long GameID { get { return 13; } }
        public override int SpinComm { get { return 10013; } }
        public override int LineCount { get { return 50; } }

        const long Wild = 8, Jackpot = 9, Bonus = 10;
        static readonly int[][] lines = new G13MainGameData().LineIndexList;
        static readonly long[] cardMultipliers = { 50, 30, 20, 10 };

        public override Dictionary<string, object> Spin(Spin spin)
        {
            List<List<long>> grid = spin.Grid(6, 4, 11);
            List<long> deck = grid.Count > 6 ? grid[6] : Enumerable.Range(0, 16).Select(i => (long)(i / 4)).OrderBy(i => spin.Next(1000)).ToList();
            grid = grid.Take(6).ToList();
            var wildBaseList = new List<object>();
            long wildBase = 1;
            for (int c = 0; c < 6; c++)
            {
                bool expands = c == 2 || c == 3;
                if (!expands) grid[c] = grid[c].Select(x => x == Wild ? spin.Next(8) : x).ToList();
                else if (grid[c].Contains(Wild))
                {
                    wildBaseList.Add((long)c);
                    wildBase *= c;
                    grid[c] = Enumerable.Repeat(Wild, 4).ToList();
                }
            }
            LineWins wins = spin.Lines(grid, lines, Wild, Jackpot, Bonus);
            for (int i = 0; i < wins.win.Count; i++) wins.win[i] = (long)wins.win[i] * wildBase;
            wins.total *= wildBase;
            spin.win += wins.total;
            var d = wins.AddTo(new Dictionary<string, object>
            {
                ["MainGameSymbolList"] = grid,
                ["MainGameTotalWin"] = wins.total,
                ["WildBase"] = wildBase,
                ["WildBaseList"] = wildBaseList,
            });
            if (grid.Count(c => c.Contains(Jackpot)) >= 3)
            {
                d["JPTotalWin"] = spin.Jackpot;
                d["JPFlag"] = 1L;
                spin.win += spin.Jackpot;
            }
            if (grid.Count(c => c.Contains(Bonus)) >= 3)
            {
                var picks = new List<object>();
                var alike = new long[4];
                foreach (long card in deck)
                {
                    picks.Add(card);
                    if (++alike[card] == 4) break;
                }
                long bonusWin = spin.totalBet * alike.Select((n, i) => n == 4 ? cardMultipliers[i] : n == 3 ? 2 : 1).Aggregate(1L, (a, b) => a * b);
                d["FreeGameSymbolList"] = picks;
                // The game reads this one as a decimal number, (long)(double): it is written with a decimal point.
                d["FreeGameTotalWin"] = bonusWin * 1.0m;
                spin.win += bonusWin;
            }
            return d;
        }
    }
}
