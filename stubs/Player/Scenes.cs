// Stand-in of the Unity player: the scene table. Each row names a scene's root objects and their components
// (and which of them start inactive, as windows do until the code opens them); the engine stand-in's
// blank-scene rules make the rest.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        public static readonly string[] build = { "init", "login", "lobby", "slotlobby", "gamescene" };

        // The rows of "gamescene", one a game, picked by Fantasy.instance.gameID.
        public static readonly Dictionary<int, Action> games = new Dictionary<int, Action>
        {
            [5] = G5,
            [7] = G7,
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
            GameObject gameBar = Inactive("Fantasy/Layer/topInfo/g_TopInfo", typeof(TopInfoUIGame));
            // The pay-table button's two pictures (closed, open), a private serialized list.
            ((List<Sprite>)typeof(TopInfoUIGame).GetField("changTableSprite", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(gameBar.GetComponent<TopInfoUIGame>())).AddRange(new[] { new Sprite(), new Sprite() });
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

        // G5: a 3×3 grid of cells on 8 lines, the box bonus (5 boxes), the dragon; the inspector's links to the
        // slot, line and bonus parts, and the lists the code indexes (10 symbols, 3 info pages, the sound lists).
        static void G5()
        {
            var main = Add("MainGame", typeof(G5.G5MainGame), typeof(G5WebService)).GetComponent<G5.G5MainGame>();
            G5.G5MainGameUI ui = main.mainGameUI;
            for (int i = 0; i < 10; i++) { ui.symbolList.Add(new Sprite()); ui.symbolAnimList.Add(Add("MainGame/symbolAnimList/" + i)); }
            ui.winAnimationList.Add(Add("MainGame/dragon", typeof(Animator), typeof(G5.G5DragonAnimCtrl)).GetComponent<Animator>());
            foreach (string count in new[] { "10", "Auto" }) Add("MainGame/autoPanelObj/" + count, typeof(UnityEngine.UI.Button));
            ui.payTable.SetActive(false);
            var info = ui.payTable.AddComponent<G5InfoPage>();
            for (int i = 0; i < 3; i++) info.languageObjList.Add(Add("MainGame/payTable/" + i));
            // The slot part starts before its cells, which it numbers.
            main.symbolSlotCtrl = Add("MainGame/Slot/Cells", typeof(G5.G5SymbolSlotCtrl)).GetComponent<G5.G5SymbolSlotCtrl>();
            for (int i = 0; i < 9; i++)
            {
                Add("MainGame/Slot/Cells/" + i, typeof(G5.G5SymbolCell));
                Add("MainGame/Slot/AnimSlot/" + i / 3 + "/" + i % 3);
                Add("MainGame/Slot/listen_all/" + i);
                Add("MainGame/Slot/overall/" + i);
            }
            for (int i = 0; i < 8; i++) { Add("MainGame/Slot/Line/" + i); Add("MainGame/Slot/LIGHT/" + i); }
            main.lineCtrl = Add("MainGame/Slot/Line", typeof(G5.G5LineCtrl)).GetComponent<G5.G5LineCtrl>();
            for (int i = 0; i < 5; i++) Add("MainGame/BoxGame/BSGAMEChoose/choseUI/BOXPosition/" + i, typeof(G5.G5BoxCtrl));
            Inactive("MainGame/BoxGame/BSGAMEChoose/account", typeof(G5.G5BoxScorePanel));
            main.subGameCtrl = Add("MainGame/BoxGame", typeof(G5.G5BoxGame)).GetComponent<G5.G5BoxGame>();
            G5SlotGameClips clips = main.gameAudio._clips;
            for (int i = 0; i < 4; i++) clips.Btn_Spins.Add(new ClipSet());
            for (int i = 0; i < 3; i++) { clips.EventSymbolShow.Add(new ClipSet()); clips.WinLineSounds.Add(new ClipSet()); }
        }

        // G7: 6 reels of 4 rows (each reel two strips of 4 rows and 3 big-symbol slots), 50 lines, a pay table of 3
        // pages, 13 symbols; the free game's parts on the bonus object, as the inspector links them.
        static void G7()
        {
            for (int c = 0; c < 6; c++)
            {
                for (int i = 0; i < 7; i++) { Add("MainGame/columnCtrl/" + c + "/1/" + i); Add("MainGame/columnCtrl/" + c + "/0/" + i); }
                Add("MainGame/AnimSlot/" + c);
                Add("MainGame/LockSlot/" + c);
            }
            for (int i = 0; i < 50; i++) Add("MainGame/lineCtrl/" + i);
            Add("MainGame/bonusGame", typeof(G7FreeGame));
            GameObject main = Add("MainGame", typeof(G7MainGame), typeof(G7WebService));
            // The wild arrows' layer lies beside the reels, not among them.
            Add("MainGame/columnCtrl/wildEffect").transform.SetParent(main.transform, false);
            G7MainGameUI ui = main.GetComponent<G7MainGame>().gameUI;
            for (int i = 0; i < 13; i++) { ui.symbolList.Add(Add("MainGame/symbolList/" + i)); ui.symbolAnimList.Add(Add("MainGame/symbolAnimList/" + i)); }
            foreach (string count in new[] { "10", "Auto" }) Add("MainGame/autoPanelObj/" + count, typeof(UnityEngine.UI.Button));
            ui.payTable.SetActive(false);
            for (int i = 0; i < 3; i++)
            {
                Add("MainGame/payTable/Page/" + i).SetActive(i == 0);
                Add("MainGame/payTable/UI/Point/" + i + "/point").SetActive(i == 0);
            }
            ui.payTable.AddComponent<G7InfoPage>();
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
    }
}
