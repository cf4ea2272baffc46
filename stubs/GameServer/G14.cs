// Stand-in of the game's server: game 14's spin (10014). Five reels of three symbols, read on the game's own 40 lines.
// Each reel draws the symbols that the game's own reels show while they turn: reel 1 no wild or jackpot, reel 2 the
// eight plain symbols only, reel 3 all, reel 4 no wild or bonus, reel 5 no wild. A reel holding a wild counts whole on
// the lines. A grid that brings a new wild reel is followed by a respin (the extra wilds): the wild reels are kept, whole,
// and the others drawn again, reels 2 and 4 drawing the wild too. A bonus on reels 1, 3 and 5 opens the feature pick
// instead, which the row of the bonus on reel 1 decides: the top row a plain win, the middle one the free game, the
// bottom one the box pick. A jackpot symbol on reels 3, 4 and 5 wins the jackpot.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class G14 : SlotGame
    {
        const long Wild = 8, JP = 9, Bonus = 10;
        const int Rows = 3, FreeSpins = 5, PlainWin = 10;
        static readonly int[][] lines = new G14MainGameData().LineIndexList;
        static readonly long[] plain = { 0, 1, 2, 3, 4, 5, 6, 7 };
        static readonly long[][] reels =
        {
            plain.Append(Bonus).ToArray(), plain, plain.Append(Wild).Append(JP).Append(Bonus).ToArray(), plain.Append(JP).ToArray(),
            plain.Append(JP).Append(Bonus).ToArray(),
        };
        static readonly long[][] respinReels = { reels[0], plain.Append(Wild).ToArray(), reels[2], reels[3].Append(Wild).ToArray(), reels[4] };
        // The box pick's values by reward id (the game's CHOOSE_TABLE): ids 1 to 4 add to the base, 5 to 7 to the
        // multiplier, 0 ends the pick.
        static readonly long[] boxValues = { 0, 2, 3, 5, 10, 1, 2, 3 };

        public override long GameID { get { return 14; } }
        public override int SpinComm { get { return 10014; } }
        public override int LineCount { get { return lines.Length; } }

        public override Dictionary<string, object> Spin(Spin spin)
        {
            var kept = new HashSet<int>();
            var grids = new List<List<List<long>>>();
            var wins = new List<LineWins>();
            bool respin = Play(spin, kept, spin.Grid(Rows, reels), grids, wins);
            List<List<long>> first = grids[0];
            bool bonus = new[] { 0, 2, 4 }.All(c => first[c].Contains(Bonus));
            while (respin && !bonus) respin = Play(spin, kept, spin.Grid(Rows, respinReels), grids, wins);
            var d = new Dictionary<string, object> { ["MainGameSymbolList"] = grids, ["MainGameTotalWin"] = wins.Sum(w => w.total) };
            LineWins.AddTo(d, "", wins);
            spin.win += wins.Sum(w => w.total);
            if (bonus) Feature(spin, d, first[0].IndexOf(Bonus));
            if (new[] { 2, 3, 4 }.All(c => first[c].Contains(JP)))
            {
                d["JPTotalWin"] = spin.Jackpot;
                d["JPFlag"] = 1L;
                spin.win += spin.Jackpot;
            }
            d["TotalWin"] = spin.win;
            return d;
        }

        // The feature picked: FreeGameType 0 the plain win, 1 the free game, 2 the box pick.
        static void Feature(Spin spin, Dictionary<string, object> d, long type)
        {
            long won = spin.totalBet * PlainWin;
            if (type == 1) won = FreeGame(spin, d);
            if (type == 2)
            {
                // The reward ids in a random order, up to the end box.
                List<long> order = Enumerable.Range(0, boxValues.Length).Select(i => (long)i).OrderBy(i => spin.Next(1000)).ToList();
                List<long> boxes = order.Take(order.IndexOf(0) + 1).ToList();
                won = spin.totalBet * (1 + boxes.Where(i => i < 5).Sum(i => boxValues[i])) * (1 + boxes.Where(i => i >= 5).Sum(i => boxValues[i]));
                d["PunchResultList"] = boxes;
            }
            d["FreeGameType"] = type;
            d["FreeGameTotalWin"] = won;
            spin.win += won;
        }

        // The free spins, each a grid and its respins. Reel 3's wild is kept to the end; reels 2 and 4 are let go before
        // a grid that follows one that won nothing or had three wild reels, as the game's free game lets them go.
        static long FreeGame(Spin spin, Dictionary<string, object> d)
        {
            var kept = new HashSet<int>();
            var rounds = new List<List<List<List<long>>>>();
            var roundWins = new List<List<LineWins>>();
            LineWins last = null;
            for (int round = 0; round < FreeSpins; round++)
            {
                var grids = new List<List<List<long>>>();
                var wins = new List<LineWins>();
                bool respin = false;
                do
                {
                    if (last != null && (last.total == 0 || kept.Count > 2)) kept.ExceptWith(new[] { 1, 3 });
                    respin = Play(spin, kept, spin.Grid(Rows, respin ? respinReels : reels), grids, wins);
                    last = wins.Last();
                } while (respin);
                rounds.Add(grids);
                roundWins.Add(wins);
            }
            d["FreeGameSymbolList"] = rounds;
            // Each round's lists under the game's keys, gathered: a list of one a round, each of one a grid.
            List<Dictionary<string, object>> lists = roundWins.Select(r => LineWins.AddTo(new Dictionary<string, object>(), "FreeGame", r)).ToList();
            foreach (string key in lists[0].Keys) d[key] = lists.Select(l => l[key]).ToList();
            return roundWins.Sum(r => r.Sum(w => w.total));
        }

        // One grid played: the kept wild reels whole, the wins with each wild reel whole; whether it brought a new wild reel.
        static bool Play(Spin spin, HashSet<int> kept, List<List<long>> grid, List<List<List<long>>> grids, List<LineWins> wins)
        {
            foreach (int c in kept) grid[c] = grid[c].Select(x => Wild).ToList();
            int count = kept.Count;
            kept.UnionWith(Enumerable.Range(1, 3).Where(c => grid[c].Contains(Wild)));
            List<List<long>> whole = grid.Select((column, c) => kept.Contains(c) ? column.Select(x => Wild).ToList() : column).ToList();
            grids.Add(grid);
            wins.Add(spin.Lines(whole, lines, Wild, Bonus, JP));
            return kept.Count > count;
        }
    }
}
