// Stand-in of the game's server: G9's answers (spin 10009: the tree names no id for it). The board is 6×6 bears,
// position row * 6 + column, of colours 0 to 4 (G9MainGame.BearType; 6 is the bonus bear). A named spin's first six
// columns are the board's columns, and any further ones are the bears that come in next, in order (then random
// colours). A line is three or more of a colour in a row, a column or a diagonal. A round's lines clear and new bears
// take their places; the bears left grow a level, and at level 4 they pop and are replaced at the start of the next
// round, where a popped bonus bear starts the bonus game. The rounds go on while the board holds a line.
// The bonus plays fresh boards (the next named spins, else random ones) until one holds no line or five have won;
// the colour of the last bear of each winning board's last line is collected, and five colours win the jackpot.
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

namespace GameServer
{
    public class G9 : SlotGame
    {
        const int Size = 6, Colours = 5, BonusBear = 6, PopLevel = 4, BonusBoards = 5, History = 5;
        // The steps of a line (rows, columns): along a row, down a column, and down either diagonal.
        static readonly int[][] directions = { new[] { 0, 1 }, new[] { 1, 0 }, new[] { 1, 1 }, new[] { 1, -1 } };

        public override long GameID { get { return 9; } }
        public override int SpinComm { get { return 10009; } }
        // G9 sends its whole bet as LineBet.
        public override int LineCount { get { return 1; } }

        // The launch answer holds the player's last bonus wins as JSON text, which G9MainGame parses.
        public override object OtherGameInfo(Account a)
        {
            return Json.Serialize(new Dictionary<string, object> { ["LastBonusList"] = a.G9LastBonus });
        }

        public override Dictionary<string, object> Spin(Spin spin)
        {
            List<List<long>> grid = spin.Grid(Size, Size, Colours);
            var comingIn = new Queue<long>(grid.Skip(Size).SelectMany(c => c));
            long[] board = Board(grid);
            int[] level = new int[board.Length];
            var newSymbol = new Dictionary<string, object> { ["0"] = Positions(board, Enumerable.Range(0, board.Length)) };
            var winSymbol = new Dictionary<string, object>();
            var d = new Dictionary<string, object> { ["NewSymbol"] = newSymbol, ["WinSymbol"] = winSymbol };
            for (int round = 0; ; round++)
            {
                List<List<int>> lines = Lines(board);
                if (lines.Count == 0) break;
                List<int> cleared = lines.SelectMany(l => l).Distinct().ToList(), popped = new List<int>();
                for (int p = 0; p < board.Length; p++)
                    if (!cleared.Contains(p) && ++level[p] == PopLevel) popped.Add(p);
                if (popped.Any(p => board[p] == BonusBear) && !d.ContainsKey("IntoSubGame"))
                {
                    d["IntoSubGame"] = (long)round + 1;
                    Bonus(spin, d);
                }
                foreach (int p in cleared.Concat(popped))
                {
                    board[p] = comingIn.Count > 0 ? comingIn.Dequeue() : spin.Next(Colours);
                    level[p] = 0;
                }
                long pay = lines.Sum(l => spin.Pay(l.Count));
                spin.win += pay;
                winSymbol[round.ToString()] = new Dictionary<string, object>
                {
                    ["SymbolPos"] = PerLine(lines, p => p), ["NewSymbol"] = PerLine(lines, p => board[p]), ["LineWinPoint"] = pay,
                };
                if (popped.Count > 0) newSymbol[(round + 1).ToString()] = Positions(board, popped);
            }
            d["LastBonusList"] = spin.player.G9LastBonus.Cast<object>().ToList();
            return d;
        }

        // The bonus boards and their wins, the jackpot if five colours were collected, and the bonus's win kept in
        // the player's history.
        static void Bonus(Spin spin, Dictionary<string, object> d)
        {
            var boards = new Dictionary<string, object>();
            var wins = new Dictionary<string, object>();
            var bears = new HashSet<long>();
            long won = 0;
            for (int round = 0; ; round++)
            {
                long[] board = Board(spin.Grid(Size, Size, Colours));
                boards[round.ToString()] = Positions(board, Enumerable.Range(0, board.Length));
                List<List<int>> lines = Lines(board);
                if (lines.Count == 0 || round == BonusBoards) break;
                long pay = lines.Sum(l => spin.Pay(l.Count));
                won += pay;
                wins[round.ToString()] = new Dictionary<string, object> { ["SymbolPos"] = PerLine(lines, p => p), ["LineWinPoint"] = pay };
                bears.Add(board[lines.Last().Last()]);
            }
            d["BonusNewSymbol"] = boards;
            d["BonusWinSymbol"] = wins;
            if (bears.Count == Colours)
            {
                d["JPTotalWin"] = spin.Jackpot;
                won += spin.Jackpot;
            }
            spin.win += won;
            List<long> history = spin.player.G9LastBonus;
            history.Add(won);
            if (history.Count > History) history.RemoveAt(0);
        }

        static long[] Board(List<List<long>> grid)
        {
            var board = new long[Size * Size];
            for (int p = 0; p < board.Length; p++) board[p] = grid[p % Size][p / Size];
            return board;
        }

        // The lines of the board: each longest run of three or more of a colour, position by position.
        static List<List<int>> Lines(long[] board)
        {
            var lines = new List<List<int>>();
            foreach (int[] step in directions)
                for (int p = 0; p < board.Length; p++)
                {
                    int row = p / Size, column = p % Size;
                    if (board[p] >= Colours || (On(row - step[0], column - step[1]) && board[p - step[0] * Size - step[1]] == board[p])) continue;
                    var run = new List<int>();
                    for (int r = row, c = column; On(r, c) && board[r * Size + c] == board[p]; r += step[0], c += step[1]) run.Add(r * Size + c);
                    if (run.Count >= 3) lines.Add(run);
                }
            return lines;
        }

        static bool On(int row, int column) { return row >= 0 && row < Size && column >= 0 && column < Size; }

        static Dictionary<string, object> Positions(long[] board, IEnumerable<int> positions)
        {
            return positions.ToDictionary(p => p.ToString(), p => (object)board[p]);
        }

        static List<object> PerLine(List<List<int>> lines, System.Func<int, long> value)
        {
            return lines.Select(l => (object)l.Select(p => (object)value(p)).ToList()).ToList();
        }
    }
}
