// Stand-in of the game's server: G15's baccarat tables (commands 12000 enter, 12001 poll, 12002 bet or its reset,
// 12003 raise, 12004 follow a player, 12007 change table, 12010 leave). A table has seven seats and plays rounds in
// steps: bets (schedule), the first card of each side and the raise window (deal1), the other cards and the payout
// (deal2). Its clock runs on the requests, not on the machine's time: each poll of a seated player moves it 0.8 s (the
// client polls 0.7 s of game time after each answer, which comes a network's round trip, 0.1 s, after the poll), so the player's `wait` drives the rounds, and a table stands still while its
// players are dealing the cards on their screens. Cards are card ids 0-51 (suit * 13 + rank - 1) drawn at random, or
// a round's cards in the order dealt (player, banker, player, banker, then the third cards) named by
// GAME_SERVER_SPINS. The setting GAME_SERVER_TABLE_PLAYERS seats other players at each table ("name:area:bet,...":
// each bets that many coins on that area every round). Coins move at the payout only: until then a seat's coins
// still hold its bets, which the client takes off as TotalBet.
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

namespace GameServer
{
    public class BaccaratTable
    {
        public const int Seats = 7, Areas = 5, Decks = 8;
        // The steps' lengths in seconds of the table's clock: the bets (the client shows 3 s less), the raise window
        // (it shows 1 s less, at most 10) and the payout.
        public const double BetTime = 18, RaiseTime = 11, PayTime = 3, Poll = 0.8;
        // The chips of each table level (lower, mid, high); a bet on an area is at most the largest one.
        public static readonly long[][] chips = { new long[] { 100, 1000, 5000, 10000 }, new long[] { 1000, 5000, 10000, 50000 }, new long[] { 10000, 50000, 100000, 500000 } };

        public class Seat
        {
            public Account a;
            public long[] bet = new long[Areas], raise = new long[Areas], win;
            public long totalRound, winRound, profit;
            public long mirrorGID, mirrorRound;   // the player followed (0: none) and the rounds left (-1: no end)
            public int houseArea = -1;            // a player of the setting: the area and the coins bet every round
            public long houseBet;
            public long TotalBet { get { return bet.Sum() + raise.Sum(); } }
        }

        public readonly int level;
        public readonly Seat[] seats = new Seat[Seats];
        public double clock;
        public int step;
        public double firstStep, nextStep;
        public long cards = Decks * 52;
        public readonly List<int> player = new List<int>(), banker = new List<int>();
        public int winner, pair;
        public readonly List<long[]> history = new List<long[]>();   // {point, winner, pair} of each round, the latest last
        readonly Queue<string> named;
        readonly Random random;

        public BaccaratTable(int level, Queue<string> named, Random random)
        {
            this.level = level;
            this.named = named;
            this.random = random;
            NewRound();
        }

        public long[] Chips { get { return chips[level]; } }

        public static int Point(int card) { return card % 13 + 1 < 10 ? card % 13 + 1 : 0; }
        public static int Points(List<int> hand) { return hand.Sum(Point) % 10; }

        // Runs the steps that the clock has passed.
        public void Run()
        {
            while (true)
            {
                if (step == 0 && clock >= firstStep) Deal1();
                else if (step == 1 && clock >= nextStep) Deal2();
                else if (step == 2 && clock >= nextStep + PayTime) NewRound();
                else return;
            }
        }

        // The bets open; the players of the setting bet.
        void NewRound()
        {
            step = 0;
            firstStep = clock + BetTime;
            nextStep = firstStep + RaiseTime;
            player.Clear();
            banker.Clear();
            if (cards < 6) cards = Decks * 52;
            foreach (Seat s in seats.Where(s => s != null))
            {
                s.bet = new long[Areas];
                s.raise = new long[Areas];
                s.win = null;
                if (s.houseArea >= 0 && s.a.Coin >= s.houseBet) s.bet[s.houseArea] = Math.Min(s.houseBet, Chips[3]);
            }
        }

        // The bets close: the followers copy the bets of the players they follow (while they can pay them); the
        // cards are dealt and the first of each side is shown.
        void Deal1()
        {
            step = 1;
            foreach (Seat s in seats.Where(s => s != null && s.mirrorGID != 0))
            {
                Seat followed = seats.FirstOrDefault(x => x != null && x.a.GID == s.mirrorGID);
                if (followed == null || followed.bet.Sum() > s.a.Coin) { s.mirrorGID = 0; s.mirrorRound = 0; continue; }
                s.bet = (long[])followed.bet.Clone();
                if (s.mirrorRound > 0) s.mirrorRound--;
            }
            string[] round = named.Count > 0 ? named.Dequeue().Split(',', StringSplitOptions.RemoveEmptyEntries) : new string[0];
            int drawn = 0;
            Func<int> draw = () => { cards--; return drawn < round.Length ? int.Parse(round[drawn++]) : random.Next(52); };
            player.Add(draw()); banker.Add(draw()); player.Add(draw()); banker.Add(draw());
            int p = Points(player), b = Points(banker);
            if (p < 8 && b < 8)
            {
                int third = -1;
                if (p <= 5) { player.Add(draw()); third = Point(player[2]); }
                if (third < 0 ? b <= 5 : b <= 2 || b == 3 && third != 8 || b == 4 && third >= 2 && third <= 7
                    || b == 5 && third >= 4 && third <= 7 || b == 6 && third >= 6 && third <= 7) banker.Add(draw());
            }
            p = Points(player);
            b = Points(banker);
            winner = p > b ? 0 : b > p ? 1 : 2;
            bool playerPair = player[0] % 13 == player[1] % 13;
            bool bankerPair = banker[0] % 13 == banker[1] % 13;
            pair = playerPair && bankerPair ? 2 : playerPair ? 0 : bankerPair ? 1 : -1;
        }

        // The other cards are shown and the bets paid: the player's and banker's areas 1 to 1 (the banker's less 5%),
        // the tie 8 to 1 (on a tie the player's and banker's bets come back), a pair 11 to 1.
        void Deal2()
        {
            step = 2;
            history.Add(new long[] { winner == 1 ? Points(banker) : Points(player), winner, pair });
            foreach (Seat s in seats.Where(s => s != null))
            {
                s.win = new long[Areas];
                for (int i = 0; i < Areas; i++) s.win[i] = Pay(i, s.bet[i] + s.raise[i]);
                long net = s.win.Sum();
                s.a.Coin += net;
                if (s.TotalBet > 0) { s.totalRound++; s.profit += net; if (net > 0) s.winRound++; }
                if (s.mirrorRound == 0) s.mirrorGID = 0;
            }
        }

        public long Pay(int area, long stake)
        {
            switch (area)
            {
                case 0: return pair == 0 || pair == 2 ? 11 * stake : -stake;
                case 1: return winner == 0 ? stake : winner == 2 ? 0 : -stake;
                case 2: return winner == 2 ? 8 * stake : -stake;
                case 3: return winner == 1 ? stake * 95 / 100 : winner == 2 ? 0 : -stake;
                default: return pair == 1 || pair == 2 ? 11 * stake : -stake;
            }
        }

        public Seat Sit(Account a)
        {
            int i = Array.IndexOf(seats, null);
            if (i < 0) return null;
            return seats[i] = new Seat { a = a };
        }

        public void Leave(Seat s)
        {
            // A stake placed stays in its round: the round runs on to its payout before the seat is freed.
            if (s.TotalBet > 0 && step < 2) { clock = Math.Max(clock, nextStep); Run(); }
            seats[Array.IndexOf(seats, s)] = null;
        }
    }

    public partial class Commands
    {
        public readonly List<BaccaratTable> tables = new List<BaccaratTable>();

        BaccaratTable Table(int level)
        {
            BaccaratTable t = tables.FirstOrDefault(x => x.level == level);
            if (t != null) return t;
            tables.Add(t = new BaccaratTable(level, namedSpins, random));
            // The other players of the setting GAME_SERVER_TABLE_PLAYERS, one account each.
            foreach (string player in (Environment.GetEnvironmentVariable("GAME_SERVER_TABLE_PLAYERS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] p = player.Split(':');
                Account a = state.accounts.TryGetValue(p[0], out Account found) ? found : state.NewAccount(p[0], state.NewToken());
                a.PlayerName = p[0];
                BaccaratTable.Seat s = t.Sit(a);
                if (s == null) break;
                s.houseArea = int.Parse(p[1]);
                s.houseBet = long.Parse(p[2]);
                if (a.Coin >= s.houseBet) s.bet[s.houseArea] = Math.Min(s.houseBet, t.Chips[3]);
            }
            return t;
        }

        BaccaratTable.Seat SeatOf(Account a, out BaccaratTable table)
        {
            foreach (BaccaratTable t in tables)
                foreach (BaccaratTable.Seat s in t.seats)
                    if (s != null && s.a == a) { table = t; return s; }
            table = null;
            return null;
        }

        bool Baccarat(Request r, Account a)
        {
            if (r.comm < 12000 || r.comm > 12010) return false;
            BaccaratTable.Seat seat = SeatOf(a, out BaccaratTable table);
            long result = 1;
            switch (r.comm)
            {
                case 12000:
                    if (seat == null) seat = (table = Table(0)).Sit(a);
                    break;
                case 12001:
                    if (seat == null) break;
                    table.clock += BaccaratTable.Poll;
                    table.Run();
                    break;
                case 12002:
                case 12003:
                    if (seat == null) break;
                    long[] bet = ((List<object>)Json.Deserialize(r.Get("Bet") ?? "[]")).Select(x => Convert.ToInt64(x)).ToArray();
                    result = TableBet(table, seat, bet, r.comm == 12003);
                    break;
                case 12004:
                    if (seat == null) break;
                    seat.mirrorGID = long.Parse(r.Get("mirrorBet") ?? "0");
                    seat.mirrorRound = seat.mirrorGID == 0 ? 0 : long.Parse(r.Get("mirrorBetRound") ?? "-1");
                    break;
                case 12007:
                    int level = int.Parse(r.Get("SelectLevel") ?? "0");
                    if (seat != null) Leave(table, seat);
                    seat = (table = Table(Math.Clamp(level, 0, 2))).Sit(a);
                    break;
                case 12010:
                    if (seat != null) Leave(table, seat);
                    Reply(r.comm, D("OuputComm", D("Comm", (long)r.comm, "Data", D())));
                    return true;
                default:
                    return false;
            }
            var data = D("Result", seat == null ? 0L : result);
            if (seat == null) table = null;
            if (r.comm == 12000 || r.comm == 12007)
            {
                data["CoinPointRangeList"] = BaccaratTable.chips.Select(c => (object)new List<object> { c[0], c[3] }).ToList();
                List<long[]> rounds = table == null ? new List<long[]>() : table.history.Skip(Math.Max(0, table.history.Count - 87)).ToList();
                data["History"] = new[] { new long[] { -1, -1, -1 } }.Concat(rounds).Select(h => (object)h.Cast<object>().ToList()).ToList();
                data["HistorySummary"] = new List<object> { rounds.Count(h => h[2] == 0 || h[2] == 2), rounds.Count(h => h[1] == 0),
                    rounds.Count(h => h[1] == 2), rounds.Count(h => h[1] == 1), rounds.Count(h => h[2] == 1 || h[2] == 2) };
            }
            Reply(r.comm, D("OuputComm", D("Comm", (long)r.comm, "Data", data), "Result", table == null ? D() : TableResult(table)));
            return true;
        }

        // A bet (or its reset, all zeros) while the bets are open, or a raise in the raise window, as the whole list of
        // the five areas: 1 taken; -1 more than the coins or than the largest chip on an area (or, a raise, than the
        // bet it raises); 0 out of its step.
        static long TableBet(BaccaratTable t, BaccaratTable.Seat s, long[] bet, bool raise)
        {
            if (bet.Length != BaccaratTable.Areas || bet.Any(x => x < 0) || t.step != (raise ? 1 : 0) || (raise ? t.clock >= t.nextStep : t.clock >= t.firstStep)) return 0;
            for (int i = 0; i < BaccaratTable.Areas; i++)
                if (bet[i] > (raise ? s.bet[i] : t.Chips[3])) return -1;
            if (bet.Sum() + (raise ? s.bet.Sum() : s.raise.Sum()) > s.a.Coin) return -1;
            if (raise) s.raise = bet; else s.bet = bet;
            return 1;
        }

        void Leave(BaccaratTable t, BaccaratTable.Seat s)
        {
            t.Leave(s);
            foreach (BaccaratTable.Seat f in t.seats.Where(f => f != null && f.mirrorGID == s.a.GID)) { f.mirrorGID = 0; f.mirrorRound = 0; }
        }

        // The table as every answer gives it: the step and its times, the seats' players, the cards shown so far and,
        // from deal2, the result, the payout of each seat and the round's line of the history road.
        static Dictionary<string, object> TableResult(BaccaratTable t)
        {
            var cards = new Dictionary<string, object>();
            if (t.step == 1)
            {
                cards["PlayerCard"] = (long)t.player[0];
                cards["BankerCard"] = (long)t.banker[0];
            }
            else if (t.step == 2)
            {
                cards["PlayerCard"] = t.player.Select(c => (object)(long)c).ToList();
                cards["BankerCard"] = t.banker.Select(c => (object)(long)c).ToList();
                cards["PlayerCardNumber"] = t.player.Select(c => (object)(long)BaccaratTable.Point(c)).ToList();
                cards["BankerCardNumber"] = t.banker.Select(c => (object)(long)BaccaratTable.Point(c)).ToList();
                cards["PlayerCardPoint"] = (long)BaccaratTable.Points(t.player);
                cards["BankerCardPoint"] = (long)BaccaratTable.Points(t.banker);
                cards["PairCardStatus"] = (long)t.pair;
                cards["Winner"] = (long)t.winner;
                cards["WinBet"] = t.seats.Select(s => (object)(s?.win ?? new long[0]).Cast<object>().ToList()).ToList();
                cards["ExtraWinBet"] = t.seats.Select(s => (object)(s?.win == null ? new List<object>() : new long[BaccaratTable.Areas].Cast<object>().ToList())).ToList();
            }
            var players = new Dictionary<string, object>();
            foreach (BaccaratTable.Seat s in t.seats.Where(s => s != null))
                players[s.a.GID.ToString()] = D("SeatIdx", (long)Array.IndexOf(t.seats, s), "TableLevel", (long)t.level, "PlayerName", s.a.PlayerName,
                    "FB", s.a.FB, "ProfilePic", s.a.ProfilePic, "Coin", s.a.Coin, "TotalBet", s.TotalBet,
                    "BetInfo", s.bet.Cast<object>().ToList(), "RaiseBetInfo", s.raise.Cast<object>().ToList(), "extraBetInfo", new long[BaccaratTable.Areas].Cast<object>().ToList(),
                    "extraBet", 0L, "mirrorBet", s.mirrorGID, "mirrorBetRound", s.mirrorRound, "autoBet", 0L, "autoBetRound", 0L, "autoBetCancelReason", 0L,
                    "TotalRound", s.totalRound, "WinRound", s.winRound, "TotalProfit", s.profit);
            var d = D("tableGameResult", cards, "BaccaratPlayerInfo", players, "CointPointList", t.Chips.Cast<object>().ToList(),
                "GIDList", t.seats.Select(s => (object)(s?.a.GID ?? 0L)).ToList(), "cards", t.cards,
                "tableFirstStepResultTime", (long)t.firstStep, "tableNextResultTime", (long)t.nextStep, "ServerTime", (long)t.clock, "step", (long)t.step,
                "ResetCointPointList", 0L);
            if (t.step == 2) d["lastHistory"] = t.history[t.history.Count - 1].Cast<object>().ToList();
            return d;
        }
    }
}
