/*
 * Opens and closes the free-spin bonus round, with G4FreeGame on the same GameObject running the
 * spins in between. openDoor's coroutine shows the opening panel, hides the main-game controls and
 * lines, shows the free-spin counter and starts the round. G4FreeGame calls showWinLine and
 * continueFreeGame for each spin, and at the end starts endBonusGame, which reverts the reel
 * symbols, restores the UI and hands control back to mainGame.bonusGameEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class G4BonusGame : MonoBehaviour
{
  /// <summary>
  /// G4FreeGame.Start copies whatever this field holds when it runs, and Start here replaces the
  /// value with the MainGame object's component.
  /// </summary>
  public G4MainGame mainGame;
  private G4FreeGame freeGame;

  private GameObject doorOpeningUI;
  private GameObject doorCloseUI;
  private Transform numberTrans;

  private void Awake()
  {
    doorOpeningUI = transform.Find("FreeSpinOpening").gameObject;
    doorCloseUI = transform.Find("FreeSpinEnding").gameObject;
    freeGame = gameObject.GetComponent<G4FreeGame>();
    numberTrans = doorOpeningUI.transform.Find("FG_Ballon");
  }

  void Start()
  {
    mainGame = GameObject.Find("MainGame").GetComponent<G4MainGame>();
  }

  public void openChoseUI()
  {
    openDoor();
  }

  public void openDoor()
  {
    StartCoroutine(openDoorFlow());
  }

  private IEnumerator openDoorFlow()
  {
    Layer.instance.closeAllTopLayer();
    yield return new WaitForSeconds(1.0f);
    doorOpeningUI.SetActive(true);
    yield return new WaitForSeconds(2.0f);
    mainGame.lineCtrl.disableAllLine();
    showFreeGameUI(true);
    Layer.instance.topInfo.openUI(false, false);
    doorOpeningUI.SetActive(false);
    mainGame.gameAudio.BonusGameBGM();

    freeGame.startFreeGame();
  }

  public int getFreeGameCount()
  {
    // There is one free spin per symbol grid in freeGameInfo, so eight grids give a count of
    // eight.
    return mainGame.gameData.freeGameInfo.SymbolList.Count;
  }

  public void showFreeGameUI(bool isFreeGame)
  {
    mainGame.gameUI.autoBtn.gameObject.SetActive(!isFreeGame);
    mainGame.gameUI.spinBtn.gameObject.SetActive(!isFreeGame);
    // The stop button is only toggled while auto-spin is on; otherwise it is left as it is.
    if (mainGame.isAutoSpin())
    {
      mainGame.gameUI.stopBtn.gameObject.SetActive(!isFreeGame);
    }

    mainGame.gameUI.freeSpinCount.SetActive(isFreeGame);
    if (isFreeGame)
    {
      // The counter starts at the full count, and G4FreeGame lowers it as each spin starts.
      mainGame.gameUI.freeSpinCountTxt.text = getFreeGameCount().ToString();
    }
    mainGame.gameUI.freeSpinBG.SetActive(isFreeGame);
    mainGame.gameUI.freeGameRollBG.SetActive(isFreeGame);
    mainGame.changeOdddsPanel(isFreeGame);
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
    doorCloseUI.SetActive(true);
    yield return new WaitForSeconds(1.0f);
    mainGame.columnCtrl.revertOriginalSymbol();
    showFreeGameUI(false);

    yield return new WaitForSeconds(1.0f);
    doorCloseUI.SetActive(false);

    Layer.instance.topInfo.openUI(true, false);

    mainGame.bonusGameEnd();
    StopAllCoroutines();
  }
}
