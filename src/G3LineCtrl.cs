/*
 * Shows a spin's winning paylines and hands control back to the main game. A single tracked
 * coroutine from showWinLine can show the jackpot cells and win, then light every winning line. In
 * manual play it then steps through the lines one by one and restarts itself until it is stopped.
 * In auto play it animates all winning symbols at once, shows the big-win effect, and calls
 * autoSpin. Free game results take a separate path that ends in continueFreeGame. Separate helpers
 * scan the spin's symbol grid to place bonus and jackpot symbol animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class G3LineCtrl : MonoBehaviour
{
    /// <summary>
    /// Child order matters: the key of each spinLineInfo entry indexes this list, so line object i
    /// must be child i.
    /// </summary>
    List<GameObject> lineObjList = new List<GameObject>();

    G3MainGame mainGame;

    /// <summary>
    /// The two flags are cleared only in showWinLine, not on the coroutine's self-restart, so each
    /// effect plays at most once per showWinLine call.
    /// </summary>
    bool isShowOverWinEffect;
    bool isShowOverJPEffect;
    /// <summary>
    /// Holding the handle lets a new showing stop the looping coroutine before starting another.
    /// </summary>
    Coroutine winLineRoutine;
    void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            lineObjList.Add(transform.GetChild(i).gameObject);
        }
    }

    void Start()
    {
        // Every method that reads mainGame needs Start to have run first, including
        // disableAllLine.
        mainGame = GameObject.Find("MainGame").GetComponent<G3MainGame>();
    }

    /// <summary>
    /// 秀出中獎線
    /// </summary>
    public void showWinLine(bool isAuto)
    {
        isShowOverWinEffect = false;
        isShowOverJPEffect = false;
        startShowLine(isAuto);
    }

    void startShowLine(bool isAuto)
    {
        disableAllLine();
        if (winLineRoutine != null)
        {
            StopCoroutine(winLineRoutine);
        }
        winLineRoutine = StartCoroutine(showG3WinLine(isAuto));
    }

    /// <summary>
    /// 展示特殊線
    /// </summary>
    IEnumerator showG3WinLine(bool isAuto)
    {
        mainGame.gameUI.showWinLineMask.SetActive(false);
        // The keys are copied because the manual loop replaces dictionary entries while it walks
        // them.
        List<int> buffer = new List<int>(mainGame.gameData.spinLineInfo.Keys);
        yield return new WaitForSeconds(0.2f);

        if (mainGame.isJackPot)
        {
            addJackPotAnim();
            yield return new WaitForSeconds(1.2f);
            // jackPotWinCoin is zeroed at 189, so when the loop restarts the jackpot cells animate
            // again but the money is not shown again.
            if (mainGame.jackPotWinCoin > 0)
            {
                if (mainGame.gameData.jackPotInfo.isShowJackPotWin && isShowOverJPEffect == false)
                {
                    isShowOverJPEffect = true;
                    long jpcoin = mainGame.gameData.jackPotInfo.JackPotTotalWin;
                    // showWinAnim returns a duration in seconds, which the coroutine waits out
                    // before adding the jackpot to the win text.
                    yield return new WaitForSeconds(mainGame.showWinAnim(jpcoin, true, false));
                    mainGame.addWinMoneyTxt(jpcoin);
                }
                else
                {
                    mainGame.showWinLineMoney(mainGame.gameData.jackPotInfo.JackPotTotalWin);
                    yield return new WaitForSeconds(1f);
                }
            }
            mainGame.jackPotWinCoin = 0;
        }
        foreach (KeyValuePair<int, G3LineInfo> info in mainGame.gameData.spinLineInfo)
        {
            lineObjList[info.Key].SetActive(true);
        }
        mainGame.gameAudio.ShowLineSound();
        yield return new WaitForSeconds(1f);
        disableAllLine();
        if (!isAuto)
        {
            mainGame.gameUI.showWinLineMask.SetActive(true);
            for (int i = 0; i < buffer.Count; i++)
            {
                // When isFifteenSymbol is 0 or more, the per-line display is skipped: one symbol
                // call, the total money, then break.
                if (mainGame.isFifteenSymbol >= 0)
                {
                    mainGame.columnCtrl.addIsFifteenSymbol(mainGame.isFifteenSymbol);
                    mainGame.showTotalWinMoney();
                    yield return new WaitForSeconds(2f);
                    break;
                }
                mainGame.showSymbolAnim(buffer[i], mainGame.gameData.spinLineInfo[buffer[i]].WinCount);
                if (mainGame.gameData.spinLineInfo[buffer[i]].WinMoney > 0)
                {
                    mainGame.showWinLineMoney(mainGame.gameData.spinLineInfo[buffer[i]].WinMoney);

                    // The stored line keeps its symbol and count but gets WinMoney 0, so the check
                    // at 211 stops its money text from showing again on later passes of the loop.
                    G3LineInfo updateInfo = new G3LineInfo()
                    {
                        WinMoney = 0,
                        WinSymbol = mainGame.gameData.spinLineInfo[buffer[i]].WinSymbol,
                        WinCount = mainGame.gameData.spinLineInfo[buffer[i]].WinCount
                    };
                    mainGame.gameData.spinLineInfo[buffer[i]] = updateInfo;
                }
                mainGame.gameAudio.ShowLineSound();
                yield return new WaitForSeconds(1.2f);
                // Animations are destroyed, then a frame passes before the line object is hidden.
                mainGame.destroyAllAnim();
                yield return null;
                lineObjList[buffer[i]].SetActive(false);
            }

            // The big-win effect needs a getMainGameWinBetBase value of at least 6 and runs once
            // per showWinLine.
            if (mainGame.getMainGameWinBetBase() >= 6 && isShowOverWinEffect == false)
            {            
                yield return new WaitForSeconds(1f);
                isShowOverWinEffect = true;
                long effectCoin = 0;
                // The jackpot is added to the effect amount only when its own animation was not
                // shown at 180. Otherwise it would be counted in both effects.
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
            if (Fantasy.instance.isContest)
            {
                Layer.instance.contestGameUI.getContestState();
                // In contest mode the loop ends with the contest result once ContestCoin reaches 0
                // or less. Otherwise it keeps going.
                if (Fantasy.instance.playerData.ContestCoin <= 0)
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
                // Restarting replays the whole showing with the flags left set, so manual display
                // cycles until another call stops winLineRoutine or closeShowLine runs.
                startShowLine(isAuto);
            }
        }
        else
        {
            // In auto play, all winning symbols animate together with no per-line waits, and the
            // coroutine finishes by starting the next spin.
            if (mainGame.gameData.spinLineInfo.Count > 0)
            {
                mainGame.gameUI.showWinLineMask.SetActive(true);
                foreach (KeyValuePair<int, G3LineInfo> info in mainGame.gameData.spinLineInfo)
                {
                    if (mainGame.isFifteenSymbol >= 0)
                    {
                        yield return new WaitForSeconds(1f);
                        mainGame.columnCtrl.addIsFifteenSymbol(mainGame.isFifteenSymbol);
                        yield return new WaitForSeconds(2f);
                        break;
                    }
                    mainGame.showSymbolAnim(info.Key, mainGame.gameData.spinLineInfo[info.Key].WinCount);
                }
            }

            mainGame.showTotalWinMoney();
            Layer.instance.topInfo.updateCoin(0);
            yield return new WaitForSeconds(1.2f);

            if (mainGame.getMainGameWinBetBase() >= 6 && isShowOverWinEffect == false)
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

    public void showFreeGameWinLine(Dictionary<int, G3LineInfo> lineInfo)
    {
        if (winLineRoutine != null)
        {
            StopCoroutine(winLineRoutine);
        }
        // This coroutine is not stored in winLineRoutine, so only closeShowLine's
        // StopAllCoroutines can stop it early.
        StartCoroutine(showFreeGameAllWinLine(lineInfo));
    }

    /// <summary>
    /// 展示免費遊戲線
    /// </summary>
    IEnumerator showFreeGameAllWinLine(Dictionary<int, G3LineInfo> lineInfo)
    {
        // This sums every winning line's money so a single total is shown for the free spin.
        long lineWinCoin = 0;
        if (lineInfo.Count > 0)
        {         
            foreach (KeyValuePair<int, G3LineInfo> info in lineInfo)
            {
                lineObjList[info.Key].SetActive(true);
                lineWinCoin += info.Value.WinMoney;
            }
            // With isFifteenSymbol set, the big wild is added first and the lines are cleared.
            // After 1 s the fifteen-symbol animation plays with the summed money, and after 3 s
            // the free game continues.
            if (mainGame.isFifteenSymbol >= 0)
            {
                yield return new WaitForSeconds(1f);
                mainGame.columnCtrl.showNextBigWildAnim();
                mainGame.columnCtrl.addFreeGameBigWild();
                disableAllLine();
                yield return new WaitForSeconds(1f);
                mainGame.columnCtrl.addIsFifteenSymbol(mainGame.isFifteenSymbol);
                mainGame.gameAudio.ShowLineSound();
                mainGame.showWinLineMoney(lineWinCoin);
                yield return new WaitForSeconds(3f);
                disableAllLine();
                mainGame.continueFreeGame();
                yield break;
            }
            mainGame.showWinLineMoney(lineWinCoin);

            mainGame.gameAudio.ShowLineSound();

            mainGame.columnCtrl.showNextBigWildAnim();
            mainGame.columnCtrl.addFreeGameBigWild();

            yield return new WaitForSeconds(2f);
            disableAllLine();
            mainGame.continueFreeGame();
        }
        else
        {
            // With no winning lines, the big wild is still added and the free game continues after
            // one extra frame.
            yield return new WaitForSeconds(1f);
            mainGame.columnCtrl.addFreeGameBigWild();
            disableAllLine();
            yield return null;
            mainGame.continueFreeGame();
        }
    }

    /// <summary>
    /// 關閉所有遊戲線
    /// </summary>
    public void disableAllLine()
    {
        // Clearing lines also destroys every symbol animation the main game holds.
        mainGame.destroyAllAnim();
        foreach (GameObject obj in lineObjList)
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// 取得遊戲線數量
    /// </summary>
    public int getLineCount()
    {
        return lineObjList.Count;
    }

    public void closeShowLine()
    {
        disableAllLine();
        // This also stops any free game or bonus coroutine running on this component, not just
        // winLineRoutine.
        StopAllCoroutines();
    }

    /// <summary>
    /// 取得最大金額的中獎字典Key
    /// </summary>
    int getMaxWinLineInfoKey()
    {
        // Only a strictly larger WinMoney replaces the stored key. Ties keep the first line met,
        // and key 0 is returned when no line has money above 0.
        long win_coin = 0;
        int key = 0;
        foreach(KeyValuePair<int, G3LineInfo> info in mainGame.gameData.spinLineInfo)
        {
            if (info.Value.WinMoney >win_coin)
            {
                win_coin = info.Value.WinMoney;
                key = info.Key;
            }
        }
        return key;
    }

    /// <summary>
    /// 秀出Bonus動畫
    /// </summary>
    public IEnumerator showBonusGameSymbolAnim() {
        List<int> symbolIdxList = getBonusSymbolIdx();
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < symbolIdxList.Count; i++)
        {
            int idx = symbolIdxList[i];
            if (idx != -1)
            {              
                mainGame.columnCtrl.addAnimByIdx(i, idx, G3SymbolType.BAR_BONUS);
            }
        }
        yield return new WaitForSeconds(0.6f);
        disableAllLine();
        mainGame.openChoseUI();
        foreach (KeyValuePair<int, G3LineInfo> info in mainGame.gameData.spinLineInfo)
        {
            lineObjList[info.Key].SetActive(true);
        }
        mainGame.showTotalWinMoney();
        StopCoroutine("showBonusGameSymbolAnim");     
    }

    /// <summary>
    /// 取得Bonus Index
    /// </summary>
    List<int> getBonusSymbolIdx()
    {
        // MainGameSymbolList is read as a list of columns whose cells are boxed long values. The
        // unboxing cast only succeeds if they really are long.
        List<object> tempResultObj = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];
        List<int> symbolIdxList = new List<int>();
        for (int i = 0; i < tempResultObj.Count; i++)
        {
            List<long> lsymdolList = ((List<object>)tempResultObj[i]).ConvertAll(s => (long)s);
            if (lsymdolList.Contains(10L))
            {
                // Only the first 10 in a column is recorded. For example, column [3, 10, 10] gives
                // row 1, and a column without 10 gives -1, which the caller skips.
                symbolIdxList.Add(lsymdolList.IndexOf(10));
            }
            else
            {
                symbolIdxList.Add(-1);
            }
        }
        return symbolIdxList;
    }

    /// <summary>
    /// 秀出JackPot動畫
    /// </summary>
    public void addJackPotAnim()
    {
        List<object> tempResultObj = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];

        for (int x = 0; x < tempResultObj.Count; x++)
        {
            // Each cell is unboxed as long, then narrowed to int.
            List<int> symbolIdxList = ((List<object>)tempResultObj[x]).ConvertAll(s => (int)(long)s);
            for (int y = 0; y < symbolIdxList.Count; y++)
            {
                // Unlike the bonus scan, every cell holding 9 gets an animation, not just the
                // first one in its column.
                if(symbolIdxList[y] == 9)
                {
                    mainGame.columnCtrl.addAnimByIdx(x, y, G3SymbolType.BAR_JACKPOT);
                }
            }
        }
    }
}
