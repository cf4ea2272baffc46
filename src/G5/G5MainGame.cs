/*
 * Runs one slot-machine round on a nine-cell grid with eight lines. A spin checks the VIP bet
 * limit and the balance, deducts the bet locally outside contests, starts the reels, and sends the
 * bet through the G5WebService on the same object. The reply callback rebuilds gameRunData with
 * line wins, free-game boxes and jackpot data, and only then tells the reels to stop on the
 * returned symbols. onSpinSymbolStop shows the win lines; endTheCalculation plays the win effect,
 * and bonusGameEnd and setGameComplete close the round. While the auto count is nonzero,
 * tryAutoSpin feeds back into onClickSpin. Contest mode swaps in its own balance, bet and
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace G5
{
    public class G5MainGame : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy only by the object that holds it, so other scripts
        /// reach the running game through this reference.
        /// </summary>
        public static G5MainGame instance { get; private set; }
        [SerializeField]
        public G5MainGameUI mainGameUI;
        [SerializeField]
        public SymbolSlotCtrl symbolSlotCtrl;
        public VisibleFade prompt;
        [SerializeField]
        public LineCtrl lineCtrl;
        [SerializeField]
        public SubGameCtrl subGameCtrl;
        [SerializeField]
        public G5UserInterfaceCtrl userInterfaceCtrl;
        public G5ExpEffect expEffect;
        /// <summary>
        /// Created in Awake and refilled by the spin callbacks each round; G5SymbolCell reads
        /// maximumSymbol from it.
        /// </summary>
        public G5MainGameData gameRunData;
        public long jackPotWinCoin;
        public GameSet.GameData gameInfo;
        public BetData betData;
        public G5Audio gameAudio;


        /// <summary>
        /// Cleared when each spin starts and in bonusGameEnd; only checkSubGameRequirement sets it.
        /// </summary>
        public bool subGameFlag { get; private set; }
        public bool isJackPot { get; private set; }


        private bool _isGamePlayine;
        private G5WebService _net;

        /// <summary>
        /// Index into _spinSoundList of the last spin sound started; Start sets it to -1 so the
        /// first spin uses entry 0.
        /// </summary>
        private int _spinSoundIndex;
        private G5Audio.Sound_Type[] _spinSoundList =
        {
            G5Audio.Sound_Type.Btn_Spins0,
            G5Audio.Sound_Type.Btn_Spins1,
            G5Audio.Sound_Type.Btn_Spins2,
            G5Audio.Sound_Type.Btn_Spins3
        };

        void Awake()
        {
            instance = this;
            _net = transform.GetComponent<G5WebService>();
            betData = new BetData();
            gameRunData = new G5MainGameData();
            // The bet list of this game id; betData.nowBetIndex picks the entry used as the total
            // bet.
            gameInfo = Tables.instance.gameSet.DictionaryGameData[Fantasy.instance.gameID];
            gameRunData.machineLine = 8;
            // Random reel faces are drawn from 0 to maximumSymbol - 1, so this equals the number
            // of symbol sprites.
            gameRunData.maximumSymbol = mainGameUI.symbolList.Count;
            // Eight index triples over cells 0–8: three runs of consecutive cells, three runs with
            // stride 3, and the two diagonals 0-4-8 and 2-4-6.
            gameRunData.LineIndexList = new int[][]	  //trun line
            {
                new int[] { 0, 1, 2 },
                new int[] { 3, 4, 5 },
                new int[] { 6, 7, 8 },
                new int[] { 0, 3, 6 },
                new int[] { 1, 4, 7 },
                new int[] { 2, 5, 8 },
                new int[] { 0, 4, 8 },
                new int[] { 2, 4, 6 }
            };
            View.inst.mainGameUI = mainGameUI;
        }

        void Start()
        {
			// The parameterless stopAuto overload is handed over, so stopping from the top bar
			// plays the click sound.
			Layer.instance.topInfo.g_TopInfo.OpenUiInGame(openPayTable, stopAuto);

            _spinSoundIndex = -1;
            gameAudio.MainGameBGM();
        }

        void OnDestroy()
        {
            // The check keeps a newer instance from being wiped when an older object is destroyed
            // after it.
            if (instance == this)
            {
                instance = null;
                View.inst.mainGameUI = null;
            }
        }

        public bool isGamePlayine
        {
            get
            {
                return _isGamePlayine;
            }
            set
            {
                _isGamePlayine = value;
            }
        }

        internal void playSpinSound()
        {
            // Cycles through the four sounds, -1 → 0 → 1 → 2 → 3 → 0, so consecutive spins use a
            // different sound.
            _spinSoundIndex = (_spinSoundIndex + 1) % _spinSoundList.Length;
            gameAudio.playSound(_spinSoundList[_spinSoundIndex], true);
        }

        #region [Button Event]
        internal void onClickSpin()
        {
            // A disabled spin button blocks only manual spins; auto play still gets through
            // because the guard needs both conditions.
            if (!mainGameUI.spinBtn.interactable && !isAutoSpin())
            {
                return;
            }
            // Clears the previous round's flag, win-line mask, lines and dragon animations before
            // the new spin.
            subGameFlag = false;

            betData.lastSpinTime = Time.time;
            mainGameUI.showWinLineMask.SetActive(false);

            lineCtrl.closeShowLine();
            showWinAnim(false);

            long useBet = gameInfo.betList[betData.nowBetIndex];
            bool chk = Tables.instance.gameSet.chcekVipBet(useBet);

            // The non-short-circuit & still yields a plain logical and here; the VIP limit is
            // enforced only outside contests.
            if (!chk & !Fantasy.instance.isContest)
            {
				Layer.instance.messageBox.vipLacKing();
                return;
            }

            // When the balance is too low, auto play ends without the click sound; contests then
            // show their final result and normal play shows a string-table message.
            if (!spinCoinChk())
            {
                stopAuto(false);
                if (Fantasy.instance.isContest)
                {
                    showContestResult();
                }
                else
                {
                    SwitchOptionUI.instance.openUI(false, false, true,true, Tables.instance.stringTable.getString("1800001"));
                }
            }
            else
            {
                // Outside contest mode the bet is deducted locally right away so the display updates
                // before the server reply; spinCallBack then replaces Coin with the server's PlayerCoin.
                if (!Fantasy.instance.isContest)
                {
                    Fantasy.instance.playerData.Coin -= gameInfo.betList[betData.nowBetIndex];
                }
                View.inst.setBetNowMoney();
                // Each spin uses up one auto spin; a negative count is never decremented, and
                // isAutoSpin still treats it as auto.
                if (userInterfaceCtrl.autoCount > 0)
                {
                    userInterfaceCtrl.autoCount--;
                }
                playSpinSound();
                // Called with true when the reels start, and with false when the round completes
                // or when auto play stops on finished reels.
                userInterfaceCtrl.setButontStatus(true);
                StartCoroutine(symbolSlotCtrl.startSpin());
                if (!Fantasy.instance.isContest)
                {
                    StartCoroutine(userInterfaceCtrl.setWinTextToZero());
                    gameRunData.totalBet = (long)gameInfo.betList[betData.nowBetIndex];
                    // Per-line stake is the total bet divided by the 8 lines with integer
                    // division: 800 → 100, 100 → 12, and only the quotient is sent.
                    long bet = gameInfo.betList[betData.nowBetIndex] / gameRunData.machineLine;
                    _net.sendSpin(bet, spinCallBack);
                }
                else
                {
                    // Contest spins use the fixed stake from the sign-up info instead of the bet
                    // list.
                    gameRunData.totalBet = Fantasy.instance.contestData.signUpInfo.OneTimeBet;
                    userInterfaceCtrl.gameWin = gameRunData.contestWinCoin;
                    _net.sendContestSpin(contestSpinCallBack);
                }
            }
        }

        internal void spinCallBack(Dictionary<string, object> data)
        {
            // A null reply leaves the reels spinning and gameRunData unchanged.
            if (data == null)
            {
                Debug.Log("投注失敗~~~~~~~~~~~~~~~~~~~~");
                return;
            }
            isJackPot = false;
            jackPotWinCoin = 0;

            // Reply values are unboxed with (long) casts, so each numeric entry must arrive boxed
            // as a long; (int)(long) narrows afterwards.
            gameRunData.totalWin = (long)data["TotalWin"];
            processLineData(data);
            List<object> mainSymbData = (List<object>)data["MainGameSymbolList"];

            // The server balance overwrites the amount that onClickSpin already deducted locally.
            Fantasy.instance.playerData.Coin = (long)data["PlayerCoin"];
            Fantasy.instance.playerData.LV = (long)data["PlayerLV"];
            Fantasy.instance.playerData.EXP = (long)data["PlayerEXP"];
            expEffect.openExpEffect();

            // New info structs each round, so a reply without free-game or jackpot keys leaves
            // defaults instead of the last round's values.
            gameRunData.jackPotInfo = new G5JackPotInfo();
            gameRunData.subGameInfo = new G5SubGameInfo();

            if (data.ContainsKey("FreeGameTotalWin"))
            {
                processSubGameData(data);
            }
            if (data.ContainsKey("JPTotalWin"))
            {
                isJackPot = true;
                jackPotWinCoin = (long)data["JPTotalWin"];
                gameRunData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
                // JPFlag arrives as a number; any nonzero value turns on the jackpot win display.
                gameRunData.jackPotInfo.isShowJackPotWin = System.Convert.ToBoolean((long)data["JPFlag"]);
            }
            gameRunData.mainGameWinCoin = (long)data["MainGameTotalWin"];
            // The reels are told to stop only after gameRunData holds all of this round's results.
            StartCoroutine(symbolSlotCtrl.stopSpin(mainSymbData));
        }

        /// <summary>
        /// Same flow as spinCallBack, except that it updates the contest balance and contest
        /// winnings instead of coin, level and experience.
        /// </summary>
        void contestSpinCallBack(Dictionary<string, object> data)
        {
            if (data == null)
            {
                Debug.Log("投注失敗~~~~~~~~~~~~~~~~~~~~");
                return;
            }
            isJackPot = false;
            jackPotWinCoin = 0;

            gameRunData.totalWin = (long)data["TotalWin"];
            processLineData(data);
            List<object> mainSymbData = (List<object>)data["MainGameSymbolList"];

            Fantasy.instance.playerData.ContestCoin = (long)data["ContestCoin"];
            // WinCoin is narrowed to int with an unchecked cast.
            gameRunData.contestWinCoin = (int)(long)data["WinCoin"];
			Layer.instance.topInfo.updateCoin (0);

            gameRunData.jackPotInfo = new G5JackPotInfo();
            gameRunData.subGameInfo = new G5SubGameInfo();

            if (data.ContainsKey("FreeGameTotalWin"))
            {
                processSubGameData(data);
            }
            if (data.ContainsKey("JPTotalWin"))
            {
                isJackPot = true;
                jackPotWinCoin = (long)data["JPTotalWin"];
                gameRunData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
                gameRunData.jackPotInfo.isShowJackPotWin = System.Convert.ToBoolean((long)data["JPFlag"]);
            }
            gameRunData.mainGameWinCoin = (long)data["MainGameTotalWin"];
            StartCoroutine(symbolSlotCtrl.stopSpin(mainSymbData));
        }

        /// <summary>
        /// Never clears the flag, so once set it stays true until the next spin or bonusGameEnd.
        /// </summary>
        internal bool checkSubGameRequirement()
        {
            if (subGameCtrl.checkGameRequirement())
            {
                subGameFlag = true;
            }
            return subGameFlag;
        }

        void processSubGameData(Dictionary<string, object> data)
        {
            gameRunData.subGameInfo.TotalWin = (long)data["FreeGameTotalWin"];
            List<object> subSymbData = (List<object>)data["FreeGameSymbolList"];
            // Each box value comes in as a boxed long and is stored as an int, in the server's
            // order.
            List<int> subGameRough = new List<int>(subSymbData.Count);
            for (int i = 0; i < subSymbData.Count; i++)
            {
                subGameRough.Add((int)(long)subSymbData[i]);
            }
            gameRunData.subGameInfo.Boxes = subGameRough;
        }

        /// <summary>
        /// Keeps the raw reply and maps each winning line index to its info; both lists need at
        /// least lineCtrl.getLineCount() entries.
        /// </summary>
        void processLineData(Dictionary<string, object> data)
        {
            gameRunData.spinResult = data;
            gameRunData.spinLineInfo = new Dictionary<int, G5LineInfo>();
            List<object> winLineMoney = (List<object>)data["LineWinList"];
            List<object> winSymbolList = (List<object>)data["LineWinSymbolList"];

            for (int i = 0; i < lineCtrl.getLineCount(); i++)
            {
                // A -1 symbol marks a line without a win. For example, symbols [-1, 4, -1, …]
                // store only key 1, with that line's money and symbol 4.
                if ((long)winSymbolList[i] != -1)
                {
                    G5LineInfo lineInfo;
                    // WinCount is fixed at 3, the full length of a line.
                    lineInfo.WinCount = 3;
                    lineInfo.WinMoney = (long)winLineMoney[i];
                    lineInfo.WinSymbol = (int)(long)winSymbolList[i];
                    gameRunData.spinLineInfo.Add(i, lineInfo);
                }
            }
        }

        /// <summary>
        /// Stops the sound that playSpinSound last started; contests then refresh their state and
        /// end once the contest balance reaches 0 or below.
        /// </summary>
        public void onSpinSymbolStop()
        {
            gameAudio.stopSound(_spinSoundList[_spinSoundIndex]);
            lineCtrl.showWinLine(isAutoSpin());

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
        /// Any nonzero count, including a negative one, counts as auto play.
        /// </summary>
        public bool isAutoSpin()
        {
            return (userInterfaceCtrl.autoCount != 0);
        }

        public void showSymbolAnim(int lineIdx, int count)
        {
            symbolSlotCtrl.showAnim(lineIdx, count);
        }

        public void destroyAllAnim()
        {
            symbolSlotCtrl.destroyAllAnim();
        }

        /// <summary>
        /// Contest exhaustion is checked first so that no further spin is sent; without auto play,
        /// the win-line mask and lines are cleared.
        /// </summary>
        public void tryAutoSpin()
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
            else
            {
                stopAuto(false);
                mainGameUI.showWinLineMask.SetActive(false);
                lineCtrl.closeShowLine();
            }
        }

        /// <summary>
        /// A balance equal to the stake is enough: Coin 800 with bet 800 passes, 799 fails.
        /// </summary>
        bool spinCoinChk()
        {
            if (Fantasy.instance.isContest)
            {
                if (Fantasy.instance.playerData.ContestCoin < Fantasy.instance.contestData.signUpInfo.OneTimeBet)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                long useCoin = gameInfo.betList[betData.nowBetIndex];
                return (Fantasy.instance.playerData.Coin >= useCoin);
            }
        }

        public void showWinLineMoney(long winMoney)
        {
            userInterfaceCtrl.showWinLineMoney(winMoney);
        }

        public void showTotalWinMoney()
        {
            // 競技場不秀轉動後的金額
            if (Fantasy.instance.isContest)
            {
                return;
            }

            userInterfaceCtrl.setWinMoneyTxt(gameRunData.totalWin, 0.3f);
        }

        /// <summary>
        /// Swaps to bonus music and hides the pay table before the sub-game start screen opens.
        /// </summary>
        public void openSubGameStartUI()
        {
            gameAudio.BGMPause(true);
            gameAudio.BonusGameBGM();
            gameAudio.playSound(G5Audio.Sound_Type.EnterBonus, true);
            mainGameUI.payTable.SetActive(false);
            subGameCtrl.openStartUI();
        }

		/// <summary>
		/// Waits for the duration returned by switchWinAnim plus 0.5 s, then restores the main
		/// music and runs the optional callback.
		/// </summary>
		IEnumerator showWinAnim(long coin , bool isJackPot, UnityAction call)
		{
			yield return new WaitForSeconds (Layer.instance.winEffectUI.switchWinAnim(coin, gameRunData.totalBet, isJackPot, false));
			yield return new WaitForSeconds (0.5f);

			gameAudio.MainGameBGM();

			if(call != null)
			{
				call();
			}
		}

        /// <summary>
        /// Refreshes coins and completes the round, then either resets the buttons or continues
        /// auto play through tryAutoSpin.
        /// </summary>
        public void bonusGameEnd()
        {
            subGameFlag = false;
            bool is_auto = isAutoSpin();
            updatePlayerNowCoins();

            setGameComplete();

            gameAudio.MainGameBGM();
            if (!is_auto)
            {
                userInterfaceCtrl.setButontStatus(false);
            }
            else
            {
                tryAutoSpin();
            }
        }

        /// <summary>
        /// Integer division: totalWin 4500 with totalBet 800 gives 5; a totalBet of 0 throws
        /// DivideByZeroException.
        /// </summary>
        public long getMainGameWinBetBase()
        {
            //取得主遊戲獲得幾倍
            return gameRunData.totalWin / gameRunData.totalBet;
        }

        public void stopAuto()
        {
            stopAuto(true);
        }
        /// <summary>
        /// Zeroes the auto count; buttons are reset only if every reel has finished, otherwise they
        /// stay as the running spin set them.
        /// </summary>
        public void stopAuto(bool isClick)
        {
            if (isClick)
            {
                gameAudio.playSound(G5Audio.Sound_Type.Btn_Click, true);
            }

            userInterfaceCtrl.setAutoCount(0);
            if (symbolSlotCtrl.chkIsFinishAll())
            {
                userInterfaceCtrl.setButontStatus(false);
            }
        }

        /// <summary>
        /// Marks the round finished; during auto play the buttons are left for the next automatic
        /// spin.
        /// </summary>
        public void setGameComplete()
        {
            updatePlayerNowCoins();
            isGamePlayine = false;
            if (!isAutoSpin())
            {
                userInterfaceCtrl.setButontStatus(false);
            }
        }
        #endregion

        public void changeInfoLanguage()
        {
            // The pay table's changeInfoLanguage is reached by SendMessage and only while it is
            // visible.
            if (mainGameUI.payTable.activeSelf)
                mainGameUI.payTable.SendMessage("changeInfoLanguage");
        }

        void openPayTable()
        {
            // Toggles the pay table and refreshes its language text whenever it opens.
            mainGameUI.payTable.SetActive(!mainGameUI.payTable.activeSelf);
            if (mainGameUI.payTable.activeSelf)
            {
                changeInfoLanguage();
            }
        }

        public void showContestResult()
        {
            Layer.instance.contestGameUI.openResultMsg(gameRunData.contestWinCoin);
        }

        #region ui control
        internal void updatePlayerNowCoins()
        {   
            View.inst.setRoundMoney();
        }

        /// <summary>
        /// Each Animator in winAnimationList must carry a G5DragonAnimCtrl component.
        /// </summary>
        internal void showWinAnim(bool show)
        {
            foreach (var winAnim in mainGameUI.winAnimationList)
            {
                winAnim.GetComponent<G5DragonAnimCtrl>().setShowAnim(show);
            }
        }
        #endregion

        /// <summary>
        /// Starts the win effect for the round's total win, with the jackpot display flag from the
        /// reply, then calls call if given.
        /// </summary>
        internal void endTheCalculation(UnityAction call = null)
        {
            StartCoroutine (showWinAnim(gameRunData.totalWin, gameRunData.jackPotInfo.isShowJackPotWin, call));
        }

        /// <summary>
        /// 是否達到大贏獎金
        /// </summary>
        /// <returns></returns>
        internal bool checkNeedShowBigWinAnim()
        {
            // With a total bet of 800, a win of 4800 gives 6 and shows the big win; 4799 gives 5
            // and needs a jackpot or a sub game instead.
            return getMainGameWinBetBase() >= 6 || isJackPot || subGameFlag;
        }
    }
}
