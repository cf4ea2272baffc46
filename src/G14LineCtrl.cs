/*
 * Drives the win-line display for a slot machine. The child objects of this transform are the line
 * graphics, and the spin results held by the G14MainGame found at Start decide which lines, symbol
 * animations, money popups and sounds are shown. showWinLine is the main-game entry point: it
 * resets the one-shot effect flags and starts a coroutine that lights all winning lines at once,
 * then walks them one by one in manual play or together in auto play, then plays the big-win and
 * jackpot effects. In manual play that coroutine restarts itself, so the display repeats until
 * closeShowLine stops it or a new show begins. The free-game, extra-wild and bonus flows reuse the
 * same helpers and then hand control back to the main game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G14LineCtrl : MonoBehaviour {
    /// <summary>
    /// Child i of this transform is the graphic for line i, so every line index used as a
    /// dictionary key below must be less than the child count.
    /// </summary>
    List<GameObject> lineObjList = new List<GameObject> ();
    G14MainGame m_mainGame;
    /// <summary>
    /// Set once a big-win effect has been handled in the current show, whether it was shown or
    /// judged not needed. While it is true, processAllLineWin skips its money popup and
    /// processBigWinAnim does nothing. showWinLine, processExtraWildWin and
    /// processStartExtraWildWin reset it.
    /// </summary>
    bool isShowOverWinEffect = false;
    /// <summary>
    /// Makes the full jackpot win animation play at most once per showWinLine call, even though the
    /// manual-play loop reaches processJackPotWin on every pass.
    /// </summary>
    bool isShowOverJPEffect = false;
    /// <summary>
    /// Handle to the running main-game show, so that a new show, a free-game show or an extra-wild
    /// show can stop it first.
    /// </summary>
    Coroutine showLineRoutine;
    
    

    public int getLineCount() {
        return lineObjList.Count;
    }

    void Awake () {
        // The children are added in hierarchy order, and that order fixes which graphic belongs to
        // which line number.
        for (int idx = 0; idx < transform.childCount; idx++) {
            lineObjList.Add (transform.GetChild (idx).gameObject);
        }
    }

    void Start() {
        // Start runs after every Awake, so m_mainGame stays null until then, and any call into
        // this class before Start would fail on it.
        m_mainGame = GameObject.Find ("MainGame").GetComponent<G14MainGame>();
    }

    //主機台顯示完整連線
    void startShowLine(bool isAuto) {
        // Hides everything and stops any earlier routine first, so two loops never drive the same
        // lines at once.
        disableAllLine(true);
        if (showLineRoutine != null) StopCoroutine(showLineRoutine);
        showLineRoutine = StartCoroutine(processShowAllWinLine(isAuto));
    }

    IEnumerator processShowAllWinLine(bool isAuto) {
        m_mainGame.gameUI.showWinLineMask.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        // lineRunCount selects which spin's results are shown. The keys are line indices, and each
        // value holds the symbol, count and money for that line.
        Dictionary<int, G14LineInfo> lineInfoDic = m_mainGame.gameRunData.spinLineInfo[m_mainGame.lineRunCount];
        if (lineInfoDic.Count > 0) {
            foreach(KeyValuePair<int, G14LineInfo> item in lineInfoDic) {
                lineObjList[item.Key].SetActive(true);
            }
            m_mainGame.gameAudio.WinLine();
            // All winning lines stay lit together for one second before the detailed pass.
            yield return new WaitForSeconds(1f);
            disableAllLine(true);
            if (!isAuto) {
                yield return processSingleLineWin(lineInfoDic);
                yield return processBigWinAnim();
                m_mainGame.userInterfaceCtrl.setRoundMoney();
            }
            else {
                yield return processAllLineWin(lineInfoDic, true);
                yield return processBigWinAnim();
                m_mainGame.userInterfaceCtrl.setRoundMoney();
                yield return new WaitForSeconds(0.5f);
            }
        }
        // This step runs even when there are no winning lines, so a spin that only hits the
        // jackpot still shows its effect.
        yield return processJackPotWin();
        disableAllLine(true);
        m_mainGame.wildCtrl.removeAllBigWild();

        //賽事判斷
        if (Fantasy.instance.isContest && !m_mainGame.checkSpinCoin())
        {
            // In a contest, once checkSpinCoin returns false, the result screen takes the place of
            // the loop and the coroutine ends here.
            m_mainGame.showContestResult();
            yield break;
        }


        // In manual play the whole show restarts through startShowLine, so it repeats without end.
        // In auto play the next spin starts instead.
        if (!isAuto) {
            startShowLine(isAuto);
        }
        else {
            m_mainGame.startAutoSpin();
        }
    }
    //主機台顯示單條連線
    IEnumerator processSingleLineWin(Dictionary<int, G14LineInfo> lineInfoDic) {
        if (lineInfoDic.Count == 0) {
            yield break;
        }
        
        m_mainGame.gameUI.showWinLineMask.SetActive(true);
        // The keys are copied first, so the loop can rewrite entries without enumerating the
        // dictionary it is changing.
        List<int> buffer = new List<int>(lineInfoDic.Keys);
        foreach(int item in buffer) {
            lineObjList[item].SetActive(true);
            // A normalized time of 1 starts the "Line" state at its end.
            lineObjList[item].GetComponent<Animator>().Play("Line", -1, 1f);
            m_mainGame.showSymbolAnim(item, lineInfoDic[item].WinCount);
            // Money is shown only while WinMoney is positive. The entry is then rewritten with
            // WinMoney 0 but the same symbol and count, so a later pass over this dictionary, such
            // as the manual loop, shows the line again without the popup or the sound.
            if (lineInfoDic[item].WinMoney > 0) {
                m_mainGame.showWinLineMoney(lineInfoDic[item].WinMoney);
                var txt = new G14LineInfo
                {
                    WinMoney = 0,
                    WinSymbol = lineInfoDic[item].WinSymbol,
                    WinCount = lineInfoDic[item].WinCount
                };
                lineInfoDic[item] = txt;
                m_mainGame.gameAudio.WinLine ();
            }
            // Each line is held for two seconds, so a pass over 4 winning lines takes a little
            // over 8 seconds.
            yield return new WaitForSeconds(2f);
            m_mainGame.removeAllAnim(false);
            yield return null;
            lineObjList[item].SetActive(false);
        }
        Layer.instance.topInfo.updateCoin(0);

        // Clears the symbol animations, including the big wilds, once every line has been shown.
        m_mainGame.removeAllAnim(true);
    }

  

    //主機台顯示多條連線同時贏獎
    IEnumerator processAllLineWin(Dictionary<int, G14LineInfo> lineInfoDic, bool isShowLine = false) {
        long lineWinCoin = 0;

        m_mainGame.gameUI.showWinLineMask.SetActive(true);
        foreach(KeyValuePair<int, G14LineInfo> item in lineInfoDic) {
            // When isShowLine is false, only the symbol animations play and the line graphics stay
            // hidden.
            lineObjList[item.Key].SetActive(isShowLine);
            lineObjList[item.Key].GetComponent<Animator>().Play("Line", -1, 1f);
            m_mainGame.showSymbolAnim(item.Key, lineInfoDic[item.Key].WinCount);
            lineWinCoin += lineInfoDic[item.Key].WinMoney;
        }
        
        // Skipped once a big-win effect has been handled, so this total is not shown on top of it.
        if (!isShowOverWinEffect) {
            m_mainGame.showWinLineMoney(lineWinCoin);
            m_mainGame.gameAudio.WinCoin ();
        }

        yield return new WaitForSeconds(1.8f);
        yield return null;
    }

    IEnumerator processJackPotWin() {
        if (m_mainGame.isJackPot) {
            showJackPotAnim();
            yield return new WaitForSeconds(2f);
            if (m_mainGame.jackPotWinCoin > 0) {
                // The full win animation plays only when the run data asks for it and it has not
                // yet played in this show. Its returned length is used as the wait before the
                // amount is added to the win text. In every other case only the line money popup
                // shows the jackpot total.
                if (m_mainGame.gameRunData.jackPotInfo.isShowJackPotWin && !isShowOverJPEffect) {
                    isShowOverJPEffect = true;
                    isShowOverWinEffect = true;
                    long jpcoin = m_mainGame.gameRunData.jackPotInfo.JackPotTotalWin;
                    yield return new WaitForSeconds(m_mainGame.showWinAnim(jpcoin, true, false));
                    m_mainGame.userInterfaceCtrl.addWinMoneyTxt(jpcoin);
                }
                else {
                    m_mainGame.showWinLineMoney(m_mainGame.gameRunData.jackPotInfo.JackPotTotalWin);
                    yield return new WaitForSeconds(1f);
                }
            }
            // Setting this to zero makes later passes of the manual loop skip the money display.
            // showJackPotAnim still plays for as long as isJackPot holds.
            m_mainGame.jackPotWinCoin = 0;
        }
    }

    //額外WILD免費遊戲贏獎
    IEnumerator processExtraWildWin(Dictionary<int, G14LineInfo> lineInfo) {
        if (lineInfo.Count > 0) {
            // Each extra-wild step starts with the flag cleared, so its total popup is shown.
            isShowOverWinEffect = false;
            bool isAuto = m_mainGame.isAutoSpin();
            foreach (KeyValuePair<int, G14LineInfo> item in lineInfo) {
                lineObjList[item.Key].SetActive(true);
            }
            m_mainGame.gameAudio.WinLine ();
            yield return new WaitForSeconds(1f);
            disableAllLine(true);
            yield return processAllLineWin(lineInfo, true);
            disableAllLine(true);
            m_mainGame.gameUI.showWinLineMask.SetActive(false);
            yield return new WaitForSeconds(0.5f);
        }
        // Moves on to the next spin's results before coutinueExtraWild is called. This happens
        // whether or not this step won.
        m_mainGame.lineRunCount ++;

        m_mainGame.coutinueExtraWild();
        yield return new WaitForSeconds(0.2f);
    }

    IEnumerator processFreeGameWin(Dictionary<int, G14LineInfo> lineInfo) {
        long lineWinCoin = 0;
        // Free-game wins are always shown together for two seconds, and a spin with no win pauses
        // for one second. In both cases continueFreeGame then resumes the free game.
        if (lineInfo.Count > 0) {
            foreach (KeyValuePair<int, G14LineInfo> item in lineInfo) {
                lineObjList[item.Key].SetActive(true);
                lineWinCoin += item.Value.WinMoney;
                m_mainGame.showSymbolAnim(item.Key, lineInfo[item.Key].WinCount);
            }
            m_mainGame.showWinLineMoney(lineWinCoin);
            m_mainGame.gameAudio.WinLine ();
            yield return new WaitForSeconds(2f);
            disableAllLine();
            m_mainGame.continueFreeGame();
        }
        else {
            yield return new WaitForSeconds(1f);
            disableAllLine();
            m_mainGame.continueFreeGame();
        }
    }

    public IEnumerator  processStartExtraWildWin() {
        isShowOverWinEffect = false;
        bool isAuto = m_mainGame.isAutoSpin();
        // If symbolList has entries, the lines of result set 0 are shown after the wild animations
        // and then startExtraWild is called. If it is empty, the big wilds are shown briefly,
        // removed, and endExtraWild is called.
        if (m_mainGame.gameRunData.symbolList.Count > 0) {
            showMainGameWildAnim();
            yield return new WaitForSeconds(0.4f);
            showMainGameBigWild();
            yield return new WaitForSeconds(0.5f);

            foreach (KeyValuePair<int, G14LineInfo> item in m_mainGame.gameRunData.spinLineInfo[0]) {
                lineObjList[item.Key].SetActive(true);
            }
            m_mainGame.gameAudio.WinLine ();
            yield return new WaitForSeconds(1f);
            disableAllLine(true);
            if (!isAuto) {
                yield return processSingleLineWin(m_mainGame.gameRunData.spinLineInfo[0]);
            }
            else {
                yield return processAllLineWin(m_mainGame.gameRunData.spinLineInfo[0], true);
            }
            disableAllLine(true);
            m_mainGame.gameUI.showWinLineMask.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            m_mainGame.startExtraWild();
        }
        else {
            showMainGameWildAnim();
            yield return new WaitForSeconds(0.4f);
            showMainGameBigWild();
            yield return new WaitForSeconds(1f);
            m_mainGame.wildCtrl.removeAllBigWild();
            m_mainGame.endExtraWild();
        }

        StopCoroutine("processExtraWildWin");
        yield return null;
    }

    public IEnumerator processBonusGameWin() {
        bool isAuto = m_mainGame.isAutoSpin();
        // The winning lines of result set 0 are shown before the bonus symbols are marked.
        if (m_mainGame.gameRunData.spinLineInfo[0].Count > 0) {
            foreach (KeyValuePair<int, G14LineInfo> item in m_mainGame.gameRunData.spinLineInfo[0]) {
                lineObjList[item.Key].SetActive(true);
            }
            yield return new WaitForSeconds(1f);
            disableAllLine(true);

            if (!isAuto) {
                yield return processSingleLineWin(m_mainGame.gameRunData.spinLineInfo[0]);
            }
            else {
                yield return processAllLineWin(m_mainGame.gameRunData.spinLineInfo[0], true);
            }
            disableAllLine(true);
            m_mainGame.gameUI.showWinLineMask.SetActive(false);
        }

        yield return new WaitForSeconds(0.5f);
        List<int> symbolList = getBonusSymbolIdx();
        // idx is the column and symbolIdx is the row returned by getBonusSymbolIdx. Columns marked
        // -1 get no animation.
        for (int idx = 0; idx < symbolList.Count; idx++) {
            int symbolIdx = symbolList[idx];
            if (symbolIdx != -1) {
                m_mainGame.columnCtrl.addAnimByIdx(idx, symbolIdx, G14SymbolType.BAR_BONUS);
            }
        }
        yield return new WaitForSeconds(0.8f);
        disableAllLine(true);
        m_mainGame.showBonusGame();

        StopCoroutine("processBonusGameWin");
        yield return null;
    }

    public void showExtraWildWinLine(Dictionary<int, G14LineInfo> lineInfo) {
        if (showLineRoutine != null) StopCoroutine(showLineRoutine);
        StartCoroutine(processExtraWildWin(lineInfo));
    }

    List<int> getBonusSymbolIdx() {
        List<List<List<int>>> symbolList = m_mainGame.gameRunData.symbolList;
        List<int> bonus_idk = new List<int>();
        // For each column of grid 0, records the row of the first cell equal to 10, or -1 if there
        // is none. Example: columns [1,10,3] and [2,4,5] give [1,-1].
        for (int i = 0; i < symbolList[0].Count; i++) {
            List<int> column = symbolList[0][i];
            List<long> column2 = column.ConvertAll<long>(s => s);
            if (column2.Contains(10)) {
                bonus_idk.Add(column2.IndexOf(10));
            }
            else {
                bonus_idk.Add(-1);
            }
        }
        return bonus_idk;
    }


    void showJackPotAnim() {
        List<List<int>> symbolList = m_mainGame.gameRunData.symbolList[0];
        for (int idx = 0; idx < symbolList.Count; idx++) {
            List<int> column = symbolList[idx];
            for (int idx2 = 0; idx2 < column.Count; idx2++) {
                // Every cell equal to 9 in grid 0 gets the BAR_JACKPOT animation.
                if (column[idx2] == 9) {
                    m_mainGame.columnCtrl.addAnimByIdx(idx, idx2, G14SymbolType.BAR_JACKPOT);
                }
            }
        }
    }

    void showMainGameWildAnim() {
        m_mainGame.gameAudio.Wild ();
        List<List<int>> symbolList = m_mainGame.gameRunData.symbolList[0];
        for (int idx = 0; idx < symbolList.Count; idx++) {
            List<int> column = symbolList[idx];
            for (int idx2 = 0; idx2 < column.Count; idx2++) {
                // The same scan as above, here for the value 8 with BAR_WILD, run after the wild
                // sound.
                if (column[idx2] == 8) {
                    m_mainGame.columnCtrl.addAnimByIdx(idx, idx2, G14SymbolType.BAR_WILD);
                }
            }
        }
    }

    void showMainGameBigWild() {
        List<List<List<int>>> symbolList = m_mainGame.gameRunData.symbolList;
        // Unlike the scans above, this reads the grid at lineRunCount and adds a big wild on every
        // column that contains 8.
        for (int idx = 0; idx < symbolList[m_mainGame.lineRunCount].Count; idx++) {
            List<int> column = symbolList[m_mainGame.lineRunCount][idx];
            if (column.Contains(8)) {
                m_mainGame.wildCtrl.addBigWild(idx);
            }
        }
    }

    IEnumerator processBigWinAnim() {

        //賽事中無大獎動畫
        if(Fantasy.instance.isContest)
        {
            yield break;
        }

        // The big win plays when getMainGameWinBetBase() reaches 6 and no effect has been handled
        // yet. Both branches set the flag, so it plays at most once per show. In a contest the
        // method returns before the flag is touched.
        if (m_mainGame.getMainGameWinBetBase() >= 6 && !isShowOverWinEffect) {
            yield return new WaitForSeconds(1f);
            isShowOverWinEffect = true;
            long effectCoin = 0;
            // When the jackpot is not shown separately, it is added to this effect. For example,
            // mainGameWinCoin 300 and JackPotTotalWin 1000 give 1300.
            if (m_mainGame.isJackPot && !m_mainGame.gameRunData.jackPotInfo.isShowJackPotWin) {
                effectCoin = m_mainGame.gameRunData.mainGameWinCoin + m_mainGame.gameRunData.jackPotInfo.JackPotTotalWin;
            }
            else {
                effectCoin = m_mainGame.gameRunData.mainGameWinCoin;
            }
            m_mainGame.showWinAnim(effectCoin, false, false);
            // The effect is held for a fixed six seconds before the effect UI is closed.
            yield return new WaitForSeconds(6f);
            Layer.instance.winEffectUI.closeEffect();
        }
        else {
            isShowOverWinEffect = true;
        }
    }
    
    //免費機台顯示連線
    public void showFreeGameWinLine(Dictionary<int, G14LineInfo> lineInfo) {
        // Stops the main-game show so it does not keep redrawing lines during free games.
        if (showLineRoutine != null) StopCoroutine(showLineRoutine);
        StartCoroutine(processFreeGameWin(lineInfo));
    }

    public void showWinLine(bool isAuto) {
        // Clearing both flags lets the big-win and jackpot effects play again for the new spin.
        isShowOverWinEffect = false;
        isShowOverJPEffect = false;
        startShowLine(isAuto);
    }

    public void disableAllLine(bool removeBigWild = true) {
        // Symbol animations are cleared through the main game, and removeBigWild is passed on to
        // removeAllAnim.
        m_mainGame.removeAllAnim(removeBigWild);
        foreach (GameObject item in lineObjList) {
            item.SetActive (false);
        }
    }

    public void closeShowLine() {
        disableAllLine (true);
        // After the lines are hidden, this stops every coroutine on this component, including the
        // manual-play loop.
        StopAllCoroutines ();
    }
}
