/*
 * Plays a prepared sequence of free spins from the free-game data, one spin per symbol list.
 * startFreeGame resets the counter and starts the first spin. Each later spin runs when
 * G3BonusGame.continueFreeGame calls freeGameSpin. After the last spin, the total win is shown and
 * the bonus game is closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G3FreeGame : MonoBehaviour
{

    G3BonusGame bonusGame;
    G3ColumnCtrl columnCtrl;
    G3MainGame mainGame;
    G3LineCtrl lineCtrl;
    int freeGameTotalCount;

    int nowSpinCount;


    /// <summary>
    /// Relies on bonusGame.mainGame already being assigned.
    /// </summary>
    void Start()
    {
        bonusGame = this.transform.GetComponent<G3BonusGame>();
        mainGame = bonusGame.mainGame;
        columnCtrl = mainGame.columnCtrl;
        lineCtrl = mainGame.lineCtrl;
    }

    public void startFreeGame()
    {
        nowSpinCount = 0;
        freeGameTotalCount = bonusGame.getFreeGameCount();
        freeGameSpin();
    }

    public void freeGameSpin()
    {
        if (nowSpinCount == bonusGame.getFreeGameCount())
        {
            StartCoroutine(freeGameEnd());
        }
        else 
            StartCoroutine(freeGameSpinFlow());
    }

    IEnumerator freeGameSpinFlow()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(columnCtrl.startSpin());
        yield return new WaitForSeconds(1f);

        // The reels start, and one second later they receive this spin's stop.
        StartCoroutine(columnCtrl.stopSpin(mainGame.gameData.freeGameInfo.SymbolList[nowSpinCount]));
        mainGame.isFifteenSymbol = mainGame.gameData.freeGameInfo.FifteenList[nowSpinCount];
        // The counter already includes this spin, so freeGameShowWinLine reads index nowSpinCount
        // − 1. The display shows 7 after the first of 8 spins.
        nowSpinCount++;
        setFreeSpinCountTxt();

    }

    IEnumerator freeGameEnd()
    {
        yield return new WaitForSeconds(1f);

        // The total shown is the free-game win plus mainGameWinCoin. showWinAnim's return value is
        // used as the wait time.
        long freecoin = mainGame.gameData.freeGameInfo.TotalWin + mainGame.gameData.mainGameWinCoin;

        yield return new WaitForSeconds(mainGame.showWinAnim(freecoin,false,true));
        
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(bonusGame.endBonusGame());

    }

    void setFreeSpinCountTxt()
    {
        mainGame.gameUI.freeSpinCountTxt.text = (freeGameTotalCount - nowSpinCount).ToString();
    }

    public void freeGameShowWinLine()
    {
        Dictionary<int, G3LineInfo> winInfo = mainGame.gameData.freeGameInfo.SpinLineInfo[nowSpinCount - 1];
        lineCtrl.showFreeGameWinLine(winInfo);
    }
}
