/*
 * Runs the entry into and exit from the free-spin bonus. openChoseUI plays a timed door-opening
 * sequence. showFreeGameUI swaps the main-game controls for the free-spin display, and control
 * then passes to the G3FreeGame on the same object. During free spins, showWinLine and
 * continueFreeGame forward to that component. endBonusGame plays the closing door, restores the
 * main-game reel symbols and UI, and calls back into the main game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class G3BonusGame : MonoBehaviour
{
    //UI
    public G3MainGame mainGame;
    G3FreeGame        freeGame;
    GameObject doorOpeningUI, doorCloseUI;
    Transform numberTrans;

    void Awake()
    {
        doorOpeningUI = this.transform.Find("FreeSpinOpening").gameObject;
        doorCloseUI   = this.transform.Find("FreeSpinEND").gameObject;
        freeGame      = this.transform.GetComponent<G3FreeGame>();
        numberTrans   = doorOpeningUI.transform.Find("FG_Ballon");
    }

    void Start()
    {
        mainGame = GameObject.Find("MainGame").GetComponent<G3MainGame>();
    }


    public void openChoseUI()
    {
        Layer.instance.closeAllTopLayer();
        openDoor();
    }

    public void openDoor()
    {
        StartCoroutine(openDoorFlow());
    }

    /// <summary>
    /// The timing is 1 s idle, 2 s with the door shown, then the UI switch, then 2.5 s more before
    /// the first free spin. Paylines are cleared before the free-spin UI appears.
    /// </summary>
    IEnumerator openDoorFlow()
    {

        yield return new WaitForSeconds(1f);

        doorOpeningUI.SetActive(true);

        yield return new WaitForSeconds(2f);

        mainGame.lineCtrl.disableAllLine();

        showFreeGameUI(true);

        yield return new WaitForSeconds(2.5f);
        
        Layer.instance.topInfo.openUI(false, false);
        doorOpeningUI.SetActive(false);

        mainGame.gameAudio.BonusGameBGM();
        freeGame.startFreeGame();

    }

    /// <summary>
    /// The spin count is the number of per-spin symbol lists in the free-game data.
    /// </summary>
    public int getFreeGameCount()
    {
        return mainGame.gameData.freeGameInfo.SymbolList.Count;
    }

    public void showFreeGameUI(bool isFreeGame)
    {
        mainGame.gameUI.autoBtn.gameObject.SetActive(!isFreeGame);
        mainGame.gameUI.spinBtn.gameObject.SetActive(!isFreeGame);

        // The stop button changes only while auto spin is on; otherwise its state is left as it
        // was.
        if (mainGame.isAutoSpin())
            mainGame.gameUI.stopBtn.gameObject.SetActive(!isFreeGame);

        mainGame.gameUI.freeSpinCount.SetActive(isFreeGame);
        
        if (isFreeGame)
        {
            mainGame.gameUI.freeSpinCountTxt.text = getFreeGameCount().ToString();
        }

        mainGame.gameUI.freeSpinBG.SetActive(isFreeGame);
        mainGame.gameUI.freeGameRollBG.SetActive(isFreeGame);
        mainGame.gameUI.freeGameLogo.SetActive(isFreeGame);
        mainGame.gameUI.mainGameLogo.SetActive(!isFreeGame);
    }

    public void showWinLine()
    {
        freeGame.freeGameShowWinLine();
    }

    public void continueFreeGame()
    {
        freeGame.freeGameSpin();
    }

    public IEnumerator endBonusGame()
    {

        Layer.instance.closeAllTopLayer();
        
        doorCloseUI.SetActive(true); 

        mainGame.gameUI.payTable.SetActive(false);
        
        yield return new WaitForSeconds(1f);

        mainGame.columnCtrl.revertOriginalSymbol();
        
        showFreeGameUI(false);
        
        yield return new WaitForSeconds(1f);
        doorCloseUI.SetActive(false);
      
        Layer.instance.topInfo.openUI(true, false);
        mainGame.bonusGameEnd();
        // Halts coroutines hosted by this component, such as openDoorFlow.
        StopAllCoroutines();
    }
}
