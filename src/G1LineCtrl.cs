/*
 * Runs the on-reel display of pay lines after a spin. Each child object stands for one line. A
 * coroutine reads the shared spin data on G1MainGame and turns on the winning lines. It plays the
 * jackpot and big-win effects, then either cycles through the lines one by one for manual play or
 * returns control to G1MainGame.autoSpin for auto play. showLineRoutine tracks only one display
 * coroutine, so restarting it stops the previous one first. The bonus path marks reel cells
 * holding specific symbol codes and then opens the bonus choice UI; the free-game path shows each
 * free spin's lines and then asks G1MainGame to continue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class G1LineCtrl : MonoBehaviour {

	private G1MainGame mainGame;

    /// <summary>
    /// Child order under this transform defines the line number, and the keys of spinLineInfo index
    /// straight into this list, so a key of childCount or more throws.
    /// </summary>
    private List<GameObject> lineObjList = new List<GameObject>();
    /// <summary>
    /// Keeps the big-win effect to once per showWinLine call, even though manual play re-enters the
    /// display coroutine repeatedly through startShowLine.
    /// </summary>
    private bool isShowOverWinEffect = false;
    /// <summary>
    /// Does the same for the full-screen jackpot effect; showWinLine resets both flags.
    /// </summary>
    private bool isShowOverJPEffect = false;
    private Coroutine showLineRoutine;

	// Use this for initialization
	void Awake () {
		
		//把所有的線都加進來
		for(int i=0;i<transform.childCount;i++)
		{
			lineObjList.Add(transform.GetChild(i).gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		// Needs an object named "MainGame" carrying G1MainGame before any display or hide call,
		// since every method here goes through mainGame.
		mainGame = GameObject.Find("MainGame").GetComponent<G1MainGame>();
	}

    /// <summary>
    /// 顯示所有得分線
    /// </summary>
	public void showWinLine(bool isAuto){
        // Clearing the flags here, and not in startShowLine, lets each effect play on the first
        // pass of a new result but not on the repeated passes.
        isShowOverWinEffect = false;
        isShowOverJPEffect = false;
        startShowLine(isAuto);
	}

    /// <summary>
    /// 開始顯示所有的線
    /// </summary>
    void startShowLine(bool isAuto) {
        disableAllLine();
        // Stops the earlier display so two coroutines never toggle the same line objects at once.
        if (showLineRoutine != null) StopCoroutine(showLineRoutine);
        showLineRoutine = StartCoroutine(showAllWinLine(isAuto));
    }

    /// <summary>
    /// 顯示所有的線
    /// </summary>
    /// <returns></returns>
    IEnumerator showAllWinLine(bool isAuto) {
        mainGame.gameUI.showWinLineMask.SetActive(false);
        // The keys are copied because the manual loop below writes spinLineInfo[idx] while
        // stepping through them; enumerating the live dictionary while writing to it could throw.
        List<int> buffer = new List<int>(mainGame.gameData.spinLineInfo.Keys);
        yield return new WaitForSeconds(0.2f);

        // Jackpot cells are animated before any line is shown, and the money display waits 1.2
        // seconds for that animation.
        if (mainGame.isJackPot) {
            addJackPotAnim();
            yield return new WaitForSeconds(0.2f+1f);
            if (mainGame.jackPotWinCoin > 0) {

                // With the server's jackpot flag set, the full win animation plays and the
                // coroutine waits for the duration it returns; otherwise only a small line-money
                // popup is shown.
                if (mainGame.gameData.jackPotInfo.isShowJackPotWin && !isShowOverJPEffect) {
                    isShowOverJPEffect = true;
                    long jpcoin = mainGame.gameData.jackPotInfo.JackPotTotalWin;
                    yield return new WaitForSeconds(mainGame.showWinAnim(jpcoin, true));
                    mainGame.addWinMoneyTxt(jpcoin);

                    Layer.instance.winEffectUI.closeEffect();
                }
                else {

                    mainGame.showWinLineMoney(mainGame.gameData.jackPotInfo.JackPotTotalWin);
                    yield return new WaitForSeconds(1f);
                }
            }
            // Zeroing this means later passes of the manual loop skip the jackpot money; the
            // jackpot cell animation still replays while isJackPot stays true.
            mainGame.jackPotWinCoin = 0;
        }

        // All winning lines appear together for one second before the line-by-line or auto
        // handling below.
        foreach (KeyValuePair<int, G1LineInfo> pair in mainGame.gameData.spinLineInfo)
        {
            lineObjList[pair.Key].SetActive(true);
        }
		
		mainGame.gameAudio.ShowLineSound();
		yield return new WaitForSeconds(1f);
        disableAllLine();
        // Manual play shows one line at a time and then restarts itself through startShowLine, so
        // it loops until closeShowLine or a new display stops it.
        if (!isAuto)
        {
            mainGame.gameUI.showWinLineMask.SetActive(true);
            foreach (int idx in buffer)
            {

                mainGame.showSymbolAnim(idx, mainGame.gameData.spinLineInfo[idx].WinCount);

                if (mainGame.gameData.spinLineInfo[idx].WinMoney > 0)
                {
                    mainGame.showWinLineMoney(mainGame.gameData.spinLineInfo[idx].WinMoney);

                    // The entry is replaced with WinMoney 0, so the money popup appears only on
                    // the first pass; later passes just animate the symbols.
                    G1LineInfo info = new G1LineInfo();
                    info.WinMoney = 0;
                    info.WinSymbol = mainGame.gameData.spinLineInfo[idx].WinSymbol;
                    info.WinCount = mainGame.gameData.spinLineInfo[idx].WinCount;
                    mainGame.gameData.spinLineInfo[idx] = info;
                }
                mainGame.gameAudio.ShowLineSound();

				yield return new WaitForSeconds(1.2f);
				mainGame.destroyAllAnim();

				// Waits one frame after clearing the symbol animations before hiding the line
				// object.
				yield return null;
				lineObjList[idx].SetActive(false);
			}

            // getMainGameWinBetBase is total win divided by total bet with integer division. For
            // example, a win of 600 on a bet of 100 gives 6 and triggers the effect, while 590
            // gives 5 and does not.
            if (mainGame.getMainGameWinBetBase() >= 6 && !isShowOverWinEffect)
            {
                yield return new WaitForSeconds(1f);
                isShowOverWinEffect = true;
                long effectCoin = 0;
                // When the jackpot had no screen of its own, its total is folded into the effect
                // amount, matching how G1MainGame totals the win.
                if (mainGame.isJackPot && !mainGame.gameData.jackPotInfo.isShowJackPotWin)
                {
                    effectCoin = mainGame.gameData.mainGameWinCoin + mainGame.gameData.jackPotInfo.JackPotTotalWin;
                }
                else
                {
                    effectCoin = mainGame.gameData.mainGameWinCoin;
                }

                yield return new WaitForSeconds(mainGame.showWinAnim(effectCoin));
            }

			Layer.instance.topInfo.updateCoin(0);

			// In a contest, the loop ends and the result dialog opens once ContestCoin reaches
			// zero; otherwise the display repeats.
			if(Fantasy.instance.isContest)
			{
				Layer.instance.contestGameUI.getContestState();
				if(Fantasy.instance.playerData.ContestCoin <= 0)
				{
					mainGame.showContestResult();
				}
                else
                {
                    startShowLine(isAuto);
                }
			}
            else
            {
                startShowLine(isAuto);
            }
            
        }
        else
        {
            // Auto play animates every winning line at once, totals the win, waits, then calls
            // autoSpin, which spins again only while the auto count allows.
            if (mainGame.gameData.spinLineInfo.Count > 0)
            {
                mainGame.gameUI.showWinLineMask.SetActive(true);
                foreach (KeyValuePair<int, G1LineInfo> pair in mainGame.gameData.spinLineInfo)
                {
                    mainGame.showSymbolAnim(pair.Key, mainGame.gameData.spinLineInfo[pair.Key].WinCount);
                }
            }

            mainGame.shwoTotalWinMoney();
			
			Layer.instance.topInfo.updateCoin(0);
            yield return new WaitForSeconds(1.2f);

            if (mainGame.getMainGameWinBetBase() >= 6 && !isShowOverWinEffect)
            {
                yield return new WaitForSeconds(1f);
                isShowOverWinEffect = true;

                long effectCoin = 0;
                if (mainGame.isJackPot && !mainGame.gameData.jackPotInfo.isShowJackPotWin)
                {
                    effectCoin = mainGame.gameData.mainGameWinCoin + mainGame.gameData.jackPotInfo.JackPotTotalWin;
                }
                else
                {
                    effectCoin = mainGame.gameData.mainGameWinCoin;
                }

                yield return new WaitForSeconds(mainGame.showWinAnim(effectCoin));
            }
            
			mainGame.autoSpin();
        }
	}

    /// <summary>
    /// 顯示免費模式的所有得分線
    /// </summary>
    public void showFreeGameWinLine(Dictionary<int,G1LineInfo> lineInfo) {
        if (showLineRoutine != null) StopCoroutine(showLineRoutine);
        StartCoroutine(showFreeGameAllWinLine(lineInfo));
    }
    /// <summary>
    /// 顯示免費模式的所有線
    /// </summary>
    /// <returns></returns>
    IEnumerator showFreeGameAllWinLine(Dictionary<int, G1LineInfo> lineInfo) {
        // Free-game line wins are summed into one popup; for example, lines paying 50 and 30 show
        // 80.
        long lineWinCoin = 0;
        if (lineInfo.Count > 0)
        {
            foreach (KeyValuePair<int, G1LineInfo> pair in lineInfo)
            {
                lineObjList[pair.Key].SetActive(true);
                lineWinCoin += pair.Value.WinMoney;
            }
            mainGame.showWinLineMoney(lineWinCoin);
            mainGame.gameAudio.ShowLineSound();
            // The big-wild steps on the reel controller run before the next free spin continues; a
            // spin with no line win still adds the big wild after one second.
            mainGame.columnCtrl.showNextBigWildAnim();
            mainGame.columnCtrl.addFreeGameBigWild();
            yield return new WaitForSeconds(2f);

            disableAllLine();
            yield return null;
            mainGame.continueFreeGame();
        }
        else
        {
            yield return new WaitForSeconds(1f);
            mainGame.columnCtrl.addFreeGameBigWild();
            disableAllLine();
            mainGame.continueFreeGame();
        }

    }

    /// <summary>
    /// 隱藏所有得分線
    /// </summary>
    public void disableAllLine()
    {
        // Also clears symbol animations on the reels, so callers hiding lines need no separate
        // animation cleanup.
        mainGame.destroyAllAnim();
        foreach (GameObject obj in lineObjList)
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// 取得得分線總數
    /// </summary>
    /// <returns></returns>
    public int getLineCount() {
        // G1MainGame uses this count to bound its loops over the server's per-line lists.
        return lineObjList.Count;
    }

    /// <summary>
    /// 關閉秀得分線的動畫
    /// </summary>
    public void closeShowLine()
    {
        disableAllLine();
        // Stops only coroutines started on this component. showBonusGameSymbolAnim is started
        // through G1MainGame, so it keeps running.
        StopAllCoroutines();
    }

    /// <summary>
    /// 取得得分最高的線的下表
    /// </summary>
    /// <returns></returns>
    int getMaxWinLineInfoKey() {
        // Returns the key with the strictly highest WinMoney. Ties keep the earlier key, and the
        // result is 0 when no line pays more than 0.
        long winMoney = 0;
        int key = 0;
        foreach (KeyValuePair<int, G1LineInfo> pair in mainGame.gameData.spinLineInfo)
        {
            if (pair.Value.WinMoney > winMoney)
            {
                winMoney = pair.Value.WinMoney;
                key = pair.Key;
            }
            
        }
        return key;
    }

    /// <summary>
    /// 顯示BONUS的動畫
    /// </summary>
    /// <returns></returns>
    public IEnumerator showBonusGameSymbolAnim() {

        // Holds one entry per reel column: the row of the bonus symbol, or -1 when that column has
        // none.
        List<int> symbolIdxList = getBonusSymbolIdx();
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < symbolIdxList.Count; i++) {
            int idx = symbolIdxList[i];
            if (idx != -1) {
                // Arguments are column i and row idx, and the cell is animated as BAR_BONUS.
                mainGame.columnCtrl.addAnimByIdx(i, idx, G1SymbolType.BAR_BONUS);
            }
        }
        mainGame.gameAudio.BonusWinSound();
        yield return new WaitForSeconds(0.6f);
        disableAllLine();
        // The bonus choice UI opens, then the winning lines are re-lit behind it and the total win
        // is tweened.
        mainGame.openChoseUI();
        foreach (KeyValuePair<int, G1LineInfo> pair in mainGame.gameData.spinLineInfo) {
            lineObjList[pair.Key].SetActive(true);
        }
        mainGame.shwoTotalWinMoney();
        StopCoroutine("showBonusGameSymbolAnim");
     
    }

    /// <summary>
    /// 找BONUS圖示的位置
    /// </summary>
    /// <returns></returns>
    List<int> getBonusSymbolIdx() {
        // MainGameSymbolList is a list of columns, each a list of boxed long symbol codes; a cell
        // equal to 10 is treated as the bonus cell.
        List<object> tableSymbol = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];
        List<int> resultIdx = new List<int>();

        for (int i = 0; i < tableSymbol.Count; i++) {
            List<long> sList = ((List<object>)tableSymbol[i]).ConvertAll<long>(delegate(object s) { return (long)s; });
            if (sList.Contains(10)) {
                // IndexOf gives only the first matching row, so a second bonus symbol in the same
                // column gets no animation.
                resultIdx.Add(sList.IndexOf(10));
            }
            else {
                resultIdx.Add(-1);
            }
        }
        return resultIdx;

    }

    /// <summary>
    /// Unlike the bonus search, this marks every cell with code 9 as BAR_JACKPOT, including several
    /// in one column.
    /// </summary>
    public void addJackPotAnim() {
        List<object> tableSymbol = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];
        for (int i = 0; i < tableSymbol.Count; i++) {
            // Values pass through a string parse into int, so a code outside the int range throws.
            List<int> sList = ((List<object>)tableSymbol[i]).ConvertAll<int>(delegate(object s) { return int.Parse(((long)s).ToString()); });
            for (int j = 0; j < sList.Count; j++) {
                if (sList[j] == 9) {
                    mainGame.columnCtrl.addAnimByIdx(i,j, G1SymbolType.BAR_JACKPOT);
                }
            }
        }
    }

}
