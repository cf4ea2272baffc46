/*
 * Runs one slot game's main screen: it reads the game's bet list, wires the spin, auto, stop and
 * bet buttons, sends each spin to a web service, and turns the dictionary reply into per-line win
 * records and free-game rounds. After each reply, fakeListSpwan or bonusSpecialPlay builds the
 * reel grids that the column controller uses to stop the reels. Win lines and amounts are shown
 * through the public methods showWinLine, showWinLineMoney and showTotalWinMoney. The spin
 * callbacks and the free-game coroutine bonusGameSpin share serverSaveDictionary, originalList,
 * isBonus and bonusNowSpinCount, so a reply must be stored before free-game rounds run. Contest
 * mode uses a fixed bet from the contest sign-up info, leaves the main coin balance untouched and
 * keeps the bet buttons disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Reflection;

public class G10MainGame : MonoBehaviour {
	public VisibleFade prompt;
	public G10MainGameUI gameUI;
	public G10MainGameData gameData;
	public G10ColumnCtrl columnCtrl;
	public G10LineCtrl lineCtrl;
	public G10ExpEffect expEffect;
	public SlotGameAudioPool platformAudio;
	public DragonAudioPool G10GameAudio;
	public int contestWinCoin;

	GameSet.GameData gameInfo;
	/// <summary>
	/// Pool of symbol ids that the randomized filler cells draw from; fakeListSpwan and
	/// bonusSpecialPlay rebuild it every time they build grids.
	/// </summary>
	public List<int> resetlist = new List<int>() {0,1,2,3,4,5,6,7,8,9,10 };
	public G10WebService net;
	int _nowBetIndex;
	int _gameWin;
	int _autoCount;
	GameObject winLineObj;

	bool isMouseDown;
	float pressDeltaTime = 0f;
	public long jackPotWinCoin;
	public int ResetCount;
	public int bonusResetCount;
	public bool hasJP;
	public int hasHold;

	/// <summary>
	/// Divisor for the per-line bet sent to the server, e.g. a total of 2500 gives 100 per line;
	/// integer division drops any remainder.
	/// </summary>
	const int lineCount = 25;
	public List<int> betList;
	/// <summary>
	/// The server's symbol grid for the current spin; the grid-building loops index it as five
	/// outer lists of three cells.
	/// </summary>
	public List<List<int>> originalList = new List<List<int>>();
	public bool specialPlayFlag;
	/// <summary>
	/// Holds three grids in this order: the first randomized grid, the second randomized grid, then
	/// the server grid.
	/// </summary>
	public List<List<List<int>>> FakeResult = new List<List<List<int>>>();
	public bool inTheBouns;
	public int isBonus;//0為無Bonus，-1為BonusCD中，1為Bonus中，2為BonusOver
	public int bonusHasHold;
	/// <summary>
	/// Latest spin reply; bonusGameSpin passes it again to bonusSpecialPlay for every free-game
	/// round.
	/// </summary>
	Dictionary<string, object> serverSaveDictionary;
	/// <summary>
	/// Index of the next free-game round to build; it is advanced after the round is built, so
	/// showBonusWinLine reads index minus one.
	/// </summary>
	public int bonusNowSpinCount;
	public int bonusGameTotalCount;
	long totalBet;
	void Awake() {
		// The web service must sit on the same GameObject; every spin goes through it.
		net = transform.GetComponent<G10WebService>();

	}
	// Use this for initialization
	void Start() {
		// Game configuration keyed by the current game id; bet lookups in initUI, spinCoinChk and
		// onClickSpin all read this.
		gameInfo = Tables.instance.gameSet.DictionaryGameData[Fantasy.instance.gameID];

		// Hands the pay-table toggle and stopAuto to the top bar as its in-game callbacks.
		Layer.instance.topInfo.g_TopInfo.OpenUiInGame(openPayTable, stopAuto);
		addEventListener();
		initUI();
	}
	void initUI() {
		specialPlayFlag = false;
		Time.timeScale = 1f;
		// Assigning through the property also writes the bet label.
		nowBetIndex = Tables.instance.gameSet.zeroIdx(gameInfo.playerCoinList);
		gameWin = 0;
		autoCount = 0;
		contestWinCoin = 0;
		Fantasy.instance.contestWinCoin = 0;
		if (Fantasy.instance.isContest) {
			nowBetIndex = 0;
			// In a contest, slot 0 of the bet list is overwritten with the contest bet, so every
			// later betList[nowBetIndex] lookup returns it. The setter call above wrote the label
			// before this overwrite, which is why the next line rewrites it.
			gameInfo.betList[0] = Fantasy.instance.contestData.signUpInfo.OneTimeBet;
			gameUI.totalBet.text = Fantasy.instance.contestData.signUpInfo.OneTimeBet.ToString("#,###");
			gameUI.betMinusBtn.interactable = false;
			gameUI.betPlusBtn.interactable = false;
			gameUI.maxBetBtn.interactable = false;
			transform.Find("Panel/UI/NavBG/Win_BG").GetComponent<Image>().sprite = gameUI.contestWinSprite;
		}
	}
	/// <summary>
	/// The dictionary is stored and the free-game info cleared before the null check, so a null
	/// reply also replaces the stored dictionary with null. All numbers are unboxed as long, then
	/// the reply flows through line parsing, player stats, optional free-game and jackpot data, and
	/// finally grid building.
	/// </summary>
	void spinCallBack(Dictionary<string, object> data) {
		serverSaveDictionary = data;
		jackPotWinCoin = 0;
		gameData.freeGameInfo = new G10FreeGameInfo();

		if (data == null) {
			Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
			return;
		}
		gameData.mainGameWinCoin = (long)data["MainGameTotalWin"];
		processLineData(data);
		Fantasy.instance.playerData.Coin = (long)data["PlayerCoin"];
		Fantasy.instance.playerData.LV = (long)data["PlayerLV"];
		Fantasy.instance.playerData.EXP = (long)data["PlayerEXP"];

		expEffect.openExpEffect();
		if (data.ContainsKey("FreeGameSymbolList")) {
			processFreeGameData(data);
		}

		if (data.ContainsKey("JPTotalWin")) {
			jackPotWinCoin = (long)data["JPTotalWin"];
			hasJP = true;
		}
		// Only the presence of the key matters: it starts five free-game rounds with isBonus set
		// to 1.
		if (data.ContainsKey("IsFreeGame")) {
			isBonus = 1;
			bonusGameTotalCount = 5;
			gameUI.freeSpinCountTxt.text = bonusGameTotalCount.ToString("");
			bonusHasHold = 1;
		}
		fakeListSpwan(data);
	}
	/// <summary>
	/// A reply without MainGameSymbolList ends the contest and opens the result dialog. Unlike
	/// spinCallBack, free games start here when FreeGameSymbolList is present.
	/// </summary>
	void contestSpinCallBack(Dictionary<string, object> data) {//競技場的stpin
		if (data == null) {
			Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
			return;
		}
		if (!data.ContainsKey("MainGameSymbolList")) {
			//競技場結束
			showContestResult();
			return;
		}
		serverSaveDictionary = data;
		jackPotWinCoin = 0;
		processLineData(data);

		List<object> temp = (List<object>)data["MainGameSymbolList"];
		Fantasy.instance.playerData.ContestCoin = (long)data["ContestCoin"];
		contestWinCoin = (int)((long)data["WinCoin"]);
		Fantasy.instance.contestWinCoin = contestWinCoin;
		Layer.instance.topInfo.updateCoin(0);
		gameData.freeGameInfo = new G10FreeGameInfo();
		if (data.ContainsKey("FreeGameSymbolList")) {
			processFreeGameData(data);
			isBonus = 1;
			bonusGameTotalCount = 5;
			gameUI.freeSpinCountTxt.text = bonusGameTotalCount.ToString("");
			bonusHasHold = 1;
		}
		if (data.ContainsKey("JPTotalWin")) {
			hasJP = true;
			jackPotWinCoin = (long)data["JPTotalWin"];
		}
		gameData.mainGameWinCoin = (long)data["MainGameTotalWin"];

		fakeListSpwan(data);
	}
	/// <summary>
	/// LineWinList, LineWinSymbolList and LineWinCountList are parallel lists indexed by line, and
	/// a symbol of -1 means no win. Example: symbol 3, money 500, count 4 at index 0 gives entry 0
	/// {WinCount 4, WinMoney 500, WinSymbol 3}. Each list needs at least getLineCount() items.
	/// </summary>
	void processLineData(Dictionary<string, object> data) {//線獎數據存到data
		gameData.spinResult = data;
		gameData.spinLineInfo = new Dictionary<int, G10LineInfo>();
		List<object> lineMoney = (List<object>)data["LineWinList"];
		List<object> lineWinSymbol = (List<object>)data["LineWinSymbolList"];
		List<object> lineWinDiyDictionary = (List<object>)data["LineWinCountList"];

		for (int lineIdx = 0; lineIdx < lineCtrl.getLineCount(); lineIdx++) {
			if ((long)lineWinSymbol[lineIdx] != -1) {
				G10LineInfo lineInfo;
				lineInfo.WinCount = (int)(long)lineWinDiyDictionary[lineIdx];
				lineInfo.WinMoney = (long)lineMoney[lineIdx];
				lineInfo.WinSymbol = (int)(long)lineWinSymbol[lineIdx];
				gameData.spinLineInfo.Add(lineIdx, lineInfo);
			}
		}
	}
	/// <summary>
	/// Works per round like processLineData, and also converts each round's symbol grid from boxed
	/// longs to ints; the round count comes from FreeGameLineWinSymbolList.
	/// </summary>
	void processFreeGameData(Dictionary<string, object> data) {
		gameData.freeGameInfo.TotalWin = (long)data["FreeGameTotalWin"];
		gameData.freeGameInfo.SymbolList = new List<List<List<int>>>();
		gameData.freeGameInfo.SpinLineInfo = new List<Dictionary<int, G10LineInfo>>();
		List<object> freeGameWinSymbolList = (List<object>)data["FreeGameLineWinSymbolList"];
		List<object> freeGameSymbolList = (List<object>)data["FreeGameSymbolList"];
		List<object> lineWinMoneyList = (List<object>)data["FreeGameLineWinList"];
		List<object> lineWinCountList = (List<object>)data["FreeGameLineWinCountList"];


		for (int round = 0; round < freeGameWinSymbolList.Count; round++) {
			List<object> temp_WinMoney = (List<object>)lineWinMoneyList[round];
			List<object> temp_WinSymbol = (List<object>)freeGameWinSymbolList[round];
			List<object> temp_WinCount = (List<object>)lineWinCountList[round];
			Dictionary<int, G10LineInfo> tmpDictionary = new Dictionary<int, G10LineInfo>();
			for (int lineIdx = 0; lineIdx < lineCtrl.getLineCount(); lineIdx++) {
				if ((long)temp_WinSymbol[lineIdx] != -1) {
					G10LineInfo lineInfo;
					lineInfo.WinCount = (int)(long)temp_WinCount[lineIdx];
					lineInfo.WinMoney = (long)temp_WinMoney[lineIdx];
					lineInfo.WinSymbol = (int)(long)temp_WinSymbol[lineIdx];
					tmpDictionary.Add(lineIdx, lineInfo);
				}
			}
			gameData.freeGameInfo.SpinLineInfo.Add(tmpDictionary);

			List<List<int>> tmp_2 = new List<List<int>>();
			List<object> temp = (List<object>)freeGameSymbolList[round];
			for (int x = 0; x < temp.Count; x++) {
				tmp_2.Add(((List<object>)temp[x]).ConvertAll<int>(s => (int)((long)s)));
			}
			gameData.freeGameInfo.SymbolList.Add(tmp_2);

		}
	}
	/// <summary>
	/// Three separate copies of each server list are made so that editing the two randomized grids
	/// never changes originalList. Only when the first list's three cells match and are below 4
	/// does the three-grid sequence run. Otherwise hasHold and ResetCount are cleared and a copy of
	/// the server grid goes straight to oneStopSpin.
	/// </summary>
	public void fakeListSpwan(Dictionary<string, object> data) {
		resetlist = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
		List<object> fakeList = (List<object>)data["MainGameSymbolList"];
		List<List<int>> saveFakeList0 = new List<List<int>>(), saveFakeList1 = new List<List<int>>();
		originalList = new List<List<int>>();

		//先存起來
		for (int i=0;i< fakeList.Count; i++) {
			List<int> list0 = ((List<object>)fakeList[i]).ConvertAll<int>(s => (int)((long)s));
			List<int> list1 = ((List<object>)fakeList[i]).ConvertAll<int>(s => (int)((long)s));
			List<int> list2 = ((List<object>)fakeList[i]).ConvertAll<int>(s => (int)((long)s));
			originalList.Add(list0);
			saveFakeList1.Add(list1);
			saveFakeList0.Add(list2);
		}

		List<int> first = ((List<object>)fakeList[0]).ConvertAll<int>(s => (int)((long)s));
		//確認第一個
		if (first[0] == first[1] && first[1] == first[2] && first[0] < 4) {
			hasHold = 1;
			columnCtrl.NowLockType = first[0];

			// The lock symbol and 8, 9 and 10 are removed, leaving seven entries; three picks from
			// those seven are then appended. Example: lock 2 leaves {0,1,3,4,5,6,7}, and that
			// becomes ten entries such as {...,4,0,4}, which matches Random.Range(0, 10) below,
			// whose upper bound is exclusive.
			resetlist.Remove(columnCtrl.NowLockType);
			resetlist.Remove(8);
			resetlist.Remove(10);
			resetlist.Remove(9);
			resetlist.Add(resetlist[Random.Range(0, 7)]);
			resetlist.Add(resetlist[Random.Range(0, 7)]);
			resetlist.Add(resetlist[Random.Range(0, 7)]);
		} else {
			ResetCount = 0;
			hasHold = 0;
			StartCoroutine(columnCtrl.oneStopSpin(saveFakeList1));
			return;
		}
		//開始假數據製作
		for (int i = 1; i < 5; i++) {
			for (int j = 0; j < 3; j++) {
				saveFakeList1[i][j] = resetlist[Random.Range(0, 10)];
			}
		}
		for (int i = 0; i < 5; i++) {
			for (int j = 0; j < 3; j++) {
				saveFakeList0[i][j] = resetlist[Random.Range(0, 10)];
			}
		}
		// r is 1, 2 or 3. For cells where the server has the lock symbol or 8, r picks which
		// randomized grid gets that symbol back, or neither. Because the pool excludes both
		// symbols, this is the only way they reach the filler cells.
		for (int i = 1; i < 5; i++) {
			for (int j = 0; j < 3; j++) {
				int r = Random.Range(1, 4);
				if (originalList[i][j] == columnCtrl.NowLockType) {
					if (r == 1) {
						saveFakeList1[i][j] = columnCtrl.NowLockType;
					}
					if (r == 2) {
						saveFakeList0[i][j] = columnCtrl.NowLockType;
					}
				}

				if (originalList[i][j] == 8) {
					if (r == 1) {
						saveFakeList1[i][j] = 8;
					}
					if (r == 2) {
						saveFakeList0[i][j] = 8;
					}
				}
			}
		}
		FakeResult = new List<List<List<int>>>();
		FakeResult.Add(saveFakeList1);
		FakeResult.Add(saveFakeList0);
		FakeResult.Add(originalList);
		// randomCount is set before fakeStopSpin receives the three grids.
		columnCtrl.randomCount = 2;
		StartCoroutine(columnCtrl.fakeStopSpin(FakeResult));
	}
	/// <summary>
	/// Same grid building as fakeListSpwan for free-game round bonusNowSpinCount, but the pool is
	/// {0,1,2,3}. On a match, the lock symbol is removed and one of the remaining three is
	/// appended, keeping four entries for Random.Range(0, 4). With no match there is no early
	/// return: the pool stays {0..3}, and NowLockType and hasHold keep their previous values.
	/// </summary>
	public void bonusSpecialPlay(Dictionary<string, object> data) {
		resetlist = new List<int>() { 0, 1, 2, 3 };
		List<object> lists = (List<object>)data["FreeGameSymbolList"];
		List<object> fakeList = (List<object>)lists[bonusNowSpinCount];
		List<List<int>> saveFakeList0 = new List<List<int>>(), saveFakeList1 = new List<List<int>>();
		originalList = new List<List<int>>();

		columnCtrl.columnList[0].isBigSymbol = 0;
		//先存起來
		for (int i = 0; i < fakeList.Count; i++) {
			List<int> list0 = ((List<object>)fakeList[i]).ConvertAll<int>(s => (int)((long)s));
			List<int> list1 = ((List<object>)fakeList[i]).ConvertAll<int>(s => (int)((long)s));
			List<int> list2 = ((List<object>)fakeList[i]).ConvertAll<int>(s => (int)((long)s));
			originalList.Add(list0);
			saveFakeList1.Add(list1);
			saveFakeList0.Add(list2);
		}
		List<int> first = ((List<object>)fakeList[0]).ConvertAll<int>(s => (int)((long)s));
		//確認第一個
		if (first[0] == first[1] && first[1] == first[2] && first[0] < 4) {
			hasHold = 1;
			columnCtrl.NowLockType = first[0];
			resetlist.Remove(columnCtrl.NowLockType);
			resetlist.Add(resetlist[Random.Range(0, 3)]);
		}
		//開始假數據製作
		for (int i = 1; i < 5; i++) {
			for (int j = 0; j < 3; j++) {
				saveFakeList1[i][j] = resetlist[Random.Range(0, 4)];
			}
		}
		for (int i = 0; i < 5; i++) {
			for (int j = 0; j < 3; j++) {
				saveFakeList0[i][j] = resetlist[Random.Range(0, 4)];
			}
		}
		for (int i = 1; i < 5; i++) {
			for (int j = 0; j < 3; j++) {
				int r = Random.Range(1, 4);
				if (originalList[i][j] == columnCtrl.NowLockType) {
					if (r == 1) {
						saveFakeList1[i][j] = columnCtrl.NowLockType;
					}
					if (r == 2) {
						saveFakeList0[i][j] = columnCtrl.NowLockType;
					}
				}

				if (originalList[i][j] == 8) {
					if (r == 1) {
						saveFakeList1[i][j] = 8;
					}
					if (r == 2) {
						saveFakeList0[i][j] = 8;
					}
				}
			}
		}
		FakeResult = new List<List<List<int>>>();
		FakeResult.Add(saveFakeList1);
		FakeResult.Add(saveFakeList0);
		FakeResult.Add(originalList);
		columnCtrl.randomCount = 2;
		StartCoroutine(columnCtrl.fakeStopSpin(FakeResult));
	}
	/// <summary>
	/// Each call plays one round while rounds remain: it starts the reels, waits one second, builds
	/// the round's grids, then decrements the remaining count and advances the index. At zero it
	/// ends the free game: it shows the combined win (e.g. 3000 free plus 500 main gives 3500),
	/// restores the main UI, and either continues auto spin or stops it.
	/// </summary>
	public IEnumerator bonusGameSpin() {
		if (bonusGameTotalCount > 0) {
			columnCtrl.columnList[0].isBigSymbol = 0;
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(columnCtrl.startSpin());
			yield return new WaitForSeconds(1f);
			bonusSpecialPlay(serverSaveDictionary);
			// FakeResult already holds the list built by bonusSpecialPlay, so reassigning the
			// field here does not change the grids passed to fakeStopSpin.
			originalList = gameData.freeGameInfo.SymbolList[bonusNowSpinCount];
			bonusGameTotalCount--;
			bonusNowSpinCount++;
			gameUI.freeSpinCountTxt.text = bonusGameTotalCount.ToString("");
		} else if (bonusGameTotalCount == 0) {
			columnCtrl.columnList[0].isBigSymbol = 0;
			bonusNowSpinCount = 0;
			G10GameAudio.Background.Pause();
			long bonusAndMain = gameData.freeGameInfo.TotalWin + gameData.mainGameWinCoin;
			// show10WinEffectAnim returns the effect's length in seconds, and that value is used
			// directly as the wait.
			yield return new WaitForSeconds(show10WinEffectAnim(bonusAndMain, false, true));
			G10GameAudio.Background.Pause();
			Layer.instance.closeAllTopLayer();
			BonusGameUISwitch(false);
			yield return new WaitForSeconds(1.3f);
			Layer.instance.topInfo.openUI(true, false);
			gameUI.BonusGameAnimation.transform.GetChild(1).gameObject.SetActive(false);
			inTheBouns = false;
			gameUI.freeSpinCountTxt.text = bonusGameTotalCount.ToString("");
			setButtontStatus(false);
			Layer.instance.topInfo.updateCoin(0);
			Time.timeScale = 1f;
			if (isAutoSpin()) {
				yield return new WaitForSeconds(1f);
				onClickSpin();
			}else {
				stopAuto();
			}
		}
	}
	/// <summary>
	/// true shows the free-game visuals and hides the main-game ones. Spin, auto and stop are
	/// hidden first in both cases, and only false shows them again along with the second animation
	/// child.
	/// </summary>
	public void BonusGameUISwitch(bool Switch = true) {
		gameUI.payTable.SetActive(false);
		gameUI.BonusGameAnimation.transform.GetChild(0).gameObject.SetActive(Switch);
        gameUI.freeSpinCount.SetActive(Switch);
		gameUI.freeSpinBG.SetActive(Switch);
		gameUI.freeGameLogo.SetActive(Switch);
		gameUI.mainGameLogo.SetActive(!Switch);
		gameUI.mainGameBG.SetActive(!Switch);
		gameUI.stopBtn.gameObject.SetActive(false);
		gameUI.spinBtn.gameObject.SetActive(false);
		gameUI.autoBtn.gameObject.SetActive(false);
		//Free Game結束

		if (!Switch) {
			gameUI.BonusGameAnimation.transform.GetChild(0).gameObject.SetActive(Switch);
			gameUI.BonusGameAnimation.transform.GetChild(1).gameObject.SetActive(!Switch);
			gameUI.autoBtn.gameObject.SetActive(true);
			gameUI.stopBtn.gameObject.SetActive(true);
			gameUI.spinBtn.gameObject.SetActive(true);
		}

	}
	/// <summary>
	/// Any line win or jackpot goes to lineCtrl. With no win during auto spin, a contest with no
	/// coins left opens the result dialog, and otherwise the next auto spin is queued. A manual
	/// spin re-enables the buttons first.
	/// </summary>
	public void showWinLine() {
		bool auto = isAutoSpin();
		if (!auto) {
			setButtontStatus(false);
			gameUI.stopBtn.gameObject.SetActive(false);
		}
		if (gameData.spinLineInfo.Count > 0 || hasJP) {
			lineCtrl.showWinLine(isAutoSpin());
		} else if (auto) {
			if (Fantasy.instance.isContest) {
				Layer.instance.contestGameUI.getContestState();
				if (Fantasy.instance.playerData.ContestCoin <= 0)//投完merge 從線上得到playerdata必須是大於零的值
				{
					showContestResult();
					return;
				}
			}

			StartCoroutine(autoSpin());
		}

	}
	public void showBonusWinLine() {
		Dictionary<int, G10LineInfo> tmp = gameData.freeGameInfo.SpinLineInfo[bonusNowSpinCount - 1];
		StartCoroutine(lineCtrl.showFreeGameAllWinLine(tmp));
	}
	public bool isAutoSpin() {
		bool auto = false;
		// -1 means unlimited auto spin, and a positive value is the number of spins left.
		if (autoCount > 0 || autoCount == -1)
			auto = true;
		return auto;
	}
	void openPayTable() {
		gameUI.payTable.SetActive(!gameUI.payTable.activeSelf);
		if (gameUI.payTable.activeSelf)
			changeInfoLanguage();
	}

	/// <summary>
	/// The parameter is inverted: true locks the buttons during a spin and false unlocks them. In a
	/// contest the bet buttons always stay off.
	/// </summary>
	public void setButtontStatus(bool open) {
		gameUI.spinBtn.interactable = !open;
		if (!Fantasy.instance.isContest) {
			gameUI.betMinusBtn.interactable = !open;
			gameUI.betPlusBtn.interactable = !open;
			gameUI.maxBetBtn.interactable = !open;
		} else if (Fantasy.instance.isContest) {
			gameUI.spinBtn.interactable = !open;
			gameUI.betMinusBtn.interactable = false;
			gameUI.betPlusBtn.interactable = false;
			gameUI.maxBetBtn.interactable = false;
		}

	}
	public void addWinUpdateTxt(long coin) {
		// The label must hold a number with optional thousands separators, e.g. "1,250" parses to
		// 1250 and is tweened to 1250 + coin over 0.3 s.
		long now = long.Parse(gameUI.winTxt.text, System.Globalization.NumberStyles.AllowThousands);
		TweenTxt.valueTo(gameUI.winTxt.gameObject, now, now + coin, 0.3f);
	}
	public void showSymbolAnim(int lineIdx, int count) {
		columnCtrl.showAnim(lineIdx, count);
	}
	public void destroyAllAnim() {
		columnCtrl.destroyAllAnim();
	}
	public IEnumerator autoSpin() {
		Layer.instance.topInfo.updateCoin(0);//測試
		if (isAutoSpin()) {
			yield return new WaitForSeconds(1);
			onClickSpin();
		}
	}
	/// <summary>
	/// A contest compares ContestCoin with the contest bet, and otherwise Coin is compared with the
	/// current bet; e.g. Coin 900 against a bet of 1000 fails.
	/// </summary>
	bool spinCoinChk() {
		bool result = true;
		long nowBet = gameInfo.betList[nowBetIndex];
		if (Fantasy.instance.isContest) {
			if (Fantasy.instance.playerData.ContestCoin < Fantasy.instance.contestData.signUpInfo.OneTimeBet) {
				result = false;
			}
		} else {
			if (Fantasy.instance.playerData.Coin < nowBet) {
				result = false;
			}
		}
		return result;
	}
	public void showWinLineMoney(long winMoney) {
		winLineObj = Instantiate(gameUI.WinLineMoney);
		winLineObj.transform.SetParent(gameUI.infoucsGameObject.transform);
		winLineObj.transform.localPosition = new Vector3(1, 1, 1);
		winLineObj.transform.localScale = new Vector3(1, 1, 1);
		WinLineCount.addWinMoney(winLineObj, winMoney, addWinUpdateTxt, false);
	}
	/// <summary>
	/// Tweens by the difference so the label ends at the main win plus any jackpot. Example: label
	/// 1,200, main win 1500 and no jackpot adds 300. In a contest the main win is simply added to
	/// the label.
	/// </summary>
	public void showTotalWinMoney() {
		long nowAllMoney = long.Parse(gameUI.winTxt.text, System.Globalization.NumberStyles.AllowThousands);
		long jackpot_and_now_diffirent = 0;
		if (Fantasy.instance.isContest) {
			TweenTxt.valueTo(gameUI.winTxt.gameObject, nowAllMoney, nowAllMoney + gameData.mainGameWinCoin, 0.3f);
			return;
		} else {
			if (hasJP) {
				jackpot_and_now_diffirent = gameData.mainGameWinCoin + jackPotWinCoin - nowAllMoney;
			} else {
				jackpot_and_now_diffirent = gameData.mainGameWinCoin - nowAllMoney;
			}
		}
		addWinUpdateTxt(jackpot_and_now_diffirent);
	}
	public float show10WinEffectAnim(long coin,bool isJackPot = false,bool isFreeGame = false) {//反回10倍特效秀的秒數
		bool isBonus = false;
		// The local flag shadows the field and is true only when the field equals 2.
		if (this.isBonus == 2) isBonus = true;
		float wait = Layer.instance.winEffectUI.switchWinAnim(coin, totalBet, isJackPot, isBonus);
		return wait;
	}
	/// <summary>
	/// Win expressed in multiples of the bet using integer division, e.g. 2500 / 1000 gives 2.
	/// </summary>
	public long getMainGameWinBetBase() {
		long win = 0;
		if (hasJP) {
			win = (jackPotWinCoin + gameData.mainGameWinCoin) / gameInfo.betList[nowBetIndex];
		} else {
			win = (gameData.mainGameWinCoin) / gameInfo.betList[nowBetIndex];
		}
		return win;
	}

	public void showContestResult() {
		Layer.instance.contestGameUI.openResultMsg(contestWinCoin);

	}
	public void changeInfoLanguage() {
		if (gameUI.payTable.activeSelf)
			gameUI.payTable.SendMessage("changeInfoLanguage");
	}

	/// <summary>
	/// The value must be a valid betList index, because the setter formats the label from it before
	/// storing it.
	/// </summary>
	int nowBetIndex {
		set {
			gameUI.totalBet.text = gameInfo.betList[value].ToString("#,##0");
			_nowBetIndex = value;
		}
		get { return _nowBetIndex; }
	}
	int gameWin {
		set {
			gameUI.winTxt.text = value.ToString("#,##0");
			_gameWin = value;
		}
		get { return _gameWin; }
	}
	/// <summary>
	/// Negative values display as "AUTO", matching the unlimited -1 mode.
	/// </summary>
	int autoCount {
		set {

			if (value < 0) {
				gameUI.autoTxt.text = "AUTO";
			} else {
				gameUI.autoTxt.text = value.ToString();
			}
			_autoCount = value;
		}
		get { return _autoCount; }
	}

	/// <summary>
	/// Clamps at the last index with a "Max" prompt; e.g. with 5 bets, index 4 stays 4. The modulo
	/// leaves any in-range index unchanged.
	/// </summary>
	void onClickAddBet() {
		int maxIndex = gameInfo.betList.Count;
		int index = nowBetIndex + 1;
		if (index > maxIndex - 1) {
			index = nowBetIndex;
			prompt.insteadText("Max");
		}
		nowBetIndex = index % maxIndex;
		G10GameAudio.Btn_Spin();
	}

	/// <summary>
	/// At index 0 the bet stays put and "Min" is shown.
	/// </summary>
	void onClickMinusBet() {
		int maxIndex = gameInfo.betList.Count;
		int index = nowBetIndex - 1;
		if (index < 0) {
			index = nowBetIndex;
			prompt.insteadText("Min");
		}
		nowBetIndex = index % maxIndex;
		G10GameAudio.Btn_Spin();

	}
	void onClickAuto() {
		G10GameAudio.Btn_Spin();
		gameUI.autoPanelObj.SetActive(!gameUI.autoPanelObj.activeSelf);
		// Cancelling first restarts the 2 s auto-close, so an older timer cannot close a panel
		// that was just reopened.
		CancelInvoke("closeAutoChose");
		Invoke("closeAutoChose", 2f);
	}
	private void closeAutoChose() {
		gameUI.autoPanelObj.SetActive(false);
	}
	void onClickAddAutoCount(int count) {
		G10GameAudio.Btn_Spin();
		autoCount = count;
		gameUI.autoPanelObj.SetActive(false);
	}

	void onClickMaxBet() {
		G10GameAudio.Btn_Spin();
		nowBetIndex = gameInfo.betList.Count - 1;
	}
	/// <summary>
	/// Holding the spin button for more than 2 s switches to unlimited auto and spins. While the
	/// button is not interactable the timer pauses without resetting.
	/// </summary>
	void Update() {
		if (isMouseDown) {
			if (!gameUI.spinBtn.interactable) {
				return;
			}

			float deltaTime = Time.deltaTime;
			this.pressDeltaTime += deltaTime;
			if (this.pressDeltaTime > 2f) {
				isMouseDown = false;
				this.pressDeltaTime = 0;
				onClickAddAutoCount(-1);
				onClickSpin();
				G10GameAudio.Btn_Spin();

			}
		}
	}
	public void stopAuto() {
		G10GameAudio.Btn_Spin();
		onClickAddAutoCount(0);
		gameUI.stopBtn.gameObject.SetActive(false);
		// The non-short-circuit & evaluates every check. Buttons unlock only when all columns have
		// finished, no bonus is running, and the first column has no big symbol.
		if (columnCtrl.chkIsFinishAll() & isBonus == 0 & columnCtrl.columnList[0].isBigSymbol == 0)
			setButtontStatus(false);
	}
	/// <summary>
	/// The label is reset from a coroutine, so it changes only after the yield rather than within
	/// the spin call.
	/// </summary>
	IEnumerator ReSetWinText() {//reset文字表示
		yield return new WaitForSeconds(0.0f);
		gameUI.winTxt.text = "0";
	}

	void addEventListener() {
		//spin
		UIEventListener uIEventListener = gameUI.spinBtn.gameObject.AddComponent<UIEventListener>();
		uIEventListener.OnClick += gb => {
			if (!gameUI.spinBtn.interactable) {
				return;
			}
			onClickSpin();
			isMouseDown = false;
		};
		uIEventListener.OnMouseDown += gb => {
			pressDeltaTime = 0;
			isMouseDown = true;
		};
		uIEventListener.OnMouseUp += gb => {
			isMouseDown = false;
		};

		//stop
		gameUI.stopBtn.onClick.AddListener(stopAuto);
		//auto
		gameUI.autoBtn.onClick.AddListener(onClickAuto);
		//pannel上按鈕Add Event
		var buttons = gameUI.autoPanelObj.transform.GetComponentsInChildren<Button>();
		foreach (var item in buttons) {
			// Panel buttons are named after their spin count, and "Auto" maps to -1. Each lambda
			// captures its own btnName because the variable is declared inside the loop.
			string btnName = item.name;
			if (item.name == "Auto")
				btnName = "-1";
			item.onClick.AddListener(() => {
				onClickAddAutoCount(int.Parse(btnName));
			});
		}
		//max bet
		gameUI.maxBetBtn.onClick.AddListener(onClickMaxBet);
		//add bet
		gameUI.betPlusBtn.onClick.AddListener(onClickAddBet);
		//minus bet
		gameUI.betMinusBtn.onClick.AddListener(onClickMinusBet);
	}

	/// <summary>
	/// Per-spin flags are reset and line and column coroutines are stopped before the guard, so a
	/// rejected click still clears any shown lines. After that come the VIP-bet check (outside
	/// contests), the balance check, the deduction, the auto decrement, the server request, the
	/// reel start and the button lock.
	/// </summary>
	void onClickSpin() {
		G10GameAudio.Btn_Spin();
		Debug.Log(MethodBase.GetCurrentMethod().Name);

		isBonus = 0;
		lineCtrl.disableAllLine();
		lineCtrl.StopAllCoroutines();
		columnCtrl.StopAllCoroutines();
		columnCtrl.columnList[0].isBigSymbol = 0;
		hasJP = false;
		// Auto spins pass this check even though setButtontStatus(true) has disabled the button
		// during the previous spin.
		if (!gameUI.spinBtn.interactable & !isAutoSpin()) {
			return;
		}
		gameUI.showWinLineMask.SetActive(false);
		//發送spin並計算餘額
		long nowBet = gameInfo.betList[nowBetIndex];
		if (!Tables.instance.gameSet.chcekVipBet(nowBet) & !Fantasy.instance.isContest) {//是否到VIP限定bet
			Layer.instance.messageBox.vipLacKing();
			return;
		}

		if (!spinCoinChk()) {//coin是否足夠bet
			if (Fantasy.instance.isContest) {
				showContestResult();
			} else {
				SwitchOptionUI.instance.openUI(false, false, true, true, Tables.instance.stringTable.getString("1800001"));
			}
			return;
		}
		// The main coin balance is lowered by the bet outside contest mode only.
		if (!Fantasy.instance.isContest)
			Fantasy.instance.playerData.Coin -= gameInfo.betList[nowBetIndex];
		Layer.instance.topInfo.updateCoin(0);
		// Unlimited auto (-1) is never decremented.
		if (autoCount > 0)
			autoCount--;
		if (winLineObj)
			Destroy(winLineObj);
		//取消找次停止按鈕
		if (isAutoSpin()) {
			gameUI.stopBtn.gameObject.SetActive(true);
		} else {
			gameUI.stopBtn.gameObject.SetActive(false);
		}
		if (!Fantasy.instance.isContest) {
			StartCoroutine(ReSetWinText());
			totalBet = gameInfo.betList[nowBetIndex];
			// The server receives the per-line bet, not the total.
			long bet = gameInfo.betList[nowBetIndex] / lineCount;
			net.seendSpin(bet, spinCallBack);

		} else {
			totalBet = Fantasy.instance.contestData.signUpInfo.OneTimeBet;//競技場的 nowBet 要修正
			// In a contest the win label shows the accumulated contest win.
			gameWin = contestWinCoin;
			net.seenContestSpin(contestSpinCallBack);
		}

		// The reels start right away, before the reply arrives; the callback later builds the
		// grids that stop them.
		StartCoroutine(columnCtrl.startSpin());
		setButtontStatus(true);
	}
}
