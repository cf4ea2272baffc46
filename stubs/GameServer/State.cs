// Stand-in of the game's server: its in-memory state (accounts, players, unlocked games).
using System;
using System.Collections.Generic;
using System.Linq;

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
        public readonly List<long> G8LastBonus = new List<long>(new long[7]);   // G8's last free-game wins, the newest last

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
        long nextGID = 100001;

        // The slot games of the game set: games 1 to 15, the last ones locked behind a level or gold.
        public readonly List<Game> games = Enumerable.Range(1, 15)
            .Select(i => new Game(i, i <= 10 ? 1 : 5 * (i - 9), i > 10 ? 1000 + i : 0, i > 10 ? 5 : 0)).ToList();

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
