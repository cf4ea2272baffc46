// Stand-in of the game's server: game 5's spin (10005). A flat grid of 9 symbols (0-9; a named spin is one column
// of 9, cells numbered left to right and top to bottom), wins on its 8 lines of three; a line of jackpot symbols (8)
// wins the jackpot, a line of bonus symbols (9) the box bonus: the reward ids of the boxes picked in order (0-3 add
// 2, 3, 5, 10 to the multiplier, 4 multiplies it by 8), paying the multiplier times the bet.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class G5 : SlotGame
    {
        const long Jackpot = 8, Bonus = 9;
        static readonly int[] rewards = { 2, 3, 5, 10, 8 };
        // The lines as G5MainGame.Awake sets them: three rows, three columns, two diagonals.
        static readonly int[][] lines =
        {
            new[] { 0, 1, 2 }, new[] { 3, 4, 5 }, new[] { 6, 7, 8 }, new[] { 0, 3, 6 },
            new[] { 1, 4, 7 }, new[] { 2, 5, 8 }, new[] { 0, 4, 8 }, new[] { 2, 4, 6 },
        };

        public override long GameID { get { return 5; } }
        public override int SpinComm { get { return 10005; } }
        public override int LineCount { get { return 8; } }

        public override Dictionary<string, object> Spin(Spin spin)
        {
            List<long> cells = spin.Grid(1, 9, 10)[0];
            // Each line reads its three cells as the columns of the shared line rule.
            LineWins wins = spin.Lines(new List<List<long>> { cells, cells, cells }, lines, -1, Jackpot, Bonus);
            var d = new Dictionary<string, object>
            {
                ["MainGameSymbolList"] = cells.Cast<object>().ToList(),
                ["LineWinList"] = wins.win,
                ["LineWinSymbolList"] = wins.symbol,
                ["MainGameTotalWin"] = wins.total,
            };
            spin.win = wins.total;
            if (lines.Any(l => l.All(c => cells[c] == Jackpot)))
            {
                d["JPTotalWin"] = spin.Jackpot;
                d["JPFlag"] = 1L;
                spin.win += spin.Jackpot;
            }
            if (lines.Any(l => l.All(c => cells[c] == Bonus)))
            {
                List<long> boxes = Enumerable.Range(0, 3).Select(i => (long)spin.Next(rewards.Length)).ToList();
                long multiplier = boxes.Where(b => b != 4).Sum(b => rewards[b]) * (long)System.Math.Pow(rewards[4], boxes.Count(b => b == 4));
                d["FreeGameSymbolList"] = boxes.Cast<object>().ToList();
                d["FreeGameTotalWin"] = multiplier * spin.totalBet;
                spin.win += multiplier * spin.totalBet;
            }
            d["TotalWin"] = spin.win;
            return d;
        }
    }
}
