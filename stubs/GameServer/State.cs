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
        // received, when this one last sent a gift to each friend, private messages, the play record by game.
        public long LastLogonTime;
        public readonly List<long> friends = new List<long>(), invites = new List<long>();
        public readonly List<Gift> gifts = new List<Gift>();
        public readonly Dictionary<long, long> giftSent = new Dictionary<long, long>();
        public readonly List<Message> messages = new List<Message>();
        public readonly Dictionary<long, PlayRecord> records = new Dictionary<long, PlayRecord>();

        public Dictionary<string, object> PlayerData()
        {
            return new Dictionary<string, object>
            {
                ["GID"] = GID, ["PlayerName"] = PlayerName, ["FB"] = FB, ["Coin"] = Coin, ["Gold"] = Gold,
                ["LV"] = LV, ["EXP"] = EXP, ["VIP"] = VIP, ["VIP_EXP"] = VIP_EXP, ["ProfilePic"] = ProfilePic,
                ["Country"] = Country, ["FreeWheelTime"] = FreeWheelTime, ["ContinuousDailyLoginCountForLuckyWheel"] = 0L,
                ["Gemstone"] = 0L, ["ContestCoin"] = 0L, ["isCreatedWebSiteAccount"] = isCreatedWebSiteAccount,
                ["FirstSignUpDate"] = FirstSignUpDate, ["CurrentSignUpDate"] = CurrentSignUpDate, ["SignUpRewardIdx"] = SignUpRewardIdx,
            };
        }
    }

    public class Game
    {
        public long GameID, LevelLimit = 1, PID, Price;
        public string IconName;
        public Game(long id, long levelLimit, long pid, long price) { GameID = id; LevelLimit = levelLimit; PID = pid; Price = price; IconName = "g" + id; }
    }

    public class State
    {
        public readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        public long nextGID = 100001;

        // The slot games of the game set: games 1 to 15, the last ones locked behind a level or gold (the same at each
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
