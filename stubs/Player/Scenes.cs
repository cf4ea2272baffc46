// Stand-in of the Unity player: the scene table. Each row names a scene's root objects and their components
// (and which of them start inactive, as windows do until the code opens them); the engine stand-in's
// blank-scene rules make the rest.
using System;
using System.Collections.Generic;
using System.Linq;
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
            [4] = G4,
            [5] = G5,
            [6] = G6,
            [7] = G7,
            [8] = G8,
            [9] = G9,
            [10] = G10,
            [11] = G11,
            [13] = G13,
            [14] = G14,
            [15] = G15,
        };

        public static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
        {
            ["init"] = () => Root("InitGame", typeof(InitGame)),
            ["login"] = Login,
            ["lobby"] = () =>
            {
                // The contest window's five gemstone tiers and its special jackpot's first number are the scene's data, and so is the
                // contest invite window.
                ContestUI contest = Inactive("FantasyLobby/contest", typeof(ContestUI)).GetComponent<ContestUI>();
                Fill(contest, "collectionNeedTxtList", Enumerable.Range(0, 5).Select(i => Add("FantasyLobby/contest/bottomUI/bar/need" + i, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>()).ToArray());
                Add("FantasyLobby/contest/top/Text", typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>().text = "0";
                Add("FantasyLobby/ContestInviteUI", typeof(ContestInviteUI));
                // The wheel's three wheels, their level-up effects and the pins' grey pictures are the scene's data.
                LuckyWheel wheel = Add("FantasyLobby/luckyWheel", typeof(LuckyWheel)).GetComponent<LuckyWheel>();
                Fill(wheel, "WheelGameObject", new[] { "green", "blue", "red" }.Select(w => Add("FantasyLobby/luckyWheel/luckywheel/wheel/" + w)).ToArray());
                Fill(wheel, "ChangeWheelEffect", new[] { "green", "blue", "red" }.Select(w => Add("FantasyLobby/luckyWheel/luckywheel/wheel/" + w + "/levelUp")).ToArray());
                Fill(wheel, "ArrowSpriteList_G", new Sprite(), new Sprite(), new Sprite());
                foreach (var (color, pads) in new[] { ("green", 16), ("blue", 10), ("red", 6) })
                    for (int i = 0; i < pads; i++) Add("FantasyLobby/luckyWheel/luckywheel/wheel/" + color + "/Image (1)/lightPads/" + i, typeof(UnityEngine.UI.Image));
                Inactive("FantasyLobby/luckyWheel/luckywheel/wheel/morewheel", typeof(MoreWheel));
                // So are the wheels' value texts, one a segment, and the six of the VIP wheel that the wheel info copies for each level.
                foreach (var (color, texts) in new[] { ("green", 16), ("blue", 10), ("red", 6), ("morewheel/redShell/red (2)", 6) })
                    for (int i = 0; i < texts; i++) Add("FantasyLobby/luckyWheel/luckywheel/wheel/" + color + "/Image (1)/Text/" + i, typeof(UnityEngine.UI.Text));
                // The rankings' tabs (day, week, month and a fourth), the rows' two colours and the first three's crowns are the scene's data.
                BillBoard board = Inactive("FantasyLobby/billBoard", typeof(BillBoard)).GetComponent<BillBoard>();
                Fill(board, "topBtnList", Enumerable.Range(0, 4).Select(i => Add("FantasyLobby/billBoard/topBtnList/" + i, typeof(UnityEngine.UI.Button)).GetComponent<UnityEngine.UI.Button>()).ToArray());
                Fill(board, "rankingPlayerBGColor", Color.white, Color.gray);
                Fill(board, "rankingPlayerChrownIcon", new Sprite(), new Sprite(), new Sprite());
                // The mission tabs' titles (rookie, daily, challenge, three days) and the achievements' row colours are the scene's data.
                Fill(Inactive("FantasyLobby/mission", typeof(NewMission)).GetComponent<NewMission>(), "MissionTypeStrList", "1005001", "1005002", "1005003", "1005004");
                Fill(Add("FantasyLobby/mission/achievementsUI").GetComponent<Achievements>(), "itemBGColor", Color.white, Color.gray);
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
            // The loading screen's tips, in turn.
            Fill(Inactive("Fantasy/Loading/gameLoad", typeof(GameLoading)).GetComponent<GameLoading>(), "descStringIdList", "1101001", "1101002");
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
            // The in-game contest window's five rows of players are the scene's data.
            Fill(Inactive("Fantasy/Layer/contestGameUI", typeof(ContestGameUI)).GetComponent<ContestGameUI>(), "playerItemList",
                Enumerable.Range(0, 5).Select(i => Add("Fantasy/Layer/contestGameUI/players/" + i)).ToArray());
            Add("Fantasy/Layer/rewardUI", typeof(RewardUI));
            Inactive("Fantasy/Layer/webViewShop", typeof(MOLWebView));
            Inactive("Fantasy/Layer/createAccountUI", typeof(CreateAccount));
            // The marquee's scroll time and the time it asks for new messages after (five minutes) are the scene's data.
            Marquee marquee = Add("Fantasy/Layer/marquee", typeof(Marquee)).GetComponent<Marquee>();
            typeof(Marquee).GetField("MarqueeTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(marquee, 15f);
            typeof(Marquee).GetField("RepeatTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(marquee, 300f);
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
            PayTable(typeof(G13InfoPage));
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
            PayTable(typeof(G4InfoPage));
            foreach (string name in new[] { "10", "50", "100", "Auto" }) Add("MainGame/autoPanelObj/" + name, typeof(UnityEngine.UI.Button));
            Inactive("MainGame/freeSpinCount");
            Inactive("MainGame/jpOddsPanel");
            Inactive("MainGame/bonusGame/FreeSpinOpening");
            Inactive("MainGame/bonusGame/FreeSpinEnding");
            GameObject main = Add("MainGame", typeof(G4MainGame), typeof(G4WebService));
            G4MainGame game = ClosedAutoPanel(main.GetComponent<G4MainGame>());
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

        // G1: the slot screen, the controller and its web service, the 11 symbol sprites (named, as `show` prints them) and
        // animations the code indexes, and the egg pick's 3 eggs (one for each count of free games: 6, 9, 12).
        static void G1()
        {
            SlotScreen(typeof(G1InfoPage));
            G1MainGameUI ui = ClosedAutoPanel(Add("MainGame", typeof(G1MainGame), typeof(G1WebService)).GetComponent<G1MainGame>()).gameUI;
            for (int i = 0; i < 11; i++)
            {
                ui.symbolList.Add(new Sprite { name = "symbol" + i });
                ui.symbolAnimList.Add(Add("MainGame/symbolAnim" + i));
            }
            Fill(Inactive("MainGame/bonusGame/FreeSpinChoose", typeof(G1BonusChose)).GetComponent<G1BonusChose>(), "choseList",
                Enumerable.Range(0, 3).Select(i => Add("MainGame/bonusGame/FreeSpinChoose/Egg" + i, typeof(Button))).ToArray());
        }

        // G2: as G1, with the 4 prefabs of the fifteen-symbol display and the box pick's 3 boxes.
        static void G2()
        {
            SlotScreen(typeof(G2InfoPage));
            G2MainGameUI ui = ClosedAutoPanel(Add("MainGame", typeof(G2MainGame), typeof(G2WebService)).GetComponent<G2MainGame>()).gameUI;
            for (int i = 0; i < 11; i++)
            {
                ui.symbolList.Add(new Sprite { name = "symbol" + i });
                ui.symbolAnimList.Add(Add("MainGame/symbolAnim" + i));
            }
            for (int i = 0; i < 4; i++) ui.FifteenSymbolList.Add(Add("MainGame/fifteenSymbol" + i));
            Fill(Inactive("MainGame/bonusGame/FreeSpinChoose", typeof(G2BonusChose)).GetComponent<G2BonusChose>(), "choseList",
                Enumerable.Range(0, 3).Select(i => Add("MainGame/bonusGame/FreeSpinChoose/Box" + i, typeof(Button))).ToArray());
        }

        // G3: as G2, with its symbols as prefabs (kept under an inactive object, each labelled with its name), and no pick.
        static void G3()
        {
            SlotScreen(typeof(G3InfoPage));
            G3MainGameUI ui = ClosedAutoPanel(Add("MainGame", typeof(G3MainGame), typeof(G3WebService)).GetComponent<G3MainGame>()).gameUI;
            Inactive("MainGame/symbolList");
            for (int i = 0; i < 11; i++)
            {
                ui.symbolList.Add(Add("MainGame/symbolList/symbol" + i, typeof(Text)));
                ui.symbolList[i].GetComponent<Text>().text = "symbol" + i;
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
            PayTable(infoPage);
            Add("MainGame/bonusGame");
        }

        // The closed pay table under "MainGame" with its page script: three pages, each labelled with its number, and
        // their page points, the first shown.
        static void PayTable(Type infoPage)
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject page = Add("MainGame/payTable/Page/" + i, typeof(Text));
                page.GetComponent<Text>().text = "page " + (i + 1);
                page.SetActive(i == 0);
                Add("MainGame/payTable/UI/Point/" + i + "/point").SetActive(i == 0);
            }
            Inactive("MainGame/payTable", infoPage);
        }

        // The auto panel starts closed, as the game's auto button opens it: the game's own closeAutoChose closes it once
        // the game's Start has wired its count buttons (found only while it is open).
        static T ClosedAutoPanel<T>(T game) where T : MonoBehaviour
        {
            game.Invoke("closeAutoChose", 0);
            return game;
        }

        // The pay table's language pages that G5InfoPage shows one of (Chinese, simplified Chinese, English), each labelled
        // with its language; the pay table closed.
        static void LanguagePages(GameObject payTable)
        {
            payTable.SetActive(false);
            G5InfoPage info = payTable.AddComponent<G5InfoPage>();
            foreach (string language in new[] { "zhTW", "zhCN", "EN" })
            {
                info.languageObjList.Add(payTable.transform.Find(language).gameObject);
                payTable.transform.Find(language).gameObject.AddComponent<Text>().text = language;
            }
        }

        // G5: a 3×3 grid of cells on 8 lines, the box bonus (5 boxes), the dragon; the inspector's links to the
        // slot, line and bonus parts, and the lists the code indexes (10 symbols, named, the sound lists); the pay table's
        // language pages.
        static void G5()
        {
            var main = Add("MainGame", typeof(G5.G5MainGame), typeof(G5WebService)).GetComponent<G5.G5MainGame>();
            G5.G5MainGameUI ui = main.mainGameUI;
            for (int i = 0; i < 10; i++) { ui.symbolList.Add(new Sprite { name = "symbol" + i }); ui.symbolAnimList.Add(Add("MainGame/symbolAnimList/" + i)); }
            ui.winAnimationList.Add(Add("MainGame/dragon", typeof(Animator), typeof(G5.G5DragonAnimCtrl)).GetComponent<Animator>());
            foreach (string count in new[] { "10", "Auto" }) Add("MainGame/autoPanelObj/" + count, typeof(UnityEngine.UI.Button));
            ClosedAutoPanel(main.userInterfaceCtrl);
            LanguagePages(ui.payTable);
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
        // pages, 13 symbols (kept under an inactive object, each labelled with its number); the free game's parts on the
        // bonus object, as the inspector links them.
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
            PayTable(typeof(G7InfoPage));
            GameObject main = Add("MainGame", typeof(G7MainGame), typeof(G7WebService));
            // The wild arrows' layer lies beside the reels, not among them.
            Add("MainGame/columnCtrl/wildEffect").transform.SetParent(main.transform, false);
            G7MainGameUI ui = ClosedAutoPanel(main.GetComponent<G7MainGame>()).gameUI;
            Inactive("MainGame/symbolList");
            for (int i = 0; i < 13; i++)
            {
                ui.symbolList.Add(Add("MainGame/symbolList/" + i, typeof(UnityEngine.UI.Text)));
                ui.symbolList[i].GetComponent<UnityEngine.UI.Text>().text = i.ToString();
                ui.symbolAnimList.Add(Add("MainGame/symbolAnimList/" + i));
            }
            foreach (string count in new[] { "10", "Auto" }) Add("MainGame/autoPanelObj/" + count, typeof(UnityEngine.UI.Button));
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
            Fill(pick.GetComponent<G13BonusChoseUI>(), "cardPosList", Enumerable.Range(0, 16).Select(i => pick.transform.Find("cardPosList").GetChild(i).gameObject).ToArray());
            Fill(main.bonusGame, "winEffectPanelList", Enumerable.Range(0, 4).Select(i => Inactive("MainGame/bonusGame/winEffectPanelList/" + i)).ToArray());
        }

        // G8: the UI holder, whose symbol prefabs (types 0 to 5, and 6 the electric shock), 10 lines and 6 bonus history
        // texts the code indexes, its auto-count buttons (named by count) and its closed pay table with its language pages;
        // then the controller and its web service.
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
            LanguagePages(ui.payTable);
            Add("MainGame", typeof(global::G8.G8WebService), typeof(global::G8.G8MainGame));
        }

        // Game 11: "MainGame" holds the controller, its web service and sounds; five reels of three slots, their
        // animation slots and the 25 lines stand beside the column and line controllers. The scene's data: the lucky
        // wheel's parts in the order its script reads them (the ring pictures, the win box, the button, the countdown,
        // the 16 inner and 12 outer lights), its effects of a win, each symbol's prefab with its name as a label (and
        // a blank animation, and an effect of a board of one plain symbol), the pay table's pages, each showing its number.
        static void G11()
        {
            for (int c = 0; c < 5; c++)
                for (int r = 0; r < 3; r++)
                {
                    Add("MainGame/columnCtrl/" + c + "/" + r);
                    Add("MainGame/AnimSlot/" + c + "/" + r);
                }
            for (int i = 0; i < 25; i++) Add("MainGame/lineCtrl/" + i);
            PayTable(typeof(G11InfoPage));
            foreach (string name in new[] { "10", "50", "100", "Auto" }) Add("MainGame/autoPanelObj/" + name, typeof(UnityEngine.UI.Button));
            Inactive("MainGame/stopBtn");
            Inactive("MainGame/luckyWheel");
            foreach (string part in new[] { "BG", "BigWheel", "SmallWheel/0", "SmallWheel/1" }) Add("MainGame/luckyWheel/" + part);
            Add("MainGame/luckyWheel/WinBox", typeof(G11LuckyWinText));
            Add("MainGame/luckyWheel/WinBox/WheelScore", typeof(UnityEngine.UI.Text));
            Add("MainGame/luckyWheel/LW_BTN_Ani", typeof(UnityEngine.UI.Button));
            Inactive("MainGame/luckyWheel/G11CountDown");
            Add("MainGame/luckyWheel/G11CountDown/BG");
            Add("MainGame/luckyWheel/G11CountDown/Text", typeof(UnityEngine.UI.Text));
            for (int i = 0; i < 16; i++) Add("MainGame/luckyWheel/SmallWheel-light/" + i);
            for (int i = 0; i < 12; i++) Add("MainGame/luckyWheel/BigWheel-light/" + i);
            Add("MainGame/luckyWheel", typeof(G11Luckywheel));
            Fill(Add("MainGame/winEffect", typeof(WinEffectG11)).GetComponent<WinEffectG11>(), "effectWinList",
                System.Enum.GetNames(typeof(g11TypeWinEffect)).Select(n => Inactive("MainGame/winEffect/" + n)).ToArray());
            G11MainGame game = Add("MainGame", typeof(Game11AudioPool), typeof(G11WebService), typeof(G11MainGame)).GetComponent<G11MainGame>();
            Transform prefabs = Root("G11Prefabs").transform;
            for (int i = 0; i < 11; i++)
            {
                string name = i < 8 ? i.ToString() : ((G11SymbolType)i).ToString();
                GameObject symbol = prefabs.Find(name).gameObject;
                symbol.AddComponent<UnityEngine.UI.Text>().text = name;
                game.gameUI.symbolList.Add(symbol);
                game.gameUI.symbolAnimList.Add(prefabs.Find("Anim" + name).gameObject);
                if (i < 8) game.gameUI.FifteenSymbolList.Add(prefabs.Find("Fifteen" + name).gameObject);
            }
            prefabs.gameObject.SetActive(false);
        }

        // Game 14: "MainGame" holds the controller, whose serialized fields make its controllers, UI, sounds and web
        // service. The scene's data: five columns of two strips of three slots, their animation slots and the 40 lines;
        // the big wilds of reels 2 to 4 (each showing "WILD"); the auto panel's count buttons, each showing its count (the
        // panel open, as its buttons are looked up when the game starts); the pay table's pages, each showing its number;
        // the feature pick's three boxes and the box pick's eight, with the labels of what they hold; the symbol
        // prefabs, each showing its name.
        static void G14()
        {
            for (int c = 0; c < 5; c++)
                for (int r = 0; r < 3; r++)
                {
                    Add("MainGame/columnCtrl/" + c + "/0/" + r);
                    Add("MainGame/columnCtrl/" + c + "/1/" + r);
                    Add("MainGame/AnimSlot/" + c + "/" + r);
                }
            for (int i = 0; i < 40; i++) Inactive("MainGame/lineCtrl/" + i);
            PayTable(typeof(G14InfoPage));
            foreach (string name in new[] { "10", "50", "100", "Auto" })
                Add("MainGame/autoPanel/" + name, typeof(UnityEngine.UI.Button), typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>().text = name;
            Inactive("MainGame/stopBtn");
            Inactive("MainGame/freeSpinCount");
            Inactive("MainGame/freeSpinBG");
            string[] features = { "win", "free game", "box pick" };
            for (int i = 0; i < 3; i++)
            {
                Add("MainGame/bonusGameCtrl/FeatureGame/featureGame/box" + i, typeof(UnityEngine.UI.Button));
                for (int k = 0; k < 3; k++)
                {
                    Add("MainGame/bonusGameCtrl/FeatureGame/featureGame/boxText" + i + "/box_text/" + k, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>().text = features[k];
                    Add("MainGame/bonusGameCtrl/FeatureGame/featureGame/boxText" + i + "/box_text_gray/" + k, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>().text = features[k];
                }
            }
            string[] rewards = { "+2", "+3", "+5", "+10", "x+1", "x+2", "x+3" };
            for (int i = 0; i < 8; i++)
            {
                Add("MainGame/bonusGameCtrl/ChooseGame/BonusChose/box" + i, typeof(UnityEngine.UI.Button), typeof(UnityEngine.UI.Image));
                for (int k = 0; k < rewards.Length; k++)
                {
                    Add("MainGame/bonusGameCtrl/ChooseGame/BonusChose/boxText" + i + "/text/" + k, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>().text = rewards[k];
                    Add("MainGame/bonusGameCtrl/ChooseGame/BonusChose/boxText" + i + "/text_gray/" + k, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>().text = rewards[k];
                }
                Add("MainGame/bonusGameCtrl/ChooseGame/BonusChose/boxText" + i + "/end", typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>().text = "end";
            }
            foreach (string score in new[] { "m_baseScoreTxt", "m_multiplerTxt", "m_totalScoreTxt" }) Add("MainGame/bonusGameCtrl/ChooseGame/BonusChose/" + score + "/effect");
            foreach (string door in new[] { "FeatureGame/featureOpening", "FeatureGame/featureGame", "CloseMask/TRANSITION closeing", "OpenMask/featureOpening",
                "FreeGame/FreegameOpening", "ChooseGame/bonusOpening", "ChooseGame/BonusChose", "ChooseGame/BonusChose/featuregame_calculate" })
                Inactive("MainGame/bonusGameCtrl/" + door);
            G14MainGame game = Add("MainGame", typeof(G14MainGame)).GetComponent<G14MainGame>();
            game.gameUI.freeSpinCountTxt.transform.SetParent(game.gameUI.freeSpinCount.transform);
            Add("MainGame/bonusGameCtrl/FeatureGame", typeof(G14FeatureGame));
            GameObject pick = Add("MainGame/bonusGameCtrl/FeatureGame/featureGame", typeof(G14FeatureChooseUI));
            Fill(pick.GetComponent<G14FeatureChooseUI>(), "m_chooseList", Enumerable.Range(0, 3).Select(i => pick.transform.Find("box" + i).gameObject).ToArray());
            Fill(pick.GetComponent<G14FeatureChooseUI>(), "m_chooseTextList", Enumerable.Range(0, 3).Select(i => pick.transform.Find("boxText" + i).gameObject).ToArray());
            Add("MainGame/bonusGameCtrl/FreeGame", typeof(G14FreeGame));
            Add("MainGame/bonusGameCtrl/ChooseGame", typeof(G14ChooseGame));
            Add("MainGame/bonusGameCtrl/ChooseGame/BonusChose/featuregame_calculate", typeof(G14ChooseScorePanel));
            GameObject boxes = Add("MainGame/bonusGameCtrl/ChooseGame/BonusChose", typeof(G14ChooseUI));
            Fill(boxes.GetComponent<G14ChooseUI>(), "m_chooseList", Enumerable.Range(0, 8).Select(i => boxes.transform.Find("box" + i).gameObject).ToArray());
            Fill(boxes.GetComponent<G14ChooseUI>(), "m_chooseTextList", Enumerable.Range(0, 8).Select(i => boxes.transform.Find("boxText" + i).gameObject).ToArray());
            for (int i = 1; i <= 3; i++)
            {
                Fill(game.wildCtrl, "m_bigWildList", Inactive("MainGame/wildCtrl/bigWild" + i, typeof(UnityEngine.UI.Text)));
                game.wildCtrl.transform.Find("bigWild" + i).GetComponent<UnityEngine.UI.Text>().text = "WILD";
                Fill(game.wildCtrl, "m_bigWildAnimList", Inactive("MainGame/wildCtrl/bigWildAnim" + i));
            }
            Transform prefabs = Root("G14Prefabs").transform;
            string[] names = typeof(G14SymbolType).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).Select(f => f.Name).ToArray();
            for (int i = 0; i < 11; i++)
            {
                GameObject symbol = prefabs.Find(names[i]).gameObject;
                symbol.AddComponent<UnityEngine.UI.Text>().text = names[i];
                game.gameUI.symbolList.Add(symbol);
                game.gameUI.symbolAnimList.Add(prefabs.Find("Anim" + names[i]).gameObject);
            }
            prefabs.gameObject.SetActive(false);
        }

        // Game 6: the slot screen of games 1 to 3 (SlotScreen), then "MainGame" with the controller and its web service.
        // The scene's data: the pay table's pages, each showing its number; the prefabs of the 11 symbols (each labelled
        // with its number in place of its art) and of their animations; the flower pick, closed, with its 12 flower
        // places and its score prefab, hidden, whose results (labelled with their names) are hidden too; the bonus's
        // four result panels, hidden.
        static void G6()
        {
            SlotScreen(typeof(G6InfoPage));
            G6MainGame main = ClosedAutoPanel(Add("MainGame", typeof(G6MainGame), typeof(G6WebService)).GetComponent<G6MainGame>());
            Transform symbols = Inactive("MainGame/symbolList").transform, anims = Inactive("MainGame/symbolAnimList").transform;
            for (int i = 0; i < 11; i++)
            {
                main.gameUI.symbolList.Add(symbols.GetChild(i).gameObject);
                symbols.GetChild(i).gameObject.AddComponent<Text>().text = i.ToString();
                main.gameUI.symbolAnimList.Add(anims.GetChild(i).gameObject);
            }
            GameObject pick = Inactive("MainGame/bonusGame/bonusGameUI");
            Fill(pick.GetComponent<G6BonusChoseUI>(), "flowerPosList", Enumerable.Range(0, 12).Select(i => Add("MainGame/bonusGame/bonusGameUI/flowerPosList/" + i)).ToArray());
            Inactive("MainGame/bonusGame/bonusGameUI/scorePrefab");
            foreach (string result in new[] { "Plus02", "Plus03", "Plus05", "Plus10", "Mcl" })
                Inactive("MainGame/bonusGame/bonusGameUI/scorePrefab/" + result, typeof(Text)).GetComponent<Text>().text = result;
            Fill(main.bonusGame, "winEffectPanelList", Enumerable.Range(0, 4).Select(i => Inactive("MainGame/bonusGame/winEffectPanelList/" + i)).ToArray());
        }

        // Game 10: the slot screen of games 1 to 3 (SlotScreen; G13InfoPage turns the pay table's pages, as G10 has no
        // page script), then "MainGame" with the controller and its web service. The scene's data: the pay table's
        // pages, each showing its number; the free game's look and its start and end animations, hidden; the prefabs of
        // the 11 symbols (each labelled with its name), of their animations and the two hints, and of the 4 big symbols
        // of the first reel (labelled "big N") and their animations; the big symbols' 4 sounds.
        static void G10()
        {
            SlotScreen(typeof(G13InfoPage));
            foreach (string part in new[] { "stopBtn", "freeSpinCount", "freeSpinBG", "freeGameLogo", "BonusGameAnimation/0", "BonusGameAnimation/1" })
                Inactive("MainGame/" + part);
            G10MainGame game = Add("MainGame", typeof(G10WebService), typeof(G10MainGame)).GetComponent<G10MainGame>();
            game.gameUI.freeSpinCountTxt.transform.SetParent(game.gameUI.freeSpinCount.transform);
            Transform prefabs = Root("G10Prefabs").transform;
            for (int i = 0; i < 13; i++)
            {
                string name = i < 8 ? i.ToString() : new[] { "WILD", "JP", "BONUS", "BONUS_Listen", "JP_Listen" }[i - 8];
                if (i < 11)
                {
                    GameObject symbol = prefabs.Find(name).gameObject;
                    symbol.AddComponent<Text>().text = name;
                    game.gameUI.symbolList.Add(symbol);
                }
                game.gameUI.symbolAnimList.Add(prefabs.Find("Anim" + name).gameObject);
            }
            for (int i = 0; i < 4; i++)
            {
                GameObject big = prefabs.Find("Big" + i).gameObject;
                big.AddComponent<Text>().text = "big " + i;
                game.gameUI.bigSymbolList.Add(big);
                game.gameUI.bigSymbolAnimList.Add(prefabs.Find("AnimBig" + i).gameObject);
                game.G10GameAudio._clips.BigSymbol.Add(new ClipSet());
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
