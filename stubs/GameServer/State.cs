// Stand-in of the game's server: its state (accounts, players, unlocked games), kept in a file from one start to the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace GameServer
{
    public class Account
    {
        public string name, password, token;
        public long GID, Coin = 100000, Gold = 10, LV = 1, EXP, VIP, VIP_EXP, ProfilePic, FreeWheelTime;
        public long isCreatedWebSiteAccount, CurrentSignUpDate, SignUpRewardIdx, FirstSignUpDate, LastDailyBonusDay = -1, LoginCount;
        public long GameNo;   // the game last launched (GetOtherGameInfo 707)
        public string PlayerName = "", FB = "", Country = "TW";
        public readonly List<long> unlockedGames = new List<long>();
        // Friends (the players this one added), invites (players who added this one, waiting for an answer), gifts
        // received, private messages, the play record by game.
        public long LastLogonTime;
        public readonly List<long> friends = new List<long>(), invites = new List<long>();
        public readonly List<Gift> gifts = new List<Gift>();
        public readonly List<Message> messages = new List<Message>();
        public readonly Dictionary<long, PlayRecord> records = new Dictionary<long, PlayRecord>();
        // The shop: the day the free package was taken, the monthly packages bought, the activity offers bought by PID.
        public long FreePackageDay = -1;
        public readonly List<MonthPackage> monthPackages = new List<MonthPackage>();
        public readonly Dictionary<long, long> bought = new Dictionary<long, long>();
        public long Bought(long pid) { return bought.TryGetValue(pid, out long n) ? n : 0; }
        // The bonuses: the scores of the day, week and month (total win, biggest win, spins of each; a ranking board's
        // index), the ranking prizes won, the day of the last top-1 bulletin seen, the login the marquee was started for,
        // the missions and the achievements' grades.
        public readonly long[] dayScore = new long[9];
        public long Top1Day = -1, MarqueeLogon = -1;
        public readonly List<RankReward> rankRewards = new List<RankReward>();
        public readonly List<Mission> missions = Commands.NewMissions();
        public readonly long[] achievementGrades = new long[2];
        public readonly List<long> G9LastBonus = new List<long>();   // G9's last bonus wins, the latest last
        public readonly List<long> G8LastBonus = new List<long>(new long[7]);   // G8's last free-game wins, the newest last
        // The contests: the gemstones won, the contest invites of friends not yet delivered.
        public long Gemstone;
        public readonly List<ContestInvite> contestInvites = new List<ContestInvite>();

        public Dictionary<string, object> PlayerData()
        {
            return new Dictionary<string, object>
            {
                ["GID"] = GID, ["PlayerName"] = PlayerName, ["FB"] = FB, ["Coin"] = Coin, ["Gold"] = Gold,
                ["LV"] = LV, ["EXP"] = EXP, ["VIP"] = VIP, ["VIP_EXP"] = VIP_EXP, ["ProfilePic"] = ProfilePic,
                ["Country"] = Country, ["FreeWheelTime"] = FreeWheelTime, ["ContinuousDailyLoginCountForLuckyWheel"] = LoginCount + 1,
                ["Gemstone"] = Gemstone, ["ContestCoin"] = 0L, ["isCreatedWebSiteAccount"] = isCreatedWebSiteAccount,
                ["FirstSignUpDate"] = FirstSignUpDate, ["CurrentSignUpDate"] = CurrentSignUpDate, ["SignUpRewardIdx"] = SignUpRewardIdx,
            };
        }
    }

    // A monthly package: the day it was bought and the daily payments left.
    public class MonthPackage { public long start, daysLeft; }

    // An activity offer of the shop: coins for money until its end (0: none), a limit of purchases a player (0: none).
    public class Offer { public long PID, TimeEnd, Limit, Coin; public string IAPID; }

    // A ranking prize: the day and board, the place and score, the coins, whether taken.
    public class RankReward { public long day, board, no, score, prize; public bool taken; }

    // A big win of the marquee: when, the player's name, the win, how many times the bet it is, the game.
    public class BigWin { public long time, win, times, game; public string name; }

    // A mission: its category (0 rookie, 1 daily, 2 challenge, 3 three days), the spins it needs, its coins, the
    // lobby system it goes to; done (a rookie one), taken, and the coins it paid.
    public class Mission { public long id, type, need, coin, goTo, prize; public bool done, taken; }

    // A contest of the list, one a game that has a contest spin: the fee, the contest coins a player starts with, the
    // one-time bet of a spin, how long an event lasts, the gemstones of the first (GemNum) and the least prize
    // (GemNumMin), and the VIP level (VIPNeed) from which a prize is VIPBouns percent more.
    public class Contest
    {
        public long ContestType, ContestGame, Fee = 10000, Credits = 100000, OneTimeBet = 10000, Duration = 3600, GemNum = 200, GemNumMin = 20, VIPBouns = 10, VIPNeed = 1;
    }

    // An event of a contest: the players signed up, each with the contest coins left and the coins won.
    public class ContestEvent
    {
        public long ContestEventID, ContestType, ContestGame, Fee, OneTimeBet, EndTime;
        public readonly List<ContestEntry> entries = new List<ContestEntry>();
    }

    // A player of an event: the contest coins left, the coins won, whether the prize was taken.
    public class ContestEntry { public long GID, ContestCoin, WinCoin; public bool taken; }

    // An invite to a contest from a friend.
    public class ContestInvite { public long GID, ContestType; }

    public class Game
    {
        public long GameID, LevelLimit = 1, PID, Price;
        public string IconName;
        // The tree holds no game 12: the game set shows it closed, coming soon.
        public bool Open { get { return GameID != 12; } }
        public Game(long id, long levelLimit, long pid, long price) { GameID = id; LevelLimit = levelLimit; PID = pid; Price = price; IconName = "g" + id; }
    }

    public class State
    {
        public readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        public long nextGID = 100001;

        // The slot games of the game set: games 1 to 15 (12 closed), the last ones locked behind a level or gold (the same at each
        // start, so not saved).
        [JsonIgnore]
        public readonly List<Game> games = Enumerable.Range(1, 15)
            .Select(i => new Game(i, i <= 10 ? 1 : 5 * (i - 9), i > 10 ? 1000 + i : 0, i > 10 ? 5 : 0)).ToList();

        // The state file: the setting GAME_SERVER_STATE, else one in the system's temp folder.
        public static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("GAME_SERVER_STATE") ?? Path.Combine(Path.GetTempPath(), "game-server-state.json"); }
        }

        // Every public field of the state and of what it holds is saved, read-only ones too, so a field added later lasts.
        static readonly JsonSerializerOptions json = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { type => {
                foreach (JsonPropertyInfo p in type.Properties)
                    if (p.Set == null && p.AttributeProvider is FieldInfo f) p.Set = f.SetValue;
            } } },
        };

        public static State Load(string path)
        {
            return File.Exists(path) ? JsonSerializer.Deserialize<State>(File.ReadAllText(path), json) : new State();
        }

        public void Save(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(this, json));
        }

        // The shop's activity offer, and the billing receipts already credited.
        public readonly List<Offer> offers = new List<Offer> { new Offer { PID = 401, IAPID = "gold_150", TimeEnd = Now + 7 * 86400, Limit = 1, Coin = 300000 } };
        public readonly HashSet<string> purchaseTokens = new HashSet<string>();
        // The day whose scores the rankings hold, the GID of the first of its total-win board once it closed, the games'
        // jackpots, the big wins of the marquee.
        public long rankDay = Now / 86400;
        public readonly List<long> top1 = new List<long>();
        public readonly Dictionary<long, long> jackpots = new Dictionary<long, long>();
        public readonly List<BigWin> bigWins = new List<BigWin>();
        // The contests: one a slot game with a contest spin (the tree's games 11 and 15 have none), in the games' order
        // (the same at each start, so not saved).
        [JsonIgnore]
        public readonly List<Contest> contests = SlotGame.all.Where(g => g.GameID != 11 && g.GameID != 15).OrderBy(g => g.GameID)
            .Select(g => new Contest { ContestType = g.GameID, ContestGame = g.GameID }).ToList();
        // The contests' events, the next event's id, the special jackpot (the fees go in, the gemstone exchanges come out).
        public readonly List<ContestEvent> contestEvents = new List<ContestEvent>();
        public long nextContestEventID = 1, specialJackPot = 10000000;

        public static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

        public Account NewAccount(string name, string password)
        {
            var a = new Account { GID = nextGID++, password = password, token = NewToken(), FirstSignUpDate = Now };
            while (name == null && accounts.ContainsKey("guest" + a.GID)) a.GID = nextGID++;
            a.name = name ?? "guest" + a.GID;
            a.PlayerName = "Guest" + a.GID;
            accounts[a.name] = a;
            return a;
        }

        public string NewToken() { return Guid.NewGuid().ToString("N"); }

        public Account Find(string name, string password)
        {
            return name != null && accounts.TryGetValue(name, out Account a) && a.password == password ? a : null;
        }
    }
}
