using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class G11MainGame : MonoBehaviour {
	public VisibleFade prompt;
	public G11MainGameUI gameUI;
	public G11MainGameData gameData;
	public G11ColumnCtrl columnCtrl;
	public G11LineCtrl lineCtrl;
	public Game11AudioPool G11GameAudio;

	GameSet.GameData gameInfo;
	G11WebService net;
	int _nowBetIndex;
	int _gameWin;
	int _autoCount;
	GameObject winLineObj;

	bool isMouseDown;
	float pressDeltaTime = 0f;
	public bool isJP;
	public long jackPotWinCoin;
	public bool isShowJPWin;
	public bool mainGameAuto;
	// The symbol of a board that it fills alone (with wilds), else -1.
	public int isfifteenSymbol = -1;
	// Set when a spin goes out, cleared once its wins have been shown.
	public bool RoundOver;
	public bool inTheBouns;
	public int bonusNowSpinCount;
	// The lucky wheel's stops from the server: the outer and inner ring's, a second of each for a second spin.
	public List<int> LuckyOutList = new List<int>();
	public List<int> LuckyInList = new List<int>();

	const int lineCount = 25;
	const float winEffectTime = 5f;
	long totalBet;

	void Awake() {
		net = transform.GetComponent<G11WebService>();
	}

	void Start() {
		gameInfo = Tables.instance.gameSet.DictionaryGameData[Fantasy.instance.gameID];

		Layer.instance.topInfo.g_TopInfo.OpenUiInGame(openPayTable, stopAuto);
		addEventListener();
		initUI();
		G11GameAudio.BackgRoundMusic.Play();
	}

	void initUI() {
		nowBetIndex = Tables.instance.gameSet.zeroIdx(gameInfo.playerCoinList);
		gameWin = 0;
		autoCount = 0;
	}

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
		// Panel buttons are named by their spin count; the button named Auto maps to -1, endless play.
		var buttons = gameUI.autoPanelObj.transform.GetComponentsInChildren<Button>();
		foreach (var item in buttons) {
			string btnName = item.name;
			if (item.name == "Auto")
				btnName = "-1";
			item.onClick.AddListener(() => {
				onClickAddAutoCount(int.Parse(btnName));
			});
		}
		gameUI.maxBetBtn.onClick.AddListener(onClickMaxBet);
		gameUI.betPlusBtn.onClick.AddListener(onClickAddBet);
		gameUI.betMinusBtn.onClick.AddListener(onClickMinusBet);
	}

	void Update() {
		if (isMouseDown) {
			if (!gameUI.spinBtn.interactable) {
				return;
			}
			pressDeltaTime += Time.deltaTime;
			// Holding spin for more than two seconds starts endless auto play.
			if (pressDeltaTime > 2f) {
				isMouseDown = false;
				pressDeltaTime = 0;
				onClickAddAutoCount(-1);
				onClickSpin();
			}
		}
	}

	void onClickAddBet() {
		int maxIndex = gameInfo.betList.Count;
		int index = nowBetIndex + 1;
		// Past the last entry the index stays and Max is shown.
		if (index > maxIndex - 1) {
			index = nowBetIndex;
			prompt.insteadText("Max");
		}
		nowBetIndex = index % maxIndex;
		G11GameAudio.Btn_Spin();
	}

	void onClickMinusBet() {
		int maxIndex = gameInfo.betList.Count;
		int index = nowBetIndex - 1;
		// Below zero the index stays and Min is shown.
		if (index < 0) {
			index = nowBetIndex;
			prompt.insteadText("Min");
		}
		nowBetIndex = index % maxIndex;
		G11GameAudio.Btn_Spin();
	}

	void onClickMaxBet() {
		G11GameAudio.Btn_Spin();
		nowBetIndex = gameInfo.betList.Count - 1;
	}

	void onClickAuto() {
		G11GameAudio.Btn_Spin();
		gameUI.autoPanelObj.SetActive(!gameUI.autoPanelObj.activeSelf);
		CancelInvoke("closeAutoChose");
		// Each click restarts the timer, so the panel closes two seconds after the last click.
		Invoke("closeAutoChose", 2f);
	}

	void closeAutoChose() {
		gameUI.autoPanelObj.SetActive(false);
	}

	void onClickAddAutoCount(int count) {
		autoCount = count;
		gameUI.autoPanelObj.SetActive(false);
	}

	public void stopAuto() {
		onClickAddAutoCount(0);
		gameUI.stopBtn.gameObject.SetActive(false);
		// Stopped mid-round, the buttons open when the round's wins have been shown.
		if (!RoundOver && !inTheBouns)
			setButtonStatus(false);
	}

	public bool isAutoSpin() {
		// -1 means endless auto play; a positive value counts the spins left.
		return autoCount > 0 || autoCount == -1;
	}

	void onClickSpin() {
		if (!gameUI.spinBtn.interactable && !isAutoSpin()) {
			return;
		}
		long nowBet = gameInfo.betList[nowBetIndex];
		if (!Tables.instance.gameSet.chcekVipBet(nowBet)) {//是否到VIP限定bet
			Layer.instance.messageBox.vipLacKing();
			return;
		}
		if (Fantasy.instance.playerData.Coin < nowBet) {//coin是否足夠bet
			SwitchOptionUI.instance.openUI(false, false, true, true, Tables.instance.stringTable.getString("1800001"));
			return;
		}
		G11GameAudio.Btn_Spin();
		lineCtrl.StopAllCoroutines();
		lineCtrl.disableLine_Anim();
		gameUI.LineMask.SetActive(false);
		Fantasy.instance.playerData.Coin -= nowBet;
		Layer.instance.topInfo.updateCoin(0);
		if (autoCount > 0)
			autoCount--;
		if (winLineObj)
			Destroy(winLineObj);
		gameUI.stopBtn.gameObject.SetActive(isAutoSpin());
		RoundOver = true;
		setButtonStatus(true);
		gameWin = 0;
		totalBet = nowBet;
		// The server takes the bet of a line: with 25 lines a bet of 10,000 sends 400.
		net.seendSpin(nowBet / lineCount, spinCallBack);
		StartCoroutine(columnCtrl.startSpin());
	}

	void spinCallBack(Dictionary<string, object> data) {
		if (data == null) {
			Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
			return;
		}
		isJP = false;
		isShowJPWin = false;
		jackPotWinCoin = 0;
		gameData.freeGameInfo = new G11FreeGameInfo();
		gameData.mainGameWinCoin = (long)data["MainGameTotalWin"];
		processLineData(data);
		Fantasy.instance.playerData.Coin = (long)data["PlayerCoin"];
		Fantasy.instance.playerData.LV = (long)data["PlayerLV"];
		Fantasy.instance.playerData.EXP = (long)data["PlayerEXP"];

		if (data.ContainsKey("JPTotalWin")) {
			isJP = true;
			jackPotWinCoin = (long)data["JPTotalWin"];
		}
		// The bonus: the lucky wheel's stops and its win.
		if (data.ContainsKey("LuckyOutList")) {
			LuckyOutList = ((List<object>)data["LuckyOutList"]).ConvertAll(s => (int)(long)s);
			LuckyInList = ((List<object>)data["LuckyInList"]).ConvertAll(s => (int)(long)s);
			gameData.freeGameInfo.TotalWin = (long)data["FreeGameTotalWin"];
		}
		StartCoroutine(columnCtrl.stopSpin(symbolList(data)));
	}

	List<List<int>> symbolList(Dictionary<string, object> data) {
		return ((List<object>)data["MainGameSymbolList"]).ConvertAll(c => ((List<object>)c).ConvertAll(s => (int)(long)s));
	}

	void processLineData(Dictionary<string, object> data) {//線獎數據存到data
		gameData.spinResult = data;
		gameData.spinLineInfo = new Dictionary<int, G11LineInfo>();
		isfifteenSymbol = FifteenSymbol(symbolList(data));
		List<object> lineMoney = (List<object>)data["LineWinList"];
		List<object> lineWinSymbol = (List<object>)data["LineWinSymbolList"];
		List<object> lineWinCount = (List<object>)data["LineWinCountList"];

		// -1 in the symbol list marks a line without a win, which gets no entry.
		for (int lineIdx = 0; lineIdx < gameData.LineIndexList.Length; lineIdx++) {
			if ((long)lineWinSymbol[lineIdx] != -1) {
				G11LineInfo lineInfo;
				lineInfo.WinCount = (int)(long)lineWinCount[lineIdx];
				lineInfo.WinMoney = (long)lineMoney[lineIdx];
				lineInfo.WinSymbol = (int)(long)lineWinSymbol[lineIdx];
				gameData.spinLineInfo.Add(lineIdx, lineInfo);
			}
		}
	}

	/// <summary>
	/// The one symbol with an effect of its own (FifteenSymbolList) that fills the board with wilds, else -1; a
	/// board of wilds alone counts as the first.
	/// </summary>
	int FifteenSymbol(List<List<int>> board) {
		List<int> kinds = board.SelectMany(c => c).Where(s => s != (int)G11SymbolType.WILD).Distinct().ToList();
		if (kinds.Count > 1 || kinds.Exists(s => s >= gameUI.FifteenSymbolList.Count))
			return -1;
		return kinds.Count == 0 ? 0 : kinds[0];
	}

	/// <summary>
	/// The reels have stopped: the bonus, or the win lines and the jackpot, or the next decision.
	/// </summary>
	public void showWinLine() {
		if (gameData.spinResult.ContainsKey("LuckyOutList")) {
			inTheBouns = true;
			StartCoroutine(lineCtrl.StartBonusSymbolAnim());
		} else if (gameData.spinLineInfo.Count > 0 || isJP) {
			lineCtrl.showWinLine();
		} else {
			RoundOver = false;
			autoSpinDecision();
		}
	}

	/// <summary>
	/// In auto play the next spin goes out; else the buttons open.
	/// </summary>
	public void autoSpinDecision() {
		if (isAutoSpin()) {
			StartCoroutine(autoSpin());
		} else {
			RoundOver = false;
			setButtonStatus(false);
			gameUI.stopBtn.gameObject.SetActive(false);
		}
	}

	IEnumerator autoSpin() {
		yield return new WaitForSeconds(1f);
		if (isAutoSpin()) {
			onClickSpin();
		} else {
			autoSpinDecision();
		}
	}

	/// <summary>
	/// The bonus: the lucky wheel opens, counts down and spins on the server's stops.
	/// </summary>
	public void Bonus3p1Start() {
		gameUI.payTable.SetActive(false);
		closeAutoChose();
		gameUI.luckyWheel.SetActive(true);
	}

	/// <summary>
	/// The lucky wheel ("L") hands the bonus's end to the main game, whose object stays active as the wheel
	/// closes; the wheel leaves no bonus spins (-1).
	/// </summary>
	public void CallCoroutine(int spinCount, string bonusName) {
		if (bonusName == "L")
			gameUI.luckyWheel.SetActive(false);
		StartCoroutine(bonusGameSpin());
	}

	/// <summary>
	/// The bonus ends: the main game goes on, or the next auto spin.
	/// </summary>
	public IEnumerator bonusGameSpin() {
		yield return new WaitForSeconds(0.5f);
		bonusNowSpinCount = 0;
		inTheBouns = false;
		G11GameAudio.BackgRoundMusic.Play();
		Layer.instance.topInfo.updateCoin(0);
		RoundOver = false;
		autoSpinDecision();
	}

	/// <summary>
	/// What the spin won in all: its lines and the bonus.
	/// </summary>
	public long AllTotalWin() {
		return gameData.mainGameWinCoin + gameData.freeGameInfo.TotalWin;
	}

	public void StopAllBigWild() {
		columnCtrl.destroyAnimList();
	}

	void openPayTable() {
		gameUI.payTable.SetActive(!gameUI.payTable.activeSelf);
		if (gameUI.payTable.activeSelf)
			changeInfoLanguage();
	}

	public void changeInfoLanguage() {
		if (gameUI.payTable.activeSelf)
			gameUI.payTable.SendMessage("changeInfoLanguage");
	}

	public void setButtonStatus(bool spinning) {
		gameUI.spinBtn.interactable = !spinning;
		gameUI.betMinusBtn.interactable = !spinning;
		gameUI.betPlusBtn.interactable = !spinning;
		gameUI.maxBetBtn.interactable = !spinning;
	}

	public void addWinUpdateTxt(long coin) {
		// Reads the shown text back as the running total.
		long now = long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands);
		TweenTxt.valueTo(gameUI.winTxt.gameObject, now, now + coin, 0.3f, true);
	}

	/// <summary>
	/// The win of a line jumps out and is added to the win text as it lands.
	/// </summary>
	public void showWinJumpMoney(long winMoney) {
		winLineObj = Instantiate(gameUI.WinLineMoney);
		winLineObj.transform.SetParent(gameUI.infoucsGameObject.transform);
		winLineObj.transform.localPosition = new Vector3(1, 1, 1);
		winLineObj.transform.localScale = new Vector3(1, 1, 1);
		WinLineCount.addWinMoney(winLineObj, winMoney, addWinUpdateTxt, false);
	}

	/// <summary>
	/// The win text goes straight to the spin's win, with the jackpot once it has been shown.
	/// </summary>
	public void directShowTotalWinMoney() {
		long total = gameData.mainGameWinCoin;
		if (isShowJPWin)
			total += (long)gameData.spinResult["JPTotalWin"];
		long now = long.Parse(gameUI.winTxt.text, NumberStyles.AllowThousands);
		TweenTxt.valueTo(gameUI.winTxt.gameObject, now, total, 0.3f, true);
	}

	public void showSymbolAnim(int lineIdx, int count) {
		columnCtrl.showAnim(lineIdx, count);
	}

	public void destroyAllAnim() {
		columnCtrl.destroyAnimList();
	}

	/// <summary>
	/// Shows the game's win effect for the win (the jackpot's, the bonus's, or by the win's multiple of the bet,
	/// on the rates of the shared win effects) and returns how many seconds it lasts; it closes after that time.
	/// </summary>
	public float showWinAnim(long coin, bool isJackPot = false, bool isFreeGame = false) {
		WinEffectUI rates = Layer.instance.winEffectUI;
		long rate = coin / totalBet;
		g11TypeWinEffect type;
		if (isJackPot) {
			type = g11TypeWinEffect.JackPotWin;
		} else if (isFreeGame || inTheBouns) {
			type = g11TypeWinEffect.Bonus;
		} else if (rate >= rates.ultraWinRate) {
			type = g11TypeWinEffect.GrandWin;
		} else if (rate >= rates.megaWinRate) {
			type = g11TypeWinEffect.HugeWin;
		} else if (rate >= rates.superWinRate) {
			type = g11TypeWinEffect.MegaWin;
		} else {
			type = g11TypeWinEffect.BigWin;
		}
		G11GameAudio.WinEffect();
		gameUI.winEffect.showWinEffectUI(type, coin);
		gameUI.winEffect.Invoke("closeEffect", winEffectTime);
		return winEffectTime;
	}

	/// <summary>
	/// The win as a multiple of the bet, the jackpot with it until it has been shown.
	/// </summary>
	public long getWinBetBase() {
		return (gameData.mainGameWinCoin + jackPotWinCoin) / totalBet;
	}
}
