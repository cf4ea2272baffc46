/*
 * Drives the main slot screen. Button handlers pick a bet and an auto-spin count. onClickSpin
 * checks coins, deducts the stake, starts the reels and sends a spin request through G2WebService.
 * The matching callback copies the server reply into gameData and then tells columnCtrl to stop
 * the reels on the returned symbols. showWinLine then hands off to lineCtrl for line wins or to
 * the bonus path when free-game symbols arrived, and autoSpin or bonusGameEnd loop back into
 * onClickSpin while autoCount allows it. Contest mode swaps the stake, balance, request and result
 * screen for contest versions, and the nowBetIndex, gameWin and autoCount setters keep their UI
 * text in step with every write.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class G2MainGame : MonoBehaviour {

    public G2MainGameUI gameUI;
    /// <summary>
    /// Result of FifteenSymbol for the current main-game grid: a symbol index from 0 to 3 when only
    /// one kind from that range is present, otherwise -1. It is reset before each spin and set
    /// again by processLineData.
    /// </summary>
    public int isFifteenSymbol = -1;
    public G2MainGameData gameData;
    public G2ColumnCtrl columnCtrl;
    public G2LineCtrl lineCtrl;
    public G2BonusGame bonusGame;
    public G2ExpEffect expEffect;
    public SlotGameAudioPool gameAudio;
    public VisibleFade prompt;
    /// <summary>
    /// Set in showWinLine when the reply carried free-game data, and cleared at each spin and in
    /// bonusGameEnd. stopAuto checks it before re-enabling the buttons.
    /// </summary>
    public bool isFreeGame = false;
    /// <summary>
    /// Both jackpot fields are cleared at the start of each spin callback, so a jackpot never
    /// carries over to the next spin.
    /// </summary>
    public bool isJackPot = false;
    public long jackPotWinCoin = 0;
    /// <summary>
    /// Contest win total from the last contest reply. It is shown in winTxt when a contest spin
    /// starts and is passed to the result dialog.
    /// </summary>
    public int contestWinCoin = 0;

    private GameSet.GameData gameInfo;
    private G2WebService net;
    private int _nowBetIndex;
    private int _gameWin;
    private int _autoCount;

    /// <summary>
    /// Index into gameInfo.betList. The setter writes the formatted bet (1500 becomes "1,500") to
    /// the totalBet text before storing the index, so an out-of-range index throws before the field
    /// changes.
    /// </summary>
    private int nowBetIndex
    {
        get
        {
            return _nowBetIndex;
        }
        set
        {
            gameUI.totalBet.text = gameInfo.betList[value].ToString("#,##0");
            _nowBetIndex = value;
        }
    }

    private int gameWin
    {
        get
        {
            return _gameWin;
        }
        set
        {
            gameUI.winTxt.text = ((int)value).ToString("#,##0");
            _gameWin = value;
        }
    }

    /// <summary>
    /// Auto-spin state: -1 means unlimited and is shown as AUTO, 0 means off, and a positive value
    /// is the number of auto spins left, which onClickSpin counts down.
    /// </summary>
    private int autoCount
    {
        get
        {
            return _autoCount;
        }
        set
        {
            if (value < 0)
            {
                gameUI.autoTxt.text = "AUTO";
            }
            else
            {
                gameUI.autoTxt.text = value.ToString();
            }

            _autoCount = value;
        }
    }

    private GameObject winLineObj;
    /// <summary>
    /// Long-press state for the spin button, set by the listeners in addEventListener and read in
    /// Update.
    /// </summary>
    private bool isMouseDown = false;
    private float pressDeltaTime = 0;
    /// <summary>
    /// Number of pay lines the stake is split across when the per-line bet is sent.
    /// </summary>
    private const int lineCount = 25;
    /// <summary>
    /// Stake of the current spin, used to turn wins into bet multiples and passed to the win
    /// animation.
    /// </summary>
    private long totalBet = 0;

    private void Awake()
    {
        // Fetched in Awake so that net exists before Start runs or any click sends a request.
        net = transform.GetComponent<G2WebService>();
    }

    // Use this for initialization
    void Start ()
    {
        // gameInfo must be set before initUI, because the nowBetIndex setter reads
        // gameInfo.betList.
        gameInfo = Tables.instance.gameSet.DictionaryGameData[Fantasy.instance.gameID];
        Layer.instance.topInfo.g_TopInfo.OpenUiInGame(openPayTable, stopAuto);
        addEventListener();
        initUI();
        gameAudio.MainGameBGM();
    }

    void Update()
    {
        // Holding the spin button for more than two seconds switches to unlimited auto spin and
        // spins at once. The press state is reset so this fires only once per hold, and the timer
        // stays frozen while the button is disabled.
        if (isMouseDown)
        {
            if (gameUI.spinBtn.interactable == false)
            {
                return;
            }

            float deltaTime = Time.deltaTime;
            pressDeltaTime += deltaTime;
            if (pressDeltaTime > 2.0f)
            {
                isMouseDown = false;
                pressDeltaTime = 0f;
                onClickAddAutoCount(-1);
                onClickSpin();
            }
        }
    }

    private void addEventListener()
    {
        // A custom listener is used so press, release and click can be told apart for the
        // long-press auto spin.
        UIEventListener listenter = gameUI.spinBtn.gameObject.AddComponent<UIEventListener>();
        listenter.OnClick += delegate (GameObject gb)
        {
            if (gameUI.spinBtn.interactable == false)
            {
                return;
            }

            onClickSpin();
            // Clearing isMouseDown after a click stops the long-press timer from also firing for
            // the same press.
            isMouseDown = false;
        };

        listenter.OnMouseDown += delegate (GameObject gb)
        {
            if (gameUI.spinBtn.interactable == false)
            {
                return;
            }

            pressDeltaTime = 0;
            isMouseDown = true;
        };
        listenter.OnMouseUp += delegate (GameObject gb)
        {
            isMouseDown = false;
        };

        gameUI.stopBtn.onClick.AddListener(stopAuto);
        gameUI.autoBtn.onClick.AddListener(onClickAuto);
        // Each auto-choice button's name is parsed as its auto count, so those buttons must be
        // named with integers; the button named Auto maps to -1, which means unlimited.
        Button[] AutoChoseButtons = gameUI.autoPanelObj.transform.GetComponentsInChildren<Button>();
        foreach (Button but in AutoChoseButtons)
        {
            string btnName = but.name;
            if (but.name == "Auto")
            {
                btnName = "-1";
            }
            // btnName is declared inside the loop, so each lambda keeps its own value.
            but.onClick.AddListener(() => { onClickAddAutoCount(int.Parse(btnName)); });
        }
        gameUI.maxBetBtn.onClick.AddListener(onClickMaxBet);
        gameUI.betPlusBtn.onClick.AddListener(onClickAddBet);
        gameUI.betMinusBtn.onClick.AddListener(onClickMinusBet);
    }

    private void initUI()
    {
        // The starting bet index comes from gameSet.zeroIdx applied to the player coin list.
        nowBetIndex = Tables.instance.gameSet.zeroIdx(gameInfo.playerCoinList);
        gameWin = 0;
        autoCount = 0;
        contestWinCoin = 0;
        Fantasy.instance.contestWinCoin = 0;

        // In contest mode the stake is fixed to the sign-up OneTimeBet, so the bet buttons are
        // disabled and the bet text overwrites what the nowBetIndex setter wrote.
        if (Fantasy.instance.isContest)
        {
            string signCoin = Fantasy.instance.contestData.signUpInfo.OneTimeBet.ToString("#,###");
            gameUI.totalBet.text = signCoin;
            gameUI.betMinusBtn.interactable = false;
            gameUI.betPlusBtn.interactable = false;
            gameUI.maxBetBtn.interactable = false;

            Transform contestBGTrans = transform.Find("Panel/UI/NavBG/Win_BG");
            contestBGTrans.GetComponent<Image>().sprite = gameUI.contestWinSprite;
        }
    }

    private void onClickAddBet()
    {
        int maxBet = gameInfo.betList.Count;
        int index = nowBetIndex + 1;

        // The index stops at the top instead of wrapping. With 5 bets and index 4, the new index
        // is 5, which exceeds 4, so it is reset to 4 and "Max" is shown; the modulo then leaves it
        // unchanged.
        if (index > (maxBet - 1))
        {
            index = nowBetIndex;
            prompt.insteadText("Max");
        }

        nowBetIndex = index % maxBet;
        gameAudio.BetSound();
    }

    private void onClickMinusBet()
    {
        int maxBet = gameInfo.betList.Count;
        int index = nowBetIndex - 1;

        // The index stops at the bottom in the same way: at index 0 the new index is -1, so it is
        // reset to 0 and "Min" is shown.
        if (index < 0)
        {
            index = nowBetIndex;
            prompt.insteadText("Min");
        }

        nowBetIndex = index % maxBet;
        gameAudio.BetSound();
    }

    private void onClickAuto()
    {
        bool isOpenAutoPanel = gameUI.autoPanelObj.activeSelf;
        gameUI.autoPanelObj.SetActive(!isOpenAutoPanel);

        // Restarting the pending close means the panel closes two seconds after the last toggle.
        CancelInvoke("closeAutoChose");
        Invoke("closeAutoChose", 2);
    }

    private void closeAutoChose()
    {
        gameUI.autoPanelObj.SetActive(false);
    }

    private void onClickAddAutoCount(int count)
    {
        // Choosing a count sets autoCount and hides the panel; stopAuto reuses this with 0.
        autoCount = count;
        gameUI.autoPanelObj.SetActive(false);
    }

    private void onClickMaxBet()
    {
        nowBetIndex = gameInfo.betList.Count - 1;
        gameAudio.BetSound();
    }

    private void onClickSpin()
    {
        // Auto spins call this while the spin button is disabled, so only a spin with the button
        // disabled and auto spin off is rejected.
        if (gameUI.spinBtn.interactable == false && (false == isAutoSpin()))
        {
            return;
        }
        isFreeGame = false;
        gameUI.showWinLineMask.SetActive(false);

        long bet = gameInfo.betList[nowBetIndex];
        // The VIP check on the stake applies only outside contests.
        if (false == Tables.instance.gameSet.chcekVipBet(bet) && false == Fantasy.instance.isContest)
        {
            Layer.instance.messageBox.vipLacKing();
            return;
        }
        // Too few coins ends the spin here. Contests show the result dialog, and normal play opens
        // an option dialog with a table string.
        if (false == spinCoinChk())
        {
            if (Fantasy.instance.isContest)
            {
                showContestResult();
            }
            else
            {
                SwitchOptionUI.instance.openUI(false, false, true, true, Tables.instance.stringTable.getString("1800001"));
            }
            return;
        }

        // Outside contest mode the bet is taken from the local coins before the request; a
        // successful reply then overwrites Coin with the server's PlayerCoin.
        if (false == Fantasy.instance.isContest)
        {
            Fantasy.instance.playerData.Coin -= gameInfo.betList[nowBetIndex];
        }
        Layer.instance.topInfo.updateCoin(0);

        // Only positive counts are decremented, so -1 stays unlimited. A count of 1 becomes 0
        // here: this spin still runs, but isAutoSpin is false from now on and the stop button is
        // hidden.
        if (autoCount > 0)
        {
            autoCount--;
        }
        if (winLineObj)
        {
            Destroy(winLineObj);
        }

        if (isAutoSpin())
        {
            gameUI.stopBtn.gameObject.SetActive(true);
        }
        else
        {
            gameUI.stopBtn.gameObject.SetActive(false);
        }

        gameAudio.Btn_Spin();
        // Locks the spin and bet buttons until the result has been shown.
        setButontStatus(true);
        lineCtrl.closeShowLine();


        StartCoroutine(columnCtrl.startSpin());
        // Cleared before the reply arrives; processLineData sets it again.
        isFifteenSymbol = -1;

        if (false == Fantasy.instance.isContest)
        {
            // setWinText runs alongside the request, so the previous win finishes on screen before
            // the text is reset to 0.
            StartCoroutine(setWinText());
            totalBet = gameInfo.betList[nowBetIndex];
            // The server takes a per-line bet: a 500 stake gives 500 / 25 = 20, and integer
            // division drops any remainder.
            long LineBet = gameInfo.betList[nowBetIndex] / lineCount;
            net.seendSpin(LineBet, spinCallBack);
        }
        else
        {
            // Contest spins keep showing the running contest win instead of resetting it.
            gameWin = contestWinCoin;
            totalBet = Fantasy.instance.contestData.signUpInfo.OneTimeBet;
            net.seenContestSpin(contestSpinCallBack);
        }
    }

    IEnumerator setWinText()
    {
        // Parses the displayed win with thousands separators, so "1,500" becomes 1500. If it does
        // not match the last main win yet, the rest is tweened in and given one second before the
        // reset.
        if (gameData.mainGameWinCoin != long.Parse(gameUI.winTxt.text, System.Globalization.NumberStyles.AllowThousands))
        {
            shwoTotalWinMoney();
            yield return new WaitForSeconds(1.0f);
        }
        gameUI.winTxt.text = "0";
    }

    private void spinCallBack(Dictionary<string, object> data)
    {
        // data is null when postResult's cast fails, and the handler then returns without touching
        // gameData.
        if (data == null)
        {
            Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
            return;
        }
        
        isJackPot = false;
        jackPotWinCoin = 0;
        // Line data is processed first, so spinLineInfo and isFifteenSymbol are ready before the
        // reels are told to stop.
        processLineData(data);

        List<object> objects = (List<object>)data["MainGameSymbolList"];

        // The server's PlayerCoin replaces the balance that was deducted locally.
        Fantasy.instance.playerData.Coin = (long)data["PlayerCoin"];
        Fantasy.instance.playerData.LV = (long)data["PlayerLV"];
        Fantasy.instance.playerData.EXP = (long)data["PlayerEXP"];
        expEffect.openExpEffect();

        // Both infos are replaced each spin so earlier free-game and jackpot data are dropped;
        // showWinLine treats a non-null SymbolList as a free-game result.
        gameData.freeGameInfo = new G2FreeGameInfo();
        gameData.jackPotInfo = new G2JackPotInfo();

        if (data.ContainsKey("FreeGameSymbolList"))
        {
            processFreeGameData(data);
        }

        if(data.ContainsKey("JPTotalWin"))
        {
            isJackPot = true;
            jackPotWinCoin = (long)data["JPTotalWin"];
            gameData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
            // JPFlag arrives as a number, and non-zero means the jackpot is shown separately. That
            // keeps the jackpot out of the totals in shwoTotalWinMoney and getMainGameWinBetBase.
            gameData.jackPotInfo.isShowJackPotWin = System.Convert.ToBoolean((long)data["JPFlag"]);
        }
        
        gameData.mainGameWinCoin = (long)data["MainGameTotalWin"];
        StartCoroutine(columnCtrl.stopSpin(objects));
    }

    /// <summary>
    /// Contest counterpart of spinCallBack. A reply without MainGameSymbolList opens the result
    /// dialog, and balances come from ContestCoin and WinCoin instead of coins, level and
    /// experience.
    /// </summary>
    private void contestSpinCallBack(Dictionary<string, object> data)
    {
        if (data == null)
        {
            Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
            return;
        }

        if (data.ContainsKey("MainGameSymbolList") == false)
        {
            showContestResult();
            return;
        }

        isJackPot = false;
        jackPotWinCoin = 0;
        processLineData(data);

        List<object> objects = (List<object>)data["MainGameSymbolList"];

        Fantasy.instance.playerData.ContestCoin = (long)data["ContestCoin"];
        // WinCoin arrives as long and is narrowed to int.
        contestWinCoin = (int)(long)data["WinCoin"];
        Fantasy.instance.contestWinCoin = contestWinCoin;

        Layer.instance.topInfo.updateCoin(0);

        gameData.freeGameInfo = new G2FreeGameInfo();
        gameData.jackPotInfo = new G2JackPotInfo();

        if (data.ContainsKey("FreeGameSymbolList"))
        {
            processFreeGameData(data);
        }

        if (data.ContainsKey("JPTotalWin"))
        {
            isJackPot = true;
            jackPotWinCoin = (long)data["JPTotalWin"];
            gameData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
            gameData.jackPotInfo.isShowJackPotWin = System.Convert.ToBoolean((long)data["JPFlag"]);
        }

        gameData.mainGameWinCoin = (long)data["MainGameTotalWin"];
        StartCoroutine(columnCtrl.stopSpin(objects));
    }

    /// <summary>
    /// Stores the raw reply and builds spinLineInfo keyed by line index, keeping only lines whose
    /// win symbol is not -1. The three LineWin lists are read in parallel and must each hold at
    /// least getLineCount() entries.
    /// </summary>
    private void processLineData(Dictionary<string, object> data)
    {
        gameData.spinResult = data;
        gameData.spinLineInfo = new Dictionary<int, G2LineInfo>();

        List<object> winList = (List<object>)data["LineWinList"];
        List<object> symbolList = (List<object>)data["LineWinSymbolList"];
        List<object> countList = (List<object>)data["LineWinCountList"];
        List<object> objects = (List<object>)data["MainGameSymbolList"];
        isFifteenSymbol = FifteenSymbol(objects);
        for (int i = 0; i < lineCtrl.getLineCount(); i++)
        {
            if ((long)symbolList[i] != -1)
            {
                G2LineInfo info = new G2LineInfo();
                info.WinCount = (int)(long)countList[i];
                info.WinMoney = (long)winList[i];
                info.WinSymbol = (int)(long)symbolList[i];
                gameData.spinLineInfo.Add(i, info);
            }
        }
    }

    /// <summary>
    /// Flattens the reel grid and returns a symbol from 0 to 3 when that is the only kind present;
    /// any -1, or any symbol of 4 or more other than 8, gives -1 at once. For example, a grid of
    /// only 2s marks gg[2], the sum is 1 and 2 is returned; a grid of 1s and 3s sums to 2 and
    /// returns -1.
    /// </summary>
    public int FifteenSymbol(List<object> objects)
    {
        List<int> symbolList2 = new List<int>();
        for (int i = 0; i < objects.Count; i++)
        {
            List<object> objs = (List<object>)objects[i];
            // Server numbers arrive as long and are narrowed to int.
            var arr = objs.Select(s => (int)(long)s).ToList();
            foreach (int iii in arr)
            {
                symbolList2.Add(iii);
            }
        }
       

        int idx = -1;

        if (symbolList2.Exists(x => x == -1 || x >= 4 && x != 8))
            return -1;

        var gg = new List<int> { 0, 0, 0, 0 };
        // isScatter is overwritten for each symbol, so only the last flattened symbol decides
        // whether the result becomes 0 when at most one kind was found.
        bool isScatter = false;
        for (int i = 0; i < symbolList2.Count; i++)
        {
            int symbol = symbolList2[i];
            if (symbol == 8)
            {
                isScatter = true;
            }
            else
            {
                isScatter = false;

            }

            // Only indices below FifteenSymbolList.Count are marked, and gg has four slots, so
            // that list must not hold more than four entries.
            for (int j = 0; j < gameUI.FifteenSymbolList.Count; j++)
            {
                if (symbol == j)
                {
                    gg[j] = 1;
                    if (idx == -1)
                    {
                        idx = j;
                    }
                }
            }
        }

        int num = gg.Sum(System.Convert.ToInt32);
        if (num > 1)
        {
            idx = -1;
        }
        else if (isScatter == true)
        {
            idx = 0;
        }
        return idx;
    }
    /// <summary>
    /// Builds per-free-spin data from parallel lists. For each spin i, FifteenList gets
    /// FifteenSymbol of that grid, SpinLineInfo gets the winning lines as in processLineData, and
    /// SymbolList gets the grid as int lists. The spin count comes from FreeGameLineWinSymbolList,
    /// and the other lists must be at least as long.
    /// </summary>
    private void processFreeGameData(Dictionary<string, object> data)
    {
        gameData.freeGameInfo.TotalWin = (long)data["FreeGameTotalWin"];
        gameData.freeGameInfo.SymbolList = new List<List<List<int>>>();
        gameData.freeGameInfo.SpinLineInfo = new List<Dictionary<int, G2LineInfo>>();
        gameData.freeGameInfo.FifteenList = new List<int>();

        List<object> symbols = (List<object>)data["FreeGameLineWinSymbolList"];
        List<object> objects = (List<object>)data["FreeGameSymbolList"];
        List<object> winLines = (List<object>)data["FreeGameLineWinList"];
        List<object> countLines = (List<object>)data["FreeGameLineWinCountList"];

        for (int i = 0; i < symbols.Count; i++)
        {
            List<object> winList = (List<object>)winLines[i];
            List<object> symbolList = (List<object>)symbols[i];
            List<object> countList = (List<object>)countLines[i];
            List<object> objList = (List<object>)objects[i];
            gameData.freeGameInfo.FifteenList.Add(FifteenSymbol(objList));

            Dictionary<int, G2LineInfo> lineData = new Dictionary<int, G2LineInfo>();
            for (int symbolCount = 0; symbolCount < lineCtrl.getLineCount(); symbolCount++)
            {
                if ((long)symbolList[symbolCount] != -1)
                {
                    G2LineInfo info = new G2LineInfo();
                    info.WinCount = (int)(long)countList[symbolCount];
                    info.WinMoney = (long)winList[symbolCount];
                    info.WinSymbol = (int)(long)symbolList[symbolCount];
                    lineData.Add(symbolCount, info);
                }
            }
            gameData.freeGameInfo.SpinLineInfo.Add(lineData);
            List<List<int>> symbolList2 = new List<List<int>>();
            List<object> objs = (List<object>)objects[i];
            for (int j = 0; j < objs.Count; j++)
            {
                // Each long goes through its string form into int.Parse, which throws for values
                // outside the int range.
                symbolList2.Add(((List<object>)objs[j]).ConvertAll(s => int.Parse(((long)s).ToString())));
            }
            gameData.freeGameInfo.SymbolList.Add(symbolList2);
        }
    }

    public void showWinLine()
    {       
        bool isAuto = isAutoSpin();
        // A free-game result starts lineCtrl's bonus symbol animation and returns before buttons,
        // line wins and contest checks are handled.
        if (gameData.freeGameInfo.SymbolList != null)
        {
            isFreeGame = true;
            StartCoroutine(lineCtrl.showBonusGameSymbolAnim());
            return;
            
        }
        // Manual play re-enables the buttons here, while during auto spin they stay locked.
        if (isAuto == false)
        {
            setButontStatus(false);
            gameUI.stopBtn.gameObject.SetActive(false);
        }

        // With no winning line and no jackpot, auto play continues at once; otherwise lineCtrl
        // shows the lines and is told whether auto spin is on.
        if (gameData.spinLineInfo.Count > 0 || isJackPot == true)
        {
            lineCtrl.showWinLine(isAutoSpin());
        }
        else
        {
            if (isAuto == true)
            {
                autoSpin();
            }
        }

        // In a contest the state is refreshed after each result, and an empty contest balance
        // opens the result dialog.
        if (Fantasy.instance.isContest)
        {
            Layer.instance.contestGameUI.getContestState();

            if (Fantasy.instance.playerData.ContestCoin <= 0)
            {
                showContestResult();
            }
        }
    }

    public bool isAutoSpin()
    {
        bool isAuto = false;
        if (autoCount > 0 || autoCount == -1)
        {
            isAuto = true;
        }
        return isAuto;
    }

    private void openPayTable()
    {
        gameUI.payTable.SetActive(!gameUI.payTable.activeSelf);
        if (gameUI.payTable.activeSelf == true)
        {
            changeInfoLanguage();
        }
    }

    /// <summary>
    /// isSpin true locks the spin button, and outside contests the bet buttons too. In contests the
    /// bet buttons stay disabled from initUI.
    /// </summary>
    private void setButontStatus(bool isSpin)
    {
        gameUI.spinBtn.interactable = !isSpin;
        if (Fantasy.instance.isContest == false)
        {
            gameUI.betMinusBtn.interactable = !isSpin;
            gameUI.betPlusBtn.interactable = !isSpin;
            gameUI.maxBetBtn.interactable = !isSpin;
        }
    }

    public void addWinMoneyTxt(long coin)
    {
        // Tweens the win text from its current parsed value to that value plus coin over 0.3
        // seconds.
        long before = long.Parse(gameUI.winTxt.text, System.Globalization.NumberStyles.AllowThousands);
        TweenTxt.valueTo(gameUI.winTxt.gameObject, before, (before + coin), 0.3f, true, false);
    }

    public void showSymbolAnim(int lineIdx, int count)
    {
        columnCtrl.showAnim(lineIdx, count);
    }

    public void destroyAllAnim()
    {
        columnCtrl.destroyAllAnim();
    }

    /// <summary>
    /// In contests the state is refreshed first, and a balance of 0 or less stops play with the
    /// result dialog. Otherwise another spin starts only while auto spin is active.
    /// </summary>
    public void autoSpin()
    {
        if (Fantasy.instance.isContest)
        {
            Layer.instance.contestGameUI.getContestState();

            if (Fantasy.instance.playerData.ContestCoin <= 0)
            {
                showContestResult();
                return;
            }
        }

        if (isAutoSpin())
        {
            onClickSpin();
        }
    }

    /// <summary>
    /// Contest spins need ContestCoin of at least OneTimeBet, and normal spins need Coin of at
    /// least the current bet. For example, Coin 400 with a 500 bet returns false.
    /// </summary>
    private bool spinCoinChk()
    {
        bool canSpin = true;
        long bet = gameInfo.betList[nowBetIndex];
        if (Fantasy.instance.isContest)
        {
            if (Fantasy.instance.playerData.ContestCoin < Fantasy.instance.contestData.signUpInfo.OneTimeBet)
            {
                canSpin = false;
            }
        }
        else
        {
            if (Fantasy.instance.playerData.Coin < bet)
            {
                canSpin = false;
            }
        }
        return canSpin;
    }

    public void showWinLineMoney(long winMoney)
    {
        // Each call replaces the reference in winLineObj, which onClickSpin destroys at the next
        // spin.
        winLineObj = Instantiate(gameUI.WinLineMoney);
        winLineObj.transform.SetParent(gameUI.infoucsGameObject.transform);
        winLineObj.transform.localPosition = new Vector3(1, 1, 1);
        winLineObj.transform.localScale = new Vector3(1, 1, 1);
        WinLineCount.addWinMoney(winLineObj, winMoney, addWinMoneyTxt, false);
    }

    /// <summary>
    /// Adds only the difference between the target win and what winTxt already shows, so line wins
    /// already counted up are not added twice. For example, with 300 shown, a main win of 1000 and
    /// no jackpot, 700 is tweened in. The jackpot joins the target only when it is not shown
    /// separately, and contests tween the full main win on top instead.
    /// </summary>
    public void shwoTotalWinMoney()
    {
        long before = long.Parse(gameUI.winTxt.text, System.Globalization.NumberStyles.AllowThousands);
        long coin = 0;

        if (Fantasy.instance.isContest)
        {
            TweenTxt.valueTo(gameUI.winTxt.gameObject, before, (before + gameData.mainGameWinCoin), 0.3f, true, false);
            return;
        }

        if (isJackPot == true && gameData.jackPotInfo.isShowJackPotWin == false)
        {
            coin = (gameData.mainGameWinCoin + gameData.jackPotInfo.JackPotTotalWin) - before;
        }
        else
        {
            coin = gameData.mainGameWinCoin - before;
        }
        addWinMoneyTxt(coin);
    }

    public void openChoseUI()
    {
        bonusGame.openChoseUI();
        closeAutoChose();
        gameUI.payTable.SetActive(false);
    }

    public void showFreeSpinResult()
    {
        bonusGame.showWinLine();
    }

    public void continueFreeGame()
    {
        bonusGame.continueFreeGame();
    }

    /// <summary>
    /// Returns what winEffectUI.switchWinAnim returns, passing the current stake along with the
    /// win.
    /// </summary>
    public float showWinAnim(long coin, bool isJackPot = false, bool isFreeGame = false)
    {
        return Layer.instance.winEffectUI.switchWinAnim(coin, totalBet, isJackPot, isFreeGame);
    }

    /// <summary>
    /// Restores the main-game music, then either re-enables the buttons or continues auto spin.
    /// </summary>
    public void bonusGameEnd()
    {
        isFreeGame = false;
        
        bool isAuto = isAutoSpin();
        Layer.instance.topInfo.updateCoin(0);

        gameAudio.MainGameBGM();
        if (isAuto == false)
        {
            setButontStatus(false);
        }
        else
        {
            autoSpin();
        }
    }

    /// <summary>
    /// Win as a whole multiple of the stake, by integer division: a 1,250 win on a 500 stake gives
    /// 2. The jackpot is included only when it is not shown separately.
    /// </summary>
    public long getMainGameWinBetBase()
    {
        long betBase = 0;
        if (isJackPot == true && gameData.jackPotInfo.isShowJackPotWin == false)
        {
            betBase = (gameData.jackPotInfo.JackPotTotalWin + gameData.mainGameWinCoin) / totalBet;
        }
        else
        {
           betBase = gameData.mainGameWinCoin / totalBet;
        }
        return betBase;
    }

    /// <summary>
    /// Turns auto spin off. The buttons are re-enabled only if columnCtrl reports every reel
    /// finished and no free game is running.
    /// </summary>
    public void stopAuto()
    {
        onClickAddAutoCount(0);
        gameUI.stopBtn.gameObject.SetActive(false);
        if (columnCtrl.chkIsFinishAll() & false == isFreeGame)
        {
            setButontStatus(false);
        }
    }

    public void showContestResult()
    {
        Layer.instance.contestGameUI.openResultMsg(contestWinCoin);
    }

    /// <summary>
    /// Forwards changeInfoLanguage to the pay table through SendMessage, but only while the table
    /// is open.
    /// </summary>
    public void changeInfoLanguage()
    {
        if (gameUI.payTable.activeSelf)
        {
            gameUI.payTable.SendMessage("changeInfoLanguage");
        }
    }
}

/// <summary>
/// Jackpot result of one spin: the total, and whether it is shown separately, which decides if win
/// totals include it.
/// </summary>
public struct G2JackPotInfo
{
    public long JackPotTotalWin;
    public bool isShowJackPotWin;

    public G2JackPotInfo(long coin = 0, bool isShowEffect = false)
    {
        JackPotTotalWin = 0;
        isShowJackPotWin = false;
    }
}
