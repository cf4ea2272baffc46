// Stand-in of the game's server: the answers to the commands that WebService.send posts. Each answer is a
// JSON list of {"Comm": <eS2C number>, "Data": {...}} whose keys are those the client's handler reads.
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

namespace GameServer
{
    public partial class Commands
    {
        public State state;
        public Commands(State state) { this.state = state; }

        class Request
        {
            public int comm;
            public Dictionary<string, object> data;
            public string account, password;
            public Account player;
            public string Get(string key) { return data.TryGetValue(key, out object v) ? v?.ToString() : null; }
        }

        readonly List<object> replies = new List<object>();
        // The command numbers received, in order.
        public readonly List<int> received = new List<int>();

        void Reply(long comm, Dictionary<string, object> data)
        {
            replies.Add(new Dictionary<string, object> { ["Comm"] = comm, ["Data"] = data });
        }

        static Dictionary<string, object> D(params object[] kv)
        {
            var d = new Dictionary<string, object>();
            for (int i = 0; i + 1 < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
            return d;
        }

        static Dictionary<string, object> Failed(string message) { return D("Result", 0L, "Message", message); }

        public string Handle(Dictionary<string, string> form)
        {
            replies.Clear();
            var r = new Request
            {
                comm = int.Parse(form["Comm"]),
                data = (form.TryGetValue("Data", out string d) ? Json.Deserialize(d) : null) as Dictionary<string, object> ?? new Dictionary<string, object>(),
                account = form.TryGetValue("Key1", out string k1) ? k1 : "",
                password = form.TryGetValue("Key2", out string k2) ? k2 : "",
            };
            r.player = state.Find(r.account, r.password);
            received.Add(r.comm);
            switch (r.comm)
            {
                case 99: Creator(r); break;
                case 111: AccountCheck(r); break;
                case 114: CreateWebSiteAccount(r); break;
                case 100: Login(r); break;
                default:
                    if (r.player == null) Reply(r.comm, D("Error", "not logged in"));
                    else Player(r);
                    break;
            }
            return Json.Serialize(replies);
        }

        // Credentials that the client keeps and logs in with (Creator 99, AccountCheck 111).
        Dictionary<string, object> Credentials(Account a, bool withResult)
        {
            var d = D("Account", a.name, "Password", a.password, "Token", a.token);
            if (withResult) d["Result"] = 1L;
            return d;
        }

        void Creator(Request r)
        {
            Account a;
            string bindID = r.Get("BindID");
            if (r.Get("Type") == "1" && !string.IsNullOrEmpty(bindID))
            {
                a = state.accounts.Values.FirstOrDefault(x => x.FB == bindID);
                if (a == null)
                {
                    a = state.NewAccount(null, state.NewToken());
                    a.FB = bindID;
                    a.PlayerName = r.Get("Name") ?? a.PlayerName;
                }
            }
            else a = state.NewAccount(null, state.NewToken());
            Reply(99, Credentials(a, false));
        }

        void AccountCheck(Request r)
        {
            Account a = state.Find(r.Get("BindID"), r.Get("Password"));
            if (a == null) Reply(111, Failed("Wrong account or password."));
            else Reply(111, Credentials(a, true));
        }

        void FacebookBinding(Request r, Account a)
        {
            string fb = r.Get("FB");
            if (string.IsNullOrEmpty(fb) || state.accounts.Values.Any(x => x != a && x.FB == fb)) { Reply(110, Failed("This Facebook account is bound to another player.")); return; }
            a.FB = fb;
            Reply(110, D("Result", 1L));
        }

        void CreateWebSiteAccount(Request r)
        {
            string name = r.Get("BindID"), password = r.Get("Password");
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password)) { Reply(114, Failed("Enter an account and a password.")); return; }
            if (state.accounts.ContainsKey(name)) { Reply(114, Failed("This account is taken.")); return; }
            Account a = r.player;
            if (a != null && a.isCreatedWebSiteAccount == 1) { Reply(114, Failed("This player already has an account.")); return; }
            if (a == null) a = state.NewAccount(name, password);
            else
            {
                state.accounts.Remove(a.name);
                a.name = name;
                a.password = password;
                state.accounts[name] = a;
            }
            a.isCreatedWebSiteAccount = 1;
            Reply(114, D("Result", 1L));
        }

        void Login(Request r)
        {
            Account a = r.player;
            if (a == null) { Reply(100, Failed("Wrong account or password.")); return; }
            a.LastLogonTime = State.Now;
            Dictionary<string, object> d = D("Result", 1L, "Token", a.token, "IAPType", 0L, "FaceBookLinkURL", "", "MOL_URL_Link", "",
                "PlayerData", a.PlayerData(), "MissionCount", MissionCount(a));
            foreach (var count in MailCounts(a)) d[count.Key] = count.Value;
            Reply(100, d);
        }

        void Player(Request r)
        {
            Account a = r.player;
            switch (r.comm)
            {
                case 101: Reply(101, D("PlayerData", a.PlayerData(), "MissionCount", MissionCount(a))); break;
                case 135: GameSet(a); break;
                case 707: GetOtherGameInfo(r, a); break;
                case 110: FacebookBinding(r, a); break;
                default:
                    if (!Contests(r, a) && !Bonuses(r, a) && !Shop(r, a) && !Social(r, a) && !Slot(r, a) && !Baccarat(r, a)) Console.Error.WriteLine("GameServer: command " + r.comm + " is not served by the stand-in");
                    break;
            }
        }

        void GameSet(Account a)
        {
            var result = state.games.Select(g => (object)D("GameID", g.GameID, "GameName", g.GameID, "IconName", g.IconName,
                "isOpen", g.Open ? 1L : 0L, "isComingSoon", g.Open ? 0L : 1L, "NewGame", 0L, "HotGame", 0L, "LevelLimit", g.LevelLimit, "PID", g.PID, "Price", g.Price,
                "betSort", "1|100$0;2|500$0;3|1000$0;4|5000$0;5|10000$0;6|50000$0")).ToList();
            Reply(135, D("GameSetVersion", 1L, "PlayerSlotUnlockData", a.unlockedGames.Cast<object>().ToList(), "Result", result));
        }
    }
}
