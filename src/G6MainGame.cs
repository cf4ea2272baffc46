/*
 * Runs a slot screen in which normal and contest answers share one parser and the bonus is a
 * single pick instead of rounds of free spins. onClickSpin checks the VIP bet limit and the
 * balance, takes the bet, starts the reels and sends a request. spinCallBack or
 * contestSpinCallBack updates the balance and hands the answer to processSpinData, which fills
 * gameData and stops the reels on the returned symbols. showWinLine then starts the bonus, shows
 * the line wins or chains the next auto spin, and the bonus's end resumes play through
 * bonusGameEnd. nowBet is the bet that every win multiple is measured against.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Slot screen controller: bet selection, single, auto and long-press spins, server spin results,
/// win display, the flower pick bonus and contest mode against a separate balance.
/// </summary>
public class G6MainGame : MonoBehaviour
{
    public VisibleFade prompt;//提示文字
    public G6MainGameUI gameUI;
    public G6MainGameData gameData;
    public G6ColumnCtrl columnCtrl;
    public G6LineCtrl lineCtrl;
    public G6ExpEffect expEffect;
    public G6BonusGame bonusGame;
    public SlotGameAudioPool gameAudio;
    /// <summary>
    /// Cleared by each answer in processSpinData and set by showWinLine when a bonus starts.
    /// bonusGameEnd leaves it set, so the setWinText of the next spin skips its catch-up and
    /// stopAuto keeps the buttons locked until that answer arrives.
    /// </summary>
    public bool isFreeGame;
    public bool isJackPot;
    /// <summary>
    /// Reset by each answer and set from JPTotalWin; the shown totals read gameData.jackPotInfo
    /// instead.
    /// </summary>
    public long jackPotWinCoin;
    /// <summary>
    /// Copied into gameWin at each contest spin and shown in the result message.
    /// </summary>
    public int contestWinCoin;//比賽贏分
    /// <summary>
    /// Looked up in Start by gameID; the nowBetIndex setter reads it, so no bet can be set before
    /// Start.
    /// </summary>
    GameSet.GameData gameInfo;
    G6WebService net;
    /// <summary>
    /// Backing fields: set them through nowBetIndex, gameWin and autoCount so that the labels
    /// follow.
    /// </summary>
    int _nowBetIndex;
    int _gameWin;
    int _autoCount;
    /// <summary>
    /// The last line-win money object; the next spin destroys it.
    /// </summary>
    GameObject winLineObj;
    bool isMouseDown;
    float pressDeltaTime;
    /// <summary>
    /// Every bet in betList covers all 25 lines; the per-line bet sent to the server is the total
    /// divided by this.
    /// </summary>
    const int lineCount = 25;

    void Awake()
    {
        // Found on the same GameObject in Awake, so it is ready before Start and any spin.
        net = transform.GetComponent<G6WebService>();
    }

    void Start()
    {
        gameInfo = Tables.instance.gameSet.DictionaryGameData[Fantasy.instance.gameID];
        // Passes openPayTable and stopAuto to the top bar's OpenUiInGame.
        Layer.instance.topInfo.g_TopInfo.OpenUiInGame(openPayTable, stopAuto);
        addEventListener();
        // initUI must follow the gameInfo lookup, because the nowBetIndex setter reads betList.
        initUI();
        gameAudio.MainGameBGM();
    }

    void Update()
    {
        // Holding the spin button for more than 2 seconds switches to endless auto and spins.
        if (isMouseDown)
        {
            // A disabled button pauses the timer without resetting it.
            if (gameUI.spinBtn.interactable == false)
            {
                return;
            }
            pressDeltaTime += Time.deltaTime;
            if (pressDeltaTime > 2)
            {
                // isMouseDown is cleared first, so Update does not fire again during the same
                // hold.
                isMouseDown = false;
                pressDeltaTime = 0f;
                onClickAddAutoCount(-1);
                onClickSpin();
            }
        }
    }
    //增加物件監聽
    void addEventListener()
    {
        // UIEventListener lets press and release be timed for the long press; each handler checks
        // interactable itself.
        UIEventListener BtnSpinListener = gameUI.spinBtn.gameObject.AddComponent<UIEventListener>();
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
        // Release always ends the hold, even while the button is disabled.
        BtnSpinListener.OnMouseUp += (GameObject gb) =>
        {
            isMouseDown = false;
        };
        gameUI.stopBtn.onClick.AddListener(stopAuto);
        gameUI.autoBtn.onClick.AddListener(onClickAuto);

        // Each auto button's name is its spin count; "Auto" is -1, without end.
        foreach (Button autoBtn in gameUI.autoPanelObj.transform.GetComponentsInChildren<Button>())
        {
            string btnName = autoBtn.name == "Auto" ? "-1" : autoBtn.name;
            // btnName is new on each pass, so each closure keeps its own count. A name that is not
            // a number makes int.Parse throw FormatException on click.
            autoBtn.onClick.AddListener(() => { onClickAddAutoCount(int.Parse(btnName)); });
        }
        gameUI.maxBetBtn.onClick.AddListener(onClickMaxBet);
        gameUI.betPlusBtn.onClick.AddListener(onClickAddBet);
        gameUI.betMinusBtn.onClick.AddListener(onClickMinusBet);
    }

    #region 遊戲數值

    int nowBetIndex
    {
        get { return _nowBetIndex; }
        set
        {
            // The label is written before the field, so an index outside betList throws and leaves
            // the field unchanged.
            gameUI.totalBet.text = gameInfo.betList[value].ToString("#,##0");
            _nowBetIndex = value;
        }
    }

    int gameWin
    {
        get { return _gameWin; }
        set
        {
            // setWinText, addWinMoneyTxt and shwoTotalWinMoney parse this label back, not
            // _gameWin.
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
            // 0 is manual play and a positive value is the number of spins left.
            _autoCount = value;
        }
    }

    /// <summary>
    /// Set at each normal spin, before the request, and read only through nowBet.
    /// </summary>
    long _totalBet;
    //總押注: in contest mode the fixed one-time bet of the sign-up
    public long nowBet
    {
        get
        {
            // A contest ignores the stored value, so its wins are measured against the sign-up
            // bet.
            if (Fantasy.instance.isContest)
            {
                return Fantasy.instance.contestData.signUpInfo.OneTimeBet;
            }
            return _totalBet;
        }
        set { _totalBet = value; }
    }
    #endregion

    void initUI()
    {
        // The starting index comes from zeroIdx over playerCoinList, and setting it writes the bet
        // label.
        nowBetIndex = Tables.instance.gameSet.zeroIdx(gameInfo.playerCoinList);
        gameWin = 0;
        autoCount = 0;
        contestWinCoin = 0;
        Fantasy.instance.contestWinCoin = 0;
        // Contest mode shows the fixed sign-up bet and locks the bet buttons; setButtontStatus
        // never unlocks them in contest mode.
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
        // Example: with 5 bets, index 4 stays at 4 and Max is prompted.
        int tempIdx = nowBetIndex + 1;
        if (tempIdx > gameInfo.betList.Count - 1)
        {
            tempIdx = nowBetIndex;
            prompt.insteadText("Max");
        }
        nowBetIndex = tempIdx;
        gameAudio.BetSound();
    }

    void onClickMinusBet()
    {
        // At index 0 the bet stays at 0 and Min is prompted.
        int tempIdx = nowBetIndex - 1;
        if (tempIdx < 0)
        {
            tempIdx = nowBetIndex;
            prompt.insteadText("Min");
        }
        nowBetIndex = tempIdx;
        gameAudio.BetSound();
    }

    void onClickAuto()
    {
        gameUI.autoPanelObj.SetActive(!gameUI.autoPanelObj.activeSelf);
        // The panel closes 2 s after the last click.
        CancelInvoke("closeAutoChose");
        Invoke("closeAutoChose", 2f);
        gameAudio.BetSound();
    }

    void closeAutoChose()
    {
        gameUI.autoPanelObj.SetActive(false);
    }

    void onClickAddAutoCount(int count)
    {
        // Replaces the remaining count; stopAuto passes 0 and the long press passes -1.
        autoCount = count;
        gameUI.autoPanelObj.SetActive(false);
        gameAudio.BetSound();
    }

    void onClickMaxBet()
    {
        nowBetIndex = gameInfo.betList.Count - 1;
        gameAudio.BetSound();
    }

    void onClickSpin()
    {
        // Auto spins arrive while the button is already disabled, so a disabled button blocks only
        // manual calls.
        if (gameUI.spinBtn.interactable == false && !isAutoSpin())
        {
            return;
        }
        gameUI.showWinLineMask.SetActive(false);

        // In contest mode the VIP bet limit never stops the spin.
        if (!(Tables.instance.gameSet.chcekVipBet(gameInfo.betList[nowBetIndex]) | Fantasy.instance.isContest))
        {
            //VIP不夠注
            Layer.instance.messageBox.vipLacKing();
            return;
        }

        // On too small a balance no bet is taken and the controls are not locked.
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
            // spinCallBack later overwrites this local deduction with the server's PlayerCoin.
            Fantasy.instance.playerData.Coin -= gameInfo.betList[nowBetIndex];
        }
        Layer.instance.topInfo.updateCoin(0);
        // A finite count goes down by one per spin, for example 10 to 9; -1 is never counted down.
        if (autoCount > 0)
        {
            autoCount--;
        }
        if (winLineObj)
        {
            Destroy(winLineObj);
        }
        gameUI.stopBtn.gameObject.SetActive(isAutoSpin());
        gameAudio.Btn_Spin();
        // Locks spin and bet until showWinLine, bonusGameEnd or stopAuto unlocks them.
        setButtontStatus(true);
        lineCtrl.closeShowLine();
        StartCoroutine(columnCtrl.startSpin());//卷軸轉動
        if (!Fantasy.instance.isContest)
        {
            // setWinText runs alongside the request and leaves the win text at 0.
            StartCoroutine(setWinText());
            nowBet = gameInfo.betList[nowBetIndex];
            // Per-line bet by integer division: a total of 1,000 sends 40.
            net.seendSpin(gameInfo.betList[nowBetIndex] / lineCount, spinCallBack);
        }
        else
        {
            // A contest shows its running win instead of 0.
            gameWin = contestWinCoin;
            net.seenContestSpin(contestSpinCallBack);
        }
    }

    /// <summary>
    /// Brings the shown win up to the last spin's before it is reset to 0.
    /// </summary>
    IEnumerator setWinText()
    {
        // While isFreeGame is set, the catch-up is skipped and the label is cleared at once.
        if (gameData.mainGameWinCoin != long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands) && !isFreeGame)
        {
            shwoTotalWinMoney();
            yield return new WaitForSeconds(1);
        }
        gameUI.winTxt.text = "0";
    }

    void spinCallBack(Dictionary<string, object> data)
    {
        if (data == null)
        {
            // A null answer is only logged; no field or label changes here.
            Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
            return;
        }
        // Server numbers arrive boxed as long; a missing key or another type makes these lines
        // throw.
        Fantasy.instance.playerData.Coin = (long)data["PlayerCoin"];
        Fantasy.instance.playerData.LV = (long)data["PlayerLV"];
        Fantasy.instance.playerData.EXP = (long)data["PlayerEXP"];
        expEffect.openExpEffect();
        processSpinData(data);
    }

    /// <summary>
    /// Contest version of spinCallBack. A result without a symbol list means the contest is over.
    /// </summary>
    void contestSpinCallBack(Dictionary<string, object> data)
    {
        if (data == null)
        {
            Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
            return;
        }
        if (!data.ContainsKey("MainGameSymbolList"))
        {
            showContestResult();
            return;
        }
        // The contest balance changes only here, from the server's value.
        Fantasy.instance.playerData.ContestCoin = (long)data["ContestCoin"];
        contestWinCoin = (int)(long)data["WinCoin"];
        Fantasy.instance.contestWinCoin = contestWinCoin;
        Layer.instance.topInfo.updateCoin(0);
        processSpinData(data);
    }

    /// <summary>
    /// The line wins, the bonus pick and the jackpot of a spin's answer; then the reels stop on its symbols.
    /// </summary>
    void processSpinData(Dictionary<string, object> data)
    {
        // Resets the flags first, so an answer without a bonus or jackpot keeps nothing from the
        // previous spin.
        isFreeGame = false;
        isJackPot = false;
        jackPotWinCoin = 0;
        gameData.spinResult = data;
        gameData.spinLineInfo = new Dictionary<int, G6LineInfo>();
        List<object> winList = (List<object>)data["LineWinList"];
        List<object> winSymbolList = (List<object>)data["LineWinSymbolList"];
        List<object> winCountList = (List<object>)data["LineWinCountList"];
        for (int i = 0; i < gameData.LineIndexList.Length; i++)
        {
            // -1: the line did not win.
            if ((long)winSymbolList[i] != -1)
            {
                // info is a value type here, so each Add stores its own copy.
                G6LineInfo info;
                info.WinCount = (int)(long)winCountList[i];
                info.WinMoney = (long)winList[i];
                info.WinSymbol = (int)(long)winSymbolList[i];
                gameData.spinLineInfo.Add(i, info);
            }
        }
        gameData.freeGameInfo = new G6FreeGameInfo();
        gameData.jackPotInfo = new G1JackPotInfo();
        // The bonus pick's results, in pick order; a non-null SymbolList starts the pick.
        if (data.ContainsKey("FreeGameSymbolList"))
        {
            gameData.freeGameInfo.TotalWin = (long)data["FreeGameTotalWin"];
            gameData.freeGameInfo.SymbolList = ((List<object>)data["FreeGameSymbolList"]).ConvertAll<int>(s => (int)(long)s);
        }
        if (data.ContainsKey("JPTotalWin"))
        {
            isJackPot = true;
            jackPotWinCoin = (long)data["JPTotalWin"];
            gameData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
            // JPFlag arrives as a number, and any nonzero value is true. When it is false,
            // shwoTotalWinMoney and getMainGameWinBetBase add the jackpot.
            gameData.jackPotInfo.isShowJackPotWin = System.Convert.ToBoolean((long)data["JPFlag"]);
        }
        gameData.mainGameWinCoin = (long)data["MainGameTotalWin"];

        // The reels stop on the raw symbol list.
        StartCoroutine(columnCtrl.stopSpin((List<object>)data["MainGameSymbolList"]));
    }

    /// <summary>
    /// 顯示贏的線數跑分: called when the last reel stops.
    /// </summary>
    public void showWinLine()
    {
        bool isAuto = isAutoSpin();
        if (gameData.freeGameInfo.SymbolList != null)
        {
            isFreeGame = true;
            gameAudio.BonusSound();
            StartCoroutine(lineCtrl.showBonusGameSymbolAnim());
            // For a bonus spin, no controls are unlocked, no auto spin is chained and no contest
            // check is made here.
            return;
        }
        // Manual play unlocks now; under auto the controls stay locked.
        if (!isAuto)
        {
            setButtontStatus(false);
            gameUI.stopBtn.gameObject.SetActive(false);
        }
        // With no line win and no jackpot, auto moves straight to the next spin and manual play
        // just waits.
        if (gameData.spinLineInfo.Count > 0 || isJackPot)
        {
            lineCtrl.showWinLine(isAuto);
        }
        else if (isAuto)
        {
            autoSpin();
        }
        // After every result the contest state is refreshed, and an empty contest balance ends
        // with the result message.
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
        // Positive counts and -1 (without end) are automatic.
        return autoCount > 0 || autoCount == -1;
    }

    void openPayTable()
    {
        // The language is refreshed only when the table opens.
        gameUI.payTable.SetActive(!gameUI.payTable.activeSelf);
        if (gameUI.payTable.activeSelf)
        {
            changeInfoLanguage();
        }
    }

    /// <summary>
    /// isSpin true locks the controls during a spin; in contest mode the bet buttons stay disabled.
    /// </summary>
    public void setButtontStatus(bool isSpin)
    {
        gameUI.spinBtn.interactable = !isSpin;
        if (!Fantasy.instance.isContest)
        {
            gameUI.betMinusBtn.interactable = !isSpin;
            gameUI.betPlusBtn.interactable = !isSpin;
            gameUI.maxBetBtn.interactable = !isSpin;
        }
    }

    public void addWinMoneyTxt(long coin)
    {
        // Tweens from the number shown now, so a call made during a running tween starts from the
        // midway value.
        long beforMony = long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands);
        TweenTxt.valueTo(gameUI.winTxt.gameObject, beforMony, beforMony + coin, 0.3f);
    }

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
    /// 確認押注金額夠不夠玩家扣
    /// </summary>
    bool spinCoinChk()
    {
        if (Fantasy.instance.isContest)
        {
            return Fantasy.instance.playerData.ContestCoin >= Fantasy.instance.contestData.signUpInfo.OneTimeBet;
        }
        return Fantasy.instance.playerData.Coin >= gameInfo.betList[nowBetIndex];
    }

    public void showWinLineMoney(long winMoney)
    {
        // Parented under infoucsGameObject and kept so the next spin can destroy it; WinLineCount
        // gets addWinMoneyTxt as its callback.
        winLineObj = Instantiate(gameUI.WinLineMoney);
        winLineObj.transform.SetParent(gameUI.infoucsGameObject.transform);
        winLineObj.transform.localPosition = new Vector3(1, 1, 1);
        winLineObj.transform.localScale = new Vector3(1, 1, 1);
        WinLineCount.addWinMoney(winLineObj, winMoney, addWinMoneyTxt, false);
    }

    /// <summary>
    /// Brings the shown win up to the spin's main win, with the jackpot when it had no effect of its own.
    /// </summary>
    public void shwoTotalWinMoney()
    {
        // Outside a contest the gap to the target is added. Example: shown 0, main 500, jackpot
        // 2,000 with a false JPFlag adds 2,500. In a contest the whole main win is added to the
        // shown value.
        long nowWin = long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands);
        if (Fantasy.instance.isContest)
        {
            TweenTxt.valueTo(gameUI.winTxt.gameObject, nowWin, nowWin + gameData.mainGameWinCoin, 0.3f);
        }
        else if (isJackPot && !gameData.jackPotInfo.isShowJackPotWin)
        {
            addWinMoneyTxt(gameData.mainGameWinCoin + gameData.jackPotInfo.JackPotTotalWin - nowWin);
        }
        else
        {
            addWinMoneyTxt(gameData.mainGameWinCoin - nowWin);
        }
    }

    /// <summary>
    /// 開啟花朵選擇
    /// </summary>
    public void openChoseUI()
    {
        // Starts the pick and closes the auto panel and pay table.
        StartCoroutine(bonusGame.startBonusGame());
        closeAutoChose();
        gameUI.payTable.SetActive(false);
    }

    public float showWinAnim(long coin, bool isJackPot = false, bool isFreeGame = false)
    {
        // Measures the win against nowBet and returns whatever switchWinAnim returns.
        return Layer.instance.winEffectUI.switchWinAnim(coin, nowBet, isJackPot, isFreeGame);
    }

    //Bonus遊戲結束流程
    public IEnumerator bonusGameEnd()
    {
        // Waits 1 second, adds the pick's win to the label, then waits for as long as the win
        // animation reports.
        yield return new WaitForSeconds(1);
        addWinMoneyTxt(gameData.freeGameInfo.TotalWin);
        // The win animation covers the pick's win and the main-game win of the spin that started it.
        yield return new WaitForSeconds(showWinAnim(gameData.freeGameInfo.TotalWin + gameData.mainGameWinCoin));
        gameAudio.MainGameBGM();
        // stopBtn and autoBtn are made interactable before play resumes.
        gameUI.stopBtn.interactable = true;
        gameUI.autoBtn.interactable = true;
        // The coin display is refreshed before the next spin or the unlock.
        Layer.instance.topInfo.updateCoin(0);
        if (!isAutoSpin())
            setButtontStatus(false);
        else
            autoSpin();
    }

    /// <summary>
    /// The main win as a multiple of the bet (integer division), with the jackpot when it had no effect of its own.
    /// </summary>
    public long getMainGameWinBetBase()
    {
        // Example: main 2,600 on a bet of 500 gives 5.
        if (isJackPot && !gameData.jackPotInfo.isShowJackPotWin)
        {
            return (gameData.jackPotInfo.JackPotTotalWin + gameData.mainGameWinCoin) / nowBet;
        }
        return gameData.mainGameWinCoin / nowBet;
    }

    public void stopAuto()
    {
        // Clearing the count makes isAutoSpin false; if the reels are still turning, showWinLine
        // unlocks the controls when they stop.
        onClickAddAutoCount(0);
        gameUI.stopBtn.gameObject.SetActive(false);
        if (columnCtrl.chkIsFinishAll() & !isFreeGame)
        {
            setButtontStatus(false);
        }
    }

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
            // With its default options, SendMessage logs an error if no component on the pay table
            // has changeInfoLanguage.
            gameUI.payTable.SendMessage("changeInfoLanguage");
        }
    }
}
