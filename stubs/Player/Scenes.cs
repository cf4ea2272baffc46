// Stand-in of the Unity player: the scene table. Each row names a scene's root objects and their components
// (and which of them start inactive, as windows do until the code opens them); the engine stand-in's
// blank-scene rules make the rest.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        public static readonly string[] build = { "init", "login", "lobby", "slotlobby", "gamescene" };

        // The rows of "gamescene", one a game, picked by Fantasy.instance.gameID.
        public static readonly Dictionary<int, Action> games = new Dictionary<int, Action>
        {
            [4] = G4,
            [9] = G9,
            [15] = G15,
        };

        public static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
        {
            ["init"] = () => Root("InitGame", typeof(InitGame)),
            ["login"] = Login,
            ["lobby"] = () =>
            {
                Inactive("FantasyLobby/contest", typeof(ContestUI));
                // The wheel's three wheels, their level-up effects and the pins' grey pictures are the scene's data.
                LuckyWheel wheel = Add("FantasyLobby/luckyWheel", typeof(LuckyWheel)).GetComponent<LuckyWheel>();
                Fill(wheel, "WheelGameObject", new[] { "green", "blue", "red" }.Select(w => Add("FantasyLobby/luckyWheel/luckywheel/wheel/" + w)).ToArray());
                Fill(wheel, "ChangeWheelEffect", new[] { "green", "blue", "red" }.Select(w => Add("FantasyLobby/luckyWheel/luckywheel/wheel/" + w + "/levelUp")).ToArray());
                Fill(wheel, "ArrowSpriteList_G", new Sprite(), new Sprite(), new Sprite());
                foreach (var (color, pads) in new[] { ("green", 16), ("blue", 10), ("red", 6) })
                    for (int i = 0; i < pads; i++) Add("FantasyLobby/luckyWheel/luckywheel/wheel/" + color + "/Image (1)/lightPads/" + i, typeof(UnityEngine.UI.Image));
                Inactive("FantasyLobby/billBoard", typeof(BillBoard));
                Inactive("FantasyLobby/mission", typeof(NewMission));
                // The sign-in award's seven days and its coin picture are the scene's data.
                SignInAward signIn = Inactive("FantasyLobby/signInAward", typeof(SignInAward)).GetComponent<SignInAward>();
                Fill(signIn, "giftList", Enumerable.Range(1, 7).Select(i => Add("FantasyLobby/signInAward/day" + i)).ToArray());
                Fill(signIn, "coinImgList", new Sprite());
                Fill(signIn, "g_coinImgList", new Sprite());
                Inactive("FantasyLobby/dailyBonusUI", typeof(DailyBonus));
                Add("FantasyLobby", typeof(FantasyLobby), typeof(BgScrollController));
                Inactive("LobbyUI/advertisingUI", typeof(AdvertisingUI));
                Add("LobbyUI/friendsUI/friendScrollContent/Button_Who'sPlay?");   // the friend list's first row, kept when it is refilled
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
            foreach (string part in new[] { "bg", "logo", "tip", "loadingbar" }) Add("Fantasy/Loading/baccaratLoading/" + part);   // the fourth holds the bar and its percent
            Inactive("Fantasy/Loading/baccaratLoading", typeof(BaccaratLoad));
            Inactive("Fantasy/Loading/circleLoading");
            Inactive("Fantasy/Loading/information");
            Add("Fantasy/Loading", typeof(Loading));
            // The profile's avatar buttons, one a head picture, and the play record's small icons, one a game of the game set.
            PlayerInfoUI playerInfo = Inactive("Fantasy/Layer/playerInfo", typeof(PlayerInfoUI)).GetComponent<PlayerInfoUI>();
            Fill(playerInfo.profilePage, "avatarToggleList", Enumerable.Range(0, 10)
                .Select(i => playerInfo.profilePage.transform.Find("avatarChangePage/Selectyouravatar/head" + i).GetComponent<UnityEngine.UI.Button>()).ToArray());
            Fill(playerInfo.recodePage, "smallIconList", Enumerable.Range(0, 15).Select(i => new Sprite()).ToArray());
            Inactive("Fantasy/Layer/messageBox", typeof(MessageBox));
            // The shop's tabs (gold, coin, activity, gift package: the ActivityFlag each sends is its ShopTypeEnum value),
            // its pages in that order, and a picture of each kind of item, are the scene's data.
            GameObject shop = Inactive("Fantasy/Layer/coinShop", typeof(FantasyCashUI));
            foreach (string tab in new[] { "Gold", "Coin", "Activity", "GiftPackage" }) Add("Fantasy/Layer/coinShop/GroupBtn/Viewport/Content/" + tab, typeof(UnityEngine.UI.Button));
            Fill(shop.GetComponent<FantasyCashUI>(), "shopTypeConstList", 0, 1, 2, 3);
            Fill(shop.GetComponent<FantasyCashUI>(), "shopPageList", new[] { "goldPage", "coinPage", "activityPage", "giftPackagePage" }.Select(p => Add("Fantasy/Layer/coinShop/" + p)).ToArray());
            Fill(shop.GetComponent<FantasyCashUI>(), "goldImgList", new Sprite());
            Fill(shop.GetComponent<FantasyCashUI>(), "coinImgList", new Sprite());
            Inactive("Fantasy/Layer/mailBox", typeof(MailBox));
            Inactive("Fantasy/Layer/topInfo/n_TopInfo", typeof(TopInfoNormal));
            // The pay-table button's two looks (closed, open) are the scene's sprites.
            Fill(Inactive("Fantasy/Layer/topInfo/g_TopInfo", typeof(TopInfoUIGame)).GetComponent<TopInfoUIGame>(), "changTableSprite", new Sprite(), new Sprite());
            Add("Fantasy/Layer/topInfo", typeof(TopInfo));
            Inactive("Fantasy/Layer/vipMessage", typeof(VipMessage));
            Add("Fantasy/Layer/winEffectUI", typeof(WinEffectUI));
            Inactive("Fantasy/Layer/levelUp", typeof(LevelUp));
            // The languages of the settings' list and its options are the scene's data (set in the editor in Unity).
            GameObject setting = Inactive("Fantasy/Layer/setting", typeof(Setting));
            setting.GetComponent<Setting>().languageList.AddRange(new[] { "zhTW", "EN", "zhCN" });
            setting.transform.Find("LangList").GetComponent<UnityEngine.UI.Dropdown>().AddOptions(new List<string> { "1900011", "1900012", "1900013" });
            // The settings' music, sound and vibrate switches and their on/off texts are the scene's data.
            foreach (string item in new[] { "Music", "Sound", "Vibrate" })
                setting.GetComponent<Setting>().sliderTextList.Add(Add("Fantasy/Layer/setting/Slider/" + item, typeof(UnityEngine.UI.Slider)).transform.Find("Text").GetComponent<UnityEngine.UI.Text>());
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

        // A serialized list or array of a component, filled as the scene holds it.
        public static void Fill(Component c, string field, params object[] items)
        {
            var f = c.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            var list = (System.Collections.IList)(f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), items.Length) : f.GetValue(c));
            for (int i = 0; i < items.Length; i++)
                if (f.FieldType.IsArray) list[i] = items[i]; else list.Add(items[i]);
            f.SetValue(c, list);
        }

        // G9: the controller, its UI, web service and sounds on "MainGame". The scene's data: the bear pictures (one a
        // BearType, each showing its colour number where its art would be) and the line pieces, kept under an inactive
        // object as prefabs; the 36 slots of the board and of the bonus board; the five jackpot bears; the history and
        // odds texts; the odds (the server stand-in's pay: 5, 10, 15 and 20 times the bet for 3 to 6 alike, each
        // colour); the auto table's count buttons; the pay table's pages, each showing its number (G13InfoPage turns
        // them, as G9 has no page script).
        static void G9()
        {
            Inactive("MainGame/StopBtn");
            Inactive("MainGame/Bonuslogo");
            Inactive("MainGame/BonusGameJackPot");
            foreach (string count in new[] { "10", "50", "100" }) Add("MainGame/MainGameAutoTable/" + count, typeof(UnityEngine.UI.Button));
            for (int i = 0; i < 3; i++)
            {
                GameObject page = Add("MainGame/payTable/Page/" + i, typeof(UnityEngine.UI.Text));
                page.GetComponent<UnityEngine.UI.Text>().text = "page " + (i + 1);
                page.SetActive(i == 0);
                Add("MainGame/payTable/UI/Point/" + i + "/point").SetActive(i == 0);
            }
            Inactive("MainGame/payTable", typeof(G13InfoPage));
            Inactive("MainGame/Prefabs");
            G9MainGameUI ui = Add("MainGame", typeof(G9MainGameUI)).GetComponent<G9MainGameUI>();
            ui.BearItemList = new GameObject[8];
            for (int i = 0; i < ui.BearItemList.Length; i++)
            {
                ui.BearItemList[i] = Add("MainGame/Prefabs/Bear" + i, typeof(UnityEngine.UI.Text));
                ui.BearItemList[i].GetComponent<UnityEngine.UI.Text>().text = i.ToString();
            }
            ui.LineList = new GameObject[5];
            ui.BearImageList = new GameObject[5];
            ui.JackPotBearList = new Sprite[5];
            for (int i = 0; i < 5; i++)
            {
                ui.LineList[i] = Add("MainGame/Prefabs/Line" + i);
                ui.BearImageList[i] = Inactive("MainGame/BonusGameJackPot/Bear" + i);
                ui.JackPotBearList[i] = new Sprite { name = "JackPotBear" + i };
            }
            ui.slotList = new GameObject[36];
            ui.BonusSlotList = new GameObject[36];
            for (int i = 0; i < 36; i++)
            {
                ui.slotList[i] = Add("MainGame/slotList/" + i);
                ui.BonusSlotList[i] = Add("MainGame/BonusSlotList/" + i);
            }
            ui.HistoryTextList = new UnityEngine.UI.Text[5];
            for (int i = 0; i < 5; i++) ui.HistoryTextList[i] = Add("MainGame/LastBonus/" + i, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
            ui.OddsTableText = new UnityEngine.UI.Text[20];
            float[] odds = new float[20];
            for (int i = 0; i < 20; i++)
            {
                ui.OddsTableText[i] = Add("MainGame/OddsTableText/" + i, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
                odds[i] = 5 * (i % 4 + 1);
            }
            Add("MainGame", typeof(G9WebService), typeof(G9AudioPool), typeof(G9MainGame)).GetComponent<G9MainGame>().OddsTable = odds;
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

        // Game 4: "MainGame" holds the controller and its web service; five columns of two strips of three slots, their
        // animation slots and the 25 lines stand beside the column and line controllers. The symbol prefabs carry
        // their picture's name as a label, the info pages their number.
        static void G4()
        {
            for (int c = 0; c < 5; c++)
                for (int r = 0; r < 3; r++)
                {
                    Add("MainGame/columnCtrl/" + c + "/1/" + r);
                    Add("MainGame/columnCtrl/" + c + "/2/" + r);
                    Add("MainGame/AnimSlot/" + c + "/" + r);
                }
            for (int i = 0; i < 25; i++) Add("MainGame/Line/" + i);
            for (int i = 0; i < 3; i++)
            {
                GameObject page = Add("MainGame/payTable/Page/" + i, typeof(UnityEngine.UI.Text));
                page.GetComponent<UnityEngine.UI.Text>().text = "page " + (i + 1);
                page.SetActive(i == 0);
                Add("MainGame/payTable/UI/Point/" + i + "/point").SetActive(i == 0);
            }
            Inactive("MainGame/payTable", typeof(G4InfoPage));
            foreach (string name in new[] { "10", "50", "100", "Auto" }) Add("MainGame/autoPanelObj/" + name, typeof(UnityEngine.UI.Button));
            Inactive("MainGame/freeSpinCount");
            Inactive("MainGame/jpOddsPanel");
            Inactive("MainGame/bonusGame/FreeSpinOpening");
            Inactive("MainGame/bonusGame/FreeSpinEnding");
            GameObject main = Add("MainGame", typeof(G4MainGame), typeof(G4WebService));
            G4MainGame game = main.GetComponent<G4MainGame>();
            for (int c = 0; c < 5; c++) game.columnCtrl.columnList.Add(Add("MainGame/columnCtrl/" + c, typeof(G4Column)).GetComponent<G4Column>());
            game.gameUI.freeSpinCountTxt.transform.SetParent(game.gameUI.freeSpinCount.transform);
            game.gameUI.jpCountTxt.transform.SetParent(game.gameUI.jpOddsPanel.transform);
            Fill(game.bonusGame.gameObject.AddComponent<G4FreeGame>(), "winEffectPanelList", Inactive("MainGame/bonusGame/winEffect/0"), Inactive("MainGame/bonusGame/winEffect/1"));
            Transform prefabs = Root("G4Prefabs").transform;
            for (int i = 0; i < 8; i++)
            {
                string name = ((G4SymbolType)i).ToString();
                GameObject symbol = prefabs.Find(name).gameObject;
                symbol.AddComponent<UnityEngine.UI.Text>().text = name;
                game.gameUI.symbolList.Add(symbol);
                game.gameUI.symbolAnimList.Add(prefabs.Find("Anim" + name).gameObject);
            }
            prefabs.gameObject.SetActive(false);
        }

        // Game 15, the baccarat table: the controller, its web service and sounds on "MainGame", and the parts it finds.
        // The scene's data: the five bet areas (named after them, as are their totals and each seat's chip holders),
        // the four chip buttons (value, check mark) before the chip prefabs, the table list's buttons, the auto pages'
        // and the fixed auto's bars in the order the code reads them, the follow window's seats, the road's counts and
        // cells (each mark showing its name), the alerts' parts in their panels, and the sprites the code indexes: the
        // 52 cards, four chips of each table level, the table art of each level and language. Inactive until the code
        // opens them: the alerts, the disconnect notice, the table list, the auto round page, the pay table.
        static void G15()
        {
            string[] areas = { "PlayerPair", "Player", "Tie", "Banker", "BankerPair" };
            foreach (string area in areas) Add("MainGame/GameArea/FiveBetArea/" + area);
            foreach (string area in areas) Add("MainGame/GameArea/BetAmountPanel/" + area);
            for (int seat = 0; seat < 7; seat++)
                foreach (string area in areas) Add("MainGame/PlayerChipsArea/" + seat + "/" + area);
            for (int i = 0; i < 4; i++)
            {
                Add("MainGame/LOBBY/Chips/" + i + "/Value", typeof(UnityEngine.UI.Text));
                Inactive("MainGame/LOBBY/Chips/" + i + "/Checkmark");
            }
            for (int i = 0; i < 4; i++)
            {
                Add("MainGame/LOBBY/Chips/ChipSmall/" + i + "/Value", typeof(UnityEngine.UI.Text));
                Inactive("MainGame/LOBBY/Chips/ChipSmall/" + i);
            }
            foreach (string name in new[] { "Title", "lower", "mid", "high" }) Add("MainGame/LOBBY/GameButton/TableUI/" + name);
            Inactive("MainGame/LOBBY/GameButton/TableUI");
            foreach (string name in new[] { "Title", "Back", "Player", "Banker", "Start" }) Add("MainGame/LOBBY/AutoRoundpage/" + name);
            Inactive("MainGame/LOBBY/AutoRoundpage");
            foreach (string name in new[] { "Title", "Fix", "1248cable", "11235cable", "1326", "1248", "Cancel" }) Add("MainGame/LOBBY/AutoModePage/" + name);
            foreach (string name in new[] { "Title" }.Concat(areas).Concat(new[] { "RoundDrop", "Start", "X" })) Add("MainGame/LOBBY/FixAutoPage/" + name);
            Add("MainGame/LOBBY/FixAutoPage", typeof(G15FixAutoPage));
            foreach (string name in new[] { "Title" }.Concat(Enumerable.Range(0, 7).Select(i => "Seat" + i))) Add("MainGame/LOBBY/mingleChoose/MRUI/" + name);
            string road = "MainGame/LOBBY/RecordTable/RecordTable_big/RecordTable_UI";
            foreach (string count in new[] { "PpairText", "PlayerText", "TieText", "BankerText", "BpairText" }) Add(road + "/" + count, typeof(UnityEngine.UI.Text));
            for (int c = 0; c < 22; c++)
                for (int r = 0; r < 4; r++)
                {
                    foreach (string mark in new[] { "Player", "Tie", "Banker", "Bpair", "Ppair" })
                        Add(road + "/SymbolSlot/" + c + "/" + r + "/" + mark, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>().text = mark;
                    Add(road + "/SymbolSlot/" + c + "/" + r + "/Score", typeof(UnityEngine.UI.Text));
                }
            Add(road, typeof(G15ControlRecord));
            Add("MainGame/LOBBY/PokerAnim", typeof(G15CardAnim));
            Add("MainGame/LOBBY/Timer", typeof(G15Timer));
            Add("MainGame/GameArea/FiveBetArea", typeof(G15FiveBetArea));
            foreach (string name in new[] { "objCoinLack", "raiseTime", "Circle" }) Inactive("MainGame/Alert/" + name);
            Inactive("MainGame/Alert/DisconnectSever", typeof(G15DisconnectSever));
            G15Alert alert = Add("MainGame/Alert", typeof(G15Alert)).GetComponent<G15Alert>();
            foreach (Component part in new Component[] { alert.lackText, alert.lackBtn }) part.transform.SetParent(alert.objCoinLack.transform);
            foreach (Component part in new Component[] { alert.timeText, alert.raiseText, alert.raiseYesBtn, alert.raiseNoBtn }) part.transform.SetParent(alert.raiseTime.transform);
            Inactive("MainGame/Info");
            // The web service's mainGame is the controller beside it (its Awake takes it): the blank one made for the field goes.
            UnityEngine.Object.DestroyImmediate(Add("MainGame", typeof(G15WebService)).transform.Find("mainGame").gameObject);
            G15MainGame game = Add("MainGame", typeof(G15AudioPool), typeof(G15MainGame)).GetComponent<G15MainGame>();
            Fill(game, "pokerCardSpriteList", Enumerable.Range(0, 52).Select(i => new Sprite()).ToArray());
            Fill(game, "chipsImageList", Enumerable.Range(0, 12).Select(i => new Sprite()).ToArray());
            string[] levels = { "lower", "mid", "high" };
            game.g15UI.croupierSprite.AddRange(levels.Select(l => new Sprite()));
            game.g15UI.TableSpriteEN.AddRange(levels.Select(l => new Sprite()));
            game.g15UI.TableSpriteCN.AddRange(levels.Select(l => new Sprite()));
            game.g15UI.tableBackGround.AddRange(levels.Select(l => Add("MainGame/Table/" + l + "/Background", typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>()));
            foreach (List<Sprite> buttons in new[] { game.g15UI.lowerGreenEN, game.g15UI.lowerGreenCN, game.g15UI.midBlueEN, game.g15UI.midBlueCN, game.g15UI.highRedEN, game.g15UI.highRedCN })
                buttons.AddRange(areas.Select(a => new Sprite()));
        }
    }
}
