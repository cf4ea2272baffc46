// Stand-in of the Unity player: the scene table. Each row names a scene's root objects and their components
// (and which of them start inactive, as windows do until the code opens them); the engine stand-in's
// blank-scene rules make the rest.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        public static readonly string[] build = { "init", "login", "lobby", "slotlobby", "gamescene" };

        // The rows of "gamescene", one a game, picked by Fantasy.instance.gameID.
        public static readonly Dictionary<int, Action> games = new Dictionary<int, Action>
        {
            [1] = G1,
            [2] = G2,
            [3] = G3,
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
            // The game top bar's pay-table button has two looks, closed and open (scene data).
            Serialized<Sprite>(Inactive("Fantasy/Layer/topInfo/g_TopInfo", typeof(TopInfoUIGame)), typeof(TopInfoUIGame), "changTableSprite")
                .AddRange(new[] { new Sprite { name = "payTableClosed" }, new Sprite { name = "payTableOpen" } });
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

        // G1: the slot screen, the controller and its web service, the 11 symbol sprites and animations the code indexes,
        // and the egg pick's 3 eggs (one for each count of free games: 6, 9, 12).
        static void G1()
        {
            SlotScreen(typeof(G1InfoPage));
            G1MainGameUI ui = Add("MainGame", typeof(G1MainGame), typeof(G1WebService)).GetComponent<G1MainGame>().gameUI;
            for (int i = 0; i < 11; i++)
            {
                ui.symbolList.Add(new Sprite { name = "symbol" + i });
                ui.symbolAnimList.Add(Add("MainGame/symbolAnim" + i));
            }
            List<GameObject> eggs = Serialized<GameObject>(Inactive("MainGame/bonusGame/FreeSpinChoose", typeof(G1BonusChose)), typeof(G1BonusChose), "choseList");
            for (int i = 0; i < 3; i++) eggs.Add(Add("MainGame/bonusGame/FreeSpinChoose/Egg" + i, typeof(Button)));
        }

        // G2: as G1, with the 4 prefabs of the fifteen-symbol display and the box pick's 3 boxes.
        static void G2()
        {
            SlotScreen(typeof(G2InfoPage));
            G2MainGameUI ui = Add("MainGame", typeof(G2MainGame), typeof(G2WebService)).GetComponent<G2MainGame>().gameUI;
            for (int i = 0; i < 11; i++)
            {
                ui.symbolList.Add(new Sprite { name = "symbol" + i });
                ui.symbolAnimList.Add(Add("MainGame/symbolAnim" + i));
            }
            for (int i = 0; i < 4; i++) ui.FifteenSymbolList.Add(Add("MainGame/fifteenSymbol" + i));
            List<GameObject> boxes = Serialized<GameObject>(Inactive("MainGame/bonusGame/FreeSpinChoose", typeof(G2BonusChose)), typeof(G2BonusChose), "choseList");
            for (int i = 0; i < 3; i++) boxes.Add(Add("MainGame/bonusGame/FreeSpinChoose/Box" + i, typeof(Button)));
        }

        // G3: as G2, with its symbols as prefabs, and no pick.
        static void G3()
        {
            SlotScreen(typeof(G3InfoPage));
            G3MainGameUI ui = Add("MainGame", typeof(G3MainGame), typeof(G3WebService)).GetComponent<G3MainGame>().gameUI;
            for (int i = 0; i < 11; i++)
            {
                ui.symbolList.Add(Add("MainGame/symbol" + i));
                ui.symbolAnimList.Add(Add("MainGame/symbolAnim" + i));
            }
            for (int i = 0; i < 4; i++) ui.FifteenSymbolList.Add(Add("MainGame/fifteenSymbol" + i));
        }

        // The slot screen of games 1 to 3 under "MainGame", made before the controller that its fields name: 5 reels of two
        // strips of 3 cells (columnCtrl) and their animation slots (AnimSlot), 25 lines (lineCtrl), the auto-count buttons
        // (named by count), the closed pay table of 3 pages, and the bonus game (bonusGame).
        static void SlotScreen(Type infoPage)
        {
            for (int c = 0; c < 5; c++)
                for (int r = 0; r < 3; r++)
                {
                    Add("MainGame/columnCtrl/" + c + "/0/" + r);
                    Add("MainGame/columnCtrl/" + c + "/1/" + r);
                    Add("MainGame/AnimSlot/" + c + "/" + r);
                }
            for (int i = 0; i < 25; i++) Add("MainGame/lineCtrl/" + i);
            foreach (string count in new[] { "10", "20", "50", "100", "Auto" }) Add("MainGame/autoPanelObj/" + count, typeof(Button));
            Inactive("MainGame/payTable", infoPage);
            for (int i = 0; i < 3; i++)
            {
                Add("MainGame/payTable/Page/" + i).SetActive(i == 0);
                Add("MainGame/payTable/UI/Point/" + i + "/point").SetActive(i == 0);
            }
            Add("MainGame/bonusGame");
        }

        // The list that a private serialized field of a component holds.
        static List<T> Serialized<T>(GameObject go, Type component, string field)
        {
            return (List<T>)component.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(go.GetComponent(component));
        }
    }
}
