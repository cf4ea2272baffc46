/*
 * Drives the win presentation after a spin by switching win-line objects on and off, asking the
 * main game to play symbol, money and big-win animations, and pacing each step with coroutine
 * waits. The entry point showWinLine starts mainGameShowWin. In manual play it shows each winning
 * line in turn and then hands off to RepeatSingle, which cycles the lines. In auto play it shows
 * all lines at once and calls autoSpinDecision. Free-game and bonus-entry sequences end by
 * starting the next bonus spin or Bonus3p1Start, and a line's money is zeroed in spinLineInfo
 * after it is first shown so later passes skip it.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class G11LineCtrl : MonoBehaviour
{
    public G11MainGame mainGame;
    /// <summary>
    /// Filled in Awake from the children in order, so child i is win line i; spinLineInfo keys
    /// index it directly, so child order must match line numbering.
    /// </summary>
    public List<GameObject> lineObjList = new List<GameObject>();
    void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            lineObjList.Add(transform.GetChild(i).gameObject);
        }
    }

    void Start()
    {
        // The reference is looked up by object name in Start, which replaces any Inspector value,
        // so calls into mainGame need Start to have run first.
        mainGame = GameObject.Find("MainGame").GetComponent<G11MainGame>();
    }

    public void showWinLine()
    {
        // Clears lines and animations left over from an earlier display before the new sequence
        // starts.
        disableLine_Anim();
        StartCoroutine(mainGameShowWin());
    }


    public IEnumerator mainGameShowWin()
    {
        // Copies the keys so the per-line loop can write entries back into spinLineInfo without
        // enumerating the dictionary it changes.
        var LineInfo = new List<int>(mainGame.gameData.spinLineInfo.Keys);
        mainGame.gameUI.LineMask.SetActive(false);
        // Jackpot first: the JP cells animate, then the coroutine waits for showWinAnim's returned
        // duration and credits the jackpot. jackPotWinCoin is reset to 0 so that amount is not
        // shown again.
        if (mainGame.isJP)
        {
            addJackPotAnim();
            mainGame.G11GameAudio.JPSymbol();
            yield return new WaitForSeconds(1.2f);
            mainGame.columnCtrl.destroyAnimList();
            yield return new WaitForSeconds(mainGame.showWinAnim(mainGame.jackPotWinCoin, true, false));
            mainGame.G11GameAudio.BackgRoundMusic.Play();
            mainGame.isShowJPWin = true;
            mainGame.showWinJumpMoney(mainGame.jackPotWinCoin);
            mainGame.jackPotWinCoin = 0;
        }
        mainGame.destroyAllAnim();
        // Manual play lights every line briefly, then shows one line at a time with its money.
        if (!mainGame.isAutoSpin())
        {
            mainGame.autoSpinDecision();
            mainGame.mainGameAuto = false;
            //show all win line anim
            foreach (KeyValuePair<int, G11LineInfo> info in mainGame.gameData.spinLineInfo)
            {
                // When isfifteenSymbol is positive, no line is lit. At 0 or below, every winning
                // line is lit.
                if (mainGame.isfifteenSymbol > 0)
                    break;
                else
                    lineObjList[info.Key].SetActive(true);
            }
            yield return new WaitForSeconds(1.0f);
            disableLine_Anim();
            mainGame.gameUI.LineMask.SetActive(true);
            // When isfifteenSymbol is 0 or more, the first pass plays the fifteen-symbol animation
            // and shows the total, then breaks, so per-line display is skipped. With no winning
            // lines the body never runs.
            foreach (int idx in LineInfo)
            {
                if (mainGame.isfifteenSymbol >= 0)
                {
                    yield return new WaitForSeconds(1.0f);
                    mainGame.columnCtrl.addisfifteenSymbol(mainGame.isfifteenSymbol);
                    mainGame.directShowTotalWinMoney();
                    yield return new WaitForSeconds(2.0f);
                    break;
                }
                //only show one line anim
                mainGame.showSymbolAnim(idx, mainGame.gameData.spinLineInfo[idx].WinCount);
                //winCoin
                if (mainGame.gameData.spinLineInfo[idx].WinMoney > 0)
                {
                    mainGame.showWinJumpMoney(mainGame.gameData.spinLineInfo[idx].WinMoney);
                    // G11LineInfo is a struct, so a copy with WinMoney 0 is built and stored back.
                    // This stops RepeatSingle from showing the same money again.
                    G11LineInfo info1;
                    info1.WinMoney = 0;
                    info1.WinSymbol = mainGame.gameData.spinLineInfo[idx].WinSymbol;
                    info1.WinCount = mainGame.gameData.spinLineInfo[idx].WinCount;
                    mainGame.gameData.spinLineInfo[idx] = info1;
                }
                yield return new WaitForSeconds(2.0f);
                mainGame.destroyAllAnim();
                lineObjList[idx].SetActive(false);
            }
            // A win of at least 6 from getWinBetBase also plays the big-win animation, waiting its
            // returned duration plus 1 s.
            if (mainGame.getWinBetBase() >= 6)
            {
                yield return new WaitForSeconds(mainGame.showWinAnim(mainGame.gameData.mainGameWinCoin, false, false) + 1.0f);
            }
            Layer.instance.topInfo.updateCoin(0);
            // Keeps cycling the winning lines until RepeatSingle's fifteen-symbol check stops it
            // or the coroutine is stopped.
            StartCoroutine(RepeatSingle());
        }
        else
        {
            // Auto play shows all lines together with no per-line money, then hands control back
            // to autoSpinDecision.
            mainGame.mainGameAuto = true;
            if (mainGame.gameData.spinLineInfo.Count > 0)
            {
                foreach (KeyValuePair<int, G11LineInfo> info in mainGame.gameData.spinLineInfo)
                {
                    lineObjList[info.Key].SetActive(true);
                }
                mainGame.G11GameAudio.AUTOWIN();
                yield return new WaitForSeconds(1.0f);
                disableLine_Anim();
                mainGame.gameUI.LineMask.SetActive(true);
                foreach (KeyValuePair<int, G11LineInfo> info in mainGame.gameData.spinLineInfo)
                {
                    mainGame.showSymbolAnim(info.Key, mainGame.gameData.spinLineInfo[info.Key].WinCount);
                    // Waits one frame between lines, so every line's animation starts almost at
                    // once.
                    yield return null;
                }
            }
            if (mainGame.getWinBetBase() >= 6)
            {
                yield return new WaitForSeconds(mainGame.showWinAnim(mainGame.gameData.mainGameWinCoin, false, false) + 1.0f);
                mainGame.G11GameAudio.BackgRoundMusic.Play();
                mainGame.directShowTotalWinMoney();
            }
            else
            {
                mainGame.G11GameAudio.winCoin();
                mainGame.directShowTotalWinMoney();
                yield return new WaitForSeconds(1.0f);
            }
            Layer.instance.topInfo.updateCoin(0);
            // Clears RoundOver and pauses 1 s before autoSpinDecision picks the next action.
            mainGame.RoundOver = false;
            yield return new WaitForSeconds(1.0f);
            mainGame.autoSpinDecision();
        }
    }

    /// <summary>
    /// Repeats forever: all lines for 1 s, then each line for 2 s, then it starts itself again. It
    /// exits at once when isfifteenSymbol is 0 or more, hiding the lines and the mask.
    /// </summary>
    public IEnumerator RepeatSingle()
    {
        if (mainGame.isfifteenSymbol >= 0)
        {
            disableLine_Anim();
            mainGame.gameUI.LineMask.SetActive(false);
            yield break;
        }
        var LineInfo = new List<int>(mainGame.gameData.spinLineInfo.Keys);
        //show line
        foreach (KeyValuePair<int, G11LineInfo> info in mainGame.gameData.spinLineInfo)
        {
            lineObjList[info.Key].SetActive(true);
        }
        yield return new WaitForSeconds(1.0f);
        disableLine_Anim();
        foreach (int idx in LineInfo)
        {
            mainGame.showSymbolAnim(idx, mainGame.gameData.spinLineInfo[idx].WinCount);
            if (mainGame.gameData.spinLineInfo[idx].WinMoney > 0)
            {
                mainGame.showWinJumpMoney(mainGame.gameData.spinLineInfo[idx].WinMoney);
                G11LineInfo info1;
                info1.WinMoney = 0;
                info1.WinSymbol = mainGame.gameData.spinLineInfo[idx].WinSymbol;
                info1.WinCount = mainGame.gameData.spinLineInfo[idx].WinCount;
                mainGame.gameData.spinLineInfo[idx] = info1;
            }
            yield return new WaitForSeconds(2.0f);
            mainGame.destroyAllAnim();
            lineObjList[idx].SetActive(false);
        }
        StartCoroutine(RepeatSingle());
    }


    public void addJackPotAnim()
    {
        // The grid is a list of columns (posX), each a list of rows (posY) whose values are boxed
        // longs, hence the (int)(long) cast.
        List<object> result = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];
        List<int> aRow;
        for (int iPosX = 0; iPosX < result.Count; iPosX++)
        {
            aRow = ((List<object>)result[iPosX]).ConvertAll<int>(s => (int)(long)s);
            for (int iPosY = 0; iPosY < aRow.Count; iPosY++)
            {
                // Every cell holding symbol id 9 gets a JP animation at its column and row.
                if (aRow[iPosY] == 9)
                {
                    mainGame.columnCtrl.addAnimByIdx(iPosX, iPosY, G11SymbolType.JP);
                }
            }
        }
    }

    public IEnumerator showFreeGameShowWin()
    {
        // bonusNowSpinCount counts from 1, so spin 1 reads entry 0 of the free-game line data.
        Dictionary<int, G11LineInfo> LineInfo = mainGame.gameData.freeGameInfo.SpinLineInfo[mainGame.bonusNowSpinCount - 1];
        long lineWinCoin = 0;
        yield return new WaitForSeconds(1.0f);
        mainGame.StopAllBigWild();
        if (LineInfo.Count > 0)
        {
            mainGame.columnCtrl.destroyAnimList();

            yield return new WaitForSeconds(0.5f);
            foreach (KeyValuePair<int, G11LineInfo> info in LineInfo)
            {
                lineObjList[info.Key].SetActive(true);
                // Adds up all line wins so a single total is shown, e.g. lines paying 20 and 30
                // show 50.
                lineWinCoin += info.Value.WinMoney;
            }
            yield return new WaitForSeconds(1.0f);
            disableLine_Anim();
            mainGame.showWinJumpMoney(lineWinCoin);
            // The fifteen-symbol animation gets 4 s, against 1.5 s otherwise.
            if (mainGame.isfifteenSymbol >= 0)
            {
                mainGame.columnCtrl.addisfifteenSymbol(mainGame.isfifteenSymbol);
                yield return new WaitForSeconds(4.0f);
            }
            else
            {
                yield return new WaitForSeconds(1.5f);
            }
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }
        mainGame.columnCtrl.destroyAnimList();
        // Chains into the next free-game spin after the animations are cleared.
        StartCoroutine(mainGame.bonusGameSpin());
    }

    public IEnumerator StartBonusSymbolAnim()
    {
        long EnterBonuslineWinCoin = 0;
        Dictionary<int, G11LineInfo> mainGameLineInfo = mainGame.gameData.spinLineInfo;
        if (mainGameLineInfo.Count > 0)
        {
            foreach (KeyValuePair<int, G11LineInfo> info in mainGameLineInfo)
            {
                lineObjList[info.Key].SetActive(true);
                EnterBonuslineWinCoin = EnterBonuslineWinCoin + info.Value.WinMoney;
                // Lines are shown together and their wins are summed before the bonus symbols
                // animate.
                mainGame.showSymbolAnim(info.Key, mainGameLineInfo[info.Key].WinCount);
            }
            yield return new WaitForSeconds(1.5f);
            mainGame.showWinJumpMoney(EnterBonuslineWinCoin);
            yield return new WaitForSeconds(0.5f);
            disableLine_Anim();
        }
        // One entry per column, holding the row of symbol 10 or -1. Only columns with a row get a
        // BONUS animation.
        var symbolIdxList = getBonusSymbolIdx();
        for (int posX = 0; posX < symbolIdxList.Count; posX++)
        {
            int posY = symbolIdxList[posX];
            if (posY != -1)
                mainGame.columnCtrl.addAnimByIdx(posX, posY, G11SymbolType.BONUS);
        }
        yield return new WaitForSeconds(1.5f);
        disableLine_Anim();
        mainGame.Bonus3p1Start();
    }

    /// <summary>
    /// Also destroys all symbol animations through mainGame, not just the line objects.
    /// </summary>
    public void disableLine_Anim()
    {
        mainGame.destroyAllAnim();
        foreach (var obj in lineObjList)
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// For each column, returns the first row holding symbol 10, or -1 if there is none; e.g.
    /// column [3,10,10] gives 1 and [3,4,5] gives -1.
    /// </summary>
    public List<int> getBonusSymbolIdx()
    {
        List<object> results = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];
        List<int> retList = new List<int>();
        for (int posX = 0; posX < results.Count; posX++)
        {
            List<long> iResultDatas = ((List<object>)results[posX]).ConvertAll<long>(s => (long)s);
            if (iResultDatas.Contains(10))
                retList.Add(iResultDatas.IndexOf(10));
            else
                retList.Add(-1);
        }
        return retList;
    }

    /// <summary>
    /// Same scan as getBonusSymbolIdx but for symbol 8: e.g. columns [8,1,2] and [1,2,3] give
    /// [0,-1].
    /// </summary>
    public List<int> getWildSymbolIdx()
    {
        List<int> retList = new List<int>();
        List<object> results = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];
        for (int posX = 0; posX < results.Count; posX++)
        {
            List<long> iResultDatas = ((List<object>)results[posX]).ConvertAll<long>(s => (long)s);
            if (iResultDatas.Contains(8))
                retList.Add(iResultDatas.IndexOf(8));
            else
                retList.Add(-1);
        }
        return retList;
    }
}
