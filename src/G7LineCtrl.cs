/*
 * Shows the winning pay lines after a spin, with one line object per child indexed by the keys of
 * gameData.spinLineInfo. showWinLine starts a coroutine that may first play the jackpot and
 * big-win effects. In manual mode it then steps through the lines one at a time and restarts
 * itself; in auto mode it shows all lines at once and calls autoSpin. Separate coroutines show the
 * bonus symbols before the chooser UI, and show free-game lines before the free game continues.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class G7LineCtrl : MonoBehaviour {
    G7MainGame mainGame;
    List<GameObject> lineObjList = new List<GameObject>();
    bool isShowOverWinEffect = false;
    bool isShowOverJPEffect = false;
    /// <summary>
    /// Handle of the current win-line loop, so that a restart or a free-game display can stop it
    /// first.
    /// </summary>
    Coroutine showLineRoutine;

    void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            lineObjList.Add(transform.GetChild(i).gameObject);
        }
    }

    void Start()
    {
        mainGame = GameObject.Find("MainGame").GetComponent<G7MainGame>();
    }
    
    public void showWinLine(bool isAuto)
    {
        // Clearing these flags lets the jackpot and big-win animations play once for this result.
        // The loop's own restarts call startShowLine directly, so they do not replay them.
        isShowOverWinEffect = false;
        isShowOverJPEffect = false;
        startShowLine(isAuto);
    }

    void startShowLine(bool isAuto)
    {
        disableAllLine();
        // Only one win-line loop runs at a time.
        if (showLineRoutine != null) StopCoroutine(showLineRoutine);
        showLineRoutine = StartCoroutine(showAllWinLine(isAuto));
    }

    IEnumerator showAllWinLine( bool isAuto)
    {
        mainGame.gameUI.showWinLineMask.SetActive(false);

        // The keys are copied because the manual loop below writes back into spinLineInfo, which
        // would break enumeration of the live key collection.
        List<int> buffer = new List<int>(mainGame.gameData.spinLineInfo.Keys);

        yield return new WaitForSeconds(0.2f);

        // This class does not clear isJackPot, so on each restart the jackpot symbols and the 1.2
        // s wait repeat. jackPotWinCoin is zeroed after the first pass, so the coin display is
        // skipped from then on.
        if (mainGame.isJackPot)
        {
            addJackPotAnim();
            yield return new WaitForSeconds(1.2f);
            if (mainGame.jackPotWinCoin > 0)
            {
                if (mainGame.gameData.jackPotInfo.isShowJackPotWin && !isShowOverJPEffect)
                {
                    isShowOverJPEffect = true;
                    long jpcoin = mainGame.gameData.jackPotInfo.JackPotTotalWin;
                    // Waits for the duration showWinAnim returns, plus 2 s, before adding the
                    // jackpot to the win text.
                    yield return new WaitForSeconds(mainGame.showWinAnim(jpcoin,true) + 2);
                    mainGame.addWinMoneyTxt(jpcoin);
                }
                else
                {
                    mainGame.showWinLineMoney(mainGame.gameData.jackPotInfo.JackPotTotalWin);
                    yield return new WaitForSeconds(1);
                }
            }
            mainGame.jackPotWinCoin = 0;
        }

        foreach (var item in mainGame.gameData.spinLineInfo)
        {
            lineObjList[item.Key].SetActive(true);
        }

        mainGame.gameAudio.AllLineSound();

        yield return new WaitForSeconds(1f);

        disableAllLine();

        if (!isAuto)
        {
            mainGame.gameUI.showWinLineMask.SetActive(true);

            foreach (int key in buffer)
            {
                // For each line in turn: animations on its winning run, then its money, its sound,
                // and 1.2 s before clearing.
                mainGame.showSymbolAnim(key, mainGame.gameData.spinLineInfo[key].WinCount);
                if (mainGame.gameData.spinLineInfo[key].WinMoney > 0)
                {
                    mainGame.showWinLineMoney(mainGame.gameData.spinLineInfo[key].WinMoney);

                    // The entry is replaced with a copy whose WinMoney is 0, so later passes show
                    // this line without its money.
                    G7LineInfo info;
                    info.WinMoney = 0;
                    info.WinSymbol = mainGame.gameData.spinLineInfo[key].WinSymbol;
                    info.WinCount = mainGame.gameData.spinLineInfo[key].WinCount;


                    mainGame.gameData.spinLineInfo[key] = info;
                }

                mainGame.showLineSound(key, mainGame.gameData.spinLineInfo[key].WinCount);

                

                yield return new WaitForSeconds(1.2f);
                mainGame.destroyAllAnim();
                yield return null;
                lineObjList[key].SetActive(false);
            }

            // The big-win effect needs getMainGameWinBetBase() of 6 or more and shows once per
            // result.
            if (mainGame.getMainGameWinBetBase() >= 6 && !isShowOverWinEffect)
            {
                yield return new WaitForSeconds(1f);
                isShowOverWinEffect = true;

                long effectCoin = 0;
                
                // The jackpot total is added to the big-win amount only when its own win animation
                // was not shown above.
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

            #region CCC比賽遊戲
            // In a contest, the loop ends with the contest result once ContestCoin reaches 0.
            // Otherwise the display restarts and repeats until closeShowLine or a new showWinLine.
            if (Fantasy.instance.isContest)
            {
                Layer.instance.contestGameUI.getContestState();
                if (Fantasy.instance.playerData.ContestCoin <= 0)
                {
                    mainGame.showContestResult();
                    yield break;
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
            #endregion

        }
        else
        {
            // Auto mode shows every line at once, in a single pass, and ends by calling autoSpin.
            if (mainGame.gameData.spinLineInfo.Count > 0)
            {
                mainGame.gameUI.showWinLineMask.SetActive(true);
                foreach (var item in mainGame.gameData.spinLineInfo)
                {
                    mainGame.showSymbolAnim(item.Key, mainGame.gameData.spinLineInfo[item.Key].WinCount);
                }
                mainGame.gameAudio.ShowLineSound();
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

    public void disableAllLine()
    {
        mainGame.destroyAllAnim();
        foreach (var item in lineObjList)
        {
            item.SetActive(false);
        }
    }

    public int getLineCount()
    {
        return lineObjList.Count;
    }

    public void closeShowLine()
    {
        disableAllLine();
        // StopAllCoroutines also ends the bonus and free-game routines started by this component.
        StopAllCoroutines();
    }

    /// <summary>
    /// Returns the key of the line with the largest WinMoney, keeping the first on ties. With no
    /// line above 0 it returns 0.
    /// </summary>
    int getMaxWinLineInfoKey()
    {
        long maxCoin = 0;
        int maxCoinIdx = 0;
        foreach (var item in mainGame.gameData.spinLineInfo)
        {
            if (item.Value.WinMoney > maxCoin)
            {
                maxCoin = item.Value.WinMoney;
                maxCoinIdx = item.Key;
            }
        }
        return maxCoinIdx;
    }
    public IEnumerator showBonusGameSymbolAnim()
    {
        // One entry per column: the row of the bonus symbol, or -1.
        List<int> symbolIdxList = getBonusSymbolIdx();
        yield return new WaitForSeconds(0.5f);
        mainGame.gameAudio.BGMPause(true);
        for (int i = 0; i < symbolIdxList.Count; i++)
        {
            int idx = symbolIdxList[i];
            if (idx == -1)
            {
                continue;
            }
            mainGame.columnCtrl.addAnimByIdx(i, idx, G7SymbolType.BAR_BONUS);
        }

        yield return new WaitForSeconds(1f);

        foreach (var item in mainGame.gameData.spinLineInfo)
        {
            lineObjList[item.Key].SetActive(true);
        }

        mainGame.shwoTotalWinMoney();

        StopCoroutine("showBonusGameSymbolAnim");

        yield return new WaitForSeconds(1f);
        disableAllLine();

        // The chooser UI opens after the bonus symbols and lines have shown.
        mainGame.openChoseUI();
    }

    List<int> getBonusSymbolIdx()
    {
        // The raw result holds each column as a list of boxed long values, so each is cast to long
        // before the search. IndexOf gives the first row holding 10: [3, 10, 5, 10] gives 1.
        List<object> symbolList = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];
        List<int> resultList = new List<int>();
        for (int i = 0; i < symbolList.Count; i++)
        {
            List<long> tempList = ((List<object>)symbolList[i]).ConvertAll(delegate (object s) { return (long)s; });
            if (tempList.Contains(10))
            {
                resultList.Add(tempList.IndexOf(10));
            }
            else
            { 
                resultList.Add(-1);
            }
        }
        return resultList;
    }


    public void showFreeGameWinLine(Dictionary<int, G7LineInfo> lineInfo)
    {
        // Stops the running main win-line loop before starting the free-game display.
        if (showLineRoutine != null) StopCoroutine(showLineRoutine);
        StartCoroutine(showFreeGameAllWinLine(lineInfo));
    }

    IEnumerator showFreeGameAllWinLine(Dictionary<int,G7LineInfo> lineInfo)
    {
        // All line wins are summed and shown as one amount.
        long lineWinCoin = 0;
        yield return new WaitForSeconds(1);
        if (lineInfo.Count > 0)
        {
            // Lock symbols are removed in both branches before continueFreeGame is called.
            mainGame.columnCtrl.removeLockSymbol();
            foreach (var key in lineInfo.Keys)
            {
                lineObjList[key].SetActive(true);
                lineWinCoin += lineInfo[key].WinMoney;
                mainGame.columnCtrl.showAnim(key, lineInfo[key].WinCount);
            }

            mainGame.showWinLineMoney(lineWinCoin);
            
            mainGame.gameAudio.ShowLineCatSound();
            yield return new WaitForSeconds(2);
            disableAllLine();
            yield return null;
            yield return new WaitForSeconds(1);
            // Hands control back to the free game once the lines are cleared.
            mainGame.continueFreeGame();
        }
        else
        {
            yield return new WaitForSeconds(1f);
            mainGame.columnCtrl.removeLockSymbol();
            disableAllLine();
            mainGame.continueFreeGame();
        }
    }

    public void addJackPotAnim()
    {
        List<object> symbolList = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];
        for (int i = 0; i < symbolList.Count; i++)
        {
            // Boxed longs must be unboxed as long before narrowing to int.
            List<int> pResult = ((List<object>)symbolList[i]).ConvertAll(delegate (object s) { return (int)(long)s; });
            List<int> scatterList = pResult.FindAll(
                delegate (int smbol)
                {
                    return smbol == 9; //Scatter
                }
            );

            if (scatterList.Count >= 4)
            {
                // Each column with four or more scatters (9) gets the jackpot bar animation on
                // slot 0.
                mainGame.columnCtrl.addAnimByIdx(i, 0, G7SymbolType.BAR_JACKPOT);
            }
        }

        
        // The frame is added at column 3, slot 0, even when no column qualified.
        mainGame.columnCtrl.addAnimByIdx(3, 0, G7SymbolType.BAR_JACKPOT_FRAME);
    }
}
