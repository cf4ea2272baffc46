// Stand-in of the game's server: the lobby's bonuses and what the player's play earns. The daily bonus (100 coins a
// friend, the whole more by the VIP level's extra coins percent), the sign-in award, the lucky wheels (read from the
// game's wheel tables), the missions and achievements, the rankings of the day's, week's and month's scores (the
// period's first three of each board win a prize, bigger with the VIP level), the marquee of big wins, the lobby's ad,
// the top-1 bulletin and the games' jackpots.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        const long FreeWheelWait = 4 * 3600, MissionRefreshCost = 5000;
        static readonly long[] RankPrizes = { 100000, 50000, 20000 };
        static readonly LuckyWheelMainWheelTable mainWheel = Table<LuckyWheelMainWheelTable>("MainWheel");
        static readonly LuckyWheelFBWheelTable fbWheel = Table<LuckyWheelFBWheelTable>("FBWheel");
        static readonly LuckyWheelVIPWheelTable vipWheel = Table<LuckyWheelVIPWheelTable>("VIPWheel");
        static readonly BillBoardTable boards = Table<BillBoardTable>("BillBoard");

        bool Bonuses(Request r, Account a)
        {
            Settle();
            switch (r.comm)
            {
                case 201: DailyBonus(a); break;
                case 202:
                    Reply(202, D("AdvertisementList", new List<object> { Ad(1, "CoinStore", "Coins on sale in the shop!"), Ad(2, "VIP", "See what each VIP level gives.") }));
                    if (state.top1.Count > 0 && a.Top1Day != state.rankDay) Top1Bulletin(a);
                    // The marquee is pushed at the first lobby entry of a login; it asks for more itself.
                    if (a.MarqueeLogon != a.LastLogonTime) { a.MarqueeLogon = a.LastLogonTime; Marquee(); }
                    break;
                case 203: FreeSpin(a); break;
                case 208: Reply(208, D("Coin", a.Coin)); break;
                case 210:
                    Reply(210, D("CurrentSignUpDate", a.CurrentSignUpDate, "SignUpRewardIdx", a.SignUpRewardIdx,
                        "SignInAwardList", SignInAwards.Select(c => (object)new List<object> { c, 0L }).ToList()));
                    break;
                case 211: SignInAward(a); break;
                case 106:
                    Reply(106, D("RankingActivateList", Enumerable.Range(0, 4).ToDictionary(t => t.ToString(),
                        t => (object)boards.No.Where(n => n / 3 == t % 3).ToDictionary(n => n.ToString(), n => (object)(long)boards.BoradType[boards.No.IndexOf(n)])),
                        "RankingTimeList", new List<object> { PeriodEnd(1), PeriodEnd(7), PeriodEnd(30) }));
                    break;
                case 115: BillBoardInfo(r, a); break;
                case 116: TakeRankRewards(r, a, a.rankRewards.Where(x => !x.taken && x.board.ToString() == r.Get("RankID")).Take(1)); break;
                case 119: TakeRankRewards(r, a, a.rankRewards.Where(x => !x.taken && (x.board / 3).ToString() == r.Get("RankCategoryID"))); break;
                case 117:
                    Reply(117, D("HasRewardBoardTypeList", Enumerable.Range(0, 4).Select(t => (object)a.rankRewards.Where(x => !x.taken && x.board / 3 == t)
                        .Select(x => (object)x.board).Distinct().ToList()).ToList()));
                    break;
                case 118:
                    Reply(118, D("Result", a.rankRewards.Where(x => (x.board / 3).ToString() == r.Get("RankCategoryID")).Select(x => (object)new List<object> {
                        (x.day + 1) * 86400, x.board, x.no, x.score, a.GID, a.ProfilePic, a.FB, a.PlayerName, a.VIP, a.Country, 2L,
                        x.taken ? 1L : 0L, RankBonus(a) * 1.0m, 0L, x.score, x.prize }).ToList()));
                    break;
                case 130: Reply(130, AchievementsInfo(a)); break;
                case 131: CompleteAchievement(r, a); break;
                case 136: Reply(136, D("MissionCount", MissionCount(a))); break;
                case 141: Reply(141, Missions(a, null)); break;
                case 138: RookieMission(r, a); break;
                case 139: MissionReward(r, a); break;
                case 140: RefreshMissions(r, a); break;
                case 700: Marquee(); break;
                case 10000: Reply(10000, D("JackPot", Jackpot(long.Parse(r.Get("GameNo") ?? "0")))); break;
                default: return false;
            }
            return true;
        }

        // What a spin adds to the player's scores of the day, week and month (the rankings and the missions), to the
        // game's jackpot, and to the marquee when it wins twenty times its bet or more.
        void Played(Account a, long game, Spin spin)
        {
            Settle();
            for (int p = 0; p < a.dayScore.Length; p += 3)
            {
                a.dayScore[p] += spin.win;
                a.dayScore[p + 1] = Math.Max(a.dayScore[p + 1], spin.win);
                a.dayScore[p + 2]++;
            }
            state.jackpots[game] = Jackpot(game) + spin.totalBet / 100;
            if (spin.win >= 20 * spin.totalBet && spin.totalBet > 0)
                state.bigWins.Add(new BigWin { time = State.Now, name = a.PlayerName, win = spin.win, times = spin.win / spin.totalBet, game = game });
        }

        long Jackpot(long game) { return state.jackpots.TryGetValue(game, out long j) ? j : 1000000 * Math.Max(game, 1); }

        // ---- Daily bonus and sign-in award ----

        // The day's bonus on the first request of a day: (basic + level + friends) coins and the VIP level's extra
        // percent of them, seven days in a row at most.
        void DailyBonus(Account a)
        {
            long day = State.Now / 86400;
            if (a.LastDailyBonusDay == day) { Reply(201, D("HasBonus", 0L)); return; }
            a.LoginCount = a.LastDailyBonusDay == day - 1 ? Math.Min(a.LoginCount + 1, 6) : 0;
            a.LastDailyBonusDay = day;
            var basic = Enumerable.Range(1, 7).Select(i => (object)(1000L * i)).ToList();
            long basicReward = (long)basic[(int)a.LoginCount], levelReward = 100 * a.LV, friendReward = 100 * a.friends.Count, vipFold = (long)vipTable.ExtraCoins[(int)a.VIP];
            a.Coin += (basicReward + levelReward + friendReward) * (100 + vipFold) / 100;
            Reply(201, D("HasBonus", 1L, "IsBonusMax", a.LoginCount >= 6 ? 1L : 0L, "LoginCount", a.LoginCount, "BasicRewardList", basic,
                "BasicReward", basicReward, "LevelReward", levelReward, "FriendReward", friendReward, "FriendCount", (long)a.friends.Count, "VipFold", vipFold));
        }

        static readonly long[] SignInAwards = { 1000, 2000, 3000, 4000, 5000, 6000, 7000 };

        // GetSingInAward 211: the next day's award, once in 24 hours, seven in all.
        void SignInAward(Account a)
        {
            if (a.SignUpRewardIdx < SignInAwards.Length && (a.CurrentSignUpDate == 0 || State.Now > a.CurrentSignUpDate + 86400))
            {
                a.Coin += SignInAwards[a.SignUpRewardIdx++];
                a.CurrentSignUpDate = State.Now;
            }
            Reply(211, D("CurrentSignUpDate", a.CurrentSignUpDate, "SignUpRewardIdx", a.SignUpRewardIdx, "Coin", a.Coin, "Gemstone", a.Gemstone));
        }

        // ---- Lucky wheel ----

        // GetFreeSpin 203: once FreeWheelTime has passed; the next one four hours on. Before its time the spin is
        // refused with a message and the time it comes.
        void FreeSpin(Account a)
        {
            if (a.FreeWheelTime > State.Now)
            {
                Reply(90, D("Message", "The free spin is not ready yet."));
                Reply(207, D("FreeWheelTime", a.FreeWheelTime));
                return;
            }
            a.FreeWheelTime = State.Now + FreeWheelWait;
            Dictionary<string, object> d = WheelSpin(a, 1, 0);
            d["FreeWheelTime"] = a.FreeWheelTime;
            Reply(203, d);
        }

        // One turn of the three wheels (coins, Facebook coins, VIP multiple) of a spin type (1 free, 2 paid) and
        // level, read from the wheel tables: the pins fall on the wheels at random (two on the first at most, three
        // on the others), on a locked wheel only when the others are full (the Facebook wheel is open to a Facebook
        // player, the VIP wheel to a VIP) where they win nothing; each pin wins the segment after the last. The win is (coins + Facebook coins) times the multiples, paid at once.
        Dictionary<string, object> WheelSpin(Account a, int spinType, int level)
        {
            var contents = new List<List<long>> { mainWheel.getMainWheelContent(spinType, level), fbWheel.getFBWheelContent(spinType, level),
                vipWheel.getVIPWheelContent(a.VIP).Select(x => (long)x).ToList() };
            int[] room = { 2, 3, 3 }, segments = { 16, 10, 6 };
            bool[] locked = { false, a.FB == "", a.VIP == 0 };
            long[] pins = new long[3];
            for (int p = spinType == 1 ? (int)Math.Min(a.LoginCount + 1, 3) : 5; p > 0; p--)
            {
                var free = Enumerable.Range(0, 3).Where(x => pins[x] < room[x]).ToList();
                var open = free.Where(x => !locked[x]).ToList();
                pins[(open.Count > 0 ? open : free)[random.Next((open.Count > 0 ? open : free).Count)]]++;
            }
            var index = new List<object>();
            var awards = new List<List<object>>();
            long[] sums = new long[3];
            for (int w = 0; w < 3; w++)
            {
                int at = random.Next(segments[w]);
                index.Add((long)at);
                awards.Add(Enumerable.Range(0, (int)pins[w]).Select(j =>
                {
                    if (locked[w]) return (object)0L;
                    long value = contents[w][(at + j) % segments[w]];
                    sums[w] += value;
                    return w < 2 ? D("Coins", value) : D("Multiple", value);
                }).ToList());
            }
            long total = (sums[0] + sums[1]) * Math.Max(sums[2], 1);
            a.Coin += total;
            return D("pointerCountList", pins.Select(x => (object)x).ToList(), "WheelAwardIndexList", index,
                "Wheel1AwardList", awards[0], "Wheel2AwardList", awards[1], "Wheel3AwardList", awards[2], "TotalWin", total);
        }

        // ---- Missions and achievements ----

        // The missions of a new player: categories 0 rookie (done by going to the feature), 1 daily, 2 challenge,
        // 3 three days (the last stands for the three-day extra bonus, paid in its taken status).
        internal static List<Mission> NewMissions()
        {
            return new List<Mission>
            {
                new Mission { id = 1, type = 0, need = 1, coin = 2000, goTo = 2 },
                new Mission { id = 2, type = 0, need = 1, coin = 2000, goTo = 3 },
                new Mission { id = 11, type = 1, need = 10, coin = 5000, goTo = 1 },
                new Mission { id = 12, type = 1, need = 50, coin = 20000, goTo = 1 },
                new Mission { id = 21, type = 2, need = 100, coin = 50000, goTo = 1 },
                new Mission { id = 22, type = 2, need = 200, coin = 100000, goTo = 1 },
                new Mission { id = 31, type = 3, need = 30, coin = 0, goTo = 1 },
                new Mission { id = 32, type = 3, need = 0, coin = 0, goTo = 0 },
            };
        }

        // All the spins played, of every game (the play record's).
        static long Spins(Account a) { return a.records.Values.Sum(p => p.Spins); }

        // A mission's progress: spins of the day for the daily ones, all spins for the others.
        long Progress(Account a, Mission m)
        {
            if (m.type == 0) return m.done ? 1 : 0;
            if (m.id == 32) return 0;
            return Math.Min(m.type == 1 ? a.dayScore[2] : Spins(a), m.need);
        }

        // The three-day missions pay nothing themselves (the window shows them taken once done): the extra bonus
        // is complete when they all are.
        bool Complete(Account a, Mission m) { return m.id == 32 ? a.missions.Where(x => x.type == 3 && x.id != 32).All(x => Complete(a, x)) : Progress(a, m) >= m.need; }

        // The missions of a category (all without one), with the refresh cost and the rows open of each category.
        Dictionary<string, object> Missions(Account a, long? type)
        {
            return D("ChangeMissionCost", MissionRefreshCost, "MissionItemStatus", new List<object> { 1L, 1L, 2L, 3L },
                "MissionList", a.missions.Where(m => type == null || m.type == type).Select(m => (object)D("MissionID", m.id, "MissionType", m.type,
                    "StringID", 1005100 + m.id % 10 + 10 * m.type, "MissionIcon", m.type, "MissionItemColor", "#FFFFFF", "Coin", m.coin, "MissionNeed", Math.Max(m.need, 1),
                    "PlayerMissionValue", Progress(a, m), "PlayerMissionStatus", Complete(a, m) ? 1L : 0L,
                    "PlayerMissionRewardTakenStatus", m.id == 32 ? m.prize : m.taken ? 1L : 0L, "PlayerMissionStartTime", 0L, "ToCompleteID", m.goTo)).ToList());
        }

        // CompleteRookieMission 138: going to the feature does a rookie mission.
        void RookieMission(Request r, Account a)
        {
            Mission m = a.missions.FirstOrDefault(x => x.type == 0 && x.id.ToString() == r.Get("MissionID"));
            if (m != null) m.done = true;
            Reply(138, Missions(a, 0));
        }

        // CompleteMissionTakenReward 139: a completed mission's coins, once; the three-day extra bonus is the VIP
        // level's (RewardType 2). A mission not completed, or taken already, pays nothing.
        void MissionReward(Request r, Account a)
        {
            Mission m = a.missions.FirstOrDefault(x => x.id.ToString() == r.Get("MissionID"));
            long value = 0;
            if (m != null && !m.taken && Complete(a, m))
            {
                value = m.id == 32 ? long.Parse(vipTable.ThreeDayRewardBonus[(int)a.VIP]) : m.coin;
                m.taken = true;
                m.prize = value;
                a.Coin += value;
            }
            Reply(139, D("Coin", a.Coin, "Gold", a.Gold, "RewardType", m?.id == 32 ? 2L : 1L, "RewardValue", value));
        }

        // RefreshMissionItem 140: new challenge or three-day missions for the refresh cost.
        void RefreshMissions(Request r, Account a)
        {
            long type = long.Parse(r.Get("MissionCategory") ?? "0");
            if (a.Coin >= MissionRefreshCost && (type == 2 || type == 3))
            {
                a.Coin -= MissionRefreshCost;
                foreach (Mission m in a.missions.Where(x => x.type == type && x.id != 32)) { m.taken = false; m.need *= 2; }
            }
            Reply(140, Missions(a, type));
        }

        // The achievements: total spins and the coins now held, each in grades of ten times the last.
        static readonly long[] AchievementBase = { 10, 200000 };

        Dictionary<string, object> AchievementsInfo(Account a)
        {
            var d = D();
            for (int i = 0; i < AchievementBase.Length; i++)
                foreach (var kv in Achievement(a, i)) d["Type" + i + "_" + kv.Key] = kv.Value;
            return d;
        }

        Dictionary<string, object> Achievement(Account a, int i)
        {
            long grade = a.achievementGrades[i], need = AchievementBase[i] * (long)Math.Pow(10, grade);
            return D("Grade", grade, "NextGradeExplanation", 1005200L + i, "NextGradeNeed", need, "NextGradeNow", Math.Min(i == 0 ? Spins(a) : a.Coin, need),
                "NextGradeReward", need * 100 / (i == 0 ? 1 : 1000), "NextGradeSubType", (long)i, "IconID", (long)i);
        }

        bool AchievementDone(Account a, int i) { return (long)Achievement(a, i)["NextGradeNow"] >= (long)Achievement(a, i)["NextGradeNeed"]; }

        // SendCompleteNormalMission 131: a reached grade's reward; the achievement goes on to the next grade.
        void CompleteAchievement(Request r, Account a)
        {
            int i = int.Parse(r.Get("Type") ?? "-1");
            if (i >= 0 && i < AchievementBase.Length && AchievementDone(a, i))
            {
                a.Coin += (long)Achievement(a, i)["NextGradeReward"];
                a.achievementGrades[i]++;
            }
            var d = i >= 0 && i < AchievementBase.Length ? Achievement(a, i) : D();
            d["Type"] = (long)i;
            d["Coin"] = a.Coin;
            Reply(131, d);
        }

        // The lobby's badge: achievements reached and missions completed, not yet taken.
        long MissionCount(Account a)
        {
            return Enumerable.Range(0, AchievementBase.Length).Count(i => AchievementDone(a, i)) + a.missions.Count(m => !m.taken && (m.type != 3 || m.id == 32) && Complete(a, m));
        }

        // ---- Rankings ----

        // The end of the day, week or month (of days) now running, as the countdowns take it.
        static long PeriodEnd(long days) { return State.Now / (days * 86400) * (days * 86400) + days * 86400; }

        // A new day closes the last (and a new week or month the last one): the first three of each board of the period
        // win its prize, kept for them to take, the first of the day's total-win board is announced; the period's scores
        // start again.
        void Settle()
        {
            long today = State.Now / 86400;
            if (state.rankDay == today) return;
            state.top1.Clear();
            foreach (int board in boards.BoradType)
            {
                long days = new long[] { 1, 7, 30 }[board / 3];
                if (state.rankDay / days == today / days) continue;
                var ranked = Ranking(board).Take(RankPrizes.Length).ToList();
                for (int i = 0; i < ranked.Count; i++)
                    ranked[i].rankRewards.Add(new RankReward { day = state.rankDay, board = board, no = i + 1, score = ranked[i].dayScore[board], prize = RankPrizes[i] });
                if (board == 0 && ranked.Count > 0) state.top1.Add(ranked[0].GID);
                foreach (Account x in state.accounts.Values) x.dayScore[board] = 0;
            }
            state.rankDay = today;
        }

        // The players who scored on a board of its period, the best first.
        List<Account> Ranking(int board) { return state.accounts.Values.Where(x => x.dayScore[board] > 0).OrderByDescending(x => x.dayScore[board]).ToList(); }

        // A board of its period: the first ten, and the player's own row.
        void BillBoardInfo(Request r, Account a)
        {
            int board = int.Parse(r.Get("RankID") ?? "0");
            var ranked = Ranking(board);
            int no = ranked.IndexOf(a) + 1;
            long Prize(int n) { return n >= 1 && n <= RankPrizes.Length ? RankPrizes[n - 1] : 0; }
            var self = no == 0 ? new List<object>() : new List<object> { (long)no, a.dayScore[board], a.GID, a.ProfilePic, a.FB, a.PlayerName, a.VIP, a.Country, 0L, 2L, Prize(no), 0L };
            Reply(115, D("PlayerRanking", self, "PlayerHasReward", a.rankRewards.Any(x => !x.taken && x.board == board) ? 1L : 0L,
                "Result", D("RankingBoard", ranked.Take(10).Select((x, i) => (object)new List<object> {
                    x.dayScore[board], x.GID, x.ProfilePic, x.FB, x.PlayerName, x.VIP, x.Country, 0L, 2L, Prize(i + 1) }).ToList())));
        }

        long RankBonus(Account a) { return long.Parse(vipTable.RankingRewardBonus[(int)a.VIP]); }

        // TakenBillBoardReward 116 (one board's prize) and TakenBillBoardAllReward 119 (all of a tab's boards): the
        // prizes and the VIP level's extra percent of them. Nothing to take is refused.
        void TakeRankRewards(Request r, Account a, IEnumerable<RankReward> rewards)
        {
            var taken = rewards.ToList();
            if (taken.Count == 0) { Reply(r.comm, D("Result", 0L)); return; }
            long value = taken.Sum(x => x.prize), extra = value * RankBonus(a) / 100;
            taken.ForEach(x => x.taken = true);
            a.Coin += value + extra;
            Reply(r.comm, D("Result", 1L, "PlayerCoin", a.Coin, "RewardValue", value, "VIPExtraBonus", extra, "VIPExtraBonusRule", RankBonus(a)));
        }

        // GetTop1BonusAnnouncementData 209, pushed once a day: the last day's first of the total-win board.
        void Top1Bulletin(Account a)
        {
            a.Top1Day = state.rankDay;
            List<Account> firsts = state.top1.Select(ByGID).ToList();
            string targets = MiniJSON.Json.Serialize(firsts.Select(x => (object)D("GID", x.GID, "PlayerName", x.PlayerName)).ToList());
            Reply(209, D("BulletinList", new List<object> { D("TYPE", 1L, "GAMEID", 0L, "TARGETINFO", targets,
                "COIN", firsts[0].rankRewards.Last(x => x.board == 0).score, "TitleStringTable", 1004001L, "PicNo", 0L) }));
        }

        // ---- Marquee and ads ----

        // GetMarqueeMsg 700: the official message and the big wins of the last hour.
        void Marquee()
        {
            state.bigWins.RemoveAll(w => w.time < State.Now - 3600);
            Reply(700, D("OfficialMList", new List<object> { new List<object> { "Welcome! Spin the lucky wheel for free every four hours." } },
                "Result", state.bigWins.Select(w => (object)new List<object> { w.time.ToString(), w.name, w.win, w.times, w.game, 5L }).ToList()));
        }

        // The lobby's ads, one shown at each lobby entry in turn, for a week: a text whose button opens the window its
        // keyword names.
        static Dictionary<string, object> Ad(long no, string keyword, string text)
        {
            string data = MiniJSON.Json.Serialize(D("Trigger", 1L, "ShowOneTime", 0L, "PictureURL", "", "URL", keyword, "AutoCloseTime", "",
                "ShowCloseIcon", "1", "ShowCountDownText", "", "zhTWText", text, "ENText", text, "zhCNText", text, "NoFBShow", 0L));
            return D("Data", data, "NO", no, "StartTime", 0L, "EndTime", State.Now + 7 * 86400, "PID", "0", "IAPID", "");
        }
    }
}
