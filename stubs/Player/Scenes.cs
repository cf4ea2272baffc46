// Stand-in of the Unity player: the scene table. Each row names a scene's root objects and their components
// (and which of them start inactive, as windows do until the code opens them); the engine stand-in's
// blank-scene rules make the rest.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        public static readonly string[] build = { "init", "login", "lobby", "slotlobby", "gamescene" };

        // The rows of "gamescene", one a game, picked by Fantasy.instance.gameID.
        public static readonly Dictionary<int, Action> games = new Dictionary<int, Action>
        {
            [8] = G8,
        };

        public static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
        {
            ["init"] = () => Root("InitGame", typeof(InitGame)),
            ["login"] = Login,
            ["lobby"] = () =>
            {
                Inactive("FantasyLobby/contest", typeof(ContestUI));
                Add("FantasyLobby/luckyWheel", typeof(LuckyWheel));
                Inactive("FantasyLobby/billBoard", typeof(BillBoard));
                Inactive("FantasyLobby/mission", typeof(NewMission));
                Inactive("FantasyLobby/signInAward", typeof(SignInAward));
                Inactive("FantasyLobby/dailyBonusUI", typeof(DailyBonus));
                Add("FantasyLobby", typeof(FantasyLobby), typeof(BgScrollController));
                Inactive("LobbyUI/advertisingUI", typeof(AdvertisingUI));
                Add("LobbyUI/friendsUI", typeof(FriendsUI));
                Add("LobbyUI", typeof(LobbyUI), typeof(Online), typeof(CountryFlag));
                Add("Lobby_AudioPool", typeof(Lobby_AudioPool));
            },
            ["slotlobby"] = () =>
            {
                Add("SlotLobby", typeof(SlotLobby));
                Add("Lobby_AudioPool", typeof(Lobby_AudioPool));
            },
            ["gamescene"] = () =>
            {
                if (games.TryGetValue(Fantasy.instance.gameID, out Action row)) row();
                else Debug.LogError("No scene row for game " + Fantasy.instance.gameID);
            },
        };

        // The login scene: the managers live under "Fantasy", which is kept across scenes.
        static void Login()
        {
            Root("Fantasy", typeof(Fantasy));
            Inactive("Fantasy/Loading/bundleLoad", typeof(BundleLoading));
            Inactive("Fantasy/Loading/gameLoad", typeof(GameLoading));
            Inactive("Fantasy/Loading/baccaratLoading", typeof(BaccaratLoad));
            Inactive("Fantasy/Loading/circleLoading");
            Inactive("Fantasy/Loading/information");
            Add("Fantasy/Loading", typeof(Loading));
            Inactive("Fantasy/Layer/playerInfo", typeof(PlayerInfoUI));
            Inactive("Fantasy/Layer/messageBox", typeof(MessageBox));
            Inactive("Fantasy/Layer/coinShop", typeof(FantasyCashUI));
            Inactive("Fantasy/Layer/mailBox", typeof(MailBox));
            Inactive("Fantasy/Layer/topInfo/n_TopInfo", typeof(TopInfoNormal));
            // The game bar's pay-table button pictures, closed and open, are the scene's data too.
            var gameBar = Inactive("Fantasy/Layer/topInfo/g_TopInfo", typeof(TopInfoUIGame)).GetComponent<TopInfoUIGame>();
            ((List<Sprite>)typeof(TopInfoUIGame).GetField("changTableSprite", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(gameBar)).AddRange(new[] { new Sprite(), new Sprite() });
            Add("Fantasy/Layer/topInfo", typeof(TopInfo));
            Inactive("Fantasy/Layer/vipMessage", typeof(VipMessage));
            Add("Fantasy/Layer/winEffectUI", typeof(WinEffectUI));
            Inactive("Fantasy/Layer/levelUp", typeof(LevelUp));
            // The languages of the settings' list and its options are the scene's data (set in the editor in Unity).
            GameObject setting = Inactive("Fantasy/Layer/setting", typeof(Setting));
            setting.GetComponent<Setting>().languageList.AddRange(new[] { "zhTW", "EN", "zhCN" });
            setting.transform.Find("LangList").GetComponent<UnityEngine.UI.Dropdown>().AddOptions(new List<string> { "1900011", "1900012", "1900013" });
            Inactive("Fantasy/Layer/vipUI", typeof(VIPUI));
            Inactive("Fantasy/Layer/contestGameUI", typeof(ContestGameUI));
            Add("Fantasy/Layer/rewardUI", typeof(RewardUI));
            Inactive("Fantasy/Layer/webViewShop", typeof(MOLWebView));
            Inactive("Fantasy/Layer/createAccountUI", typeof(CreateAccount));
            Add("Fantasy/Layer/marquee", typeof(Marquee));
            Add("Fantasy/Layer", typeof(Layer));
            Add("Fantasy/FantasyService", typeof(FantasyService));
            Add("Fantasy/CoolDownTimer", typeof(CoolDownTimer));
            Add("Fantasy/Audio", typeof(AudioSource), typeof(AudioController));
            Add("Fantasy/Audio/TopLayer_AudioPool", typeof(TopLayer_AudioPool));
            Add("Fantasy/Layer/SwitchOptionUI", typeof(SwitchOptionUI));
            Root("Tables", typeof(Tables));
            Root("AssetBundleManager", typeof(BaseLoader));
            Root("LoginMgr", typeof(LoginMgr));
        }

        public static GameObject Root(string name, params Type[] components)
        {
            var go = new GameObject(name);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        // The object at a path from a root (made where missing), with these components added.
        public static GameObject Add(string path, params Type[] components)
        {
            string[] parts = path.Split('/');
            GameObject root = UnityEngine.Object.FindObjectsOfType<Transform>() is var all && Array.Find(all, t => t.parent == null && t.name == parts[0]) is Transform r
                ? r.gameObject : new GameObject(parts[0]);
            GameObject go = parts.Length == 1 ? root : root.transform.Find(string.Join("/", parts, 1, parts.Length - 1)).gameObject;
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        // An object that the scene holds inactive until the code opens it.
        public static GameObject Inactive(string path, params Type[] components)
        {
            GameObject go = Add(path);
            go.SetActive(false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        // G8: the UI holder, whose symbol prefabs (types 0 to 5, and 6 the electric shock), 10 lines and 6 bonus history
        // texts the code indexes, its auto-count buttons (named by count) and its closed pay table; then the controller and
        // its web service.
        static void G8()
        {
            var ui = Add("MainGame/mainGameUI", typeof(global::G8.G8MainGameUI)).GetComponent<global::G8.G8MainGameUI>();
            ui.SymbolPrefabList = new GameObject[7];
            for (int i = 0; i < 7; i++) ui.SymbolPrefabList[i] = Inactive("MainGame/mainGameUI/Symbol" + i);
            ui.LineList = new GameObject[10];
            for (int i = 0; i < 10; i++) ui.LineList[i] = Add("MainGame/mainGameUI/Line" + i);
            ui.HistoryTextList = new UnityEngine.UI.Text[6];
            for (int i = 0; i < 6; i++) ui.HistoryTextList[i] = Add("MainGame/mainGameUI/History" + i, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
            foreach (string count in new[] { "10", "20", "50", "100", "Auto" }) Add("MainGame/mainGameUI/autoPanelObj/" + count, typeof(UnityEngine.UI.Button));
            ui.payTable.SetActive(false);
            Add("MainGame", typeof(global::G8.G8WebService), typeof(global::G8.G8MainGame));
        }
    }
}
