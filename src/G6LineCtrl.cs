using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows the win result: the jackpot, all winning lines, then each line in turn. Manual play loops
/// this; in auto-spin it shows everything once and continues. Each child is a line, by line index.
/// </summary>
public class G6LineCtrl : MonoBehaviour
{
    private List<GameObject> lineObjList = new List<GameObject>();

    private G6MainGame mainGame;

    private bool isShowOverWinEffect = false;
    private bool isShowOverJPEffect = false;

    void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            lineObjList.Add(transform.GetChild(i).gameObject);
        }
    }

    void Start()
    {
        mainGame = GameObject.Find("MainGame").GetComponent<G6MainGame>();
    }

    public void showWinLine(bool isAuto)
    {
        isShowOverWinEffect = false;
        isShowOverJPEffect = false;
        startShowLine(isAuto);
    }

    private void startShowLine(bool isAuto)
    {
        disableAllLine();
        StartCoroutine(showAllWinLine(isAuto));
    }

    private IEnumerator showAllWinLine(bool isAuto)
    {
        mainGame.gameUI.showWinLineMask.SetActive(false);
        // The keys are copied so the loop below can write back line info while going through them.
        List<int> lineKeys = new List<int>(mainGame.gameData.spinLineInfo.Keys);

        yield return new WaitForSeconds(.2f);

        if (mainGame.isJackPot)
        {
            addJackPotAnim();
            yield return new WaitForSeconds(1.2f);
            if (mainGame.jackPotWinCoin > 0)
            {
                // The jackpot's own effect plays once a result; later passes show the amount.
                if (mainGame.gameData.jackPotInfo.isShowJackPotWin && !isShowOverJPEffect)
                {
                    isShowOverJPEffect = true;
                    long jpCoin = mainGame.gameData.jackPotInfo.JackPotTotalWin;
                    yield return new WaitForSeconds(mainGame.showWinAnim(jpCoin, true));
                    mainGame.addWinMoneyTxt(jpCoin);
                }
                else
                {
                    mainGame.showWinLineMoney(mainGame.gameData.jackPotInfo.JackPotTotalWin);
                    yield return new WaitForSeconds(1);
                }
            }
            mainGame.jackPotWinCoin = 0;
        }

        foreach (var line in mainGame.gameData.spinLineInfo)
        {
            lineObjList[line.Key].SetActive(true);
        }
        mainGame.gameAudio.ShowLineSound();
        yield return new WaitForSeconds(1f);

        disableAllLine();
        yield return null;

        if (!isAuto)
        {
            mainGame.gameUI.showWinLineMask.SetActive(true);
            foreach (int idx in lineKeys)
            {
                mainGame.showSymbolAnim(idx, mainGame.gameData.spinLineInfo[idx].WinCount);
                if (mainGame.gameData.spinLineInfo[idx].WinMoney > 0)
                {
                    mainGame.showWinLineMoney(mainGame.gameData.spinLineInfo[idx].WinMoney);
                    // Zeroed once shown, so the replays highlight the line without paying it again.
                    G6LineInfo info = mainGame.gameData.spinLineInfo[idx];
                    info.WinMoney = 0;
                    mainGame.gameData.spinLineInfo[idx] = info;
                }
                mainGame.gameAudio.ShowLineSound();
                yield return new WaitForSeconds(1.2f);

                mainGame.destroyAllAnim();
                yield return null;
                lineObjList[idx].SetActive(false);
            }

            yield return StartCoroutine(showBigWin());
            Layer.instance.topInfo.updateCoin(0);
            if (Fantasy.instance.isContest)
            {
                Layer.instance.contestGameUI.getContestState();
            }
            if (Fantasy.instance.isContest && Fantasy.instance.playerData.ContestCoin <= 0)
            {
                mainGame.showContestResult();
            }
            else
            {
                // Manual play replays the lines until a new spin stops it.
                startShowLine(isAuto);
            }
        }
        else
        {
            if (mainGame.gameData.spinLineInfo.Count > 0)
            {
                mainGame.gameUI.showWinLineMask.SetActive(true);
                foreach (int idx in lineKeys)
                {
                    mainGame.showSymbolAnim(idx, mainGame.gameData.spinLineInfo[idx].WinCount);
                }
                mainGame.gameAudio.ShowLineSound();
            }
            mainGame.shwoTotalWinMoney();
            Layer.instance.topInfo.updateCoin(0);
            yield return new WaitForSeconds(1.2f);
            yield return StartCoroutine(showBigWin());
            // In auto-spin the next spin starts after the effects, instead of looping.
            mainGame.autoSpin();
        }
    }

    /// <summary>
    /// The big-win effect, when the win is at least 6 times the bet, once a result. It includes the
    /// jackpot only if the jackpot had no effect of its own.
    /// </summary>
    private IEnumerator showBigWin()
    {
        if (mainGame.getMainGameWinBetBase() >= 6 && !isShowOverWinEffect)
        {
            yield return new WaitForSeconds(1);
            isShowOverWinEffect = true;
            long effectCoin = mainGame.gameData.mainGameWinCoin;
            if (mainGame.isJackPot && !mainGame.gameData.jackPotInfo.isShowJackPotWin)
            {
                effectCoin += mainGame.gameData.jackPotInfo.JackPotTotalWin;
            }
            yield return new WaitForSeconds(mainGame.showWinAnim(effectCoin));
        }
    }

    public void disableAllLine()
    {
        mainGame.destroyAllAnim();
        foreach (GameObject line in lineObjList)
        {
            line.SetActive(false);
        }
    }

    /// <summary>
    /// 關閉全部特效和停止字程序
    /// </summary>
    public void closeShowLine()
    {
        disableAllLine();
        StopAllCoroutines();
    }

    /// <summary>
    /// The bonus symbols animate, then the flower pick opens over the spin's winning lines.
    /// </summary>
    public IEnumerator showBonusGameSymbolAnim()
    {
        List<object> columns = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];

        yield return new WaitForSeconds(.5f);
        mainGame.gameAudio.BGMPause(true);
        for (int i = 0; i < columns.Count; i++)
        {
            int row = ((List<object>)columns[i]).IndexOf((long)G6SymbolType.BAR_BONUS);
            if (row != -1)
            {
                mainGame.columnCtrl.addAnimByIdx(i, row, G6SymbolType.BAR_BONUS);
            }
        }
        yield return new WaitForSeconds(1f);
        disableAllLine();
        yield return null;
        mainGame.openChoseUI();

        foreach (var line in mainGame.gameData.spinLineInfo)
        {
            lineObjList[line.Key].SetActive(true);
        }
        mainGame.shwoTotalWinMoney();
    }

    /// <summary>
    /// 顯示JackPot符號動畫
    /// </summary>
    public void addJackPotAnim()
    {
        List<object> columns = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];
        for (int i = 0; i < columns.Count; i++)
        {
            List<object> symbols = (List<object>)columns[i];
            for (int j = 0; j < symbols.Count; j++)
            {
                if ((long)symbols[j] == (long)G6SymbolType.BAR_JACKPOT)
                {
                    mainGame.columnCtrl.addAnimByIdx(i, j, G6SymbolType.BAR_JACKPOT);
                }
            }
        }
    }
}
