/*
 * Drives the bonus sequence between the pick screen, a door-opening transition and G1FreeGame.
 * openChoseUI shows the pick screen, and a pick there calls openDoor. Its coroutine shows the
 * count on the door, swaps the main-game UI for the free-game UI and starts the free spins. When
 * they end, endBonusGame plays the door without a number, restores the main UI and calls
 * mainGame.bonusGameEnd. The free-game count is always the length of freeGameInfo.SymbolList.
 */
using System.Collections;
using UnityEngine;

public class G1BonusGame : MonoBehaviour {

	/// <summary>
	/// Found by child name in Awake; the pick screen and door overlay must exist under this object.
	/// </summary>
	private GameObject choseUI;
	private GameObject doorOpeningUI;
	private G1FreeGame freeGame;
    public G1MainGame mainGame;

	private void Awake() {
        choseUI = transform.Find("FreeSpinChoose").gameObject;
        doorOpeningUI = transform.Find("FreeSpinOpening").gameObject;
        freeGame = transform.GetComponent<G1FreeGame>();
    }

    private void Start() {
        mainGame = GameObject.Find("MainGame").GetComponent<G1MainGame>();
    }

    public void openChoseUI() {
        // Clears any top layer so it cannot cover the pick screen.
        Layer.instance.closeAllTopLayer();
        choseUI.SetActive(true);
    }


    public void openDoor() {
        StartCoroutine(openDoorFlow());
    }

    IEnumerator openDoorFlow() {
        // Sets the number on the door before the overlay is shown at the next step.
        doorInit(false);

        yield return new WaitForSeconds(1.5f);
        doorOpeningUI.SetActive(true);
        yield return new WaitForSeconds(1);

        mainGame.lineCtrl.disableAllLine();

        // The pick screen is hidden only once the door covers it.
        choseUI.SetActive(false);

        showFreeGameUI(true);
        yield return new WaitForSeconds(1);

        Layer.instance.topInfo.openUI(false,false);
        doorOpeningUI.SetActive(false);

        mainGame.gameAudio.BonusGameBGM();

        freeGame.startFreeGame();

    }

    /// <summary>
    /// With isEnd true, hides the number and the effect. With false, shows only the child named
    /// after the count: for 9 that is the child "9".
    /// </summary>
    void doorInit(bool isEnd) {
        Transform FS_Number = doorOpeningUI.transform.Find("FS_Number");
        GameObject FS_FX = doorOpeningUI.transform.Find("FS_FX").gameObject;
        if (isEnd)
        {
            FS_Number.gameObject.SetActive(false);
            FS_FX.SetActive(false);
        }
        else {
            for (int i = 0; i < FS_Number.childCount; i++)
            {
                FS_Number.GetChild(i).gameObject.SetActive(false);
            }
            FS_Number.Find(getFreeGameCount().ToString()).gameObject.SetActive(true);
            FS_Number.gameObject.SetActive(true);
            FS_FX.SetActive(true);
        }
    }

    public int getFreeGameCount() {
		// One SymbolList entry per free spin, so its length is the number of spins.
		return mainGame.gameData.freeGameInfo.SymbolList.Count;
	}

	public void showFreeGameUI(bool isFreeGame){
        // With true, hides the auto and spin buttons and shows the free-spin counter and
        // backgrounds; false reverses each one.
        mainGame.gameUI.autoBtn.gameObject.SetActive(!isFreeGame);
        mainGame.gameUI.spinBtn.gameObject.SetActive(!isFreeGame);
        // The stop button is changed only while auto spin is on.
        if(mainGame.isAutoSpin())mainGame.gameUI.stopBtn.gameObject.SetActive(!isFreeGame);
        mainGame.gameUI.freeSpinCount.SetActive(isFreeGame);
        if (isFreeGame)mainGame.gameUI.freeSpinCountTxt.text = getFreeGameCount().ToString();
        mainGame.gameUI.freeSpinBG.SetActive(isFreeGame);
        mainGame.gameUI.mainGameBG.SetActive(!isFreeGame);
        mainGame.gameUI.freeGameRollBG.SetActive(isFreeGame);
        mainGame.gameUI.freeGameLogo.SetActive(isFreeGame);
        mainGame.gameUI.mainGameLogo.SetActive(!isFreeGame);
    }

	public void showWinLine(){
		freeGame.freeGameShowWinLine ();
	}

	public void continueFreeGame(){
		freeGame.freeGameSpin ();
	}

	public IEnumerator endBonusGame(){
        Layer.instance.closeAllTopLayer();
        doorInit(true);

        doorOpeningUI.SetActive(true);

		mainGame.gameUI.payTable.SetActive(false);

		yield return new WaitForSeconds (1);

        // Restores the main-game symbols while the door hides the reels.
        mainGame.columnCtrl.revertOriginalSymbol();

        showFreeGameUI (false);

		yield return new WaitForSeconds (1);

		doorOpeningUI.SetActive (false);

        Layer.instance.topInfo.openUI(true, false);

        mainGame.bonusGameEnd ();

        // Stops any coroutine still running on this component, such as openDoorFlow.
        StopAllCoroutines();
	}
}
