/*
 * Plays the scripted free spins of a bonus round. Each freeGameSpin starts the reels, stops them
 * on the next precomputed symbol list and advances nowSpinCount. Once the count reaches the bonus
 * game's total, the combined win is shown and the bonus ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G2FreeGame : MonoBehaviour {

    private G2BonusGame bonusGame;
    private G2ColumnCtrl columnCtrl;
    private G2MainGame  mainGame;
    private G2LineCtrl lineCtrl;
    private int freeGameTotalCount;
    private int nowSpinCount;

    void Start ()
    {
        bonusGame = transform.GetComponent<G2BonusGame>();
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
        // Checked against the live count from the bonus game, while the counter text uses the
        // total stored at start.
        if (nowSpinCount == bonusGame.getFreeGameCount())
        {
            StartCoroutine( freeGameEnd());
            return;
        }
        StartCoroutine(freeGameSpinFlow());
    }

    IEnumerator freeGameSpinFlow()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(columnCtrl.startSpin());

        yield return new WaitForSeconds(1);
        StartCoroutine(columnCtrl.stopSpin(mainGame.gameData.freeGameInfo.SymbolList[nowSpinCount]));
        mainGame.isFifteenSymbol = mainGame.gameData.freeGameInfo.FifteenList[nowSpinCount];

        nowSpinCount++;
        setFreeSpinCountTxt();
    }

    IEnumerator freeGameEnd()
    {
        yield return new WaitForSeconds(1f);
        long freecoin = mainGame.gameData.freeGameInfo.TotalWin + mainGame.gameData.mainGameWinCoin;

        // showWinAnim returns how long to wait before ending the bonus.
        yield return new WaitForSeconds(mainGame.showWinAnim(freecoin, false, true));
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(bonusGame.endBonusGame());
    }

    void setFreeSpinCountTxt()
    {
        // Remaining spins: with 10 in total, the first spin shows 9.
        mainGame.gameUI.freeSpinCountTxt.text = (freeGameTotalCount - nowSpinCount).ToString();
    }

    public void freeGameShowWinLine()
    {
        // freeGameSpinFlow has already advanced nowSpinCount, so the current spin's data is at
        // nowSpinCount - 1.
        Dictionary<int, G2LineInfo> winLineInfo = mainGame.gameData.freeGameInfo.SpinLineInfo[nowSpinCount-1];
        lineCtrl.showFreeGameWinLine(winLineInfo);
    }
}
