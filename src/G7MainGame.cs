/*
 * Runs one Unity slot-machine main game: it holds the fixed 50-payline table and the weighted wild
 * layouts, handles the spin, bet and auto-spin input, checks and deducts the stake, and sends the
 * spin through G7WebService. The reply callback fills gameData with line wins, free-game and
 * jackpot data, then starts the reel stop on columnCtrl. After the reels stop, showWinLine chooses
 * one of three paths: the free-game animation, the line display, or the next auto spin. autoCount
 * is the shared auto state: -1 means unlimited, a positive value counts down and 0 means off.
 * Contest mode swaps the coin balance, the bet and the win display for contest values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared result store for one spin; the callbacks write to it, and the reel, line and sound code
/// read from it.
/// </summary>
[System.Serializable]
public class G7MainGameData
{
    /// <summary>
    /// 判斷所有線的index
    /// </summary>
    public int[][] LineIndexList;
    //Wild登場的格式
    public Dictionary<string, List<List<int>>> WildFormatDict;
    //Wild格式登場機率
    public Dictionary<string, List<int>> WildFormatRateDict;
    //投住的格式
    public Dictionary<string, object> spinResult;
    //投住獲得滾輪的停止表演
    public List<List<int>> spinSymbolResultList;
    //投住獲得滾輪的停止表演(Wild有改變的版本，給上下的前置表演做表演)
    public List<List<int>> spinSymbolWildList;
    //所有線獲得的資訊
    public Dictionary<int, G7LineInfo> spinLineInfo;
    //Wild的表演格式
    public Dictionary<string, object> wildShowInfo;
    //Free遊戲資訊
    public G7FreeGameInfo freeGameInfo;
    /// <summary>
    /// Replaced with a fresh default value on every reply; it is filled only when the reply carries
    /// JPTotalWin.
    /// </summary>
    public G7JackPotInfo jackPotInfo;
    /// <summary>
    /// The reply's MainGameTotalWin; the win-text rollup and the bet multiple are both computed
    /// from it.
    /// </summary>
    public long mainGameWinCoin;

    /// <summary>
    /// Builds the constant tables; the per-spin collections start empty so they are never null
    /// before the first reply.
    /// </summary>
    public G7MainGameData()
    {
        // Each of the 50 rows is one payline and gives, reel by reel for six reels, the row (0 to
        // 3) the line passes through. showLineSound indexes spinSymbolResultList[reel][row] with
        // these values, so the row count must stay equal to lineCount.
        LineIndexList = new int[][]
            {
                new int[]{ 0, 0, 0, 0, 0, 0 },//0
                new int[] { 0, 0, 0, 1, 1, 1 },//1
                new int[] { 0, 0, 1, 1, 0, 0 },//2
                new int[] { 0, 0, 1, 1, 2, 2 },//3
                new int[] { 0, 0, 2, 2, 0, 0 },//4
                new int[] { 0, 0, 2, 0, 0, 2 },//5
                new int[] { 0, 1, 0, 1, 0, 1 },//6
                new int[] { 0, 1, 0, 0, 1, 0 },//7
                new int[] { 0, 1, 1, 1, 1, 0 },//8
                new int[] { 0, 1, 1, 0, 1, 1 },//9
                new int[] { 0, 1, 2, 2, 1, 0 },//10
                new int[] { 0, 1, 2, 0, 1, 2 },//11
                new int[] { 3, 3, 3, 3, 3, 3 },//12
                new int[] { 3, 3, 3, 2, 2, 2 },//13    
                new int[] { 3, 3, 2, 2, 3, 3 },//14
                new int[] { 3, 3, 2, 2, 1, 1 },//15
                new int[] { 3, 3, 1, 1, 3, 3 },//16
                new int[] { 3, 3, 1, 3, 3, 1 },//17
                new int[] { 3, 2, 3, 2, 3, 2 },//18
                new int[] { 3, 2, 3, 3, 2, 3 },//19
                new int[] { 3, 2, 2, 2, 2, 3 },//20
                new int[] { 3, 2, 2, 3, 2, 2 },//21
                new int[] { 3, 2, 1, 1, 2, 3 },//22
                new int[] { 3, 2, 1, 3, 2, 1 },//23
                new int[] { 1, 1, 1, 1, 1, 1 },//24
                new int[] { 1, 1, 1, 2, 2, 2 },//25   
                new int[] { 1, 1, 1, 0, 0, 0 },//26
                new int[] { 1, 1, 0, 0, 1, 1 },//27
                new int[] { 1, 1, 2, 2, 1, 1 },//28
                new int[] { 1, 0, 1, 0, 1, 0 },//29
                new int[] { 1, 0, 0, 0, 0, 1 },//30
                new int[] { 1, 0, 1, 1, 0, 1 },//31
                new int[] { 1, 0, 2, 0, 2, 0 },//32
                new int[] { 1, 2, 1, 2, 1, 2 },//33
                new int[] { 1, 2, 2, 2, 2, 1 },//34
                new int[] { 1, 2, 1, 1, 2, 1 },//35
                new int[] { 1, 2, 0, 2, 0, 2 },//36
                new int[] { 2, 2, 2, 2, 2, 2 },//37
                new int[] { 2, 2, 2, 1, 1, 1 },//38
                new int[] { 2, 2, 2, 3, 3, 3 },//39
                new int[] { 2, 2, 3, 3, 2, 2 },//40
                new int[] { 2, 2, 1, 1, 2, 2 },//41
                new int[] { 2, 3, 2, 3, 2, 3 },//42
                new int[] { 2, 3, 3, 3, 3, 2 },//43
                new int[] { 2, 3, 2, 2, 3, 2 },//44
                new int[] { 2, 3, 1, 3, 1, 3 },//45
                new int[] { 2, 1, 2, 1, 2, 1 },//46
                new int[] { 2, 1, 1, 1, 1, 2 },//47
                new int[] { 2, 1, 2, 2, 1, 2 },//48
                new int[] { 2, 1, 3, 1, 3, 1 },//49
            };
        // Keyed by a four-character 0/1 pattern. Every layout for a key keeps its zeros in the
        // same places as the key, and the variants differ only in which adjacent pair of 1s
        // becomes 2s; for example, "1110" also allows {1,2,2,0} and {2,2,1,0}.
        Dictionary<string, List<List<int>>> WildFormatDict = new Dictionary<string, List<List<int>>>();
        WildFormatDict.Add("1111", new List<List<int>>() { new List<int>() { 1, 1, 1, 1 }, new List<int>() { 2, 2, 1, 1 }, new List<int>() { 2, 2, 1, 1 }, new List<int>() { 2, 2, 1, 1 }, new List<int>() { 2, 2, 1, 1 } });
        WildFormatDict.Add("1101", new List<List<int>>() { new List<int>() { 1, 1, 0, 1 }, new List<int>() { 2, 2, 0, 1 } });
        WildFormatDict.Add("1011", new List<List<int>>() { new List<int>() { 1, 0, 1, 1 }, new List<int>() { 1, 0, 2, 2 } });
        WildFormatDict.Add("1110", new List<List<int>>() { new List<int>() { 1, 1, 1, 0 }, new List<int>() { 1, 2, 2, 0 }, new List<int>() { 2, 2, 1, 0 } });
        WildFormatDict.Add("0111", new List<List<int>>() { new List<int>() { 0, 1, 1, 1 }, new List<int>() { 0, 1, 2, 2 }, new List<int>() { 0, 2, 2, 1 } });
        WildFormatDict.Add("1100", new List<List<int>>() { new List<int>() { 1, 1, 0, 0 }, new List<int>() { 2, 2, 0, 0 } });
        WildFormatDict.Add("0110", new List<List<int>>() { new List<int>() { 0, 1, 1, 0 }, new List<int>() { 0, 2, 2, 0 } });
        WildFormatDict.Add("0011", new List<List<int>>() { new List<int>() { 0, 0, 1, 1 }, new List<int>() { 0, 0, 2, 2 } });
        WildFormatDict.Add("1001", new List<List<int>>() { new List<int>() { 1, 0, 0, 1 } });
        WildFormatDict.Add("1010", new List<List<int>>() { new List<int>() { 1, 0, 1, 0 } });
        WildFormatDict.Add("0101", new List<List<int>>() { new List<int>() { 0, 1, 0, 1 } });
        WildFormatDict.Add("1000", new List<List<int>>() { new List<int>() { 1, 0, 0, 0 } });
        WildFormatDict.Add("0100", new List<List<int>>() { new List<int>() { 0, 1, 0, 0 } });
        WildFormatDict.Add("0010", new List<List<int>>() { new List<int>() { 0, 0, 1, 0 } });
        WildFormatDict.Add("0001", new List<List<int>>() { new List<int>() { 0, 0, 0, 1 } });
        this.WildFormatDict = WildFormatDict;
        // One weight per layout of the same key. Each list is as long as that key's layout list in
        // WildFormatDict and sums to 100; for example, "1110" gives 20/40/40 and "1111" gives
        // 10+25+25+25+15.
        Dictionary<string, List<int>> WildFormatRateDict = new Dictionary<string, List<int>>();
        WildFormatRateDict.Add("1111", new List<int>() { 10, 25, 25, 25, 15 });
        WildFormatRateDict.Add("1101", new List<int>() { 25, 75 });
        WildFormatRateDict.Add("1011", new List<int>() { 25, 75 });
        WildFormatRateDict.Add("1110", new List<int>() { 20, 40, 40 });
        WildFormatRateDict.Add("0111", new List<int>() { 20, 40, 40 });
        WildFormatRateDict.Add("1100", new List<int>() { 50, 50 });
        WildFormatRateDict.Add("0110", new List<int>() { 50, 50 });
        WildFormatRateDict.Add("0011", new List<int>() { 50, 50 });
        WildFormatRateDict.Add("1001", new List<int>() { 100 });
        WildFormatRateDict.Add("1010", new List<int>() { 100 });
        WildFormatRateDict.Add("0101", new List<int>() { 100 });
        WildFormatRateDict.Add("1000", new List<int>() { 100 });
        WildFormatRateDict.Add("0100", new List<int>() { 100 });
        WildFormatRateDict.Add("0010", new List<int>() { 100 });
        WildFormatRateDict.Add("0001", new List<int>() { 100 });
        this.WildFormatRateDict = WildFormatRateDict;
        spinResult = new Dictionary<string, object>();
        spinSymbolResultList = new List<List<int>>();
        spinSymbolWildList = new List<List<int>>();
        wildShowInfo = new Dictionary<string, object>();
    }

}

/// <summary>
/// Jackpot result for the current spin; both fields are overwritten from JPTotalWin and JPFlag when
/// a reply contains a jackpot.
/// </summary>
public struct G7JackPotInfo
{
    public long JackPotTotalWin;
    /// <summary>
    /// When false, the jackpot total is added into the bottom win text and into
    /// getMainGameWinBetBase; when true, it is left out of both.
    /// </summary>
    public bool isShowJackPotWin;
    public G7JackPotInfo(long coin = 0, bool isShowEffect = false)
    {
        JackPotTotalWin = 0;
        isShowJackPotWin = false;
    }
}

public class G7MainGame : MonoBehaviour
{
    /// <summary>
    /// Shows the "Max" and "Min" notices from the bet buttons.
    /// </summary>
    public VisibleFade prompt;
    //12個按鈕的UI
    public G7MainGameUI gameUI;
    //資料區
    public G7MainGameData gameData;
    //滾輪控制
    public G7ColumnCtrl columnCtrl;
    //表演線條
    public G7LineCtrl lineCtrl;
    //EXP表演
    public G7ExpEffect expEffect;
    //隨機選選擇表演
    public G7BonusGame bonusGame;
    //音效控制
    public G7AudioPool gameAudio;

    /// <summary>
    /// Created in Start with this instance; it takes the reply's symbol lists and free-game data.
    /// </summary>
    private G7SymbolProcess symbolProcess;
    public bool isHasWild;
    /// <summary>
    /// Set only in showWinLine when free-game symbols arrived. It stops setWinText from rolling up
    /// the win and stops stopAuto from unlocking the buttons.
    /// </summary>
    public bool isFreeGame;
    public bool isJackPot;
    public long jackPotWinCoin;
    //開啟也需要大量次數的Spin 這假裝Server
    public int contestWinCoin;

    /// <summary>
    /// This game's table row; betList supplies every stake and index limit used below.
    /// </summary>
    private GameSet.GameData gameInfo;
    private G7WebService net;
    private int _nowBetIndex;
    private int _gameWin;
    private int _autoCount;
    private GameObject winLineObj;

    /// <summary>
    /// Long-press tracking for the spin button: Update adds frame time while this is true.
    /// </summary>
    private bool isMouseDown;
    private float pressDeltaTime;
    /// <summary>
    /// The stake is split evenly across this many paylines, with integer division: 5000 gives 100
    /// per line, and 1234 gives 24.
    /// </summary>
    private const int lineCount = 50;
    /// <summary>
    /// The last stake sent in normal mode; read through nowBet as the divisor for bet multiples.
    /// </summary>
    private long _totalBet;

    void Awake()
    {
        // Taken from the same GameObject in Awake so it exists before any button can trigger a
        // spin.
        net = transform.GetComponent<G7WebService>();
    }

    void Start()
    {
        //初始化設定
        gameInfo = Tables.instance.gameSet.DictionaryGameData[Fantasy.instance.gameID];
        Layer.instance.topInfo.g_TopInfo.OpenUiInGame(openPayTable, stopAuto);
        //錢號魚處理
        symbolProcess = new G7SymbolProcess(this);
        addEventListener();
        initUI();
        gameAudio.MainGameBGM();
    }

    /// <summary>
    /// Holding the spin button for more than 2 seconds switches auto to unlimited (-1) and spins.
    /// isMouseDown is cleared so it fires once per press. While the button is disabled the timer
    /// pauses without resetting.
    /// </summary>
    void Update()
    {
        if (isMouseDown)
        {
            if (!gameUI.spinBtn.interactable)
            {
                return;
            }
            float elapsedSeconds = Time.deltaTime;
            pressDeltaTime += elapsedSeconds;
            //有按住超過兩秒鐘
            if (pressDeltaTime > 2.0f)
            {
                isMouseDown = false;
                pressDeltaTime = 0;

                onClickAddAutoCount(-1);
                onClickSpin();
            }
        }
    }

    void addEventListener()
    {
        // Added at runtime so click, press and release can be handled separately. A release after
        // a long press does nothing, because that spin has already disabled the button and OnClick
        // checks interactable.
        UIEventListener btnSpinEventListener = gameUI.spinBtn.gameObject.AddComponent<UIEventListener>();
        btnSpinEventListener.OnClick += gb =>
        {
            if (!gameUI.spinBtn.interactable)
            {
                return;
            }
            onClickSpin();
            isMouseDown = false;
        };
        btnSpinEventListener.OnMouseDown += gb =>
        {
            if (!gameUI.spinBtn.interactable)
            {
                return;
            }
            pressDeltaTime = 0;
            isMouseDown = true;
        };
        btnSpinEventListener.OnMouseUp += gb =>
        {
            isMouseDown = false;
        };
        //打開/關閉  AUTO選單
        gameUI.stopBtn.onClick.AddListener(stopAuto);
        gameUI.autoBtn.onClick.AddListener(onClickAuto);
        // Each child button's name is parsed as the auto count, so names must be integers or
        // "Auto", which maps to -1 (unlimited); any other name throws in int.Parse on click.
        UnityEngine.UI.Button[] autoAddButtons = gameUI.autoPanelObj.transform.GetComponentsInChildren<Button>();
        foreach (UnityEngine.UI.Button btn in autoAddButtons)
        {
            // Copied per iteration so each listener keeps its own count.
            string btnName = btn.name;
            if (btn.name == "Auto")
            {
                btnName = "-1";
            }
            btn.onClick.AddListener(() =>
            {
                onClickAddAutoCount(int.Parse(btnName));
            });
        }
        gameUI.maxBetBtn.onClick.AddListener(onClickMaxBet);
        gameUI.betPlusBtn.onClick.AddListener(onClickAddBet);
        gameUI.betMinusBtn.onClick.AddListener(onClickMinusBet);
    }

    private int nowBetIndex
    {
        get
        {
            return _nowBetIndex;
        }
        set
        {
            // The display is updated first, and betList[value] throws on an out-of-range index, so
            // a bad value never gets stored.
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
            gameUI.winTxt.text = value.ToString("#,##0");
            _gameWin = value;
        }
    }

    private int autoCount
    {
        get
        {
            return _autoCount;
        }
        set
        {
            // Negative values show "AUTO"; -1 is the unlimited value used by Update and the auto
            // panel.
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

    public long nowBet
    {
        get
        {
            // Contest spins always use the signup OneTimeBet, and the setter's value is ignored
            // there.
            if (!Fantasy.instance.isContest)
            {
                return _totalBet;
            }
            else
            {
                return Fantasy.instance.contestData.signUpInfo.OneTimeBet;
            }
        }
        set
        {
            _totalBet = value;
        }
    }

    void initUI()
    {
        nowBetIndex = Tables.instance.gameSet.zeroIdx(gameInfo.playerCoinList);
        gameWin = 0;
        autoCount = 0;
        contestWinCoin = 0;
        Fantasy.instance.contestWinCoin = 0;

        // Contest mode fixes the stake, so the bet buttons are disabled once here, and
        // setButontStatus never re-enables them.
        if (Fantasy.instance.isContest)
        {
            gameUI.totalBet.text = Fantasy.instance.contestData.signUpInfo.OneTimeBet.ToString("#,###");
            gameUI.betMinusBtn.interactable = false;
            gameUI.betPlusBtn.interactable = false;
            gameUI.maxBetBtn.interactable = false;
            transform.Find("Panel/UI/NavBG/Win_BG").GetComponent<Image>().sprite = gameUI.contestWinSprite;
        }
    }

    void onClickAddBet()
    {
        // No wrap-around: at the top index the value stays and "Max" is shown. With 5 entries at
        // index 4, 5 > 4 keeps 4, and 4 % 5 is still 4.
        int betListCount = gameInfo.betList.Count;
        int afterBetIndex = nowBetIndex + 1;
        if (afterBetIndex > betListCount - 1)
        {
            afterBetIndex = nowBetIndex;
            prompt.insteadText("Max");
        }
        nowBetIndex = afterBetIndex % betListCount;
        gameAudio.BetSound();
    }

    void onClickMinusBet()
    {
        // At index 0, -1 < 0 keeps 0 and shows "Min".
        int betListCount = gameInfo.betList.Count;
        int afterBetIndex = nowBetIndex - 1;
        if (afterBetIndex < 0)
        {
            afterBetIndex = nowBetIndex;
            prompt.insteadText("Min");
        }
        nowBetIndex = afterBetIndex % betListCount;
        gameAudio.BetSound();
    }

    void onClickAuto()
    {
        // Toggles the panel and restarts a 2-second auto-close; CancelInvoke stops an earlier
        // timer from closing it too soon after repeated clicks.
        bool isActive = gameUI.autoPanelObj.activeSelf;
        gameUI.autoPanelObj.SetActive(!isActive);
        gameAudio.BetSound();
        CancelInvoke("closeAutoChose");
        Invoke("closeAutoChose", 2);
    }

    void closeAutoChose()
    {
        gameUI.autoPanelObj.SetActive(false);
    }

    /// <summary>
    /// Shared by the panel buttons, the long press (-1) and stopAuto (0).
    /// </summary>
    void onClickAddAutoCount(int count)
    {
        autoCount = count;
        gameUI.autoPanelObj.SetActive(false);
    }

    void onClickMaxBet()
    {
        nowBetIndex = gameInfo.betList.Count - 1;
        gameAudio.BetSound();
    }

    /// <summary>
    /// Entry for manual, long-press and auto spins. autoSpin calls it while the button is disabled,
    /// so the guard lets it through when auto is active. The order is: VIP check, balance check,
    /// deduction, auto decrement, cleanup, button lock, reel start, request.
    /// </summary>
    void onClickSpin()
    {
        if (!gameUI.spinBtn.interactable && !isAutoSpin())
        {
            return;
        }
        gameUI.showWinLineMask.SetActive(false);
        long bet = gameInfo.betList[nowBetIndex];
        //一般的Bet跟Contest不同的階段性
        if (!Tables.instance.gameSet.chcekVipBet(bet) & !Fantasy.instance.isContest)
        {
            Layer.instance.messageBox.vipLacKing();
            return;
        }
        //開始投
        if (!spinCoinChk())
        {
            //因為Contest的花錢跟普通場的花錢不同階段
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

        // Outside contest mode, taken from the local balance at once so the top bar updates. The
        // normal reply later replaces Coin with PlayerCoin.
        if (!Fantasy.instance.isContest)
        {
            Fantasy.instance.playerData.Coin -= gameInfo.betList[nowBetIndex];
        }
        // Refreshes the top bar so it shows the deduction.
        Layer.instance.topInfo.updateCoin(0);
        // Only positive counts go down; -1 stays unlimited. From 10, the tenth spin reaches 0 and
        // showWinLine stops continuing.
        if (autoCount > 0)
        {
            autoCount--;
        }
        //可能有新的WildSymbol改變下個滾輪的長度，判斷是否需要重新表演
        isHasWild = false;
        //刪掉前一盤的表演
        if (winLineObj)
        {
            // Removes the previous spin's floating line-win amount created by showWinLineMoney.
            Destroy(winLineObj);
        }
        //避免在spin期間，Auto次數用完，而顯示的不正確
        if (isAutoSpin())
        {
            gameUI.stopBtn.gameObject.SetActive(true);
        }
        else
        {
            gameUI.stopBtn.gameObject.SetActive(false);
        }

        //spin開始
        gameAudio.Btn_Spin();
        // Buttons stay locked until showWinLine, bonusGameEnd or stopAuto unlocks them.
        setButontStatus(true);
        lineCtrl.closeShowLine();
        // The reels start at once; stopSpin is started only from the reply callback, so they keep
        // spinning until the reply arrives.
        StartCoroutine(columnCtrl.startSpin());
        if (!Fantasy.instance.isContest)
        {
            // Runs alongside the request and clears the previous win from the display.
            StartCoroutine(setWinText());
            // Recorded per spin for getMainGameWinBetBase and the win animation.
            nowBet = gameInfo.betList[nowBetIndex];
            //分散到全部50條線
            long lineBet = gameInfo.betList[nowBetIndex] / lineCount;
            net.seendSpin(lineBet, spinCallBack);
        }
        else
        {
            //因為需要大量次數的spin，所以讓他開啟Contest介面
            gameWin = contestWinCoin;
            // The contest reply is handled by contestSpinCallBack, which reads contest balances
            // instead of PlayerCoin.
            net.seenContestSpin(contestSpinCallBack);
        }
    }

    /// <summary>
    /// Before clearing, it rolls the display up to the last total if it has not reached it yet and
    /// holds for 1 second. isFreeGame still holds the previous spin's value here, because the
    /// callback resets it later. The win text must parse as a number with thousands separators.
    /// </summary>
    IEnumerator setWinText()
    {
        if (gameData.mainGameWinCoin != long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands) & !isFreeGame)
        {
            shwoTotalWinMoney();
            yield return new WaitForSeconds(1.0f);
        }
        gameUI.winTxt.text = "0";
    }

    //按下 SPIN 的 Click 後，取得 GameServer 回傳的 result
    void spinCallBack(Dictionary<string, object> data)
    {
        // A null reply is logged and the rest of the callback is skipped.
        if (data == null)
        {
            Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
            return;
        }
        // Per-spin flags are reset before the reply is parsed, so a missing key leaves them false
        // or zero.
        isFreeGame = false;
        isJackPot = false;
        jackPotWinCoin = 0;
        processLineData(data);
        //處理錢號魚表演
        List<object> symbolList = (List<object>)data["MainGameSymbolList"];

        // The server balance replaces the locally deducted coin.
        Fantasy.instance.playerData.Coin = (long)data["PlayerCoin"];

        Fantasy.instance.playerData.LV = (long)data["PlayerLV"];
        Fantasy.instance.playerData.EXP = (long)data["PlayerEXP"];
        expEffect.openExpEffect();
        //表演錢號魚
        gameData.freeGameInfo = new G7FreeGameInfo();
        gameData.jackPotInfo = new G7JackPotInfo();
        //判斷有無FreeGame
        if (data.ContainsKey("FreeGameSymbolList"))
        {
            symbolProcess.processG7FreeGameData(data);
        }
        //判斷有無JackPot
        if (data.ContainsKey("JPTotalWin"))
        {
            isJackPot = true;
            jackPotWinCoin = (long)data["JPTotalWin"];

            gameData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
            // JPFlag arrives as a long; any nonzero value means true.
            gameData.jackPotInfo.isShowJackPotWin = Convert.ToBoolean((long)data["JPFlag"]);
        }
        gameData.mainGameWinCoin = (long)data["MainGameTotalWin"];
        // Every gameData field is set before stopSpin starts, so the reel-stop sequence and the
        // showWinLine that follows see this spin's data.
        symbolProcess.processG7SymbolList(symbolList);
        StartCoroutine(columnCtrl.stopSpin());
    }
    //處理Contest的spin
    void contestSpinCallBack(Dictionary<string, object> data)
    {
        if (data == null)
        {
            Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
            return;
        }
        // A reply without MainGameSymbolList is treated as the end of the contest.
        if (!data.ContainsKey("MainGameSymbolList"))
        {
            showContestResult();
            return;
        }
        isFreeGame = false;
        isJackPot = false;
        jackPotWinCoin = 0;
        processLineData(data);
        //處理錢號魚表演
        List<object> symbolList = (List<object>)data["MainGameSymbolList"];
        // Contest replies carry ContestCoin and the running WinCoin instead of PlayerCoin, level
        // and experience.
        Fantasy.instance.playerData.ContestCoin = (long)data["ContestCoin"];
        contestWinCoin = (int)(long)data["WinCoin"];
        Fantasy.instance.contestWinCoin = contestWinCoin;
        Layer.instance.topInfo.updateCoin(0);

        //表演錢號魚
        gameData.freeGameInfo = new G7FreeGameInfo();
        gameData.jackPotInfo = new G7JackPotInfo();
        //判斷有無FreeGame
        if (data.ContainsKey("FreeGameSymbolList"))
        {
            symbolProcess.processG7FreeGameData(data);
        }
        //判斷有無JackPot
        if (data.ContainsKey("JPTotalWin"))
        {
            isJackPot = true;
            jackPotWinCoin = (long)data["JPTotalWin"];

            gameData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
            gameData.jackPotInfo.isShowJackPotWin = Convert.ToBoolean((long)data["JPFlag"]);
        }
        gameData.mainGameWinCoin = (long)data["MainGameTotalWin"];
        symbolProcess.processG7SymbolList(symbolList);
        StartCoroutine(columnCtrl.stopSpin());
    }

    /// <summary>
    /// Keeps the whole reply in spinResult, then builds spinLineInfo keyed by payline index for
    /// lines whose symbol is not -1. The three lists run in parallel and must have at least
    /// getLineCount() entries. For example, a symbol list of [-1, 5, -1, …] yields only key 1; an
    /// empty dictionary means no line win.
    /// </summary>
    void processLineData(Dictionary<string, object> data)
    {
        gameData.spinResult = data;
        //處理所有彩線資料
        gameData.spinLineInfo = new Dictionary<int, G7LineInfo>();
        List<object> LineWinList = (List<object>)data["LineWinList"];
        List<object> LineWinSymbolList = (List<object>)data["LineWinSymbolList"];
        List<object> LineWinCountList = (List<object>)data["LineWinCountList"];

        for (int i = 0; i < lineCtrl.getLineCount(); i++)
        {
            if ((long)LineWinSymbolList[i] != -1)
            {
                G7LineInfo lineInfo = new G7LineInfo();
                lineInfo.WinCount = (int)(long)LineWinCountList[i];
                lineInfo.WinMoney = (long)LineWinList[i];
                lineInfo.WinSymbol = (int)(long)LineWinSymbolList[i];
                gameData.spinLineInfo.Add(i, lineInfo);
            }
        }
    }

    /// <summary>
    /// 滾輪停止後回呼表演線條
    /// </summary>
    public void showWinLine()
    {
        bool isAuto = isAutoSpin();
        // Free-game path: it returns early, so the buttons stay locked and the contest check is
        // skipped; the bonus flow finishes later through bonusGameEnd.
        if (gameData.freeGameInfo.SymbolList != null)
        {
            //是免費遊戲
            isFreeGame = true;
            //開始表演滾輪長出免費標籤
            StartCoroutine(lineCtrl.showBonusGameSymbolAnim());
            return;
        }
        else
        {
            // Manual play unlocks at once; during auto the buttons stay locked between spins.
            if (!isAuto)
            {
                setButontStatus(false);
                gameUI.stopBtn.gameObject.SetActive(false);
            }
            // A jackpot alone is enough to go through the line display; with no win, auto
            // continues at once.
            if (gameData.spinLineInfo.Count > 0 || isJackPot)
            {
                lineCtrl.showWinLine(isAutoSpin());
            }
            else
            {
                if (isAuto)
                {
                    //若沒中獎則開啟AUTO
                    autoSpin();
                }
            }
        }
        // After each contest spin the state is refreshed, and an empty contest balance opens the
        // result.
        if (Fantasy.instance.isContest)
        {
            Layer.instance.contestGameUI.getContestState();
            if (Fantasy.instance.playerData.ContestCoin <= 0)
            {
                showContestResult();
            }
        }
    }

    //Wild出現表演
    public void showWildEffect()
    {
        StartCoroutine(columnCtrl.addWildEffect(false));
    }
    //繼續FreeGame
    public void continueFreeGame()
    {
        bonusGame.continueFreeGame();
    }
    //Free Event顯示獲得Wild的線條
    public void showFreeSpinResult()
    {
        bonusGame.showWinLine();
    }

    /// <summary>
    /// True for unlimited (-1) or any remaining positive count; 0 means off.
    /// </summary>
    public bool isAutoSpin()
    {
        bool isAuto = false;
        if (autoCount > 0 || autoCount == -1)
        {
            isAuto = true;
        }
        return isAuto;
    }

    /// <summary>
    /// 打開玩法介面(包含autoSpinPanel)
    /// </summary>
    private void openPayTable()
    {
        // Toggles the pay table and refreshes its language only when it has just been opened.
        gameUI.payTable.SetActive(!gameUI.payTable.activeSelf);
        if (gameUI.payTable.activeSelf)
        {
            changeInfoLanguage();
        }
    }

    void setButontStatus(bool isSpin)
    {
        gameUI.spinBtn.interactable = !isSpin;
        // Contest mode leaves the bet buttons disabled from initUI.
        if (!Fantasy.instance.isContest)
        {
            gameUI.betMinusBtn.interactable = !isSpin;
            gameUI.betPlusBtn.interactable = !isSpin;
            gameUI.maxBetBtn.interactable = !isSpin;
        }
    }
    /// <summary>
    /// 加總表演，若是AllFive或者是BigWin以上表演
    /// </summary>
    /// <param name="coin"></param>
    public void addWinMoneyTxt(long coin)
    {
        long nowNum = long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands);
        TweenTxt.valueTo(gameUI.winTxt.gameObject, nowNum, nowNum + coin, 0.3f, true, false);
    }
    /// <summary>
    /// 滾輪對應的線條表演
    /// </summary>
    /// <param name="lineIdx"></param>
    /// <param name="count"></param>
    public void showSymbolAnim(int lineIdx, int count)
    {
        columnCtrl.showAnim(lineIdx, count);
    }

    public void destroyAllAnim()
    {
        columnCtrl.destroyAllAnim();
    }

    public void autoSpin()
    {
        // In contest mode an empty balance ends the run before another spin is tried.
        if (Fantasy.instance.isContest)
        {
            Layer.instance.contestGameUI.getContestState();
            if (Fantasy.instance.playerData.ContestCoin <= 0)
            {
                showContestResult();
                return;
            }
        }
        // onClickSpin is reached only while auto is active, which is what lets it pass the
        // disabled-button guard.
        if (isAutoSpin())
        {
            onClickSpin();
        }
    }

    /// <summary>
    /// Contest mode compares ContestCoin with OneTimeBet; normal mode compares Coin with the
    /// selected stake. An equal balance may spin, so Coin 1000 with a bet of 1000 passes.
    /// </summary>
    bool spinCoinChk()
    {
        bool isSpin = true;
        long bet = gameInfo.betList[nowBetIndex];

        if (Fantasy.instance.isContest)
        {
            if (Fantasy.instance.playerData.ContestCoin < Fantasy.instance.contestData.signUpInfo.OneTimeBet)
            {
                isSpin = false;
            }
        }
        else if (Fantasy.instance.playerData.Coin < bet)
        {
            isSpin = false;
        }
        return isSpin;
    }
    /// <summary>
    /// 表演線條獲得錢號魚的表演
    /// </summary>
    public void showWinLineMoney(long winMoney)
    {
        // Kept in winLineObj so the next spin can destroy it; addWinMoneyTxt is handed over as the
        // callback that adds the amount to the win text.
        winLineObj = Instantiate(gameUI.WinLineMoney);
        winLineObj.transform.SetParent(gameUI.infoucsGameObject.transform);
        winLineObj.transform.localPosition = new Vector3(1f, 1f, 1f);
        winLineObj.transform.localScale = new Vector3(1f, 1f, 1f);
        WinLineCount.addWinMoney(winLineObj, winMoney, addWinMoneyTxt, false);
    }
    /// <summary>
    /// 顯示底下該盤顯示的總金額
    /// </summary>
    public void shwoTotalWinMoney()
    {
        // Adds only the difference so the display lands on the total. For example, display 300,
        // main win 1000 and an unshown jackpot of 500 give 1500 - 300 = 1200, ending at 1500. In
        // contest mode, the full main win is added on top of the running contest win.
        long nowNum = long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands);
        long showMoney = 0;
        if (Fantasy.instance.isContest)
        {
            TweenTxt.valueTo(gameUI.winTxt.gameObject, nowNum, nowNum + gameData.mainGameWinCoin, 0.3f, true, false);
            return;
        }
        if (isJackPot && !gameData.jackPotInfo.isShowJackPotWin)
        {
            showMoney = gameData.mainGameWinCoin + gameData.jackPotInfo.JackPotTotalWin - nowNum;
        }
        else
        {
            showMoney = gameData.mainGameWinCoin - nowNum;
        }
        addWinMoneyTxt(showMoney);
    }

    public void openChoseUI()
    {
        // Starts the bonus game and closes the auto panel and pay table so they do not cover it.
        StartCoroutine(bonusGame.startBonusGame());
        closeAutoChose();
        gameUI.payTable.SetActive(false);
    }
    /// <summary>
    /// 創建中獎的數字Ｄｏｗｎ的表演
    /// </summary>
    /// <param name="coin"></param>
    /// <param name="isJackPot"></param>
    /// <param name="isFreeGame"></param>
    /// <returns></returns>
    public float showWinAnim(long coin, bool isJackPot = false, bool isFreeGame = false)
    {
        // Passes nowBet so winEffectUI can choose the animation from the win relative to the
        // stake; the float comes straight back from switchWinAnim.
        return Layer.instance.winEffectUI.switchWinAnim(coin, nowBet, isJackPot, isFreeGame);
    }

    /// <summary>
    /// Ends the bonus flow: it re-enables the stop and auto buttons, refreshes the coin and music,
    /// then either unlocks manual play or continues auto.
    /// </summary>
    public void bonusGameEnd()
    {
        gameUI.stopBtn.interactable = true;
        gameUI.autoBtn.interactable = true;
        bool isAuto = isAutoSpin();
        Layer.instance.topInfo.updateCoin(0);
        gameAudio.MainGameBGM();
        if (!isAuto)
        {
            setButontStatus(false);
            return;
        }
        autoSpin();
    }

    /// <summary>
    /// Win as a whole multiple of the stake, using integer division: 2500 on a 1000 bet gives 2.
    /// nowBet must be nonzero.
    /// </summary>
    public long getMainGameWinBetBase()
    {
        long coin = 0;
        if (isJackPot && !gameData.jackPotInfo.isShowJackPotWin)
        {
            coin = (gameData.jackPotInfo.JackPotTotalWin + gameData.mainGameWinCoin) / nowBet;
        }
        else
        {
            coin = gameData.mainGameWinCoin / nowBet;
        }
        return coin;
    }
    //停止AUTO事件
    public void stopAuto()
    {
        // Clears auto and hides stop. The buttons unlock here only if every reel has finished and
        // no free game is running; otherwise showWinLine or bonusGameEnd unlocks them.
        onClickAddAutoCount(0);
        gameUI.stopBtn.gameObject.SetActive(false);
        if (columnCtrl.chkIsFinishAll() & !isFreeGame)
        {
            setButontStatus(false);
        }
    }

    /// <summary>
    /// 判斷都不符合條件後呼開啟Contest的結算訊息
    /// </summary>
    public void showContestResult()
    {
        Layer.instance.contestGameUI.openResultMsg(contestWinCoin);
    }

    /// <summary>
    /// The pay table object gets the message only while it is visible.
    /// </summary>
    public void changeInfoLanguage()
    {
        if (gameUI.payTable.activeSelf)
        {
            gameUI.payTable.SendMessage("changeInfoLanguage");
        }
    }

    /// <summary>
    /// Follows payline lineIdx across the first count reels. If any symbol there is 3 or less,
    /// ShowLineCatSound plays; otherwise ShowLineSound plays. For example, payline 6 {0,1,0,1,0,1}
    /// with count 3 checks [0][0], [1][1] and [2][0]. count must not exceed six.
    /// </summary>
    public void showLineSound(int lineIdx, int count)
    {
        int[] line = this.gameData.LineIndexList[lineIdx];
        for (int i = 0; i < count; i++)
        {
            if (gameData.spinSymbolResultList[i][line[i]] <= 3)
            {
                gameAudio.ShowLineCatSound();
                return;
            }
        }
        gameAudio.ShowLineSound();
    }
}
