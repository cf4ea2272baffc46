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
            [13] = G13,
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
            // The in-game top bar's two looks of its pay-table button (closed, open) are the scene's data.
            SerializedList<Sprite>(Inactive("Fantasy/Layer/topInfo/g_TopInfo", typeof(TopInfoUIGame)).GetComponent<TopInfoUIGame>(), "changTableSprite")
                .AddRange(new[] { new Sprite(), new Sprite() });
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

        // Game 13: "MainGame" holds the controller and its web service; the parts its fields name (columnCtrl,
        // lineCtrl, bonusGame, gameAudio...) are its blank children. The scene's data: six reels of two strips of
        // four symbol slots, beside "AnimSlot" (one a reel); the 50 lines, hidden; the auto panel's buttons, named
        // by their spin counts; the pay table's three pages, closed; the prefabs of the 12 symbols (each labelled
        // with its number in place of its art) and of their animations; the card pick, closed, with its 16 card
        // places; the bonus's four result panels, hidden.
        static void G13()
        {
            GameObject game = Add("MainGame", typeof(G13WebService), typeof(G13MainGame));
            G13MainGame main = game.GetComponent<G13MainGame>();
            for (int c = 0; c < 6; c++)
            {
                main.columnCtrl.transform.GetChild(c).GetChild(0).GetChild(3);
                main.columnCtrl.transform.GetChild(c).GetChild(1).GetChild(3);
                game.transform.Find("AnimSlot").GetChild(c);
            }
            for (int i = 0; i < 50; i++) main.lineCtrl.transform.GetChild(i).gameObject.SetActive(false);
            foreach (string count in new[] { "10", "25", "50", "100", "Auto" }) main.gameUI.autoPanelObj.transform.Find(count).gameObject.AddComponent<UnityEngine.UI.Button>();
            main.gameUI.payTable.SetActive(false);
            main.gameUI.payTable.AddComponent<G13InfoPage>();
            for (int i = 1; i < 3; i++)
            {
                main.gameUI.payTable.transform.Find("Page").GetChild(i).gameObject.SetActive(false);
                main.gameUI.payTable.transform.Find("UI/Point").GetChild(i).Find("point").gameObject.SetActive(false);
            }
            Transform symbols = Inactive("MainGame/symbolList").transform, anims = Inactive("MainGame/symbolAnimList").transform;
            for (int i = 0; i < 12; i++)
            {
                main.gameUI.symbolList.Add(symbols.GetChild(i).gameObject);
                symbols.GetChild(i).gameObject.AddComponent<UnityEngine.UI.Text>().text = i.ToString();
                main.gameUI.symbolAnimList.Add(anims.GetChild(i).gameObject);
            }
            GameObject pick = game.transform.Find("bonusGame/bonusGameUI").gameObject;
            pick.SetActive(false);
            for (int i = 0; i < 16; i++) SerializedList<GameObject>(pick.GetComponent<G13BonusChoseUI>(), "cardPosList").Add(pick.transform.Find("cardPosList").GetChild(i).gameObject);
            for (int i = 0; i < 4; i++)
            {
                GameObject panel = game.transform.Find("bonusGame/winEffectPanelList").GetChild(i).gameObject;
                panel.SetActive(false);
                SerializedList<GameObject>(main.bonusGame, "winEffectPanelList").Add(panel);
            }
        }

        // A serialized list of a component that the code indexes, to be given the scene's placeholders.
        static List<T> SerializedList<T>(object component, string field)
        {
            return (List<T>)component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(component);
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
