/*
 * Init must pass the G14MainGame before Start runs, because every UI reference goes through
 * mainGame.gameUI. The bet index lives in the main game's betData, and setting it also rewrites
 * the total-bet text. In contest mode the text shows the contest's fixed bet, and the bet buttons
 * stay disabled. The win text is tweened from the last value it was given, so consecutive
 * additions build on each other.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wires the spin, stop, bet, auto-spin and pay-table buttons to the main game and keeps the bet,
/// win and auto-count texts and the top bar's coins in sync.
/// </summary>
public class G14UserInterfaceCtrl : MonoBehaviour
{
	G14MainGame mainGame;
	private long _winMoney = 0;
	private int _autoCount = 0;

	G14MainGameUI mainGameUI
	{
		get
		{
			return mainGame.gameUI;
		}
	}

	public void Init(G14MainGame game)
	{
		mainGame = game;
	}

	void Start () {
		addEventListener();
		initUI();
	}

	private void initUI() {
		nowBetIndex = Tables.instance.gameSet.zeroIdx(mainGame.gameData.playerCoinList);
		autoCount = 0;
		// This runs after nowBetIndex was set, so the contest's bet overwrites the bet-list text.
		if ( Fantasy.instance.isContest ) {
			mainGameUI.totalBet.text = Fantasy.instance.contestData.signUpInfo.OneTimeBet.ToString("#,##0");
			mainGameUI.betMinusBtn.interactable = false;
			mainGameUI.betPlusBtn.interactable = false;
			mainGameUI.maxBetBtn.interactable = false;
		}
	}

	private void addEventListener() {
		Layer.instance.topInfo.g_TopInfo.OpenUiInGame(openPayTable, mainGame.stopAutoSpin);

		//spin按鈕
		UIEventListener spinBtnListner = mainGameUI.spinBtn.gameObject.AddComponent<UIEventListener>();
		spinBtnListner.OnClick += gb =>
		{
			// Clicks are ignored while setButtonStatus has the spin button made non-interactable
			// for a spin.
			if (!mainGameUI.spinBtn.interactable) return;
			mainGame.startSpin();
		};

		//stop after this spin按鈕
		mainGameUI.stopBtn.onClick.AddListener(mainGame.stopAutoSpin);

		// auto count config
		Button[] autoBtns = mainGameUI.autoPanel.transform.GetComponentsInChildren<Button>();
		foreach (Button btn in autoBtns) {
			// The button's name is parsed as the auto-spin count, and "Auto" becomes -1, which
			// shows "AUTO". Any other name must be an integer, or int.Parse throws on click.
			// btnName is declared inside the loop, so each lambda captures its own value.
			string btnName = btn.name;
			if (btn.name == "Auto") btnName = "-1";
			btn.onClick.AddListener(() => onClickAddAutoCount(int.Parse(btnName)));
		}
		mainGameUI.maxBetBtn.onClick.AddListener(onClickMaxBet);
		mainGameUI.betPlusBtn.onClick.AddListener(onClickAddBet);
		mainGameUI.betMinusBtn.onClick.AddListener(onClickMinusBet);
		mainGameUI.autoBtn.onClick.AddListener(onClickAuto);
	}

	private int nowBetIndex {
		get {
			return mainGame.betData.nowBetIndex;
		}set
		{
			mainGameUI.totalBet.text = mainGame.gameData.betList[value].ToString("#,##0");
			mainGame.betData.nowBetIndex = value;
		}
	}

	public int autoCount {
		get {
			return _autoCount;
		} set {
			if (value<0)
			{
				mainGameUI.autoTxt.text = "AUTO";
			}
			else
			{
				mainGameUI.autoTxt.text = value.ToString("N0");
			}

			_autoCount = value;
		}
	}

	//click betPlus button
	void onClickAddBet() {
		int betListLen = mainGame.gameData.betList.Count;
		int nowIdx = nowBetIndex + 1;
		// At either end of the list the index is set to its current value again. This still
		// refreshes the text, and a prompt is shown.
		if (nowIdx > betListLen - 1) {
			nowIdx = nowBetIndex;
			mainGame.prompt.insteadText("Max");
		}
		nowBetIndex = nowIdx;
		mainGame.gameAudio.AdjustBet();
	}

	//click betMinus button
	void onClickMinusBet() {
		int nowIdx = nowBetIndex - 1;
		if (nowIdx < 0) {
			nowIdx = nowBetIndex;
			mainGame.prompt.insteadText("Min");
		}
		nowBetIndex = nowIdx;
		mainGame.gameAudio.AdjustBet();
	}

	//按下 max bet
	void onClickMaxBet() {
		mainGame.gameAudio.AdjustBet();
		nowBetIndex = mainGame.gameData.betList.Count - 1;
	}

	void onClickAuto() {
		mainGame.gameAudio.BtnClick();
		bool isShow = mainGameUI.autoPanel.activeSelf;
		mainGameUI.autoPanel.SetActive(!isShow);
		// The pending close is cancelled first, so the panel hides 2 s after the last click.
		CancelInvoke("closeAutoChose");
		Invoke("closeAutoChose", 2);
	}

	void closeAutoChose() {
		mainGameUI.autoPanel.SetActive(false);
	}

	void onClickAddAutoCount(int count) {
		autoCount = count;
		mainGameUI.autoPanel.SetActive(false);
	}

	void openPayTable() {
		mainGameUI.payTable.SetActive(!mainGameUI.payTable.activeSelf);
		if (mainGameUI.payTable.activeSelf) {
			mainGame.changeInfoLanguage();
		}
	}

	public void setAutoCount(int count) {
		this.autoCount = count;
		// A count of 0 ends auto spin, so the stop button is hidden.
		if (count == 0) {
			mainGameUI.stopBtn.gameObject.SetActive(false);
		}
	}

	public void setButtonStatus( bool isSpin ) {
		// The stop button is visible only while auto spin is on.
		mainGameUI.stopBtn.gameObject.SetActive( mainGame.isAutoSpin() );
		mainGameUI.spinBtn.interactable = !isSpin;
		if (!Fantasy.instance.isContest) {
			mainGameUI.betMinusBtn.interactable = !isSpin;
			mainGameUI.betPlusBtn.interactable = !isSpin;
			mainGameUI.maxBetBtn.interactable = !isSpin;
		}
	}

	/// <summary>
	/// The top bar shows the coins left after the bet (the reply's coins are set after this).
	/// </summary>
	public void setBetNowMoney() {
		Layer.instance.topInfo.updateCoin(0);
	}

	/// <summary>
	/// The top bar shows the player's coins at the end of a round.
	/// </summary>
	public void setRoundMoney() {
		Layer.instance.topInfo.updateCoin(0);
	}

	/// <summary>
	/// Example: the text shows 300 and totalWin is 500. It tweens 300→500 over 0.3 s, waits 1 s,
	/// then tweens 500→0 over 0.2 s.
	/// </summary>
	public IEnumerator setWinTextToZero() {
		if (mainGame.gameRunData.totalWin != _winMoney) {
			setWinMoneyTxt(mainGame.gameRunData.totalWin, 0.3f);
			yield return new WaitForSeconds(1);
		}
		setWinMoneyTxt(0, 0.2f);
	}

	public void addWinMoneyTxt(long coin) {
		mainGame.gameAudio.WinCoin();
		setWinMoneyTxt(_winMoney + coin, 0.3f);
	}

	void setWinMoneyTxt( long coin , float animTime = 0.3f) {
		var tmpWinMoney = _winMoney;
		// _winMoney jumps to the target at once. Calls of 50 and then 20 from 100 therefore end at
		// 170, even if the first tween is still running.
		_winMoney = coin;
		TweenTxt.valueTo(mainGameUI.winTxt.gameObject, tmpWinMoney, _winMoney, animTime, true, false);
	}

	public void showWinLineMoney(long winMoney) {
		var obj = Instantiate(mainGameUI.WinLineMoney);
		obj.transform.SetParent(transform);
		obj.transform.localPosition = Vector3.one;
		obj.transform.localScale = Vector3.one;
		// addWinMoneyTxt is passed as the callback. It adds the given coins to the win text and
		// plays the coin sound.
		WinLineCount.addWinMoney(obj, winMoney, addWinMoneyTxt, false);
	}
}
