// Stand-in of the game's server: G8's spin (10008: the tree names no spin id for it), a 4×4 board that cascades.
// A spin is rounds of 16 symbols (cell = column + 4 × row, row 0 on top; 0 the wild, 5 the jackpot symbol). A line
// wins when its four cells are alike; the cells of the won lines clear, the symbols above fall and new ones fill the
// column from the top, until a round wins nothing, a line of four jackpot symbols wins (the jackpot), or the spin has
// won 10 lines (the free game: free spins whose four corners are locked wilds). A named spin's column may go on past
// its four symbols: those fall into it in turn as its cells clear.
using System.Collections.Generic;
using System.Linq;
using Const = G8.G8MonsterConst;

namespace GameServer
{
    public class G8Game : SlotGame
    {
        public override long GameID { get { return 8; } }
        public override int SpinComm { get { return 10008; } }
        public override int LineCount { get { return Const.SLOT_MAX_LINE; } }

        const int Symbols = 6, FreeGameLines = 10, FreeSpins = 3;

        public override Dictionary<string, object> Spin(Spin spin)
        {
            spin.fewest = 4;
            int lines = 0;
            bool jackpot = false;
            Dictionary<string, object> d = Rounds(spin, new int[0], ref lines, ref jackpot);
            long total = (long)d["MainGameTotalWin"];
            if (jackpot)
            {
                d["JPTotalWin"] = spin.Jackpot;
                d["JPFlag"] = 1L;
                total += spin.Jackpot;
            }
            else if (lines >= FreeGameLines)
            {
                var free = Enumerable.Range(0, FreeSpins).Select(i => Rounds(spin, Const.BONUS_LOCK_INDEX_LIST, ref lines, ref jackpot)).ToList();
                long freeWin = free.Sum(f => (long)f["MainGameTotalWin"]);
                d["FreeGameSymbolList"] = free.Select(f => f["MainGameSymbolList"]).ToList();
                d["FreeGameLineWinList"] = free.Select(f => f["LineWinList"]).ToList();
                d["FreeGameLineWinSymbolList"] = free.Select(f => f["LineWinSymbolList"]).ToList();
                d["FreeGameTotalWin"] = freeWin;
                total += freeWin;
                spin.player.G8LastBonus.RemoveAt(0);
                spin.player.G8LastBonus.Add(freeWin);
            }
            d["TotalWin"] = total;
            d["LastBonusList"] = spin.player.G8LastBonus.ToList();
            spin.win += total;
            return d;
        }

        // The rounds of one spin of the board, from the next grid (its locked cells hold wilds and never clear): their
        // boards, their line wins and their total; lines counts the lines won, and a line of four jackpot symbols sets
        // jackpot. The main game stops at the round that gives the jackpot or the free game.
        static Dictionary<string, object> Rounds(Spin spin, int[] locked, ref int lines, ref bool jackpot)
        {
            List<List<long>> columns = spin.Grid(4, 4, Symbols);
            List<long> board = Enumerable.Range(0, 16)
                .Select(cell => locked.Contains(cell) ? Const.SLOT_BAR_SYMBOL_WILD : columns[cell % 4][cell / 4]).ToList();
            // What falls into each column: a named column's symbols past its four, then random ones.
            var next = columns.Select(c => new Queue<long>(c.Skip(4))).ToList();
            var boards = new List<object>();
            var wins = new List<LineWins>();
            bool free = locked.Length > 0;
            while (true)
            {
                boards.Add(board.ToList());
                // Lines reads a line's k-th place in the grid's k-th column; G8's lines name cells of the board, so each
                // column is the whole board.
                LineWins won = spin.Lines(Enumerable.Repeat(board, 4).ToList(), Const.LINE_SYMBOL_LIST, Const.SLOT_BAR_SYMBOL_WILD);
                var wonLines = Enumerable.Range(0, Const.SLOT_MAX_LINE).Where(i => (long)won.symbol[i] != -1).ToList();
                if (wonLines.Count == 0) break;
                wins.Add(won);
                lines += wonLines.Count;
                if (!free && wonLines.Any(i => Const.LINE_SYMBOL_LIST[i].All(cell => board[cell] == Const.SLOT_BAR_SYMBOL_JP))) jackpot = true;
                if (!free && (jackpot || lines >= FreeGameLines)) break;
                var cleared = wonLines.SelectMany(i => Const.LINE_SYMBOL_LIST[i]).Where(cell => !locked.Contains(cell)).ToList();
                for (int c = 0; c < 4; c++)
                {
                    // The column's open cells, top first: those left fall to the bottom, new ones fill the top.
                    var open = Enumerable.Range(0, 4).Select(r => c + 4 * r).Where(cell => !locked.Contains(cell)).ToList();
                    var left = open.Where(cell => !cleared.Contains(cell)).Select(cell => board[cell]).ToList();
                    var fallen = Enumerable.Range(0, open.Count - left.Count)
                        .Select(i => next[c].Count > 0 ? next[c].Dequeue() : spin.Next(Symbols)).Reverse().ToList();
                    var column = fallen.Concat(left).ToList();
                    for (int i = 0; i < open.Count; i++) board[open[i]] = column[i];
                }
            }
            return new Dictionary<string, object>
            {
                ["MainGameSymbolList"] = boards, ["MainGameTotalWin"] = wins.Sum(w => w.total),
                ["LineWinList"] = wins.Select(w => w.win).ToList(), ["LineWinSymbolList"] = wins.Select(w => w.symbol).ToList(),
            };
        }
    }
}
