/*
 * Binds the slot game's control buttons to G5MainGame and keeps the bet, win and auto-spin
 * displays in step with mainGame.betData. Start registers the listeners and sets the starting
 * values. The property setters write the UI text and the shared bet data together, so values
 * change through them. Holding the spin button for two seconds starts unlimited auto spin, and
 * contest mode pins the bet and disables the bet buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace G5
{
	public class G5UserInterfaceCtrl : MonoBehaviour
	{
		[SerializeField] internal G5MainGame mainGame;
		private bool _isMouseDown = false;
		private float _pressDeltaTime = 0f;
		private int _gameWin = 0;
		private int _autoCount = 0;
		/// <summary>
		/// Auto-spin steps used by changeGameAutoTimes, which wraps at both ends.
		/// </summary>
		int[] _timesConfig = new int[]{0,10,20,30,50,100,200,300,500};

		G5MainGameUI mainGameUI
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

		void Update() {
			if (_isMouseDown && mainGameUI.spinBtn.interactable) {
				checkHoldAutoStart();
			}
		}

		private void initUI() {
            nowBetIndex = Tables.instance.gameSet.zeroIdx(mainGame.gameInfo.playerCoinList);
			gameWin = 0;
			autoCount = 0;
		    mainGame.betData.lastWinMoney = 0;
		    mainGame.gameRunData.contestWinCoin = 0;
			// In contest mode the bet text shows the contest's fixed per-spin bet, and the bet
			// buttons stay disabled because setButontStatus leaves them alone in that mode.
			if ( Fantasy.instance.isContest ) {
				mainGameUI.totalBet.text = Fantasy.instance.contestData.signUpInfo.OneTimeBet.ToString("#,###");
				mainGameUI.betMinusBtn.interactable = false;
				mainGameUI.betPlusBtn.interactable = false;
				mainGameUI.maxBetBtn.interactable = false;
				mainGame.transform.Find("Panel/UI/NavBG/Win_BG").GetComponent<Image>().sprite = mainGameUI.contestWinSprite;
			}
		}

		private void addEventListener() {
			
			//spin按鈕
			UIEventListener spinBtnListner = mainGameUI.spinBtn.gameObject.AddComponent<UIEventListener>();
			spinBtnListner.OnClick += gb =>
			{
				if (!mainGameUI.spinBtn.interactable) return;
				mainGame.onClickSpin();
				// Clearing the hold flag on click keeps a normal tap from counting toward the
				// two-second auto start.
				_isMouseDown = false;
				
			};
			spinBtnListner.OnMouseDown += gb =>
			{
				if (!mainGameUI.spinBtn.interactable) return;
				_pressDeltaTime = 0f;	
				_isMouseDown = true;
			};
			spinBtnListner.OnMouseUp += gb =>
			{
				_isMouseDown = false;
			};

			
			//stop after this spin按鈕
			mainGameUI.stopBtn.onClick.AddListener(mainGame.stopAuto);	
			
			// auto count config			
			Button[] autoBtns = mainGameUI.autoPanelObj.transform.GetComponentsInChildren<Button>();
			foreach (Button btn in autoBtns) {
				string btnName = btn.name;
				// Each button's name is its spin count, parsed on click, and the "Auto" button
				// maps to -1, shown as "AUTO"; a name that is not an integer makes int.Parse throw
				// at click time.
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
				// Writes the bet text first and then stores the index in the shared bet data.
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
				// Negative counts mean unlimited spins and show "AUTO".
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
            int betListLen = mainGame.gameInfo.betList.Count;
            int nowIdx = nowBetIndex + 1;
            // At the last index the index stays and "Max" is prompted; the modulo below then
            // changes nothing, because the index is already in range.
            if (nowIdx > betListLen - 1) {
				nowIdx = nowBetIndex;
				mainGame.prompt.insteadText("Max");
			}
			nowBetIndex = (nowIdx) % betListLen;
			mainGame.gameAudio.playSound(G5Audio.Sound_Type.Btn_Add, true);
		}

		//click betMinus button
		void onClickMinusBet() {
            int betListLen = mainGame.gameInfo.betList.Count;
            int nowIdx = nowBetIndex - 1;
            // At index 0 the index stays and "Min" is prompted.
            if (nowIdx < 0)
		    {
				nowIdx = nowBetIndex;
				mainGame.prompt.insteadText("Min");
				
			}
			nowBetIndex = (nowIdx) % betListLen;
			mainGame.gameAudio.playSound(G5Audio.Sound_Type.Btn_Add, true);
		}
		
		void onClickAuto() {
			bool isShow = mainGameUI.autoPanelObj.activeSelf;
			mainGameUI.autoPanelObj.SetActive(!isShow);
			// Cancelling first keeps only one close pending, so the panel hides two seconds after
			// the latest click.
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
			// Zero remaining auto spins also hides the stop button.
			if (count == 0) {
				mainGameUI.stopBtn.gameObject.SetActive(false);
			}
		}
		//按下 max bet
		void onClickMaxBet() {
			mainGame.gameAudio.playSound(G5Audio.Sound_Type.Btn_Add, true);
            nowBetIndex = mainGame.gameInfo.betList.Count - 1;
		}
		
		internal IEnumerator setWinTextToZero() {
			// If the win display lags the round total, the total is shown for one second before
			// the display tweens down to zero.
			if (mainGame.gameRunData.totalWin != mainGame.betData.lastWinMoney ) {
				mainGame.showTotalWinMoney();
				yield return new WaitForSeconds(1);
			}			
			setWinMoneyTxt(0, 0.2f);
		}	
		
		void checkHoldAutoStart() {
			float dt = Time.deltaTime;
			_pressDeltaTime += (dt);
			// After more than 2 s held, switches to unlimited auto spin and spins once; resetting
			// the flag prevents a second trigger.
			if(_pressDeltaTime > 2)
			{
				_isMouseDown=false;
				_pressDeltaTime = 0f;
				setAutoCount(-1);
				mainGame.onClickSpin();
			}
		}
		
		internal void setButontStatus( bool isSpin ) {
			mainGameUI.stopBtn.gameObject.SetActive( mainGame.isAutoSpin() );
			mainGameUI.spinBtn.interactable = !isSpin;
			if (!Fantasy.instance.isContest) {
				mainGameUI.betMinusBtn.interactable = !isSpin;
				mainGameUI.betPlusBtn.interactable = !isSpin;
				mainGameUI.maxBetBtn.interactable = !isSpin;
			}
		}

		void changeGameAutoTimes(bool add) {
			mainGame.gameAudio.playSound(G5Audio.Sound_Type.Btn_Add, true);
			int oriCount = autoCount;

			int idx = 0;
			// idx becomes the first step not below oriCount, capped at the last step. Example: for
			// 25, idx is 3 (30), so adding gives 30 and subtracting gives 20; adding at 500 wraps
			// to 0, and subtracting at 0 wraps to 500.
			while(idx < _timesConfig.Length - 1 && oriCount > _timesConfig[idx] )
				idx++;

			if(add)
			{
				if(oriCount == _timesConfig[idx])
				idx = (idx + 1) % (_timesConfig.Length) ;
				oriCount = _timesConfig[idx];
			}else
			{
			idx = (idx + _timesConfig.Length - 1) % (_timesConfig.Length);
			}
			oriCount = _timesConfig[idx];
			setAutoCount(oriCount);
		}

	
		internal void addWinMoneyTxt(long coin) {
			mainGame.gameAudio.playSound(G5Audio.Sound_Type.ReceiveMoney, true);
			setWinMoneyTxt(mainGame.betData.lastWinMoney + coin, 0.3f);
		}
		
		
		internal void setWinMoneyTxt( long coin , float animTime = 0.3f) {
			var tmpWinMoney = mainGame.betData.lastWinMoney;
			// The new value is stored before the tween starts, so a following addWinMoneyTxt adds
			// to the target and not to the number on screen mid-animation.
			mainGame.betData.lastWinMoney = coin;
			TweenTxt.valueTo(mainGameUI.winTxt.gameObject, tmpWinMoney, mainGame.betData.lastWinMoney, animTime, true, false);
		}

		internal void showWinLineMoney(long winMoney) {
			var obj = Instantiate(mainGameUI.WinLineMoney);
			obj.transform.SetParent(mainGameUI.infoucsGameObject.transform);
			obj.transform.localPosition = Vector3.one;
			obj.transform.localScale = Vector3.one;
			mainGame.gameAudio.playSound(G5Audio.Sound_Type.ReceiveMoney, true);
			// addWinMoneyTxt is passed as the callback that adds winMoney to the win display.
			WinLineCount.addWinMoney(obj, winMoney, addWinMoneyTxt, false);
		}
	}
}
