/*
 * Plays the free spins one at a time from results already stored in
 * mainGame.gameData.freeGameInfo. startFreeGame resets the counter and starts the first spin. Each
 * spin starts the reels, stops them on SymbolList[nowSpinCount] and advances the counter. Later
 * spins are requested through G1BonusGame.continueFreeGame. Once the counter reaches the count,
 * freeGameEnd shows the total win and starts endBonusGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class G1FreeGame : MonoBehaviour {
    private G1BonusGame bonusGame;
    private G1ColumnCtrl columnCtrl;
    private G1MainGame mainGame;
    private G1LineCtrl lineCtrl;
    private int freeGameTotalCount;
    private int nowSpinCount = 0;

	void Start () {
		bonusGame = transform.GetComponent<G1BonusGame> ();
		mainGame = bonusGame.mainGame;
		columnCtrl = mainGame.columnCtrl;
        lineCtrl = mainGame.lineCtrl;
    }

	public void startFreeGame(){

        nowSpinCount = 0;
        freeGameTotalCount = bonusGame.getFreeGameCount();

        freeGameSpin();
    }

    public void freeGameSpin() {
        // With a count of 9, calls with nowSpinCount 0 to 8 spin and the tenth call ends the
        // bonus.
        if (nowSpinCount == bonusGame.getFreeGameCount()) {
			StartCoroutine(freeGameEnd());
            return;
        }

        StartCoroutine(freeGameSpinFlow());
	}

    IEnumerator freeGameSpinFlow() {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(columnCtrl.startSpin());
        yield return new WaitForSeconds(1);
        StartCoroutine(columnCtrl.stopSpin(mainGame.gameData.freeGameInfo.SymbolList[nowSpinCount]));
        // Advanced right after the stop starts, so freeGameShowWinLine reads index nowSpinCount -
        // 1 for the spin just stopped.
        nowSpinCount++;
        setFreeSpinCountTxt();
    }

    IEnumerator freeGameEnd(){
        yield return new WaitForSeconds(1);

		// Adds the free-game total and the main-game win that triggered the bonus.
		long coin = mainGame.gameData.freeGameInfo.TotalWin + mainGame.gameData.mainGameWinCoin;

		// Waits for as many seconds as showWinAnim returns.
		yield return new WaitForSeconds (mainGame.showWinAnim(coin,false,true));

		yield return new WaitForSeconds (0.5f);

		StartCoroutine (bonusGame.endBonusGame ());
	}

	void setFreeSpinCountTxt(){
		// Shows the spins left: with 9 in total, 8 after the first spin.
		mainGame.gameUI.freeSpinCountTxt.text = (freeGameTotalCount - nowSpinCount).ToString ();
	}

    public void freeGameShowWinLine() {
        Dictionary<int, G1LineInfo> LineInfo = mainGame.gameData.freeGameInfo.SpinLineInfo[nowSpinCount - 1];
        lineCtrl.showFreeGameWinLine(LineInfo);
    }
}
