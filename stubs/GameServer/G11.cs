// Stand-in of the game's server: game 11's spin (10011, the id G15WebService holds by default, as G11's is not in the
// tree). Five reels of three symbols, read on the game's own 25 lines. Drawn symbols are the plain ones and the wild (0
// to 8); the jackpot and bonus symbols come in named spins, whose columns past the fifth, if any, are the lucky wheel's
// stops ("outer,inner") in place of drawn ones. Three or more jackpot symbols win the jackpot. The bonus symbol on three
// or more reels starts the lucky wheel: its outer ring's multipliers and inner ring's counts are those G11Luckywheel
// shows; an inner stop that counts 0 (0 or 4) spins both rings again, whose multipliers add up and whose second inner
// ring gives the count. The wheel wins the multiplier times the count times the total bet.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class G11 : SlotGame
    {
        const long Wild = 8, JP = 9, Bonus = 10;
        static readonly int[][] lines = new G11MainGameData().LineIndexList;
        static readonly long[] outSide = { 8, 3, 4, 5, 4, 3, 6, 3, 4, 5, 4, 3 }, inSide = { 0, 3, 5, 4, 0, 3, 5, 4 }, secondInSide = { 8, 3, 4, 3, 6, 3, 4, 3 };

        public override long GameID { get { return 11; } }
        public override int SpinComm { get { return 10011; } }
        public override int LineCount { get { return lines.Length; } }

        public override Dictionary<string, object> Spin(Spin spin)
        {
            List<List<long>> columns = spin.Grid(5, 3, 9);
            List<List<long>> grid = columns.Take(5).ToList(), stops = columns.Skip(5).ToList();
            LineWins wins = spin.Lines(grid, lines, Wild, JP, Bonus);
            var d = wins.AddTo(new Dictionary<string, object> { ["MainGameSymbolList"] = grid, ["MainGameTotalWin"] = wins.total });
            spin.win += wins.total;
            if (GameServer.Spin.Count(grid, JP) >= 3)
            {
                d["JPTotalWin"] = spin.Jackpot;
                spin.win += spin.Jackpot;
            }
            if (grid.Count(c => c.Contains(Bonus)) < 3) return d;

            var outer = new List<long>();
            var inner = new List<long>();
            do
            {
                List<long> stop = outer.Count < stops.Count ? stops[outer.Count] : new List<long> { spin.Next(12), spin.Next(8) };
                outer.Add(stop[0]);
                inner.Add(stop[1]);
            } while (outer.Count == 1 && inSide[inner[0]] == 0);
            long win = spin.totalBet * (outer.Count == 1 ? outSide[outer[0]] * inSide[inner[0]] : (outSide[outer[0]] + outSide[outer[1]]) * secondInSide[inner[1]]);
            d["LuckyOutList"] = outer;
            d["LuckyInList"] = inner;
            d["FreeGameTotalWin"] = win;
            spin.win += win;
            return d;
        }
    }
}
