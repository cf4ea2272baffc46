/*
 * Drives one slot screen: the bet picker, manual, auto and long-press spins, the server's spin
 * answer and the win display, with a contest mode that plays from a separate balance at a fixed
 * bet. A spin starts in onClickSpin, which checks the VIP bet limit and the balance, takes the
 * bet, starts the reels and sends the request. spinCallBack or contestSpinCallBack then fills
 * gameData with the line wins, the free-game rounds and the jackpot, and tells the reels to stop
 * on the returned symbols. showWinLine then starts the free-game symbol animation, shows the wins,
 * or chains the next auto spin. The setters of nowBetIndex, gameWin and autoCount write their
 * labels, so the labels always follow the fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

public class G4MainGame : MonoBehaviour {
    public G4MainGameUI gameUI;
    public G4MainGameData gameData;

    public G4ColumnCtrl columnCtrl;
    public G4LineCtrl lineCtrl;
    public G4BonusGame bonusGame;
    public G4ExpEffect expEffect;
    public G7AudioPool gameAudio;
	public VisibleFade prompt;

    /// <summary>
    /// The game's settings, looked up in Start by Fantasy.instance.gameID; its betList holds the
    /// total bets that the bet buttons step through.
    /// </summary>
    protected GameSet.GameData gameInfo;
    /// <summary>
    /// Found on the same GameObject in Awake, so it is ready before Start and before any spin.
    /// </summary>
    G4WebService net;

    /// <summary>
    /// Cleared at the start of every spin and by bonusGameEnd, and set when showWinLine finds
    /// free-game symbols; while it is true, stopAuto leaves the buttons locked.
    /// </summary>
    public bool isFreeGame = false;
    public bool isJackPot = false;
    /// <summary>
    /// Reset to 0 by each spin answer and set from JPTotalWin; it is added into the shown total
    /// only at the free game's end.
    /// </summary>
    public long jackPotWinCoin = 0;
    /// <summary>
    /// Reset to 0 by each spin answer and shown by updateJPOddsPanel.
    /// </summary>
    public int freeGameJackPotCount = 0;
	/// <summary>
	/// The contest win the server last reported; it is copied to gameWin at each contest spin and
	/// passed to the result message.
	/// </summary>
	public int contestWinCoin = 0;
	
    int _nowBetIndex;
    int nowBetIndex {
        // The label is written before the field, so an index outside betList throws and leaves
        // _nowBetIndex unchanged. Example: a betList entry of 2500 shows as 2,500.
        set { gameUI.totalBet.text = gameInfo.betList[value].ToString("#,##0"); _nowBetIndex = value; }
        get { return _nowBetIndex; }
    }

    int _gameWin;
    int gameWin
    {
        // setWinText, addWinMoneyTxt and shwoTotalWinMoney parse winTxt back, not _gameWin, so the
        // label is the working value of the shown win.
        set { gameUI.winTxt.text = value.ToString("#,##0"); _gameWin = value; }
        get { return _gameWin; }
    }

    int _autoCount;
    int autoCount
    {
        // 0 means manual play, a positive value is the number of spins left, and -1 runs without
        // end. Any negative value shows AUTO.
        set {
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
        get { return _autoCount; }
    }


    /// <summary>
    /// The last line-win money object; the next spin destroys it, so this class keeps at most one
    /// alive.
    /// </summary>
    GameObject winLineObj;
    /// <summary>
    /// Long-press state for the spin button: the mouse-down listener sets it and Update measures
    /// the hold.
    /// </summary>
    bool isMouseDown = false;
    float pressDeltaTime = 0;

    /// <summary>
    /// Every total bet covers 25 lines. The per-line bet sent to the server is the total divided by
    /// this with integer division, so 1,000 sends 40 and 1,010 also sends 40.
    /// </summary>
    const int lineCount = 25;
    /// <summary>
    /// The bet of the last normal or contest spin, set only in onClickSpin; showWinAnim and
    /// getMainGameWinBetBase measure wins against it.
    /// </summary>
    long totalBet;
	
	// Use this for initialization
	void Awake () {
        net = transform.GetComponent<G4WebService>();
	}

	// Use this for initialization
	void Start () {

        //便是遊戲id拿遊戲資料
        gameInfo = Tables.instance.gameSet.DictionaryGameData[Fantasy.instance.gameID];
		
        // Passes openPayTable and stopAuto to the top bar's OpenUiInGame.
        Layer.instance.topInfo.g_TopInfo.OpenUiInGame(openPayTable,stopAuto);
        addEventListener();
        // initUI must follow the gameInfo lookup, because the nowBetIndex setter reads
        // gameInfo.betList.
        initUI();
        gameAudio.MainGameBGM();
	}
	
	// Update is called once per frame
	void Update () {
        // Holding the spin button for more than 2 seconds switches to endless auto (-1) and spins.
        // At 60 frames per second that takes about 121 frames of hold.
        if (isMouseDown) {
            // While the button is disabled the timer pauses without resetting, so a hold that
            // began before a lock resumes counting from where it stopped.
            if (!gameUI.spinBtn.interactable)
                return;

            float deltaTime = Time.deltaTime;
            pressDeltaTime += deltaTime;
            if (pressDeltaTime > 2)
            {
                // isMouseDown is cleared first, so Update does not fire again during the same
                // hold.
                isMouseDown = false;
                pressDeltaTime = 0;
                onClickAddAutoCount(-1);
                onClickSpin();
            }
        }
	
	}

    void addEventListener() {
        
        // The spin button uses UIEventListener so that press and release can be timed, and each
        // handler checks interactable itself.
        UIEventListener weapon1 = gameUI.spinBtn.gameObject.AddComponent<UIEventListener>();
        weapon1.OnClick += delegate(GameObject gb) { if (!gameUI.spinBtn.interactable) return; onClickSpin(); isMouseDown = false; };
        weapon1.OnMouseDown += delegate(GameObject gb) { if (!gameUI.spinBtn.interactable) return; pressDeltaTime = 0; isMouseDown = true; };
        // Release always ends the hold, even while the button is disabled.
        weapon1.OnMouseUp += delegate(GameObject gb) {  isMouseDown = false; };

        gameUI.stopBtn.onClick.AddListener(stopAuto);
        gameUI.autoBtn.onClick.AddListener(onClickAuto);

        // Each auto-panel button's name is its spin count, parsed when it is clicked; the one
        // named Auto maps to -1. A name that is not a number makes int.Parse throw FormatException
        // on click.
        Button[] autoPanelBtns = gameUI.autoPanelObj.transform.GetComponentsInChildren<Button>();
        foreach (Button btn in autoPanelBtns)
        {
            // btnName is a new local on each pass of the loop, so each closure keeps its own
            // button's count.
            string btnName = btn.name;
            if (btn.name == "Auto")
            {
                btnName = "-1";
            }

            btn.onClick.AddListener(delegate() { onClickAddAutoCount(int.Parse(btnName)); });
        }

        gameUI.maxBetBtn.onClick.AddListener(onClickMaxBet);
        gameUI.betPlusBtn.onClick.AddListener(onClickAddBet);
        gameUI.betMinusBtn.onClick.AddListener(onClickMinusBet);

    }


    void initUI() {

        // The starting index comes from zeroIdx over playerCoinList, and setting it also writes
        // the bet label.
        nowBetIndex = Tables.instance.gameSet.zeroIdx(gameInfo.playerCoinList);
        gameWin = 0;
        autoCount = 0;
		
		contestWinCoin = 0;
		Fantasy.instance.contestWinCoin = 0;
		// Contest mode overwrites the bet label with the sign-up's fixed bet (format #,###) and
		// locks the bet buttons; setButontStatus never unlocks them in contest mode.
		if(Fantasy.instance.isContest)
		{
			gameUI.totalBet.text = Fantasy.instance.contestData.signUpInfo.OneTimeBet.ToString("#,###");
			gameUI.betMinusBtn.interactable = false;
			gameUI.betPlusBtn.interactable = false;
			gameUI.maxBetBtn.interactable = false;

			transform.Find("Panel/UI/NavBG/Win_BG").GetComponent<Image>().sprite = gameUI.contestWinSprite;
		}
    }

    /// <summary>
    /// Steps to the next bet, staying on the last one and prompting Max at the top. The modulo then
    /// leaves the in-range index as it is. Example: with 5 bets, index 4 stays at 4.
    /// </summary>
    void onClickAddBet()
    {
        int nBetListCount = gameInfo.betList.Count;
        int value = nowBetIndex + 1;
        if (value > nBetListCount - 1)
        {
            value = nowBetIndex;
			prompt.insteadText("Max");
        }

        nowBetIndex = value % nBetListCount;

		gameAudio.BetSound ();
    }

    /// <summary>
    /// Steps down one bet. At index 0 it stays at 0 and prompts Min.
    /// </summary>
    void onClickMinusBet(){
        int nBetListCount = gameInfo.betList.Count;
        int value = nowBetIndex - 1;
		
        if (value < 0) {
            value = nowBetIndex;
			prompt.insteadText("Min");
        }

		nowBetIndex = value % nBetListCount;

		gameAudio.BetSound ();
    }

    /// <summary>
    /// Toggles the auto panel and schedules closeAutoChose again, so the panel closes 2 seconds
    /// after the last click, even if that click closed it.
    /// </summary>
    void onClickAuto()
    {
        bool isActive = gameUI.autoPanelObj.activeSelf;
        gameUI.autoPanelObj.SetActive(!isActive);
        CancelInvoke("closeAutoChose");
        Invoke("closeAutoChose", 2f);
    }

    void closeAutoChose()
    {
        gameUI.autoPanelObj.SetActive(false);
    }

    /// <summary>
    /// Replaces the remaining count rather than adding to it; stopAuto passes 0 and the long press
    /// passes -1.
    /// </summary>
    void onClickAddAutoCount(int count)
    {
        autoCount = count;
        gameUI.autoPanelObj.SetActive(false);
    }

    void onClickMaxBet()
    {
        nowBetIndex = gameInfo.betList.Count - 1;
		gameAudio.BetSound ();
    }

    /// <summary>
    /// Auto spins arrive while the spin button is already disabled, so a disabled button blocks
    /// only manual calls.
    /// </summary>
    void onClickSpin()
    {

        if (!gameUI.spinBtn.interactable && !isAutoSpin())
            return;

        isFreeGame = false;

        gameUI.showWinLineMask.SetActive(false);

        long minBaseBet = gameInfo.betList[nowBetIndex];

		// In contest mode the VIP bet limit does not stop the spin.
		if(!Tables.instance.gameSet.chcekVipBet(minBaseBet) & !Fantasy.instance.isContest)
		{
			Layer.instance.messageBox.vipLacKing();
			return;
		}

        // On too small a balance, a contest ends with its result, and otherwise a message from the
        // string table opens. No coin is taken and the controls are not locked.
        if (!spinCoinChk())
        {
			if(Fantasy.instance.isContest)
			{
				showContestResult();
			}
            else
			{
				SwitchOptionUI.instance.openUI(false, false, true, true, Tables.instance.stringTable.getString("1800001"));
			}
            return;
        }
		
		// The bet is taken locally before the request, and spinCallBack later overwrites Coin with
		// the server's PlayerCoin. The contest balance changes only from the server's ContestCoin.
		if(!Fantasy.instance.isContest)
		{
			Fantasy.instance.playerData.Coin -= gameInfo.betList[nowBetIndex];
		}
		Layer.instance.topInfo.updateCoin(0);

        // A finite count goes down by one per spin, for example 10 to 9; -1 is left as is, so
        // endless auto never runs out by counting.
        if (autoCount > 0)
        {
            autoCount -= 1;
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

        // Locks spin and bet until showWinLine, bonusGameEnd or stopAuto unlocks them.
        setButontStatus(true);

        lineCtrl.closeShowLine();
        // The reels start at once; the answer stops them later through normalStopSpin.
        StartCoroutine(columnCtrl.startSpin());
		if(!Fantasy.instance.isContest)
		{
			// setWinText runs alongside the request and leaves the win text at 0.
			StartCoroutine(setWinText());
			totalBet = gameInfo.betList[nowBetIndex];

			long betPrice = gameInfo.betList[nowBetIndex] / lineCount;
			//丟一般遊戲的單據回去
			net.seendSpin(betPrice, spinCallBack);
		}
		else
		{
			// A contest shows its running win instead of resetting the label.
			gameWin = contestWinCoin;
			totalBet = Fantasy.instance.contestData.signUpInfo.OneTimeBet;
			net.seenContestSpin(contestSpinCallBack);
		}
    }

    IEnumerator setWinText()
    {
        // If the shown win lags behind the last main-game win, it is tweened up first and the
        // label is cleared after 1 second. Example: text 1,200 and mainGameWinCoin 2,000 with no
        // jackpot adds 800.
        long nowCoin = long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands);
        if (gameData.mainGameWinCoin != nowCoin) {
            shwoTotalWinMoney(false);
            yield return new WaitForSeconds(1f);
        }
        gameUI.winTxt.text = "0";
    }

    void spinCallBack(Dictionary<string, object> data)
    {
		// A null answer is only logged; no field or label changes here.
		if(data == null)
		{
			Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
			return;
		}
		
        // The jackpot state is reset before parsing, so an answer without JPTotalWin keeps nothing
        // from an earlier spin.
        isJackPot = false;
        jackPotWinCoin = 0;
        freeGameJackPotCount = 0;
        // processLineData runs first; it also stores the whole answer in gameData.spinResult.
        processLineData(data);
		
        List<object> tableList = (List<object>)data["MainGameSymbolList"];
        // Server numbers arrive boxed as long. A direct cast throws InvalidCastException for any
        // other type, and a missing key throws KeyNotFoundException.
        Fantasy.instance.playerData.Coin = (long)data["PlayerCoin"];
        Fantasy.instance.playerData.LV = (long)data["PlayerLV"];
        Fantasy.instance.playerData.EXP = (long)data["PlayerEXP"];
        expEffect.openExpEffect();
        // New info objects for every answer; showWinLine tests freeGameInfo.SymbolList for null,
        // and processFreeGameData fills it only when FreeGameSymbolList is present.
        gameData.freeGameInfo = new G4FreeGameInfo();
        gameData.jackPotInfo = new G1JackPotInfo();
        if (data.ContainsKey("FreeGameSymbolList"))
        {
            processFreeGameData(data);
        }

        if (data.ContainsKey("JPTotalWin"))
        {
            isJackPot = true;
            jackPotWinCoin = (long)data["JPTotalWin"];
            gameData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
            // JPFlag arrives as a number, and any nonzero value is true. When it is false,
            // shwoTotalWinMoney and getMainGameWinBetBase add the jackpot to the main-game win.
            gameData.jackPotInfo.isShowJackPotWin = System.Convert.ToBoolean((long)data["JPFlag"]);
        }
        gameData.mainGameWinCoin = (long)data["MainGameTotalWin"];

        // The reels stop on the answer's columns, converted to ints.
        StartCoroutine(columnCtrl.normalStopSpin(getGame4SymbolList(tableList)));
    }
	
	void contestSpinCallBack(Dictionary<string, object> data)
	{
		// Parses like spinCallBack, but takes ContestCoin and WinCoin instead of the player's
		// coin, level and experience.
		if(data == null)
		{
			Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
			return;
		}
		
		//如果沒下注有 MainGameSymbolList 代表結算比數到了
        if (!data.ContainsKey("MainGameSymbolList"))
        {
            showContestResult();
            return;
        }

        isJackPot = false;
        jackPotWinCoin = 0;
        freeGameJackPotCount = 0;
        // As in spinCallBack, the line wins are parsed before the symbol list is read.
        processLineData(data);
		
        List<object> tableList = (List<object>)data["MainGameSymbolList"];
        Fantasy.instance.playerData.ContestCoin = (long)data["ContestCoin"];
        contestWinCoin = (int)(long)data["WinCoin"];
		Fantasy.instance.contestWinCoin = contestWinCoin;
		Layer.instance.topInfo.updateCoin(0);
		
        gameData.freeGameInfo = new G4FreeGameInfo();
        gameData.jackPotInfo = new G1JackPotInfo();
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

        StartCoroutine(columnCtrl.normalStopSpin(getGame4SymbolList(tableList)));
    }

    void processLineData(Dictionary<string, object> data)
    {
        gameData.spinResult = data;
        gameData.spinLineInfo = new Dictionary<int, G4LineInfo>();
        //找各線的分數
        List<object> symbolList = (List<object>)data["LineWinList"];
        List<object> winSymbolList = (List<object>)data["LineWinSymbolList"];
        List<object> winCountList = (List<object>)data["LineWinCountList"];

        for (int i = 0; i < lineCtrl.getLineCount(); i++) {
            long buffer = (long)winSymbolList[i];
            if (buffer != -1) {
                G4LineInfo info = new G4LineInfo();
                info.WinCount = (int)(long)winCountList[i];
                info.WinMoney = (long)symbolList[i];
                info.WinSymbol = (int)(long)winSymbolList[i];
                gameData.spinLineInfo.Add(i, info);
            }
        }
    }

    void processFreeGameData(Dictionary<string, object> data) {
        // Builds one round for each entry of FreeGameLineWinSymbolList, holding its winning lines,
        // filtered as in processLineData, and its symbol columns. SpinLineInfo[i] and
        // SymbolList[i] belong to the same round, so the four lists must line up by index.
        gameData.freeGameInfo.TotalWin = (long)data["FreeGameTotalWin"];
        gameData.freeGameInfo.SymbolList = new List<List<List<int>>>();
        gameData.freeGameInfo.SpinLineInfo = new List<Dictionary<int, G4LineInfo>>();
        //找各線的分數
        List<object> LineWinSymbolList = (List<object>)data["FreeGameLineWinSymbolList"];
        List<object> freeGameSymbolList = (List<object>)data["FreeGameSymbolList"];
        List<object> LineWinList = (List<object>)data["FreeGameLineWinList"];
        List<object> LineWinCountList = (List<object>)data["FreeGameLineWinCountList"];

        for (int i = 0; i < LineWinSymbolList.Count; i++)
        {
            List<object> lineWinList = (List<object>)LineWinList[i];
            List<object> winSymbolList = (List<object>)LineWinSymbolList[i];
            List<object> winCountList = (List<object>)LineWinCountList[i];
            Dictionary<int, G4LineInfo> buffer = new Dictionary<int, G4LineInfo>();
            for (int j = 0; j < lineCtrl.getLineCount(); j++)
            {
                if ((long)winSymbolList[j] != -1)
                {
                    
                    G4LineInfo info = new G4LineInfo();
                    info.WinCount = (int)(long)winCountList[j];
                    info.WinMoney = (long)lineWinList[j];
                    info.WinSymbol = (int)(long)winSymbolList[j];
                    buffer.Add(j, info);
                }
            }
            gameData.freeGameInfo.SpinLineInfo.Add(buffer);


            List<List<int>> symbolBuffer = new List<List<int>>();
            List<object> freeGameSymbolBuffer = (List<object>)freeGameSymbolList[i];
            for (int j = 0; j < freeGameSymbolBuffer.Count; j++)
            {
                // Each symbol goes from boxed long to int through its decimal text; int.Parse
                // throws OverflowException outside the int range.
                symbolBuffer.Add(((List<object>)freeGameSymbolBuffer[j]).ConvertAll<int>(delegate(object s) { return int.Parse(((long)s).ToString()); }));
            }

            gameData.freeGameInfo.SymbolList.Add(symbolBuffer);
        }
    }

    /// <summary>
    /// 顯示得分線
    /// </summary>
    public void showWinLine() {

        // isAuto is read once, before the branches. When free games are present, the win lines and
        // the auto chain are left to the free-game path.
        bool isAuto = isAutoSpin();
        if (gameData.freeGameInfo.SymbolList != null)
        {
            isFreeGame = true;
            StartCoroutine(lineCtrl.showBonusGameSymbolAnim());
        }
        else
        {
            // Manual play unlocks the controls now. Under auto they stay locked while lineCtrl
            // shows the lines and the next spin follows.
            if (!isAuto)
            {
                setButontStatus(false);
                gameUI.stopBtn.gameObject.SetActive(false);
            }

            // With no line win and no jackpot, auto moves straight to the next spin and manual
            // play just waits.
            if (gameData.spinLineInfo.Count > 0 || isJackPot)
            {
                lineCtrl.showWinLine(isAutoSpin());
            }
            else
            {
                if (isAuto)
                {
                    autoSpin();
                }
            }
			
			// After every contest result the contest state is refreshed, and an empty contest
			// balance ends with the result message.
			if(Fantasy.instance.isContest)
			{
				Layer.instance.contestGameUI.getContestState();
				
				if(Fantasy.instance.playerData.ContestCoin <= 0)
				{
					showContestResult();
				}
			}
        }
    }

    public bool isAutoSpin()
    {
        bool isAutoSpin = false;
        // Only positive counts and -1 are automatic; any other negative shows AUTO but counts as
        // manual.
        if (autoCount > 0 || autoCount == -1)
        {
            isAutoSpin = true;
        }

        return isAutoSpin;
    }

    void openPayTable()
    {
        // The language is refreshed only when the table opens.
        gameUI.payTable.SetActive(!gameUI.payTable.activeSelf);
		if(gameUI.payTable.activeSelf)
		{
			changeInfoLanguage();
		}
    }

    void setButontStatus(bool isSpin)
    {
        // true locks spin and bet during a spin; in contest mode only the spin button changes.
        gameUI.spinBtn.interactable = !isSpin;
		if(!Fantasy.instance.isContest)
		{
	        gameUI.betMinusBtn.interactable = !isSpin;
	        gameUI.betPlusBtn.interactable = !isSpin;
	        gameUI.maxBetBtn.interactable = !isSpin;
		}
    }

    public void addWinMoneyTxt(long coin)
    {
        // The tween starts from the number the label shows at the call, so a call made during a
        // running tween starts from the midway value shown.
        long nowCoin = long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands);

        TweenTxt.valueTo(gameUI.winTxt.gameObject,nowCoin, nowCoin + coin, 0.3f, true, false);
    }

    public void showSymbolAnim(int lineIdx, int count) {
        columnCtrl.showAnim(lineIdx,count);
    }

    public void destroyAllAnim()
    {
        columnCtrl.destroyAllAnim();
    }

    public void autoSpin() {
		if(Fantasy.instance.isContest)
		{
			Layer.instance.contestGameUI.getContestState();
			if(Fantasy.instance.playerData.ContestCoin <= 0)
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

    bool spinCoinChk() {
        bool isCanLet = true;

        long minBaseBet = gameInfo.betList[nowBetIndex];

		if(Fantasy.instance.isContest)
		{
			if(Fantasy.instance.playerData.ContestCoin < Fantasy.instance.contestData.signUpInfo.OneTimeBet)
				isCanLet = false;
		}
        else if (Fantasy.instance.playerData.Coin < minBaseBet)
            isCanLet = false;
			

        return isCanLet;
    }

    public void showWinLineMoney(long winMoney) {
        // The money object is parented under infoucsGameObject and kept in winLineObj so that the
        // next spin can destroy it; WinLineCount gets addWinMoneyTxt as its callback.
        winLineObj = (GameObject)Instantiate(gameUI.WinLineMoney);
        winLineObj.transform.SetParent(gameUI.infoucsGameObject.transform);
        winLineObj.transform.localPosition = new Vector3(1, 1, 1);
        winLineObj.transform.localScale = new Vector3(1, 1, 1);

        WinLineCount.addWinMoney(winLineObj, winMoney, addWinMoneyTxt, false);
    }

    /// <summary>
    /// 秀出總得分; at the free game's end the total also holds the free game's win and the jackpot.
    /// </summary>
    public void shwoTotalWinMoney(bool isFreeGameEnd){
        // Outside a contest each branch adds the gap between the target total and the shown value,
        // so the label ends on the total. Example at the free game's end: main 500, free 3,000,
        // jackpot 0, shown 500 adds 3,000. In a contest the whole main win is added to the shown
        // value.
        long nowCoin = long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands);
		if(Fantasy.instance.isContest)
		{
			TweenTxt.valueTo(gameUI.winTxt.gameObject,nowCoin, nowCoin + gameData.mainGameWinCoin, 0.3f, true, false);
		}
		else
		{
	        long winMoney = 0;
	        if (isFreeGameEnd)
	        {
	            winMoney = gameData.mainGameWinCoin + gameData.freeGameInfo.TotalWin + jackPotWinCoin - nowCoin;
	        }
	        else if (isJackPot && !gameData.jackPotInfo.isShowJackPotWin)
	        {
	            winMoney = gameData.mainGameWinCoin + gameData.jackPotInfo.JackPotTotalWin - nowCoin;
	        }
	        else
	        {
	            winMoney = gameData.mainGameWinCoin - nowCoin;
	        }
	        addWinMoneyTxt(winMoney);
		}
    }

    public void openChoseUI()
    {
        // Starts the bonus choice and closes the auto panel and pay table so they don't cover it.
        bonusGame.openChoseUI();
        closeAutoChose();
        gameUI.payTable.SetActive(false);
    }

    /// <summary>
    /// The reply's columns of symbols as numbers (-1: a slot the column fills with a random symbol).
    /// </summary>
    public List<List<int>> getGame4SymbolList(List<object> symbolList)
    {
        List<List<int>> columns = new List<List<int>>();
        foreach (object column in symbolList)
        {
            // Each cell goes from boxed long to int.
            columns.Add(((List<object>)column).ConvertAll<int>(delegate(object s) { return (int)(long)s; }));
        }
        return columns;
    }

    /// <summary>
    /// Free games show the jackpot odds in place of the pay odds.
    /// </summary>
    public void changeOdddsPanel(bool isFreeGame)
    {
        gameUI.oddsPanel.SetActive(!isFreeGame);
        gameUI.jpOddsPanel.SetActive(isFreeGame);
        updateJPOddsPanel();
    }

    /// <summary>
    /// The jackpot symbols counted so far in this free game.
    /// </summary>
    public void updateJPOddsPanel()
    {
        gameUI.jpCountTxt.text = freeGameJackPotCount.ToString();
    }

    public void showFreeSpinResult() {
        bonusGame.showWinLine();
    }

    public void continueFreeGame() { 
        bonusGame.continueFreeGame();
    }

    public float showWinAnim(long coin,  bool isJackPot = false, bool isFreeGame = false)
    {
        // Passes totalBet, the last spin's bet, and returns whatever switchWinAnim returns.
        return Layer.instance.winEffectUI.switchWinAnim(coin, totalBet, isJackPot, isFreeGame);
    }

    /// <summary>
    /// Restores the main-game music and the coin display. Under auto the next spin follows at once;
    /// otherwise the controls unlock.
    /// </summary>
    public void bonusGameEnd() {
        isFreeGame = false;

        bool isAuto = isAutoSpin();
        
		Layer.instance.topInfo.updateCoin(0);
		
        gameAudio.MainGameBGM();

        if(!isAuto)
        {
            setButontStatus(false);
        }
        else
            autoSpin();
    }

    public long getMainGameWinBetBase()
    {
        long buffer = 0;
        if (isJackPot && !gameData.jackPotInfo.isShowJackPotWin)
        {
            // Integer multiple of the bet. Example: main 2,600 on a bet of 500 gives 5. When
            // JPFlag was false, the jackpot is added first.
            buffer = (gameData.jackPotInfo.JackPotTotalWin + gameData.mainGameWinCoin) / totalBet;
        }
        else
        {
            buffer = gameData.mainGameWinCoin / totalBet;
        }
        return buffer;
    }

    public void stopAuto() {
        // Clearing the count makes isAutoSpin false. If the reels are still turning, showWinLine
        // unlocks the controls when they stop.
        onClickAddAutoCount(0);
        gameUI.stopBtn.gameObject.SetActive(false);
        if (columnCtrl.chkIsFinishAll() & !isFreeGame)
        {
            setButontStatus(false);
        }
    }
	
	public void showContestResult()
	{
		// Shows the contest result message with contestWinCoin.
		Layer.instance.contestGameUI.openResultMsg(contestWinCoin);
	}
	

	// 改變 info 的語言
	public void changeInfoLanguage()
	{
		if(gameUI.payTable.activeSelf == true)
		{
			// SendMessage calls changeInfoLanguage on the pay table's components; with its default
			// options Unity logs an error if no component has that method.
			gameUI.payTable.SendMessage("changeInfoLanguage");
		}
	}
}
