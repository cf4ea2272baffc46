/*
 * Wires the G8 main game's buttons and keeps the bet, win and auto-spin texts in step with
 * mainGame's betData. Start adds the listeners first and then resets the state. The nowBetIndex,
 * gameWin and autoCount setters each store their value and refresh the matching text, so callers
 * set the properties and not the fields. In a contest the bet comes from the sign-up, and the bet
 * buttons stay disabled. Win amounts tween from lastWinMoney to the new total.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace G8
{
	public class G8UserInterfaceCtrl : MonoBehaviour
	{
		[SerializeField] internal G8MainGame mainGame;
		private int _gameWin = 0;
		private int _autoCount = 0;

		G8MainGameUI mainGameUI
		{
			get
			{
				return mainGame.mainGameUI;
			}
		}

		void Start () {
			addEventListener();
			initUI();
		}

		private void initUI() {
			// The setter also writes the bet text from betList at this index.
			nowBetIndex = Tables.instance.gameSet.zeroIdx(mainGame.gameInfo.playerCoinList);
			gameWin = 0;
			autoCount = 0;
			mainGame.betData.lastWinMoney = 0;
			mainGame.gameRunData.contestWinCoin = 0;
			if ( Fantasy.instance.isContest ) {
				mainGameUI.totalBet.text = Fantasy.instance.contestData.signUpInfo.OneTimeBet.ToString("#,###");
				mainGameUI.betMinusBtn.interactable = false;
				mainGameUI.betPlusBtn.interactable = false;
				mainGameUI.maxBetBtn.interactable = false;
				mainGame.transform.Find("Panel/UI/NavBG/Win_BG").GetComponent<Image>().sprite = mainGameUI.contestWinSprite;
			}
		}

		private void addEventListener() {
			mainGameUI.spinBtn.onClick.AddListener(mainGame.onClickSpin);
			mainGameUI.stopBtn.onClick.AddListener(mainGame.stopAuto);

			Button[] autoBtns = mainGameUI.autoPanelObj.transform.GetComponentsInChildren<Button>();
			foreach (Button btn in autoBtns) {
				string btnName = btn.name;
				// The auto panel's child buttons are named by their count, and the one named
				// "Auto" maps to -1. Each lambda captures its own btnName.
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
				mainGameUI.totalBet.text = mainGame.gameInfo.betList[value].ToString("#,###");
				mainGame.betData.nowBetIndex = value;
			}
		}

		public int gameWin {
			get {
				return this._gameWin;
			}
			set {
				this._gameWin = value;
				mainGameUI.winTxt.text = this._gameWin.ToString("#,##0");
				mainGame.betData.lastWinMoney = _gameWin;
			}
		}

		internal int autoCount {
			get {
				return _autoCount;
			} set {
				// Any negative count, such as -1 from the Auto button, shows "AUTO" in place of a
				// number.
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

		void onClickAddBet() {
			int betListLen = mainGame.gameInfo.betList.Count;
			int nowIdx = nowBetIndex + 1;
			// At the top index the bet stays put and "Max" is prompted. For example, with 5 bets
			// and index 4, nowIdx 5 > 4 falls back to 4. The modulo below then leaves an in-range
			// index unchanged.
			if (nowIdx > betListLen - 1) {
				nowIdx = nowBetIndex;
				mainGame.prompt.insteadText("Max");
			}
			nowBetIndex = (nowIdx) % betListLen;
			mainGame.gameAudio.playSound(Audio.Sound_Type.Btn_Add);
		}

		void onClickMinusBet() {
			int betListLen = mainGame.gameInfo.betList.Count;
			int nowIdx = nowBetIndex - 1;
			// At index 0 the bet stays at 0 and "Min" is prompted.
			if (nowIdx < 0)
			{
				nowIdx = nowBetIndex;
				mainGame.prompt.insteadText("Min");
			}
			nowBetIndex = (nowIdx) % betListLen;
			mainGame.gameAudio.playSound(Audio.Sound_Type.Btn_Add);
		}

		void onClickAuto() {
			bool isShow = mainGameUI.autoPanelObj.activeSelf;
			mainGameUI.autoPanelObj.SetActive(!isShow);
			// Cancelling first restarts the timer, so the panel closes 2 s after the last click.
			CancelInvoke("closeAutoChose");
			Invoke("closeAutoChose", 2);
		}

		void closeAutoChose() {
			mainGameUI.autoPanelObj.SetActive(false);
		}

		void onClickAddAutoCount(int count) {
			autoCount = count;
			mainGameUI.autoPanelObj.SetActive(false);
		}

		internal void setAutoCount(int count) {
			this.autoCount = count;
			// A count of 0 also hides the stop button.
			if (count == 0) {
				mainGameUI.stopBtn.gameObject.SetActive(false);
			}
		}

		void onClickMaxBet() {
			mainGame.gameAudio.playSound(Audio.Sound_Type.Btn_Add);
			nowBetIndex = mainGame.gameInfo.betList.Count - 1;
		}

		internal IEnumerator setWinTextToZero() {
			// If the shown win differs from the round total, the total is shown first and held for
			// 1 s. After that the text tweens to 0.
			if (mainGame.gameRunData.totalWin != mainGame.betData.lastWinMoney ) {
				mainGame.showTotalWinMoney();
				yield return new WaitForSeconds(1);
			}
			setWinMoneyTxt(0, 0.2f);
		}

		internal void setButontStatus( bool isSpin ) {
			mainGameUI.stopBtn.gameObject.SetActive( mainGame.isAutoSpin() );
			mainGameUI.spinBtn.interactable = !isSpin;
			// In a contest the bet buttons keep the disabled state that initUI gave them.
			if (!Fantasy.instance.isContest) {
				mainGameUI.betMinusBtn.interactable = !isSpin;
				mainGameUI.betPlusBtn.interactable = !isSpin;
				mainGameUI.maxBetBtn.interactable = !isSpin;
			}
		}

		internal void addWinMoneyTxt(long coin) {
			// Adds to the running figure. For example, with 100 shown and a line win of 50, the
			// text tweens from 100 to 150.
			setWinMoneyTxt(mainGame.betData.lastWinMoney + coin, 0.3f);
		}

		internal void setWinMoneyTxt( long coin , float animTime = 0.3f) {
			// The old value is kept so the tween starts from what was on screen.
			var tmpWinMoney = mainGame.betData.lastWinMoney;
			mainGame.betData.lastWinMoney = coin;
			TweenTxt.valueTo(mainGameUI.winTxt.gameObject, tmpWinMoney, mainGame.betData.lastWinMoney, animTime, true, false);
		}

		internal void showWinLineMoney(long winMoney) {
			var obj = Instantiate(mainGameUI.WinLineMoney);
			obj.transform.SetParent(mainGameUI.infoucsGameObject.transform);
			obj.transform.localPosition = Vector3.one;
			obj.transform.localScale = Vector3.one;
			// addWinMoneyTxt is handed over as the callback through which the line amount reaches
			// the win text.
			WinLineCount.addWinMoney(obj, winMoney, addWinMoneyTxt, false);
		}
	}
}
