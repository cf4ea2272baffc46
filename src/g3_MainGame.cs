/*
 * Runs the G3 slot main screen. It takes bet, auto and spin input, asks the server for a spin,
 * stores the parsed result in gameData and hands it to the reel, line and bonus controllers. A
 * spin goes onClickSpin, then net, then spinCallBack or contestSpinCallBack, then processLineData
 * and processFreeGameData, then columnCtrl.stopSpin. The public showWinLine then chooses between
 * line display, the free game or the next auto spin. Fantasy.instance.isContest switches the coin
 * source, the fixed bet and the result screen throughout, and autoCount holds the auto state: 0
 * off, above 0 spins left, -1 unlimited.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class G3MainGame : MonoBehaviour
{
	public G3MainGameUI gameUI;
	public G3MainGameData gameData;

	public G3ColumnCtrl columnCtrl;
	public G3LineCtrl lineCtrl;
	public G3BonusGame bonusGame;
	public G3ExpEffect expEffect;
	public VisibleFade prompt;
	public SlotGameAudioPool gameAudio;

	/// <summary>
	/// -1 means no single-symbol grid; otherwise it holds the symbol index returned by
	/// FifteenSymbol. It is reset to -1 at each spin start before the reply sets it.
	/// </summary>
	public int isFifteenSymbol = -1;
	public bool isFreeGame;
	public bool isJackPot;
	public long jackPotWinCoin;

	private GameSet.GameData gameInfo;
	private G3WebService net;

	private int _nowBetIndex;
	private int _gameWin;
	private int _autoCount;

	/// <summary>
	/// Latest line-money popup, destroyed at the start of the next spin.
	/// </summary>
	private GameObject winLineObj;
	private bool isMouseDown;
	private float pressDeltaTime;
	private const int lineCount = 25;

	/// <summary>
	/// Bet of the current spin, set in onClickSpin; getMainGameWinBetBase and showWinAnim divide or
	/// scale by it.
	/// </summary>
	private long totalBet;

	private void Awake()
	{
		net = transform.GetComponent<G3WebService>();
	}

	void Start()
	{
		gameInfo = Tables.instance.gameSet.DictionaryGameData[Fantasy.instance.gameID];
		Layer.instance.topInfo.g_TopInfo.OpenUiInGame(openPayTable, stopAuto);

		addEventListener();

		initUI();
		gameAudio.MainGameBGM();
	}

	/// <summary>
	/// Long press: holding the enabled spin button for over 2 seconds turns on unlimited auto (-1)
	/// and spins at once. A release or a disabled button stops the timer from counting.
	/// </summary>
	void Update()
	{
		if(isMouseDown){
			if (!gameUI.spinBtn.interactable)
			{
				return;
			}
			var deltaTime = Time.deltaTime;
			pressDeltaTime += deltaTime;

			if(pressDeltaTime > 2f){
				isMouseDown = false;
				pressDeltaTime = 0;
				onClickAddAutoCount(-1);
				onClickSpin();
			}
		}
	}

	private void addEventListener()
	{
		UIEventListener spingBtn = gameUI.spinBtn.gameObject.AddComponent<UIEventListener>();
		spingBtn.OnClick += delegate(GameObject gb)
		{
			if (!gameUI.spinBtn.interactable)
			{
				return;
			}
			onClickSpin();
			isMouseDown = false;
		};
		// Mouse down only starts the timer; the click handler clears isMouseDown so a normal click
		// does not also trigger the long press.
		spingBtn.OnMouseDown += delegate(GameObject gb)
		{
			if (!gameUI.spinBtn.interactable)
			{
				return;
			}
			pressDeltaTime = 0;
			isMouseDown = true;
		};
		spingBtn.OnMouseUp += delegate(GameObject gb)
		{
			isMouseDown = false;
		};

		//Stop按鈕
		gameUI.stopBtn.onClick.AddListener(stopAuto);

		//Auto按鈕
		gameUI.autoBtn.onClick.AddListener(onClickAuto);

		//selectAuto
		Button[] autoBtnObjList = gameUI.autoPanelObj.transform.GetComponentsInChildren<Button>();
		// Each child button of the auto panel is named after its spin count, and "Auto" maps to -1
		// for unlimited. Any other non-numeric name makes int.Parse throw when it is clicked.
		foreach (Button autoBtn in autoBtnObjList)
		{
			string btnName = autoBtn.name;
			if (autoBtn.name == "Auto")
			{
				btnName = "-1";
			}
			// btnName is declared inside the loop, so each listener keeps the value for its own
			// button.
			autoBtn.onClick.AddListener(() => onClickAddAutoCount(int.Parse(btnName)));
		}

		//MaxBet
		gameUI.maxBetBtn.onClick.AddListener(onClickMaxBet);


		gameUI.betPlusBtn.onClick .AddListener(onClickAddBet);

		gameUI.betMinusBtn.onClick.AddListener(onClickMinusBet);
	}

	private int nowBetIndex
	{
		get { return _nowBetIndex; }
		set 
		{
			// The text is written before the index is stored, so an index outside betList throws
			// and leaves _nowBetIndex unchanged.
			gameUI.totalBet.text = gameInfo.betList[value].ToString("#,##0");
			_nowBetIndex = value;
		}
	}

	private int gameWin
	{
		get { return _gameWin; }
		set 
		{
			gameUI.winTxt.text = value.ToString("#,##0");
			_gameWin = value;
		}
	}

	private int autoCount
	{
		get { return _autoCount; }
		set
		{
			// Any negative value shows "AUTO"; isAutoSpin treats only -1 as unlimited.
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

	private void initUI()
	{
		nowBetIndex = Tables.instance.gameSet.zeroIdx(gameInfo.playerCoinList);
		gameWin = 0;
		autoCount = 0;
		contestWinCoin = 0;
		Fantasy.instance.contestWinCoin = 0;
		if (Fantasy.instance.isContest)
		{
			// Contest play uses a fixed OneTimeBet, so the display shows that amount and the three
			// bet buttons stay disabled; setButontStatus does not re-enable them in contest.
			gameUI.totalBet.text = Fantasy.instance.contestData.signUpInfo.OneTimeBet.ToString("#,###");
			gameUI.betMinusBtn.interactable = false;
			gameUI.betPlusBtn.interactable = false;
			gameUI.maxBetBtn.interactable = false;	
			transform.Find("Panel/UI/NavBG/Win_BG").GetComponent<Image>().sprite = gameUI.contestWinSprite;
		}
	}

	//押注+1
	private void onClickAddBet()
	{
		// With 5 bets at index 4, the new index 5 is over 4, so the index stays at 4 and "Max" is
		// shown. Stepping never wraps.
		int betListCount = gameInfo.betList.Count;
		//押注+1
		int newNowBetIndex = nowBetIndex + 1;

		//超過最大值，原本的值
		if (newNowBetIndex > betListCount - 1)
		{
			newNowBetIndex = nowBetIndex;
			prompt.insteadText("Max");
		}
		nowBetIndex = newNowBetIndex % betListCount;
		gameAudio.BetSound();
	}

	//押注-1
	private void onClickMinusBet()
	{
		// At index 0 the new index would be -1, so the index stays at 0 and "Min" is shown.
		int betListCount = gameInfo.betList.Count;
		//押注-1
		int newNowBetIndex = nowBetIndex - 1;

		//低過最小值，原本的值
		if (newNowBetIndex < 0)
		{
			newNowBetIndex = nowBetIndex;
			prompt.insteadText("Min");
		}
		nowBetIndex = newNowBetIndex % betListCount;
		gameAudio.BetSound();
	}

	//Auto按鈕
	private void onClickAuto()
	{
		// Toggles the panel and restarts the 2-second auto-close. CancelInvoke ensures only the
		// latest timer closes it.
		bool isShow = gameUI.autoPanelObj.activeSelf;
		gameUI.autoPanelObj.SetActive(!isShow);
		CancelInvoke("closeAutoChose");
		Invoke("closeAutoChose", 2);
	}

	private void closeAutoChose()
	{
		gameUI.autoPanelObj.SetActive(false);
	}

	private void onClickAddAutoCount(int count)
	{
		autoCount = count;
		gameUI.autoPanelObj.SetActive(false);
	}

	private void onClickMaxBet()
	{
		nowBetIndex = gameInfo.betList.Count - 1;
		gameAudio.BetSound();
	}

	//讓滾軸開始轉動
	private void onClickSpin()
	{
		// A disabled button blocks manual spins but not auto spins; autoSpin calls this method
		// while the button is disabled.
		if (!gameUI.spinBtn.interactable && !isAutoSpin())
		{
			return;
		}

		isFreeGame = false;
		gameUI.showWinLineMask.SetActive(false);

		long nowBet = gameInfo.betList[nowBetIndex];
		// The VIP bet limit is not checked in contest mode.
		if (!Tables.instance.gameSet.chcekVipBet(nowBet) && Fantasy.instance.isContest == false)
		{
			Layer.instance.messageBox.vipLacKing();
			return;
		}

		// With too little money, a contest ends with its result screen, while normal play opens a
		// message box instead.
		if (!spinCoinChk())
		{
			if (Fantasy.instance.isContest)
			{
				showContestResult();
			}
			else
			{
				SwitchOptionUI.instance.openUI(false, false, true, true , Tables.instance.stringTable.getString("1800001"));
			}
			return;
		}
		if (!Fantasy.instance.isContest)
		{
			// Coins are taken locally at once for the display; spinCallBack then overwrites Coin
			// with the server's PlayerCoin.
			Fantasy.instance.playerData.Coin -= gameInfo.betList[nowBetIndex];
		}
		Layer.instance.topInfo.updateCoin(0);


		//autoCount減1
		if (autoCount > 0)
		{
			// Only positive counts go down; -1 stays unlimited, and going from 1 to 0 ends auto
			// after this spin.
			autoCount--;
		}

		//將畫面上秀金額的線，還有Line刪除
		if (winLineObj)
		{
			Destroy(winLineObj);
		}

		// Checked after the decrement, so the spin that uses the last auto count hides the stop
		// button.
		if (isAutoSpin())
		{
			gameUI.stopBtn.gameObject.SetActive(true);
		}
		else
		{
			gameUI.stopBtn.gameObject.SetActive(false);
		}

		gameAudio.Btn_Spin();
		setButontStatus(true); 
		lineCtrl.closeShowLine();
		StartCoroutine(columnCtrl.startSpin());

		isFifteenSymbol = -1;
		if (!Fantasy.instance.isContest)
		{
			StartCoroutine(setWinText());
			totalBet = gameInfo.betList[nowBetIndex];
			//公式 押注金額/基本Line數25條
			long SCWinMoney = gameInfo.betList[nowBetIndex] / 25;
			net.seendSpin(SCWinMoney, spinCallBack);
		}
		else
		{
			totalBet = Fantasy.instance.contestData.signUpInfo.OneTimeBet;
			gameWin = contestWinCoin;
			net.seenContestSpin(contestSpinCallBack);
		}
	}

	private IEnumerator setWinText()
	{
			// winTxt uses "#,##0" formatting, so it is parsed with AllowThousands. If it differs
			// from the last main win, the full win is counted up first and held for a second
			// before the display resets to "0".
			if (gameData.mainGameWinCoin != long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands))
			{
				showTotalWinMoney();
				yield return new WaitForSeconds(1f);
			}
			gameUI.winTxt.text = "0";
	}

	private void spinCallBack(Dictionary<string, object> data)
	{
		// A null reply is only logged, and none of the game data is updated.
		if (data == null)
		{
			Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
			return;
		}

		//G3LineInfo
		isJackPot = false;
		jackPotWinCoin = 0;
		processLineData(data);


		//MainGameSymbolList
		List<object> symbolListObj = (List<object>)data["MainGameSymbolList"];
		Fantasy.instance.playerData.Coin = (long)data["PlayerCoin"];
		Fantasy.instance.playerData.LV = (long)data["PlayerLV"];
		Fantasy.instance.playerData.EXP = (long)data["PlayerEXP"];

		expEffect.openExpEffect();

		//FreeSpin
		gameData.freeGameInfo = new G3FreeGameInfo();
		// Both are recreated for every reply so free-game or jackpot data from the previous spin
		// cannot carry over. showWinLine treats a non-null freeGameInfo.SymbolList as the
		// free-game signal.
		gameData.jackPotInfo = new G3JackPotInfo();
		if (data.ContainsKey("FreeGameSymbolList"))
		{
			processFreeGameData(data);
		}

		//Jackpot
		if (data.ContainsKey("JPTotalWin"))
		{
			isJackPot = true;
			jackPotWinCoin = (long)data["JPTotalWin"];
			gameData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
			// JPFlag arrives as a number, and any nonzero value becomes true.
			gameData.jackPotInfo.isShowJackPotWin = Convert.ToBoolean((long)data["JPFlag"]);
		}

		// All gameData is filled before the reels are told to stop on symbolListObj, because the
		// later display steps read it.
		gameData.mainGameWinCoin = (long)data["MainGameTotalWin"];

		//spin
		StartCoroutine(columnCtrl.stopSpin(symbolListObj));
	}

	private void contestSpinCallBack(Dictionary<string, object> data)
	{
		if (data == null)
		{
			Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
			return;
		}

		// A reply without a symbol grid is taken as the end of the contest, and the result screen
		// opens.
		if (!data.ContainsKey("MainGameSymbolList"))
		{
			showContestResult();
			return;
		}
			
		//G3LineInfo
		isJackPot = false;
		jackPotWinCoin = 0;
		processLineData(data);

		//MainGameSymbolList
		List<object> symbolListObj = (List<object>)data["MainGameSymbolList"];
		Fantasy.instance.playerData.ContestCoin = (long)data["ContestCoin"];
		// The server value is a long and is narrowed to int for contestWinCoin.
		contestWinCoin = (int)(long)data["WinCoin"];
		Fantasy.instance.contestWinCoin = contestWinCoin;
		Layer.instance.topInfo.updateCoin(0);

		//FreeSpin
		gameData.freeGameInfo = new G3FreeGameInfo();
		gameData.jackPotInfo = new G3JackPotInfo();
		if (data.ContainsKey("FreeGameSymbolList"))
		{
			processFreeGameData(data);
		}

		//Jackpot
		if (data.ContainsKey("JPTotalWin"))
		{
			isJackPot = true;
			jackPotWinCoin = (long)data["JPTotalWin"];
			gameData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
			gameData.jackPotInfo.isShowJackPotWin = Convert.ToBoolean((long)data["JPFlag"]);
		}

		gameData.mainGameWinCoin = (long)data["MainGameTotalWin"];

		//spin
		StartCoroutine(columnCtrl.stopSpin(symbolListObj));
	}

	/// <summary>
	/// The server lists are indexed by line, and a symbol of -1 means that line did not win. Only
	/// winning lines are stored, keyed by line index. Each list must have at least
	/// lineCtrl.getLineCount() entries.
	/// </summary>
	private void processLineData(Dictionary<string, object> data)
	{
		gameData.spinResult = data;
		gameData.spinLineInfo = new Dictionary<int, G3LineInfo>();

		List<object> lineWinList = (List<object>)data["LineWinList"];
		List<object> lineWinSymbolList = (List<object>)data["LineWinSymbolList"];
		List<object> lineWinCountList = (List<object>)data["LineWinCountList"];
		List<object> mainGameSymbolList = (List<object>)data["MainGameSymbolList"];

		isFifteenSymbol = FifteenSymbol(mainGameSymbolList);

		for (int i = 0; i < lineCtrl.getLineCount(); i++)
		{
			if ((long)lineWinSymbolList[i] != -1)
			{
				G3LineInfo lineInfo = new G3LineInfo();
				lineInfo.WinCount = (int)(long)lineWinCountList[i];
				lineInfo.WinMoney = (long)lineWinList[i];
				lineInfo.WinSymbol = (int)(long)lineWinSymbolList[i];
				gameData.spinLineInfo.Add(i, lineInfo);
			}
		}
	}
	/// <summary>
	/// Flattens the reel grid and returns one symbol index when the grid holds only that symbol (0
	/// to 3) plus symbol 8, or -1 otherwise. Any -1, or any symbol of 4 or more other than 8,
	/// returns -1 at once.
	/// </summary>
	public int FifteenSymbol(List<object> objects)
	{
		List<int> idxList = new List<int>();
		foreach (var item in objects)
		{
			var symbols = (List<object>)item;
			var symbolInts = symbols.Select(s => (int)(long)s).ToList();
			foreach (var i in symbolInts)
			{
				idxList.Add(i);
			}
		}

		int FifteenIndex = -1;
		if (idxList.Exists(x => x == -1 || (x >= 4 && x != 8)))
		{
			return FifteenIndex;
		}

		List<int> FiveSome = new List<int>() { 0,0,0,0};
		bool WildSome = false;

		// WildSome is overwritten for each entry, so after the loop it shows only whether the last
		// entry is 8. FifteenIndex keeps the first id from 0 to 3 that was seen.
		for (int i = 0; i < idxList.Count; i++)
		{
			int idx = idxList[i];
			if (idx == 8)
			{
				WildSome = true;
			}
			else
			{
				WildSome = false;
			}
			for (int j = 0; j < gameUI.FifteenSymbolList.Count; j++)
			{
				if (idx == j)
				{
					FiveSome[j] = 1;
					if (FifteenIndex == -1)
					{
						FifteenIndex = j;
					}
				}
			}
		}

		int total = FiveSome.Sum(Convert.ToInt32);

		// A grid of 2s and 8s ending in 2 gives total 1 and returns 2; the same grid ending in 8
		// returns 0. A grid of only 8s gives total 0 and returns 0.
		if (total > 1)
		{
			FifteenIndex = -1;
		}
		else if (WildSome)
		{
			FifteenIndex = 0;
		}

		return FifteenIndex;
	}

	/// <summary>
	/// Each index i is one free spin. The line-win, symbol and grid lists are read in parallel by
	/// i, and each spin gets its own line-info map, FifteenSymbol result and grid converted to int
	/// lists.
	/// </summary>
	private void processFreeGameData(Dictionary<string, object> data)
	{
		gameData.freeGameInfo.TotalWin = (long)data["FreeGameTotalWin"];
		gameData.freeGameInfo.SymbolList = new List<List<List<int>>>();
		gameData.freeGameInfo.SpinLineInfo = new List<Dictionary<int, G3LineInfo>>();
		gameData.freeGameInfo.FifteenList = new List<int>();

		List<object> FreeGameLineWinSymbolList = (List<object>)data["FreeGameLineWinSymbolList"];
		List<object> FreeGameSymbolList = (List<object>)data["FreeGameSymbolList"];
		List<object> FreeGameLineWinList = (List<object>)data["FreeGameLineWinList"];
		List<object> FreeGameLineWinCountList = (List<object>)data["FreeGameLineWinCountList"];

		for (int i = 0; i < FreeGameLineWinSymbolList.Count; i++)
		{
			var wincoinObj = (List<object>)FreeGameLineWinList[i];
			var windetailsObj = (List<object>)FreeGameLineWinSymbolList[i];
			var wincountObj = (List<object>)FreeGameLineWinCountList[i];

			var FreeGameSymbol = (List<object>)FreeGameSymbolList[i];
			gameData.freeGameInfo.FifteenList.Add(FifteenSymbol(FreeGameSymbol));

			var spinLineInfo = new Dictionary<int, G3LineInfo>();
			for (int j = 0; j < lineCtrl.getLineCount(); j++)
			{
				if ((long)windetailsObj[j] != -1)
				{
					G3LineInfo lineInfo = new G3LineInfo();
					lineInfo.WinCount = (int)(long)wincountObj[j];
					lineInfo.WinMoney = (long)wincoinObj[j];
					lineInfo.WinSymbol = (int)(long)windetailsObj[j];
					spinLineInfo.Add(j, lineInfo);
				}
			}
			gameData.freeGameInfo.SpinLineInfo.Add(spinLineInfo);

			List<List<int>> listInt = new List<List<int>>();
			List<object> winObject = (List<object>)FreeGameSymbolList[i];
			for (int j = 0; j < winObject.Count; j++)
			{
				listInt.Add(((List<object>)winObject[j]).ConvertAll(s => (int)(long)s));
			}
			gameData.freeGameInfo.SymbolList.Add(listInt);
		}
	}

	//判斷要秀Line還是免費遊戲畫面
	public void showWinLine()
	{
		bool isAuto = isAutoSpin();

		// The free game comes first and returns early, so the contest check below does not run for
		// it.
		if (gameData.freeGameInfo.SymbolList != null)
		{
			isFreeGame = true;
			StartCoroutine(lineCtrl.showBonusGameSymbolAnim());
			return;
		}
		else 
		{
			if(!isAuto){
				setButontStatus(false);
				gameUI.stopBtn.gameObject.SetActive(false);
			}
			// Lines are shown when any line won or a jackpot hit. With no win in auto mode, the
			// next spin starts here directly.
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
		}

		// In contest mode the state is refreshed, and the result screen opens once ContestCoin is
		// 0 or less.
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
	/// Both above 0 (spins left) and -1 (unlimited) count as auto, and 0 is off.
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

	//打開PayTable
	private void openPayTable()
	{
		gameUI.payTable.SetActive(!gameUI.payTable.activeSelf);
		if (gameUI.payTable.activeSelf)
		{
			changeInfoLanguage();
				
		}
	}

	//spinButton interactable狀態
	private void setButontStatus(bool isSpin)
	{
		// In contest mode only the spin button changes; the bet buttons stay disabled from initUI.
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
		// Adds coin to the number currently shown and counts up to the sum over 0.3 seconds.
		long oldWinCoin = long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands);
		long newWinCoin = oldWinCoin + coin;
		TweenTxt.valueTo(gameUI.winTxt.gameObject, oldWinCoin, newWinCoin, 0.3f, true, false);
	}

	//符號中獎動畫
	public void showSymbolAnim(int lineIdx, int count)
	{
		columnCtrl.showAnim(lineIdx, count);
	}

	//刪除所有中獎動畫
	public void destroyAllAnim()
	{
		columnCtrl.destroyAllAnim();
	}

	//自動轉動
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

	//玩家的錢要大於nowBet
	private bool spinCoinChk()
	{
		bool isEnough = true;
		long nowBet = gameInfo.betList[nowBetIndex];
		if (Fantasy.instance.isContest)
		{
			if (Fantasy.instance.playerData.ContestCoin < Fantasy.instance.contestData.signUpInfo.OneTimeBet)
			{
				isEnough = false;
			}
		}
		else
		{
			if (Fantasy.instance.playerData.Coin < nowBet)
			{
				isEnough = false;
			}
		}
		return isEnough;
	}

	//秀Line金額動畫
	public void showWinLineMoney(long winMoney)
	{
		// The popup is placed under infoucsGameObject. WinLineCount calls addWinMoneyTxt with the
		// amount, which adds it to the win display.
		winLineObj = Instantiate(gameUI.WinLineMoney);
		winLineObj.transform.SetParent(gameUI.infoucsGameObject.transform);
		winLineObj.transform.localPosition = new Vector3(1f, 1f, 1f);
		winLineObj.transform.localScale = new Vector3(1f, 1f, 1f);
		WinLineCount.addWinMoney(winLineObj, winMoney, addWinMoneyTxt, false);
	}

	//玩家的錢增加秀動畫
	public void showTotalWinMoney()
	{
		long oldWinCoin = long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands);

		if (Fantasy.instance.isContest)
		{
			// In contest mode mainGameWinCoin is added on top of the shown value, not used as the
			// target.
			long newWinCoin = gameData.mainGameWinCoin + oldWinCoin;
			TweenTxt.valueTo(gameUI.winTxt.gameObject, oldWinCoin, newWinCoin, 0.3f, true, false);
		}
		else
		{
			long winCoin = 0;
			// Normal play counts only the difference: showing 300 with mainGameWinCoin 1000 adds
			// 700, ending at 1000. A jackpot that is not shown as its own effect is added to the
			// main win here.
			if (isJackPot && !gameData.jackPotInfo.isShowJackPotWin)
			{
				winCoin = gameData.mainGameWinCoin + gameData.jackPotInfo.JackPotTotalWin - oldWinCoin;
			}
			else
			{
				winCoin = gameData.mainGameWinCoin - oldWinCoin;
			}
			addWinMoneyTxt(winCoin);
		}
	}

	//打開選免費遊戲頁面
	public void openChoseUI()
	{
		bonusGame.openChoseUI();
		closeAutoChose();
		gameUI.payTable.SetActive(false);
	}

	//免費遊戲轉動結束，顯示獎金畫面
	public void showFreeSpinResult()
	{
		bonusGame.showWinLine();
	}

	//再遊玩一次免費遊戲
	public void continueFreeGame()
	{
		bonusGame.continueFreeGame();
	}

	//獎金判斷大獎畫面秀法
	public float showWinAnim(long coin, bool isJackPot = false, bool isFreeGame = false)
	{
		// Which big-win effect plays depends on coin against the current totalBet, and the
		// returned float comes from winEffectUI.
		return Layer.instance.winEffectUI.switchWinAnim(coin, totalBet, isJackPot, isFreeGame);
	}

	//免費遊戲結束
	public void bonusGameEnd()
	{
		isFreeGame = false;
		bool isAuto = isAutoSpin();
		// After the free game the coin display is refreshed and the main music resumes. Then
		// buttons are re-enabled or the next auto spin starts.
		Layer.instance.topInfo.updateCoin(0);
		gameAudio.MainGameBGM();
		if (!isAuto)
		{
			setButontStatus(false);
		}
		else
		{
			autoSpin();
		}
	}

	//顯示主遊戲贏幾倍
	public long getMainGameWinBetBase()
	{
		// Whole multiple of the bet, e.g. 5000 won on a 2500 bet gives 2. totalBet must be
		// nonzero, so it is only valid after a spin. An unshown jackpot counts toward the win.
		long betBase = 0;
		if (isJackPot && !gameData.jackPotInfo.isShowJackPotWin)
		{
			betBase = (gameData.jackPotInfo.JackPotTotalWin + gameData.mainGameWinCoin) / totalBet;
		}
		else
		{
			betBase = gameData.mainGameWinCoin / totalBet;
		}
		return betBase;
	}

	public void stopAuto()
	{
		// Setting the count to 0 ends auto. Buttons come back only if every reel has stopped and
		// no free game is running; otherwise the normal end-of-spin path enables them.
		onClickAddAutoCount(0);
		gameUI.stopBtn.gameObject.SetActive(false);
		if (columnCtrl.chkIsFinishAll() && !isFreeGame)
		{
			setButontStatus(false);
		}
	}

	public void showContestResult()
	{
		Layer.instance.contestGameUI.openResultMsg(contestWinCoin);
	}

	public int contestWinCoin;

	/// <summary>Changes the info language.</summary>
	public void changeInfoLanguage(){
		if (gameUI.payTable.activeSelf){
			gameUI.payTable.SendMessage("changeInfoLanguage");
		}
	}
}

/// <summary>
/// Jackpot data for one spin. When isShowJackPotWin is false, the jackpot is added to the main win
/// display and to the bet multiple.
/// </summary>
public struct G3JackPotInfo
{
	public long JackPotTotalWin;
	public bool isShowJackPotWin;

	public G3JackPotInfo(long coin = 0, bool isShowEffect = false)
	{
		JackPotTotalWin = 0;
		isShowJackPotWin = false;
	}
}
