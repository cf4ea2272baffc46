/*
 * Runs one slot game screen. It wires the spin, stop, auto and bet buttons, checks the bet against
 * VIP level and coins, sends the spin through G13WebService, and passes the reply to
 * G13MainGameData and G13ColumnCtrl. After the reels stop, showWinLine chooses between the free
 * game, the win-line display and the next auto spin. The win text is tweened toward the totals
 * held in gameData. The bet index, win and auto count properties keep their UI text in step with
 * their values. Contest mode swaps the coin balance, the bet source and the server command
 * throughout.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class G13MainGame : MonoBehaviour
{
    public VisibleFade prompt;//提示文字
    public G13MainGameUI gameUI;
    public G13MainGameData gameData;
    public G13ColumnCtrl columnCtrl;
    public G13LineCtrl lineCtrl;
    public G13ExpEffect expEffect;
    public G13BonusGame bonusGame;
    public G13AudioPool gameAudio;
    public bool isFreeGame;
    public bool isJackPot;
    public long jackPotWinCoin;
    public int contestWinCoin;//比賽贏分
    /// <summary>
    /// Game settings looked up in Start; every bet index in this class reads from its betList.
    /// </summary>
    GameSet.GameData gameInfo;
    G13WebService net;
    int _nowBetIndex;
    int _gameWin;
    int _autoCount;
    /// <summary>
    /// Win-amount popup from the last showWinLineMoney; onClickSpin destroys it, so only one is
    /// shown at a time.
    /// </summary>
    GameObject winLineObj;
    /// <summary>
    /// Long-press state for the spin button: OnMouseDown starts timing, Update adds up the seconds,
    /// and OnMouseUp or OnClick cancel it.
    /// </summary>
    bool isMouseDown;
    float pressDeltaTime;
    /// <summary>
    /// The bet per spin is divided by this to get the per-line bet sent to the server; it matches
    /// the 50 rows of G13MainGameData.LineIndexList.
    /// </summary>
    const int lineCount = 50;
    
    void Awake()
    {
        // The web service component must sit on the same GameObject; Awake runs before Start, so
        // net is ready before any spin.
        net = transform.GetComponent<G13WebService>();
    }
    // Use this for initialization
    void Start()
    {
        // gameInfo has to be set before initUI runs, because the nowBetIndex setter reads
        // gameInfo.betList.
        gameInfo = Tables.instance.gameSet.DictionaryGameData[Fantasy.instance.gameID];
        Layer.instance.topInfo.g_TopInfo.OpenUiInGame(openPayTable, stopAuto);
        addEventListener();
        initUI();
        gameAudio.MainGameBGM();
    }

    void Update()
    {
        if (isMouseDown)
        {
            // While the spin button is disabled, the hold timer is frozen rather than reset.
            if (gameUI.spinBtn.interactable == false)
            {
                return;
            }
            float delta = Time.deltaTime;
            pressDeltaTime += delta;
            // Holding longer than two seconds switches to AutoType.Quick and spins once.
            // isMouseDown is cleared first, so this fires once per press. When that spin went
            // ahead, setButtontStatus(true) has disabled the button, so a click arriving on
            // release does nothing.
            if (pressDeltaTime > 2)
            {
                isMouseDown = false;
                pressDeltaTime = 0f;
                onClickAddAutoCount((int)AutoType.Quick);//重置成快速模式遊戲
                onClickSpin();
            }
        }
    }
    //增加物件監聽
    void addEventListener()
    {
        //開始遊戲
        UIEventListener BtnSpinListener = gameUI.spinBtn.gameObject.AddComponent<UIEventListener>();
        // A normal click spins and also cancels any hold timing started by OnMouseDown.
        BtnSpinListener.OnClick += (GameObject gb) =>
        {
            if (gameUI.spinBtn.interactable == false)
            {
                return;
            }
            onClickSpin();
            isMouseDown = false;
        };
        BtnSpinListener.OnMouseDown += (GameObject gb) =>
        {
            if (gameUI.spinBtn.interactable == false)
            {
                return;
            }
            pressDeltaTime = 0f;
            isMouseDown = true;
        };
        BtnSpinListener.OnMouseUp += (GameObject gb) =>
        {
            isMouseDown = false;
        };
        //暫停跳到下一個遊戲
        gameUI.stopBtn.onClick.AddListener(stopAuto);
        //AUTO功能切換
        gameUI.autoBtn.onClick.AddListener(onClickAuto);

        //選擇AUTO次數
        var autoBtnArray = gameUI.autoPanelObj.transform.GetComponentsInChildren<Button>();
        // Each button's name is its auto count and is parsed on click, so every button under the
        // panel other than "Auto" must be named with an integer. "Auto" maps to -1, which the
        // autoCount setter shows as AUTO.
        foreach (var autoBtn in autoBtnArray)
        {
            string btnName = autoBtn.name;
            if (autoBtn.name == "Auto")
            {
                btnName = "-1";
            }
            autoBtn.onClick.AddListener(() =>
            {
                //按鈕命名等於滾動次數
                onClickAddAutoCount(int.Parse(btnName));
            });
        }
        //最大押注值
        gameUI.maxBetBtn.onClick.AddListener(onClickMaxBet);
        //加押注
        gameUI.betPlusBtn.onClick.AddListener(onClickAddBet);
        //減押注
        gameUI.betMinusBtn.onClick.AddListener(onClickMinusBet);
    }

    #region 遊戲數值

    int nowBetIndex
    {
        get { return _nowBetIndex; }
        // The bet text is updated before the value is stored, so value must be a valid index into
        // gameInfo.betList or the setter throws without storing it.
        set
        {
            gameUI.totalBet.text = gameInfo.betList[value].ToString("#,##0");
            _nowBetIndex = value;
        }
    }

    int gameWin
    {
        get { return _gameWin; }
        set
        {
            gameUI.winTxt.text = value.ToString("#,##0");
            _gameWin = value;
        }
    }

    int autoCount
    {
        get { return _autoCount; }
        set
        {
            //-1等於無限次
            if (value < 0)
                gameUI.autoTxt.text = "AUTO";
            else
                gameUI.autoTxt.text = value.ToString();
            _autoCount = value;
        }
    }

    long _totalBet;
    //總押注 (實際顯示在gameUI.totalBet)
    public long nowBet
    {
        // During a contest the fixed per-spin bet from the sign-up info overrides the stored
        // value; onClickSpin sets the stored value only for normal spins.
        get
        {
            if (Fantasy.instance.isContest)
            {
                return Fantasy.instance.contestData.signUpInfo.OneTimeBet;
            }
            else
                return _totalBet;
        }
        set { _totalBet = value; }
    }
    #endregion
    //初始化遊戲顯示UI
    void initUI()
    {
        nowBetIndex = Tables.instance.gameSet.zeroIdx(gameInfo.playerCoinList);
        gameWin = 0;
        autoCount = 0;
        contestWinCoin = 0;
        Fantasy.instance.contestWinCoin = 0;
        // Contest mode fixes the bet: the bet buttons are disabled here, and setButtontStatus
        // leaves them alone during contests.
        if (Fantasy.instance.isContest)
        {
            gameUI.totalBet.text = Fantasy.instance.contestData.signUpInfo.OneTimeBet.ToString("#,###");
            gameUI.betMinusBtn.interactable = false;
            gameUI.betPlusBtn.interactable = false;
            gameUI.maxBetBtn.interactable = false;
            transform.Find("Panel/UI/NavBG/Win_BG").GetComponent<Image>().sprite = gameUI.contestWinSprite;
        }
    }
    //加押注
    void onClickAddBet()
    {
        int betListCount = gameInfo.betList.Count;
        int tempIdx = nowBetIndex + 1;
        // Clamps rather than wraps: with five bets at index 4, tempIdx 5 falls back to 4 and "Max"
        // is shown, so the modulo below leaves the index unchanged.
        if (tempIdx > betListCount - 1)
        {
            tempIdx = nowBetIndex;
            prompt.insteadText("Max");
        }
        nowBetIndex = tempIdx % betListCount;
        gameAudio.BetSound();
    }
    //減押注
    void onClickMinusBet()
    {
        int betListCount = gameInfo.betList.Count;
        int tempIdx = nowBetIndex - 1;
        // At index 0 the index stays 0 and "Min" is shown; tempIdx is never negative past this
        // point, so the modulo does not change it.
        if (tempIdx < 0)
        {
            tempIdx = nowBetIndex;
            prompt.insteadText("Min");
        }
        nowBetIndex = tempIdx % betListCount;
        gameAudio.BetSound();
    }
    //選擇AUTO次數
    void onClickAuto()
    {
        bool isShow = gameUI.autoPanelObj.activeSelf;
        gameUI.autoPanelObj.SetActive(!isShow);
        // Every toggle restarts the two-second auto-close timer, so an older Invoke cannot close
        // the panel early.
        CancelInvoke("closeAutoChose");
        Invoke("closeAutoChose", 2f);
        gameAudio.BetSound();
    }
    //自動關閉選擇AUTO次數顯示
    void closeAutoChose()
    {
        gameUI.autoPanelObj.SetActive(false);
    }
    //增加自動滾動次數
    void onClickAddAutoCount(int count)
    {
        autoCount = count;
        //關閉選單
        gameUI.autoPanelObj.SetActive(false);
        gameAudio.BetSound();
    }

    //最大的押注
    void onClickMaxBet()
    {
        nowBetIndex = gameInfo.betList.Count - 1;
        gameAudio.BetSound();
    }

    //開始遊戲
    void onClickSpin()
    {
        // Auto spins call this while the spin button is disabled, so the interactable check blocks
        // only manual spins.
        if (gameUI.spinBtn.interactable == false && !isAutoSpin())
        {
            return;
        }
        gameUI.showWinLineMask.SetActive(false);
        long lineBet = gameInfo.betList[nowBetIndex];

        // Contests skip the VIP bet check; the single | evaluates both sides.
        if (!(Tables.instance.gameSet.chcekVipBet(lineBet) | Fantasy.instance.isContest))
        {
            //VIP不夠注
            Layer.instance.messageBox.vipLacKing();
            return;
        }

        // When coins run short, a contest ends with its result panel and a normal game opens the
        // option UI with a table string instead of spinning.
        if (!spinCoinChk())
        {
            if (Fantasy.instance.isContest)
            {
                showContestResult();
                return;
            }
            SwitchOptionUI.instance.openUI(false, false, true, true, Tables.instance.stringTable.getString("1800001"));
            return;
        }
        //玩家扣押注分
        if (!Fantasy.instance.isContest)
        {
            // The bet is taken off locally before the request so the top bar updates at once;
            // spinCallBack later overwrites Coin with the server's PlayerCoin.
            Fantasy.instance.playerData.Coin -= gameInfo.betList[nowBetIndex];
        }
        Layer.instance.topInfo.updateCoin(0);//更新玩家游戲幣
        //是自動滾FALSE自減少
        if (autoCount > 0)
        {
            // Only positive counts are decremented, so the endless auto value stays as it is.
            // Reaching 0 ends auto spinning after this spin.
            autoCount--;
        }

        if (winLineObj)
        {
            Destroy(winLineObj);
        }
        //是否為自動滾
        if (isAutoSpin())
        {
            gameUI.stopBtn.gameObject.SetActive(true);
        }
        else
        {
            gameUI.stopBtn.gameObject.SetActive(false);
        }
        gameAudio.Btn_Spin();
        // The spin and bet buttons stay disabled until showWinLine, stopAuto or bonusGameEnd
        // re-enables them.
        setButtontStatus(true);
        lineCtrl.closeShowLine();
        StartCoroutine(columnCtrl.startSpin());//卷軸轉動
        //非好玩遊戲比較
        if (!Fantasy.instance.isContest)
        {
            StartCoroutine(setWinText());//判斷是否將贏分顯示歸零
            nowBet = gameInfo.betList[nowBetIndex];
            // Integer division: a 5,000 bet sends a line bet of 100, and a 120 bet would send 2.
            long betBase = gameInfo.betList[nowBetIndex] / lineCount;
            net.seendSpin(betBase, spinCallBack);
        }
        else
        {
            gameWin = contestWinCoin;//顯示最後贏得的分數
            net.seenContestSpin(contestSpinCallBack);
        }
    }
    /// <summary>
    /// 確認是否將贏分顯示歸零
    /// </summary>
    /// <returns>The text.</returns>
    IEnumerator setWinText()
    {
        // The win text is parsed with thousands separators because gameWin writes it as #,##0. If
        // the shown win has not reached the last main-game total and no free game is running, it
        // is topped up and left visible for one second before being cleared.
        if (gameData.mainGameWinCoin != long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands) && !isFreeGame)
        {
            shwoTotalWinMoney();
            yield return new WaitForSeconds(1);
        }
        gameUI.winTxt.text = "0";
    }

    //開始轉動callback(判斷是否押注成功)
    void spinCallBack(Dictionary<string, object> data)
    {
        if (data == null)
        {
            Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
            return;
        }
        isFreeGame = false;
        isJackPot = false;
        jackPotWinCoin = 0;
        // Line data is read before reel data; processLineData also keeps the whole reply in
        // gameData.spinResult.
        gameData.processLineData(data);//調用計算線數資料
        List<List<int>> columnData = gameData.processMainGameData(data);
        //玩家最新數據
        Fantasy.instance.playerData.Coin = (long)data["PlayerCoin"];
        Fantasy.instance.playerData.LV = (long)data["PlayerLV"];
        Fantasy.instance.playerData.EXP = (long)data["PlayerEXP"];
        //顯示經驗值
        expEffect.openExpEffect();
        //清空免費遊戲資料
        gameData.freeGameInfo = new G13FreeGameInfo();
        gameData.jackPotInfo = new G13JackPotInfo();


        gameData.wildBase = (int)(long)data["WildBase"];
        //是否為免費遊戲
        if (data.ContainsKey("FreeGameSymbolList"))
        {
            gameData.processFreeGameData(data);
        }
        //是否有JACKPOT
        if (data.ContainsKey("JPTotalWin"))
        {
            isJackPot = true;
            jackPotWinCoin = (long)data["JPTotalWin"];
            gameData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
            // JPFlag arrives as a number, and any nonzero value sets isShowJackPotWin. That flag
            // decides whether shwoTotalWinMoney and getMainGameWinBetBase fold the jackpot into
            // their totals.
            gameData.jackPotInfo.isShowJackPotWin = System.Convert.ToBoolean((long)data["JPFlag"]);
        }
        
        gameData.mainGameWinCoin = (long)data["MainGameTotalWin"];

        //卷軸轉動停止，顯示線
        StartCoroutine(columnCtrl.stopSpin(columnData));
    }

    void contestSpinCallBack(Dictionary<string, object> data)
    {
        if (data == null)
        {
            Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
            return;
        }
        // A reply without reel symbols is treated as the end of the contest, and the result is
        // shown instead of a spin.
        if (!data.ContainsKey("MainGameSymbolList"))
        {
            showContestResult();
            return;
        }
        isFreeGame = false;
        isJackPot = false;
        jackPotWinCoin = 0;
        gameData.processLineData(data);//調用計算線數資料
        List<List<int>> columnData = gameData.processMainGameData(data);
        //玩家最新數據
        Fantasy.instance.playerData.ContestCoin = (long)data["ContestCoin"];
        // Contest totals arrive as long and are narrowed to int here.
        contestWinCoin = (int)(long)data["WinCoin"];
        Fantasy.instance.contestWinCoin = contestWinCoin;
        Layer.instance.topInfo.updateCoin(0);

        //清空免費遊戲資料
        gameData.freeGameInfo = new G13FreeGameInfo();
        gameData.jackPotInfo = new G13JackPotInfo();


        gameData.wildBase = (int)(long)data["WildBase"];
        //是否為免費遊戲
        if (data.ContainsKey("FreeGameSymbolList"))
        {
            gameData.processFreeGameData(data);
        }
        //是否有JACKPOT
        if (data.ContainsKey("JPTotalWin"))
        {
            isJackPot = true;
            jackPotWinCoin = (long)data["JPTotalWin"];
            gameData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
            gameData.jackPotInfo.isShowJackPotWin = System.Convert.ToBoolean((long)data["JPFlag"]);
        }

        gameData.mainGameWinCoin = (int)(long)data["MainGameTotalWin"];

        //卷軸轉動停止，顯示線
        StartCoroutine(columnCtrl.stopSpin(columnData));
    }

    /// <summary>
    /// 顯示贏的線數跑分
    /// </summary>
    public IEnumerator showWinLine()
    {
        bool isAuto = isAutoSpin();//自動
        // A free game takes over: the bonus symbol animation runs, and this coroutine ends without
        // showing lines or continuing auto spin.
        if (gameData.freeGameInfo.SymbolList != null)
        {
            isFreeGame = true;
            gameAudio.BonusSound();
            StartCoroutine(lineCtrl.showBonusGameSymbolAnim());
            yield break;
        }
        //收分時設定
        if (!isAuto && gameData.wildBase == 1)
        {
            // For a manual spin with wildBase 1, the buttons are re-enabled right away, before any
            // line display.
            setButtontStatus(false);
            gameUI.stopBtn.gameObject.SetActive(false);

        }

        //有贏分線
        if (gameData.spinLineInfo.Count > 0 || isJackPot)
        {
            //開始顯示跑分
            lineCtrl.showWinLine(isAutoSpin());
        }
        else
        {
            //有王BASE
            if (gameData.wildBase > 1)
            {
                // With no winning line, no jackpot and wildBase above 1, the wild animation stays
                // for two seconds before it is removed and the buttons are re-enabled. A jackpot
                // alone still goes through the line display above.
                yield return new WaitForSeconds(2);
                columnCtrl.destroyAllAnim(true);//移除動畫
                setButtontStatus(false);
            }
            //自動滾
            if (isAuto)
            {
                // Without a win there is no line display to continue the loop, so the next auto
                // spin starts here.
                autoSpin();//下次滾動
            }
        }
        //好玩遊戲判斷錢是否還有剩，如果沒有顯示結束排名
        if (Fantasy.instance.isContest)
        {
            Layer.instance.contestGameUI.getContestState();
            if (Fantasy.instance.playerData.ContestCoin <= 0)
            {
                showContestResult();
            }
        }
    }
    /// <summary>
    /// 是否為OTO狀態
    /// </summary>
    /// <returns><c>true</c>, if auto spin was ised, <c>false</c> otherwise.</returns>
    public bool isAutoSpin()
    {
        bool isAuto = false;
        // Positive counts and the quick mode value (-1, endless) are automatic; 0 and the other
        // negative values are not.
        if (autoCount > 0 || autoCount == (int)AutoType.Quick)
        {
            isAuto = true;
        }
        return isAuto;
    }

    /// <summary>
    /// 開啟賠率表
    /// </summary>
    void openPayTable()
    {
        //選擇開啟關閉
        gameUI.payTable.SetActive(!gameUI.payTable.activeSelf);
        // The pay table text is refreshed only when the table has just been opened.
        if (gameUI.payTable.activeSelf)
        {
            //初始化語言
            changeInfoLanguage();
        }
    }
    public void setButtontStatus(bool isSpin)
    {
        // isSpin true disables the spin and bet buttons and false re-enables them; in a contest
        // the bet buttons stay as initUI left them.
        gameUI.spinBtn.interactable = !isSpin;
        //非好玩遊戲模式
        if (!Fantasy.instance.isContest)
        {
            gameUI.betMinusBtn.interactable = !isSpin;
            gameUI.betPlusBtn.interactable = !isSpin;
            gameUI.maxBetBtn.interactable = !isSpin;
        }
    }

    /// <summary>
    /// 調整贏分字報
    /// </summary>
    /// <param name="coin">Coin.</param>
    public void addWinMoneyTxt(long coin)
    {
        // Tweens from the shown value to that value plus coin over 0.3 seconds. coin can be
        // negative when shwoTotalWinMoney lowers the display, and only a positive change plays the
        // sound.
        long beforMony = long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands);

        TweenTxt.valueTo(gameUI.winTxt.gameObject, beforMony, beforMony + coin, 0.3f);
        if (coin > 0)
        {
            gameAudio.AddWinMoney();
        }
    }

    /// <summary>
    /// 顯示OPENCALSS動畫
    /// </summary>
    public void showSymbolAnim(int lineIdx, int count)
    {
        columnCtrl.showAnim(lineIdx, count);
    }

    /// <summary>
    /// 消除全部動畫
    /// </summary>
    public void destroyAllAnim()
    {
        columnCtrl.destroyAllAnim(false);
    }

    /// <summary>
    /// 自動迴圈
    /// </summary>
    public void autoSpin()
    {
        // In a contest, an empty coin balance ends the run with the result panel before any
        // further spin.
        if (Fantasy.instance.isContest)
        {
            Layer.instance.contestGameUI.getContestState();
            if (Fantasy.instance.playerData.ContestCoin <= 0)
            {
                showContestResult();
                return;
            }
        }
        //自動滾是TRUE
        if (isAutoSpin())
        {
            onClickSpin();
        }
    }

    /// <summary>
    /// 確認押注金額夠不夠玩家扣
    /// </summary>
    /// <returns><c>true</c>, if coin chk was spined, <c>false</c> otherwise.</returns>
    bool spinCoinChk()
    {
        // Normal games compare the coin balance with the selected bet, and contests compare
        // ContestCoin with the fixed OneTimeBet; an equal amount passes.
        bool isChk = true;
        long lineBet = gameInfo.betList[nowBetIndex];
        if (Fantasy.instance.isContest)
        {
            if (Fantasy.instance.playerData.ContestCoin < Fantasy.instance.contestData.signUpInfo.OneTimeBet)
            {
                isChk = false;
            }
        }
        else
        {
            if (Fantasy.instance.playerData.Coin < lineBet)
            {
                isChk = false;
            }
        }
        return isChk;
    }
    /// <summary>
    /// 顯示贏分線動圖
    /// </summary>
    /// <param name="winMoney">Win money.</param>
    public void showWinLineMoney(long winMoney)
    {
        // The popup is kept in winLineObj so the next spin can destroy it; addWinMoneyTxt is
        // passed to WinLineCount.addWinMoney as its callback.
        winLineObj = Instantiate(gameUI.WinLineMoney);
        winLineObj.transform.SetParent(gameUI.infoucsGameObject.transform);
        winLineObj.transform.localPosition = new Vector3(1, 1, 1);
        winLineObj.transform.localScale = new Vector3(1, 1, 1);
        WinLineCount.addWinMoney(winLineObj, winMoney, addWinMoneyTxt, false);
    }

    /// <summary>
    /// 滾完轉動後顯示贏的總金額
    /// </summary>
    public void shwoTotalWinMoney()
    {
        // Adds only the gap between the final total and what is shown. Example: shown 300, main
        // win 1,000 and a jackpot of 5,000 not shown separately give 1,000 + 5,000 - 300 = 5,700;
        // without that jackpot the gap is 700. In a contest the whole main-game win is added on
        // top of the shown value.
        long nowWin = long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands);
        long needAddCoin = 0;
        if (Fantasy.instance.isContest)
        {
            TweenTxt.valueTo(gameUI.winTxt.gameObject, nowWin, nowWin + gameData.mainGameWinCoin, 0.3f);
        }
        else
        {
            if (isJackPot && !gameData.jackPotInfo.isShowJackPotWin)
            {
                needAddCoin = gameData.mainGameWinCoin + gameData.jackPotInfo.JackPotTotalWin - nowWin;
            }
            else
            {
                needAddCoin = gameData.mainGameWinCoin - nowWin;
            }
            addWinMoneyTxt(needAddCoin);
        }
    }

    /// <summary>
    /// 開啟三個選擇
    /// </summary>
    public void openChoseUI()
    {
        // Closes the auto panel and the pay table so they do not sit over the bonus game.
        gameAudio.SE_FadeIn();
        StartCoroutine(bonusGame.startBonusGame());
        closeAutoChose();
        gameUI.payTable.SetActive(false);
    }

    /// <summary>
    /// 顯示動畫
    /// </summary>
    /// <param name="coin">Coin.</param>
    /// <param name="isJackPot">If set to <c>true</c> is jack pot.</param>
    /// <param name="isFreeGame">If set to <c>true</c> is free game.</param>
    public float showWinAnim(long coin, bool isJackPot = false, bool isFreeGame = false)
    {
        // Callers use the returned float as a wait time, as bonusGameEnd does.
        return Layer.instance.winEffectUI.switchWinAnim(coin, nowBet, isJackPot, isFreeGame);
    }
    //免費遊戲結束流程
    public IEnumerator bonusGameEnd()
    {
        // After one second the free-game total is added to the shown win, and the win animation
        // uses the free and main-game wins together; for example, 3,000 free plus 500 main plays
        // it for 3,500.
        yield return new WaitForSeconds(1);
        addWinMoneyTxt(gameData.freeGameInfo.TotalWin);
        long freecion = gameData.freeGameInfo.TotalWin + gameData.mainGameWinCoin;
        //顯示免費獲得贏分動畫
        yield return new WaitForSeconds(showWinAnim(freecion, false, false));
        gameAudio.MainGameBGM();//播放主旋律
        // The stop and auto buttons are re-enabled here. The spin and bet buttons come back only
        // when auto spin is off; otherwise autoSpin starts the next spin.
        gameUI.stopBtn.interactable = true;
        gameUI.autoBtn.interactable = true;
        bool isAuto = isAutoSpin();
        Layer.instance.topInfo.updateCoin(0);
        if (!isAuto)
            setButtontStatus(false);
        else
        {
            autoSpin();//判斷是否為自動滾
        }
    }
    /// <summary>
    /// 獲得主旋律贏得的押注倍率
    /// </summary>
    /// <returns>The main game money.</returns>
    public long getMainGameWinBetBase()
    {
        // Integer division by nowBet, so nowBet must be nonzero. Example: a main win of 2,500 on a
        // bet of 500 returns 5, and adding a 5,000 jackpot not shown separately gives 15.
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
    public void stopAuto(){
        //back to 正常模式
        onClickAddAutoCount((int)AutoType.Normal);
        gameUI.stopBtn.gameObject.SetActive(false);
        // The single & runs chkIsFinishAll every time. The buttons come back only when all columns
        // have finished and no free game is running.
        if (columnCtrl.chkIsFinishAll() & !isFreeGame)
        {
            setButtontStatus(false);
        }
    }
    //顯示比賽結果
    public void showContestResult()
    {
        Layer.instance.contestGameUI.openResultMsg(contestWinCoin);
    }

    /// <summary>
    /// 切換遊戲語系
    /// </summary>
    public void changeInfoLanguage()
    {
        if (gameUI.payTable.activeSelf)
        {
            // SendMessage reaches the pay table only while it is active.
            gameUI.payTable.SendMessage("changeInfoLanguage");
        }
    }
}
