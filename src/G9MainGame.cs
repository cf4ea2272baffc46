/*
 * Runs one bear-matching slot scene on a 36-cell board. A spin checks VIP level and coins, resets
 * the board and sends the bet through G9WebService. The reply is stored in serverDict and drives
 * getBet, which replays the server's rounds one at a time: new bears appear, showboom and
 * clearbear explode winning lines and refill the board, and the clearbear flag showLineEnd lets
 * getBet move to the next round. When round reaches the server's IntoSubGame value, the bonus-game
 * coroutines run while bonusFlag holds getBet. After the last round, roundEnd shows the total win
 * and may chain the next auto spin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine.UI;

public class G9MainGame : MonoBehaviour {
    /// <summary>
    /// Copied from Fantasy.instance.isContest in Awake; it selects the contest spin request, the
    /// contest coin check and whether bet buttons are ever unlocked.
    /// </summary>
    bool G9IsContest = false;

    public VisibleFade prompt;
    public GameSet.GameData gameInfo;

    public float[] OddsTable;
    /// <summary>
    /// Set to the most recently awakened instance in Awake.
    /// </summary>
    public static G9MainGame instance;

    //UI部分
    public G9MainGameUI UI;

    /// <summary>
    /// Current round of the server result; used as the string key into the NewSymbol and WinSymbol
    /// dictionaries.
    /// </summary>
    public int round;
    /// <summary>
    /// Number of WinSymbol entries; rounds below it explode lines, and the round equal to it ends
    /// the spin.
    /// </summary>
    public int maxRound;
    /// <summary>
    /// Raised when the bonus game starts; getBet polls it every frame and only goes on after
    /// BunusEndBackMainGame clears it.
    /// </summary>
    public bool bonusFlag;
    /// <summary>
    /// True while the jackpot win animation plays; BonusShowboom waits on it before clearing the
    /// bonus board.
    /// </summary>
    public bool jackPotFlag;

    /// <summary>
    /// Seconds the spin button has been held, counted in Update from the press in addEventListener.
    /// </summary>
    public float pressDeltaTime;
    /// <summary>
    /// Set by clearbear when any bear reaches level 4, so the boom sound plays once per clear
    /// rather than once per bear.
    /// </summary>
    public bool haveboom;

    public bool isAuto;
    /// <summary>
    /// Round index at which the bonus game starts, read from the reply's IntoSubGame value.
    /// </summary>
    int isbouns;

    /// <summary>
    /// Running total behind WinMoneyText as updated by addWinMoney.
    /// </summary>
    long winMoneyCount;
    /// <summary>
    /// Lines won so far in this spin, main and bonus together; showComboAnim displays it.
    /// </summary>
    int mainGameLineCount;
    /// <summary>
    /// Total spin win: main line wins, bonus line wins and the jackpot; roundEnd passes it to the
    /// win animation.
    /// </summary>
    long MainGameWin;
    /// <summary>
    /// Set by clearbear when a round's explosion and refill are done; getBet waits for it before
    /// going to the next round.
    /// </summary>
    private bool showLineEnd;

    /// <summary>
    /// Holds the cell indices 0..35 once Awake fills it; init shuffles it so BearColorRandom opens
    /// the cells in a new order each spin.
    /// </summary>
    List<int> gridPosList = new List<int>(36);
    /// <summary>
    /// One bear per main-board cell, indexed by cell number as sent by the server.
    /// </summary>
    G9BearSprite[] BearCSList = new G9BearSprite[36];
    /// <summary>
    /// Bonus-board bears, indexed like BearCSList but created with the bonus flag set.
    /// </summary>
    G9BearSprite[] BonusBearItemList = new G9BearSprite[36];
    /// <summary>
    /// Five jackpot slots; reset to 9 in each slot on every spin, then filled with bear types by
    /// addJackPotBearCount.
    /// </summary>
    int[] JPBear = new int[] { 9, 9, 9, 9, 9 };

    /// <summary>
    /// Recent bonus results from the server, shown newest first in HistoryTextList.
    /// </summary>
    List<int> LastBonusList;

    public bool isMouseDown;
    public List<GameObject> waitServerList;
    /// <summary>
    /// Cleared when a spin starts and set by ClearwaitAnim when the reply arrives; AddwaitAnim
    /// stops looping once it is true.
    /// </summary>
    public bool waitTimeGet = false;

    G9AudioPool G9Audio;

    [SerializeField]
    public G9Exp exp;

    [SerializeField]
    G9WinAnim winCS;


    /// <summary>
    /// 轉軸區 - 數值相關
    /// </summary>
    G9WebService serverNet;
    /// <summary>
    /// Last spin reply; enterBonusGame reads the bonus symbols and jackpot win from it.
    /// </summary>
    Dictionary<string, object> serverDict;

    /// <summary>
    /// Jackpot prize, read from JPTotalWin when the reply has it.
    /// </summary>
    long JpWinMoney;
    bool BonusShowLineEnd;
    /// <summary>
    /// Current bonus round, the string key into BonusNewSymbol and BonusWinSymbol.
    /// </summary>
    int BonusRound;
    int MaxBonusRound;
    long BonusWinPoint;
    /// <summary>
    /// Number of jackpot slots filled so far, 0 to 5.
    /// </summary>
    int JPCount;
    public Dictionary<string, object> BonusNewSymbol;
    public Dictionary<string, object> BonusWinSymbol;
    public int contestWinCoin = 0;

    [SerializeField]
    public int _nowBetIndex;
    /// <summary>
    /// Setting the index also writes the formatted bet into TotalBetsText, so it needs UI and a
    /// valid betList index; for example betList [100, 500, 1000] and value 2 show "1,000".
    /// </summary>
    int nowBetIndex {
        get {
            return _nowBetIndex;
        }
        set {
            UI.TotalBetsText.text = gameInfo.betList[value].ToString("#,##0");
            _nowBetIndex = value;
        }
    }
    public int NowBet = 10000;
    /// <summary>
    /// Auto-spin state: positive is spins left, -1 is unlimited ("Auto"), 0 is off.
    /// </summary>
    public int AutoCount;
    #region BearType (Color)
    /// <summary>
    /// Bear 種類 (用於疊加圖時選定圖層)
    /// 顏色對應:粉(BAR_PINK)、綠(BAR_GREEN)、藍(BAR_BLUE)、橘(BAR_ORANGE)、紫(BAR_PURPLE)、
    /// 全變色(BAR_WILD)、盤面隨機出剩餘顏色中的一種:自動玩法查看貼圖(BAR_BONUS)
    /// </summary>
    public enum BearType { BAR_NONE=-1, BAR_PINK, BAR_GREEN, BAR_BLUE, BAR_ORANGE, BAR_PURPLE, BAR_WILD, BAR_BONUS, BAR_COLOR};
    #endregion
    

    void Awake() {
        G9IsContest = Fantasy.instance.isContest;

        // A time scale of 1.5 shortens every WaitForSeconds in this class; the bonus game later
        // changes it to 1.7, and returning from it sets 1.2.
        UnityEngine.Time.timeScale = 1.5f;
        serverNet = transform.GetComponent<G9WebService>();
        G9Audio = transform.GetComponent<G9AudioPool>();
        instance = this;
        for (int i = 0; i < 36; i++) { 
            gridPosList.Add(i);
        }
        // false unlocks the game buttons.
        buttonSwitch(false);
    }

    void Start() {
        //只有歷史紀錄這部分在後面初始
        if (Tables.instance.gameSet.otherGameInfo != null) {
            Dictionary<string, object> otherInfoClass
                = Json.Deserialize(Tables.instance.gameSet.otherGameInfo.ToString()) as Dictionary<string, object>;
            // MiniJSON returns numbers as boxed long, so each is cast to long before narrowing to
            // int.
            LastBonusList = ((List<object>)otherInfoClass["LastBonusList"]).ConvertAll(s => (int)(long)s);
            int j = 0;
            // Walks the list backwards so the newest entry lands in the first text; for [3, 7, 12]
            // the texts read "12", "7", "3". HistoryTextList must be at least as long as the list.
            for (int i = LastBonusList.Count - 1; j < LastBonusList.Count; j++, i--) {
                UI.HistoryTextList[j].text = LastBonusList[i].ToString();
            }
        }
        
        addEventListener();
        G9Audio.MainGameBGM();

        UI.BetsPlusBtn.onClick.AddListener(() => { BetAdd(); });
        UI.BetsMinusBtn.onClick.AddListener(Betsubtract);
        UI.MaxBetBtn.onClick.AddListener(() => { BetMax(); });
        UI.AutoSpinBtn.onClick.AddListener(Autoopen);
        UI.StopBtn.onClick.AddListener(CancelAuto);

        UI.SpinBtn.onClick.AddListener(onClickSpin);//轉軸按鈕

        //竟賽透過Store自動打開這頁不需在這取,而一般遊戲需在這取
        gameInfo = Tables.instance.gameSet.DictionaryGameData[Fantasy.instance.gameID];
        Layer.instance.topInfo.g_TopInfo.OpenUiInGame(openPayTable, stopAuto);

        //首次初始
        enterSceneInit();
        BearColorRandom();

        nowBetIndex = Tables.instance.gameSet.zeroIdx(gameInfo.playerCoinList);
        // In a contest only bet index 0 is used, and its value is replaced with the contest's
        // fixed per-spin bet.
        if (G9IsContest) {
            nowBetIndex = 0;
            gameInfo.betList[0] = Fantasy.instance.contestData.signUpInfo.OneTimeBet;
            UI.TotalBetsText.text = Fantasy.instance.contestData.signUpInfo.OneTimeBet.ToString("#,###");
            
            
            var contestingData = Fantasy.instance.contestData.signUpInfo.PlayerExtraInfo.ToString();
            Dictionary<string, object> otherInfoClass= Json.Deserialize(contestingData) as Dictionary<string, object>;
            LastBonusList = ((List<object>)otherInfoClass["LastBonusList"]).ConvertAll(s => (int)(long)s);

            int j = 0;
            for (int i = LastBonusList.Count - 1; j < LastBonusList.Count; j++, i--) {
                UI.HistoryTextList[j].text = LastBonusList[i].ToString();
            }
            UI.contestWin.GetComponent<Image>().sprite = UI.contestScoreSprite;

            // The first 20 OddsTable entries are scaled by the contest bet and shown in short
            // k/m/b form, so OddsTable needs at least 20 values.
            for (int i = 0; i < 20; i++) {
                var odd = Fantasy.instance.contestData.signUpInfo.OneTimeBet * OddsTable[i];
                UI.OddsTableText[i].text = transFormUnit_KMB((long)odd);
            }
        } else {
            updateOddsTable();
        }

    }

    /// <summary>
    /// Adds press tracking to the spin button: mouse down starts the hold timer that Update reads,
    /// and release or a click stops it.
    /// </summary>
    private void addEventListener() {
        UIEventListener spinEL = UI.SpinBtn.gameObject.AddComponent<UIEventListener>();
        spinEL.OnClick += (GameObject gb) => {
            if (!UI.SpinBtn.interactable) { return; }
            onClickSpin();
            isMouseDown = false;
        };
        spinEL.OnMouseDown += (GameObject gb) => {
            if (!UI.SpinBtn.interactable) { return; }
            pressDeltaTime = 0f;
            isMouseDown = true;
        };
        spinEL.OnMouseUp += (GameObject gb) => {
            isMouseDown = false;
        };
    }

    /// <summary>
    /// 初始化須在顏色亂數後
    /// </summary>
    void init() {
        // Stops any running round chain first so no old coroutine touches bears after they are
        // removed.
        StopAllCoroutines();
        ResetBearCSList();
        StartCoroutine(AddwaitAnim());

        //洗亂亂數種子
        System.Random rnd = new System.Random();
        // Shuffles from the end down, swapping each slot with a randomly picked earlier slot.
        for (int i = gridPosList.Count - 1; i >= 0; i--) {
            int j = rnd.Next(0, i);
            int temp = gridPosList[j];
            gridPosList[j] = gridPosList[i];
            gridPosList[i] = temp;
        }
        InitialBaseParameter();
    }

    /// <summary>
    /// Resets the per-spin counters, the jackpot slots and the win text; called on scene entry and
    /// on each normal spin.
    /// </summary>
    void InitialBaseParameter() {
        UI.MainGameAutoTable.SetActive(false);
        UI.WinMoneyText.text = "0";
        UI.JackPotDraw.SetActive(false);
        UI.BearMask.SetActive(false);


        round = 0;
        maxRound = 0;
        BonusRound = 0;
        MaxBonusRound = 0;
        JPCount = 0;
        JPBear = new int[] { 9, 9, 9, 9, 9 };

        winMoneyCount = 0;
        bonusFlag = false;
        mainGameLineCount = 0;
        BonusWinPoint = 0;
        MainGameWin = 0;


    }

    void enterSceneInit() {
        StopAllCoroutines();
        InitialBaseParameter();
    }

    /// <summary>
    /// 變換顏色
    /// </summary>
    void ResetBearCSList() {
        // Removes each placed bear and nulls its cell so the next spin starts with an empty board.
        for (int i = 0; i < BearCSList.Length; i++) {
            if (BearCSList[i] == null) {
                continue;
            }
            BearCSList[i].removeBear();
            BearCSList[i] = null;
        }
    }

    /// <summary>
    /// A hold longer than 2 seconds switches to unlimited auto and spins. Time.deltaTime is scaled,
    /// so with timeScale 1.5 that is about 1.33 real seconds.
    /// </summary>
    void Update() {
        if (isMouseDown) {
            if (!UI.SpinBtn.interactable) { return; }
            float deltaTime = Time.deltaTime;
            pressDeltaTime += deltaTime;
            if (pressDeltaTime > 2f) {
                isMouseDown = false;
                pressDeltaTime = 0;

                onClickAddAutoCount(-1);
                onClickSpin();
            }
        }
    }

    void BearColorRandom() {
        float delaySec = 0f;
        // Gives every cell a colour-cycling bear (type 7) and starts their animations 0.1 s apart
        // in gridPosList order, so the last of 36 starts after 3.5 s.
        foreach (int value in gridPosList) {
			//這邊常數都是用int來帶入initType
            BearCSList[value] = new G9BearSprite(7, value, false);
            StartCoroutine(BearCSList[value].openBearColorAnimator(delaySec));
            delaySec += 0.1f;
        }
    }

    void clearAllLine() {
        int childCount = UI.LineContainer.transform.childCount;
        for (int i = 0; i < childCount; i++) {
            GameObject child = UI.LineContainer.transform.GetChild(i).gameObject;
            // Destroy takes effect at the end of the frame, so childCount and GetChild stay valid
            // during this loop.
            Destroy(child);
        }
    }

    public void addWinMoney(long money) {
        // Tweens the text from the old total to the new one, then stores the new total.
        TweenTxt.valueTo(UI.WinMoneyText.gameObject, winMoneyCount, winMoneyCount + money, 0.3f, true);
        winMoneyCount += money;
        UI.WinMoneyText.text = StringFromCommaNum(winMoneyCount);
    }

    void showWinFrame(string Frametype) {
        // Only the exact string "Award" shows the award frame; any other value, such as "normal",
        // shows the normal frame.
        if (Frametype == "Award") {
            UI.AwardFrame.SetActive(true);
            UI.NormalFrame.SetActive(false);
        } else {
            UI.AwardFrame.SetActive(false);
            UI.NormalFrame.SetActive(true);
        }
    }

    //切換語系
    public void changeInfoLanguage() {
        if (UI.payTable.activeSelf) {
            UI.payTable.SendMessage("changeInfoLanguage");
        }
    }

    void openPayTable() {
        Layer.instance.topInfo.g_TopInfo.closeJPandCoin();
        // Toggles the pay table, and refreshes its language only when it has just been opened.
        UI.payTable.SetActive(!UI.payTable.activeSelf);

        if (UI.payTable.activeSelf) {
            UI.payTable.SendMessage("changeInfoLanguage");
        }
    }

    public void stopAuto() {
        CancelAuto();
    }

    /// <summary>
    /// A null reply only logs. Otherwise the player's coin, level and experience are replaced with
    /// the server values, which also replaces the local bet deduction made by onClickSpin, and
    /// getBet starts from the current round.
    /// </summary>
    private void spinServerCallBack(Dictionary<string, object> data) {
        ClearwaitAnim();
        if (data == null) {
            Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
        } else {
            Fantasy.instance.playerData.Coin = (long)data["PlayerCoin"];
            Fantasy.instance.playerData.LV = (long)data["PlayerLV"];
            Fantasy.instance.playerData.EXP = (long)data["PlayerEXP"];
            exp.openExpEffect();
            serverDict = data;
            if (serverDict != null) {
                StartCoroutine(getBet(serverDict));
            }
        }
    }

    void ClearwaitAnim() {
        waitTimeGet = true;
    }

    IEnumerator AddwaitAnim() {
        int times = 0;
        // Runs at most two passes of 0.8 s while the reply is pending; waitTimeGet is checked only
        // at the start of each pass.
        while (times < 2 & !waitTimeGet) {
            List<int> num = new List<int>();
            // i only advances when a new cell is found, so each pass marks 13 distinct random
            // cells with the waiting effect.
            for (int i = 0; i <= 12;) {
                int RanNum = Random.Range(0, 36);
                Debug.LogWarning(RanNum);
                while ( num.IndexOf(RanNum) == -1) {
                        i++;
                        num.Add(RanNum);
                        GameObject focusOBJ = Instantiate(UI.BearItemList[6]);
                        waitServerList.Add(focusOBJ);
                        focusOBJ.transform.SetParent(UI.slotList[RanNum].transform);
                        focusOBJ.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
                        focusOBJ.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                }
            yield return new WaitForSeconds(0.8f);
            foreach (GameObject obj in waitServerList) {
                if (obj) {
                    Destroy(obj);
                }
            }
            waitServerList.Clear();
            num.Clear();
            times++;
        }
    }

    /// <summary>
    /// 按鈕點轉軸
    /// </summary>
    public void onClickSpin() {
        long betNumCoin = gameInfo.betList[nowBetIndex];
        if (!Tables.instance.gameSet.chcekVipBet(betNumCoin) & !Fantasy.instance.isContest) {
            Layer.instance.messageBox.vipLacKing();
            return;
        }

        if (!spinCoinChk()) {
            //不夠錢要轉
            if (G9IsContest) {
                Layer.instance.contestGameUI.openResultMsg(contestWinCoin);
            } else {
                SwitchOptionUI.instance.openUI(false, false, true, true, Tables.instance.stringTable.getString("1800001"));
            }
            return;
        }

        waitTimeGet = false;
        if (!G9IsContest) {
            init();
            serverNet.seendSpin(gameInfo.betList[nowBetIndex], spinServerCallBack);
        } else {
            Contestinit();
            serverNet.seenContestSpin(contestSpinCallBack);
        }
        // Starting auto consumes one count here, and roundEnd clears isAuto so each chained call
        // consumes another. Choosing 3 gives AutoCount 2, then 1, then 0, and roundEnd stops after
        // the third spin. With -1 the count is never consumed.
        if (!isAuto && AutoCount > 0) {
            AutoCount--;
            onClickAddAutoCount(AutoCount);
            UI.StopBtn.gameObject.SetActive(true);
            UI.SpinBtn.gameObject.SetActive(false);
            isAuto = true;
        } else if (!isAuto && AutoCount <= -1) {
            UI.StopBtn.gameObject.SetActive(true);
            UI.SpinBtn.gameObject.SetActive(false);
            isAuto = true;
        }

        // Outside contest mode, the bet is taken off locally for display. spinServerCallBack sets
        // Coin to the server's PlayerCoin when the reply arrives.
        if (!G9IsContest) {
            Fantasy.instance.playerData.Coin -= gameInfo.betList[nowBetIndex];
        }
        Layer.instance.topInfo.updateCoin(0);
        G9Audio.Btn_Spin();
        buttonSwitch(true);
        showLineEnd = false;
    }

    /// <summary>
    /// Plays one round of the reply and then restarts itself for the next round, so round rises by
    /// one per call until maxRound.
    /// </summary>
    public IEnumerator getBet(Dictionary<string, object> dict) {
        if (dict.ContainsKey("IntoSubGame")) {
            isbouns = (int)(long)dict["IntoSubGame"];
            // The bonus game starts only on the round named by IntoSubGame, and never on round 0.
            // The main rounds wait until the bonus game clears bonusFlag.
            if (round == isbouns && round > 0) {
                G9Audio.BGMPause(true);
                G9Audio.BonusSound();
                UI.logo.SetActive(false);
                UI.LastBonus.SetActive(false);
                UI.Bonuslogo.SetActive(true);
                UI.BonusGameJackPot.SetActive(true);
                yield return new WaitForSeconds(2f);
                StartCoroutine(enterBonusGame());
                bonusFlag = true;
            }
        }
        while (bonusFlag) {
            yield return null;
        }

        Dictionary<string, object> newSymbol = dict["NewSymbol"] as Dictionary<string, object>;
        Dictionary<string, object> WinSymbol = dict["WinSymbol"] as Dictionary<string, object>;

        // For WinSymbol keys "0" and "1", maxRound is 2: rounds 0 and 1 explode lines and round 2
        // ends the spin.
        maxRound = WinSymbol.Keys.Count;

        // NewSymbol maps a cell string to a bear type; only rounds listed there place new bears.
        if (newSymbol.ContainsKey(round.ToString())) {
            Dictionary<string, object> roundSymbolResult = newSymbol[round.ToString()] as Dictionary<string, object>;
            List<int> posList = new List<int>();
            List<int> colorlist = new List<int>();
            G9Audio.GrowUP();
            foreach (KeyValuePair<string, object> data in roundSymbolResult) {
                int pos = int.Parse(data.Key);
                int bearcolor = (int)(long)data.Value;
                colorlist.Add(bearcolor);
                posList.Add(pos);
            }

            //洗亂亂數種子
            System.Random rnd = new System.Random();
            // Shuffles only the placement order, so bears pop in scattered rather than by cell
            // number.
            for (int i = posList.Count - 1; i >= 0; i--) {
                int j = rnd.Next(0, i);
                int temp = posList[j];
                posList[j] = posList[i];
                posList[i] = temp;
            }

            for (int i = 0; i < roundSymbolResult.Keys.Count; i++) {
                yield return new WaitForSeconds(0.001f);
                // Each bear's type is looked up by its cell key, so the shuffle does not change
                // which type goes where.
                int pos = int.Parse(posList[i].ToString());
                int bearcolor = (int)(long)roundSymbolResult[posList[i].ToString()];
                BearCSList[pos] = new G9BearSprite(bearcolor, pos, false);
            }
        }
        yield return new WaitForSeconds(1f);
        if (round < maxRound) {
            StartCoroutine(showboom(dict, WinSymbol));
        } else {
            // StopAllCoroutines also halts this getBet at its next yield, so the showLineEnd wait
            // below only matters for winning rounds.
            StopAllCoroutines();
            StartCoroutine(roundEnd(dict));
            // In a contest, the result message opens once the player's contest coins reach zero or
            // less.
            if (G9IsContest & round == maxRound) {
                Layer.instance.contestGameUI.getContestState();
                if (Fantasy.instance.playerData.ContestCoin <= 0) {
                    Layer.instance.contestGameUI.openResultMsg(contestWinCoin);
                }
            }
        }
        // Reset before waiting so a true value left from an earlier round cannot skip this round's
        // animation.
        showLineEnd = false;
        while (!showLineEnd) {
            yield return null;
        }
        round++;
        // Stops leftover coroutines, such as the finished clearbear, before starting getBet for
        // the next round.
        StopAllCoroutines();
        StartCoroutine(getBet(dict));
    }

    IEnumerator showboom(Dictionary<string, object> dict, Dictionary<string, object> WinSymbol) {
        showWinFrame("Award");

        Dictionary<string, object> result = WinSymbol[round.ToString()] as Dictionary<string, object>;

        G9Audio.ShowLineSound();
        showWinLine(result);

        foreach (List<object> boomPos in (List<object>)result["SymbolPos"]) {
            for (int i = 0; i < boomPos.Count; i++) {
                BearCSList[(long)boomPos[i]].lienBoom();
            }
        }
        yield return new WaitForSeconds(0.5f);
        G9Audio.BearBoom();
        StartCoroutine(clearbear(dict, WinSymbol));
        yield return new WaitForSeconds(0.4f);
        clearAllLine();
    }

    /// <summary>
    /// After 2 s it adds the line win, removes the winning bears, ages every remaining bear by one
    /// level, explodes those reaching level 4, refills empty cells and finally sets showLineEnd.
    /// </summary>
    IEnumerator clearbear(Dictionary<string, object> dict, Dictionary<string, object> WinSymbol) {
        yield return new WaitForSeconds(2f);
        Dictionary<string, object> result = WinSymbol[round.ToString()] as Dictionary<string, object>;
        long winMoney = (long)result["LineWinPoint"];
        MainGameWin += winMoney;
        StartCoroutine(showComboAnim(false, winMoney));


        if (WinSymbol.ContainsKey(round.ToString())) {
            List<object> thisRoundPosList = (result["SymbolPos"] as List<object>);
            List<object> thisRoundNewSymbolList = (result["NewSymbol"] as List<object>);

            for (int i = 0; i < thisRoundPosList.Count; i++) {
                List<int> tmpPosList = (thisRoundPosList[i] as List<object>).ConvertAll(s => (int)(long)s);
                List<int> tmpBearType = (thisRoundNewSymbolList[i] as List<object>).ConvertAll(s => (int)(long)s);
                for (int j = 0; j < tmpPosList.Count; j++) {
                    BearCSList[tmpPosList[j]].removeBear();
                }
            }

            // Every bear still on the board grows one level per clear; one reaching level 4
            // explodes, and a bonus-type bear doing so raises bonusFlag.
            foreach (G9BearSprite bearSprite in BearCSList) {
                if (bearSprite.bearAnim != null) {
                    bearSprite.bearLevel++;
                    if (bearSprite.bearLevel == 4) {
                        bearSprite.lienBoom();
                        bearSprite.removeBear2();
                        if (bearSprite.type == ((int)BearType.BAR_BONUS)) {
                            bonusFlag = true;
                        }
                        haveboom = true;
                    }
                }
            }
            if (haveboom) {
                G9Audio.BearBoom();
                haveboom = false;
            }

            yield return new WaitForSeconds(0.5f);
            G9Audio.GrowUP();
            // Only cells where bearin() is false get the server's new bear, so cells still holding
            // a bear are kept.
            for (int i = 0; i < thisRoundPosList.Count; i++) {
                List<int> posList = (thisRoundPosList[i] as List<object>).ConvertAll(s => (int)(long)s);
                List<int> newColorlist = (thisRoundNewSymbolList[i] as List<object>).ConvertAll(s => (int)(long)s);
                for (int j = 0; j < posList.Count; j++) {
                    int pos = posList[j];
                    int bearType = newColorlist[j];
                    if (!BearCSList[pos].bearin()) {
                        BearCSList[posList[j]] = new G9BearSprite(newColorlist[j], posList[j], false);
                    }
                }
            }

            yield return new WaitForSeconds(1f);
            showLineEnd = true;
            showWinFrame("Normal");
            UI.NormalCombo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turning the combo object off and on restarts its animation; the counter shows the running
    /// line count, and the win amount animates 0.5 s later only when positive.
    /// </summary>
    IEnumerator showComboAnim(bool isBonus, long winMoney) {
        UI.NormalCombo = this.transform.Find("Offset/Panel/Infocus/ComboEN").gameObject;
        UI.NormalCombo.gameObject.SetActive(false);
        UI.NormalCombo.gameObject.SetActive(true);
        UI.NormalCombo.GetComponent<Animator>().SetTrigger("AddCount");

        GameObject textObj = UI.NormalCombo.transform.Find("BoomNum").gameObject;
        textObj.GetComponent<Text>().text = mainGameLineCount.ToString();

        if (winMoney > 0) {
            yield return new WaitForSeconds(0.5f);
            UI.WinMoneyTextAnim.startAnim(winMoney);
        }
    }

    /// <summary>
    /// Waits for the win animation, then unlocks buttons, refreshes coins, and either chains the
    /// next auto spin or shows the Spin button again.
    /// </summary>
    IEnumerator roundEnd(Dictionary<string, object> dict) {
        yield return StartCoroutine(winCS.showG9Anim(MainGameWin, gameInfo.betList[nowBetIndex], false, false));
        //滾分結束把按鈕interactable改回true確保能動
        buttonSwitch(false);
        //更新錢數
        Layer.instance.topInfo.updateCoin(0);
        //BGM
        G9Audio.MainGameBGM();

        // Chains another spin while counted spins remain, or while unlimited auto is active; a
        // winning spin adds a 2 s pause first.
        if (AutoCount > 0 || (AutoCount <= -1 && isAuto)) {
            buttonSwitch(true);
            isAuto = false;
            if (MainGameWin > 0) {
                yield return new WaitForSeconds(2f);
            }
            if (AutoCount != 0) {
                onClickSpin();
            } else {
                buttonSwitch(false);
            }
        } else {
            buttonSwitch(false);

            UI.StopBtn.gameObject.SetActive(false);
            UI.SpinBtn.gameObject.SetActive(true);
        }

        // Refreshes the history list from this reply, newest first.
        LastBonusList = ((List<object>)dict["LastBonusList"]).ConvertAll(s => (int)(long)s);
        int j = 0;
        for (int i = LastBonusList.Count - 1; j < LastBonusList.Count; j++, i--) {
            UI.HistoryTextList[j].text = LastBonusList[i].ToString();
        }
    }
    /// <summary>
    /// true有足夠的Coin可以繼續轉軸,false為不夠的Coin,會開啟VIP頁面,
    /// 或是一般玩法的Coin不夠的提示窗
    /// </summary>
    bool spinCoinChk() {
        // Contests compare contest coins with the fixed per-spin bet; normal play compares coins
        // with the selected bet.
        bool result = true;
        long nowBetCoin = gameInfo.betList[nowBetIndex];
        if (G9IsContest) {
            if (Fantasy.instance.playerData.ContestCoin < Fantasy.instance.contestData.signUpInfo.OneTimeBet) {
                result = false;
            }
        } else if (Fantasy.instance.playerData.Coin < nowBetCoin) {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Chooses each line's sprite from the gap between its first two cells: gap 1 uses LineList[0],
    /// 6 uses [1], 7 uses [2], 5 uses [3], and the last cell uses [4]. For cells [8, 14, 20], the
    /// gap is 6, so cells 8 and 14 get LineList[1] and cell 20 gets LineList[4]. Each line needs at
    /// least two cells.
    /// </summary>
    void showWinLine(Dictionary<string, object> result) {
        int starIntKeyCount = 1;
        List<object> listPos = result["SymbolPos"] as List<object>;
        List<object> listCol = result["NewSymbol"] as List<object>;
        mainGameLineCount += listPos.Count;

        for (int i = 0; i < listPos.Count; i++) {
            List<int> gridType = new List<int>();
            List<int> newPosbearType = (listPos[i] as List<object>).ConvertAll(s => (int)(long)s);
            List<int> newPosColbearType = (listCol[i] as List<object>).ConvertAll(s => (int)(long)s);
            for (int j = 0; j < newPosbearType.Count; j++) {
                int pos = newPosbearType[j];
                gridType.Add(pos);
                starIntKeyCount++;
            }

            int absPosResult = Mathf.Abs((gridType[0] - gridType[1]));
            int LineType = -1;
            if (absPosResult == 1) {
                LineType = 0;
            } else if (absPosResult == 5) {
                LineType = 3;
            } else if (absPosResult == 6) {
                LineType = 1;
            } else if (absPosResult == 7) {
                LineType = 2;
            }
            int endPosType = gridType.Count;
            for (int i2 = 0; i2 < endPosType; i2++) {
                int pos = gridType[i2];
                if (i2 == endPosType - 1) {
                    GameObject focusOBJ = Instantiate(UI.LineList[4]);
                    focusOBJ.transform.SetParent(UI.LineContainer.transform);
                    focusOBJ.transform.localScale = new Vector3(1f, 1f, 1f);
                    focusOBJ.GetComponent<RectTransform>().anchoredPosition = UI.slotList[pos].GetComponent<RectTransform>().anchoredPosition;
                } else {
                    GameObject focusOBJ = Instantiate(UI.LineList[LineType]);
                    focusOBJ.transform.SetParent(UI.LineContainer.transform);
                    focusOBJ.transform.localScale = new Vector3(1f, 1f, 1f);
                    focusOBJ.GetComponent<RectTransform>().anchoredPosition = UI.slotList[pos].GetComponent<RectTransform>().anchoredPosition;
                }
            }
        }
    }

    /// <summary>
    /// Same drawing as showWinLine but placed on BonusSlotList; LineType lives outside the loop, so
    /// a gap matching none of the cases reuses the previous line's type.
    /// </summary>
    void BonusShowWinLine(Dictionary<string, object> result) {
        int starIntKeyCount = 1;
        int LineType = -1;
        List<object> listPos = result["SymbolPos"] as List<object>;
        mainGameLineCount += listPos.Count;

        for (int i = 0; i < listPos.Count; i++) {
            List<int> gridType = new List<int>();
            List<int> newPosbearType = (listPos[i] as List<object>).ConvertAll(s => (int)(long)s);
            for (int j = 0; j < newPosbearType.Count; j++) {
                int pos = newPosbearType[j];
                gridType.Add(pos);
                starIntKeyCount++;
            }

            int absPosResult = Mathf.Abs((gridType[0] - gridType[1]));
            if (absPosResult == 1) {
                LineType = 0;
            } else if (absPosResult == 5) {
                LineType = 3;
            } else if (absPosResult == 6) {
                LineType = 1;
            } else if (absPosResult == 7) {
                LineType = 2;
            }

            int endPosType = gridType.Count;
            for (int j = 0; j < endPosType; j++) {
                int pos = gridType[j];
                if (j == endPosType - 1) {
                    GameObject focusOBJ = Instantiate(UI.LineList[4]);
                    focusOBJ.transform.SetParent(UI.LineContainer.transform);
                    focusOBJ.transform.localScale = new Vector3(1f, 1f, 1f);
                    focusOBJ.GetComponent<RectTransform>().anchoredPosition = UI.BonusSlotList[pos].GetComponent<RectTransform>().anchoredPosition;
                } else {
                    GameObject focusOBJ = Instantiate(UI.LineList[LineType]);
                    focusOBJ.transform.SetParent(UI.LineContainer.transform);
                    focusOBJ.transform.localScale = new Vector3(1f, 1f, 1f);
                    focusOBJ.GetComponent<RectTransform>().anchoredPosition = UI.BonusSlotList[pos].GetComponent<RectTransform>().anchoredPosition;
                }
            }

        }
    }

    void showBonusAnim() {
        // Turned off and on so the bonus animation restarts from its beginning.
        UI.BonusGameAnim.gameObject.SetActive(false);
        UI.BonusGameAnim.gameObject.SetActive(true);
    }


    /// <summary>
    /// Loads the bonus rounds and the jackpot prize from the stored reply, speeds time to 1.7, and
    /// starts the first bonus round after 2 s.
    /// </summary>
    IEnumerator enterBonusGame() {
        BonusNewSymbol = serverDict["BonusNewSymbol"] as Dictionary<string, object>;
        BonusWinSymbol = serverDict["BonusWinSymbol"] as Dictionary<string, object>;
        if (serverDict.ContainsKey("JPTotalWin")) {
            JpWinMoney = (long)serverDict["JPTotalWin"];
        }

        Debug.Log(JpWinMoney);

        showBonusAnim();
        showWinFrame("Award");
        UnityEngine.Time.timeScale = 1.7f;
        yield return new WaitForSeconds(2f);
        G9Audio.BonusGameBGM();
        UI.BearMask.SetActive(true);
        StartCoroutine(StartBonusGame());
    }

    /// <summary>
    /// Bonus counterpart of getBet: places the round's bonus bears 0.02 s apart, then explodes that
    /// round's lines or ends the bonus once BonusRound reaches the number of bonus win entries.
    /// </summary>
    IEnumerator StartBonusGame() {
        yield return new WaitForSeconds(0f);
        MaxBonusRound = BonusWinSymbol.Keys.Count;
        Dictionary<string, object> result = BonusNewSymbol[BonusRound.ToString()]
            as Dictionary<string, object>;

        if (BonusNewSymbol.ContainsKey(BonusRound.ToString())) {
            List<int> posList = new List<int>();
            List<int> colorlist = new List<int>();
            G9Audio.GrowUP();
            foreach (KeyValuePair<string, object> data in result) {
                int pos = int.Parse(data.Key);
                int bearcolor = (int)(long)data.Value;
                colorlist.Add(bearcolor);
                posList.Add(pos);
            }

            //洗亂亂數種子
            System.Random rnd = new System.Random();
            for (int i = posList.Count - 1; i >= 0; i--) {
                int j = rnd.Next(0, i);
                int temp = posList[j];
                posList[j] = posList[i];
                posList[i] = temp;
            }
            for (int i = 0; i < result.Keys.Count; i++) {
                yield return new WaitForSeconds(0.02f);
                int pos = int.Parse(posList[i].ToString());
                int bearcolor = (int)(long)result[posList[i].ToString()];
                BonusBearItemList[pos] = new G9BearSprite(bearcolor, pos, true);
            }
        }

        yield return new WaitForSeconds(1f);

        if (BonusRound < MaxBonusRound) {
            StartCoroutine(BonusShowboom(serverDict, BonusWinSymbol));
        } else {
            BunusEndBackMainGame();
        }
    }

    /// <summary>
    /// bearType ends up as the type of the last exploding bear, which is the one offered to the
    /// jackpot slots.
    /// </summary>
    IEnumerator BonusShowboom(Dictionary<string, object> dict, Dictionary<string, object> WinSymbol) {
        int bearType = 0;
        showWinFrame("Award");
        Dictionary<string, object> result = WinSymbol[BonusRound.ToString()] as Dictionary<string, object>;

        G9Audio.ShowLineSound();
        BonusShowWinLine(result);
        yield return new WaitForSeconds(1f);
        clearAllLine();
        foreach (List<object> item in result["SymbolPos"] as List<object>) {
            for (int i = 0; i < item.Count; i++) {
                long pos = (long)item[i];
                bearType = BonusBearItemList[pos].type;
                BonusBearItemList[pos].lienBoom();
            }
        }

        yield return new WaitForSeconds(0.5f);
        G9Audio.BearBoom();
        long BonusLineWinPoint = (long)result["LineWinPoint"];
        BonusWinPoint += BonusLineWinPoint;
        MainGameWin += BonusLineWinPoint;
        StartCoroutine(showComboAnim(true, BonusLineWinPoint));

        // Only offers a bear while slots remain, then waits for any jackpot animation before
        // clearing the bonus board.
        if (JPCount < 5) {
            addJackPotBearCount(bearType);
        }
        while (jackPotFlag) {
            yield return null;
        }

        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < BonusBearItemList.Length; i++) {
            if (BonusBearItemList[i] == null) {
                continue;
            }
            BonusBearItemList[i].removeBear();
            BonusBearItemList[i] = null;
        }

        showWinFrame("Normal");
        // Bonus rounds advance by chaining StartBonusGame, not through a loop.
        BonusRound++;
        StartCoroutine(StartBonusGame());
    }

    /// <summary>
    /// Adds the jackpot to the spin total, plays the jackpot animation, then clears jackPotFlag
    /// after 2 s so BonusShowboom continues.
    /// </summary>
    IEnumerator showJackPotWinAnim() {
        yield return new WaitForSeconds(2f);
        MainGameWin += JpWinMoney;
        yield return StartCoroutine(winCS.showG9Anim(JpWinMoney, gameInfo.betList[nowBetIndex], true, false));
        UI.WinMoneyTextAnim.startAnim(JpWinMoney);
        yield return new WaitForSeconds(2f);
        jackPotFlag = false;
    }

    /// <summary>
    /// Clears the bonus board and restores the main-game logos; clearing bonusFlag lets the waiting
    /// getBet resume.
    /// </summary>
    void BunusEndBackMainGame() {
        UnityEngine.Time.timeScale = 1.2f;
        for (int i = 0; i < BonusBearItemList.Length; i++) {
            if (BonusBearItemList[i] == null) {
                continue;
            }
            BonusBearItemList[i].removeBear();
            BonusBearItemList[i] = null;
        }
        UI.NormalCombo.gameObject.SetActive(false);
        bonusFlag = false;
        showWinFrame("normal");
        UI.BearMask.SetActive(false);
        foreach (GameObject bear in UI.BearImageList) {
            bear.SetActive(false);
        }

        UI.BonusGameJackPot.SetActive(false);
        UI.logo.SetActive(true);
        UI.LastBonus.SetActive(true);
        UI.Bonuslogo.SetActive(false);
    }

    /// <summary>
    /// Adds a bear type only when none of the five slots holds it: sum reaches 25 only if every
    /// slot differs. For JPBear {2,9,9,9,9}, type 2 gives 20 and is skipped, while type 3 gives 25
    /// and fills slot 1. Four filled slots show the draw hint; five start the jackpot.
    /// </summary>
    void addJackPotBearCount(int bearType) {
        int sum = 0;
        int FocusBool = 0;
        foreach (int jpBearType in JPBear) {
            if (jpBearType != bearType)
                sum += 5;

            if (sum >= 25) {
                FocusBool = 1;
            } else if (sum < 25) {
                FocusBool = 2;
            }
        }

        if (FocusBool == 1) {
            Image Bear = UI.BearImageList[JPCount].GetComponent<Image>();
            JPBear[JPCount] = bearType;
            UI.BearImageList[JPCount].SetActive(true);
            Bear.sprite = UI.JackPotBearList[bearType];
            JPCount++;
            Debug.Log(JPCount);

        }

        if (JPCount >= 4) {
            UI.JackPotDraw.SetActive(true);
        }

        if (JPCount == 5) {
            UI.JackPotDraw.SetActive(false);
            jackPotFlag = true;
            StartCoroutine(showJackPotWinAnim());
        }
    }

    /// <summary>
    /// Stores the contest coin balance and the contest win reported by the server, then plays the
    /// result through the same getBet path as a normal spin.
    /// </summary>
    private void contestSpinCallBack(Dictionary<string, object> data) {
        if (data == null) {
            Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
        } else {
            ClearwaitAnim();
            Fantasy.instance.playerData.ContestCoin = (long)data["ContestCoin"];
            contestWinCoin = (int)(long)data["WinCoin"];
            Fantasy.instance.contestWinCoin = contestWinCoin;
            Layer.instance.topInfo.updateCoin(0);
            serverDict = data;
            if (serverDict != null) {
                StartCoroutine(getBet(serverDict));
            }
        }
    }

    /// <summary>
    /// Contest version of init; unlike InitialBaseParameter it leaves winMoneyCount and the win
    /// text unchanged.
    /// </summary>
    void Contestinit() {
        StopAllCoroutines();
        ResetBearCSList();
        StartCoroutine(AddwaitAnim());

        //洗亂亂數種子
        System.Random rnd = new System.Random();
        for (int i = gridPosList.Count - 1; i >= 0; i--) {
            int j = rnd.Next(0, i);
            int temp = gridPosList[j];
            gridPosList[j] = gridPosList[i];
            gridPosList[i] = temp;
        }
        UI.MainGameAutoTable.SetActive(false);
        UI.JackPotDraw.SetActive(false);
        UI.BearMask.SetActive(false);

        round = 0;
        maxRound = 0;
        MaxBonusRound = 0;
        BonusRound = 0;
        bonusFlag = false;
        mainGameLineCount = 0;
        BonusWinPoint = 0;
        MainGameWin = 0;

        JPCount = 0;
        JPBear = new int[] { 9, 9, 9, 9, 9 };

        }
        
        /// <summary>
        /// false unlocks Spin and Auto, and unlocks the bet buttons only outside contests; true
        /// locks the bet buttons and Spin but leaves AutoSpinBtn as it is.
        /// </summary>
        public void buttonSwitch(bool GameButtonLock){
        	if(!GameButtonLock){
                UI.AutoSpinBtn.interactable = true;
                UI.SpinBtn.interactable = true;
                if(!G9IsContest){
                    UI.BetsPlusBtn.interactable =true;
                    UI.BetsMinusBtn.interactable =true;
                    UI.MaxBetBtn.interactable =true;
                }

            }else if(GameButtonLock){
                UI.BetsPlusBtn.interactable =false;
                UI.BetsMinusBtn.interactable =false;
                UI.MaxBetBtn.interactable =false;
                UI.SpinBtn.interactable =false;
            }
        }

        /// <summary>
        /// Stops at the last bet with a "Max" prompt; for 5 bets at index 4 it stays at 4. The odds
        /// table is refreshed for the new bet.
        /// </summary>
        public void BetAdd(){ //up bet Amount
            int mau = gameInfo.betList.Count;
            int phanTu = nowBetIndex+1;

            if(phanTu > mau -1){
                phanTu = nowBetIndex;
                prompt.insteadText("Max");
            }
            nowBetIndex = phanTu %mau;
            updateOddsTable();
            G9Audio.ChangBet();
        }

        /// <summary>
        /// Stops at index 0 with a "Min" prompt instead of going below it.
        /// </summary>
        public void Betsubtract(){ //down bet Amount
            int mau = gameInfo.betList.Count;
            int phanTu = nowBetIndex-1;
            if(phanTu < 0){
                phanTu = nowBetIndex;
                prompt.insteadText("Min");
            }
            nowBetIndex = phanTu %mau;
            updateOddsTable();
            G9Audio.ChangBet();
        }

        public void BetMax(){//max Amount
            G9Audio.ChangBet();        
            nowBetIndex = gameInfo.betList.Count-1;
            updateOddsTable();
        }

        /// <summary>
        /// Toggles the auto-count panel and wires each child button, whose name must parse as an
        /// int, to set that count; the panel closes itself 2 s after the last open.
        /// </summary>
        public void Autoopen(){//Auto SPIN CLICK
            if(!UI.MainGameAutoTable.activeInHierarchy){
                UI.MainGameAutoTable.SetActive(true);
            }else{
                UI.MainGameAutoTable.SetActive(false);
            }
            foreach (Button btn in UI.MainGameAutoTable.transform.GetComponentsInChildren<Button>()){   
                string btnName = btn.name;
                btn.onClick.AddListener(() => { onClickAddAutoCount(int.Parse(btnName)); });
            }
            // Cancelling first restarts the 2 s close timer on each open.
            CancelInvoke("closeAutoChose");
            Invoke("closeAutoChose", 2f);
        }

        void closeAutoChose(){
            UI.MainGameAutoTable.SetActive(false);
        }

        /// <summary>
        /// -1 means unlimited and shows "Auto". Any other count, including 0 from CancelAuto, is
        /// shown as a number and closes the panel.
        /// </summary>
        void onClickAddAutoCount(int count){        
            if(count == -1){
                AutoCount = count;
                UI.AutoSpinCountTxt.text = "Auto";
            }else{
                G9Audio.ChangBet();
                
                AutoCount = count;
                UI.MainGameAutoTable.SetActive(false);
                UI.AutoSpinCountTxt.text = count.ToString();
            }
        }

        /// <summary>
        /// With AutoCount 0 and isAuto false, roundEnd will not chain another spin.
        /// </summary>
        void CancelAuto(){
            onClickAddAutoCount(0);
            isAuto = false;
            UI.StopBtn.gameObject.SetActive(false);
            UI.SpinBtn.gameObject.SetActive(true);
        }
        
        public string StringFromCommaNum(long InsertNumber) {
            // "N0" groups thousands using the current culture's separator.
            string reStr = InsertNumber.ToString("N0");
            return reStr;
        }

        /// <summary>
        /// Shortens a coin amount to one truncated decimal: 15,990 gives "15.9k" and 1,234,567
        /// gives "1.2m". Amounts of 100 or less return "100", and 500 gives "0.5k".
        /// </summary>
        string transFormUnit_KMB(long coin) {
            string reStr = "no Chang";
            coin = System.Math.Abs(coin);
            if (coin <= 100) {
                return "100";
            }

            if (coin < System.Math.Pow(10d, 6d)) {
                reStr = (System.Math.Floor(coin / System.Math.Pow(10d, 3d) * 10d) / 10d) + "k";
            } else if (coin < System.Math.Pow(10d, 9d)) {
                reStr = (System.Math.Floor(coin / System.Math.Pow(10d, 6d) * 10d) / 10d) + "m";
            } else {
                reStr = (System.Math.Floor(coin / System.Math.Pow(10d, 9d) * 10d) / 10d) + "b";
            }
            return reStr;
        }

        void updateOddsTable() {
            for (int i = 0; i < 20; i++) {
                // Each of the 20 entries is bet × odds, truncated to long; a bet of 1000 with odds
                // 2.5 shows "2.5k".
                float tmpGold = gameInfo.betList[nowBetIndex] * OddsTable[i];
                UI.OddsTableText[i].text = transFormUnit_KMB((long)tmpGold);
            }
        }
    }
