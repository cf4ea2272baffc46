// Stand-in of the game's server: the contests. Each contest of the list (State.contests) runs one event at a time: a
// player signs up for the running event (or a new one) with the fee, and plays its game with the contest coins, each
// spin (11999, any game's own answer) taking the one-time bet from them and adding its win to the player's score. An
// event is over at its end time, or once none of its players has the coins for a spin; then each player's prize is
// the first's gemstones divided by the rank, at least the least prize, and more from the contest's VIP level. The
// fees go into the special jackpot, out of which gemstones are exchanged for coins. A contest invite waits for the
// friend's next command and comes with its answer (11009).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        const int ContestStateRows = 5;   // the in-game contest window's rows of players
        static readonly long[] CollectionNeed = { 100, 300, 600, 1000, 2000 }, CollectionBonus = { 50000, 200000, 500000, 1000000, 3000000 };

        bool Contests(Request r, Account a)
        {
            foreach (ContestInvite invite in a.contestInvites)
            {
                Account from = ByGID(invite.GID);
                if (from != null)
                    Reply(11009, D("InviteMsg", new List<object> { from.ProfilePic, from.FB, from.PlayerName, from.GID, invite.ContestType }));
            }
            a.contestInvites.Clear();
            ContestEvent e = state.contestEvents.FirstOrDefault(x => x.ContestEventID.ToString() == r.Get("ContestEventID"));
            ContestEntry entry = e?.entries.FirstOrDefault(x => x.GID == a.GID);
            switch (r.comm)
            {
                case 11000:
                    Reply(11000, D("ContestInfo", state.contests.Select(c => (object)D("ContestType", c.ContestType, "ContestGame", c.ContestGame,
                        "ContestEnd", Running(c)?.EndTime ?? 0L, "Fee", c.Fee, "GemNum", c.GemNum, "VIPBouns", c.VIPBouns, "VIPNeed", c.VIPNeed,
                        "GemNumMin", c.GemNumMin)).ToList(), "PlayerContestLog", ContestLog(a), "CollectionNeedSetting", CollectionNeed.Cast<object>().ToList(),
                        "CollectionBonus", CollectionBonus.Cast<object>().ToList(), "Gemstone", a.Gemstone));
                    break;
                case 11001: EnterContest(r, a); break;
                case 11002: Reply(11002, D("PlayerContestLog", ContestLog(a))); break;
                case 11003:
                    if (e == null) { Reply(11003, Failed("No such contest.")); break; }
                    Reply(11003, D("ContestRank", Ranked(e).Select(x => ByGID(x.GID)).Where(o => o != null).Select(o => (object)D("GID", o.GID, "FB", o.FB,
                        "ProfilePic", o.ProfilePic, "WinCoin", Entry(e, o).WinCoin, "Status", Entry(e, o).taken ? 1L : 0L, "PrizeGem", Prize(e, o),
                        "PlayerName", o.PlayerName, "VIP", o.VIP)).ToList()));
                    break;
                case 11004:
                    // Games ask for it after a spin refused for its coins, in a contest or not: no contest, no standings.
                    if (e == null) { Reply(11004, D("ContestState", new List<object>())); break; }
                    Reply(11004, D("ContestState", Ranked(e).Take(ContestStateRows).Select(x => ByGID(x.GID)).Where(o => o != null)
                        .Select(o => (object)D("FB", o.FB, "GID", o.GID, "ProfilePic", o.ProfilePic, "WinCoin", Entry(e, o).WinCoin)).ToList()));
                    break;
                case 11005:
                    if (entry == null || !Over(e) || entry.taken) { Reply(11005, Failed("No prize to take.")); break; }
                    entry.taken = true;
                    a.Gemstone += Prize(e, a);
                    Reply(11005, D("PrizeGem", Prize(e, a), "Gemstone", a.Gemstone));
                    break;
                case 11006: Reply(11006, D("SpecialJackPot", state.specialJackPot)); break;
                case 11007:
                    int type = int.TryParse(r.Get("CollectionType"), out int t) ? t : -1;
                    if (type < 0 || type >= CollectionNeed.Length || a.Gemstone < CollectionNeed[type]) { Reply(11007, Failed("Too few gemstones.")); break; }
                    a.Gemstone -= CollectionNeed[type];
                    a.Coin += CollectionBonus[type];
                    state.specialJackPot -= CollectionBonus[type];
                    Reply(11007, D("Coin", a.Coin, "SpecialJackPot", state.specialJackPot, "Gemstone", a.Gemstone));
                    break;
                case 11008:
                    foreach (Account friend in a.friends.Select(ByGID).Where(o => o != null))
                        friend.contestInvites.Add(new ContestInvite { GID = a.GID, ContestType = long.Parse(r.Get("ContestType") ?? "0") });
                    Reply(11008, D("Result", 1L));
                    break;
                case 11999: ContestSpin(r, a, e, entry); break;
                default: return false;
            }
            return true;
        }

        // EnterContest 11001: the fee paid, the player in the running event with the contest's coins (a second sign-up
        // starts over), and what the contest game reads of its own. A refusal is a message (90).
        void EnterContest(Request r, Account a)
        {
            Contest c = state.contests.FirstOrDefault(x => x.ContestType.ToString() == r.Get("ContestType"));
            if (c == null) { Reply(90, D("Message", "No such contest.")); return; }
            if (a.Coin < c.Fee) { Reply(90, D("Message", "Too few coins for the fee.")); return; }
            ContestEvent e = Running(c);
            if (e == null)
            {
                e = new ContestEvent { ContestEventID = state.nextContestEventID++, ContestType = c.ContestType, ContestGame = c.ContestGame,
                    Fee = c.Fee, OneTimeBet = c.OneTimeBet, EndTime = State.Now + c.Duration };
                state.contestEvents.Add(e);
            }
            e.entries.RemoveAll(x => x.GID == a.GID);
            e.entries.Add(new ContestEntry { GID = a.GID, ContestCoin = c.Credits });
            a.Coin -= c.Fee;
            state.specialJackPot += c.Fee;
            Reply(11001, D("ContestEventID", e.ContestEventID, "ContestType", c.ContestType, "ContestGame", c.ContestGame, "EndTime", e.EndTime,
                "Credits", c.Credits, "OneTimeBet", c.OneTimeBet, "GemNum", c.GemNum, "Coin", a.Coin,
                "PlayerExtraInfo", SlotGame.all.First(g => g.GameID == c.ContestGame).OtherGameInfo(a)));
        }

        // The contest spin: the game's own answer for the one-time bet, the contest coins and the score in place of the
        // player's coins, level and exp; once the event is over, only the coins and the score (no MainGameSymbolList).
        void ContestSpin(Request r, Account a, ContestEvent e, ContestEntry entry)
        {
            if (entry == null) { Reply(11999, D("Error", "not in this contest")); return; }
            if (Over(e)) { Reply(11999, D("ContestCoin", entry.ContestCoin, "WinCoin", entry.WinCoin)); return; }
            SlotGame game = SlotGame.all.First(g => g.GameID == e.ContestGame);
            var spin = new Spin(a, e.OneTimeBet / game.LineCount, e.OneTimeBet, NamedSpins(r), random, Jackpot(game.GameID));
            Dictionary<string, object> d = game.Spin(spin);
            if (d.ContainsKey("JPTotalWin")) state.jackpots.Remove(game.GameID);
            entry.ContestCoin -= e.OneTimeBet;
            entry.WinCoin += spin.win;
            d["ContestCoin"] = entry.ContestCoin;
            d["WinCoin"] = entry.WinCoin;
            Reply(11999, d);
        }

        ContestEvent Running(Contest c) { return state.contestEvents.LastOrDefault(x => x.ContestType == c.ContestType && !Over(x)); }

        static bool Over(ContestEvent e) { return State.Now >= e.EndTime || e.entries.All(x => x.ContestCoin < e.OneTimeBet); }

        static List<ContestEntry> Ranked(ContestEvent e) { return e.entries.OrderByDescending(x => x.WinCoin).ToList(); }

        static ContestEntry Entry(ContestEvent e, Account a) { return e.entries.First(x => x.GID == a.GID); }

        // The prize of a player of an event that is over: the first's gemstones divided by the rank, at least the least prize,
        // and the contest's VIP bonus from its VIP level.
        long Prize(ContestEvent e, Account a)
        {
            Contest c = state.contests.First(x => x.ContestType == e.ContestType);
            long gems = Math.Max(c.GemNumMin, c.GemNum / (Ranked(e).IndexOf(Entry(e, a)) + 1));
            return a.VIP >= c.VIPNeed ? gems + gems * c.VIPBouns / 100 : gems;
        }

        // The player's events that are over, the latest first.
        List<object> ContestLog(Account a)
        {
            return state.contestEvents.Where(e => Over(e) && e.entries.Any(x => x.GID == a.GID)).Reverse().Select(e => (object)D(
                "ContestEventID", e.ContestEventID, "Fee", e.Fee, "EndTime", e.EndTime, "Rank", Ranked(e).IndexOf(Entry(e, a)) + 1L,
                "ContestGame", e.ContestGame, "Status", Entry(e, a).taken ? 1L : 0L, "PlayerNum", (long)e.entries.Count, "PrizeGem", Prize(e, a))).ToList();
        }
    }
}
