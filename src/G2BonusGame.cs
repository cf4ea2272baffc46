/*
 * Sequences the bonus round around the free games. openChoseUI opens the box-pick screen, and a
 * pick there calls openDoor. The opening shows the free-game count on a balloon, switches the main
 * UI into free-game mode and starts G2FreeGame. endBonusGame plays the closing screen, restores
 * the original symbols and the main UI, and hands control back through mainGame.bonusGameEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G2BonusGame : MonoBehaviour
{
    public G2MainGame mainGame;
    G2FreeGame freeGame;
    GameObject choseUI;
    GameObject doorOpeningUI;
    GameObject doorCloseUI;
    GameObject fireWork;
    Transform numberTrans;

    GameObject ballonBG;

    private void Awake()
    {
        choseUI = transform.Find("FreeSpinChoose").gameObject;
        doorOpeningUI = transform.Find("FreeSpinOpening").gameObject;
        doorCloseUI = transform.Find("FreeSpinEnding").gameObject;
        freeGame = GetComponent<G2FreeGame>();
        fireWork = doorOpeningUI.transform.Find("FX_Firework").gameObject;
        numberTrans = doorOpeningUI.transform.Find("FG_Ballon");

        ballonBG = doorOpeningUI.transform.Find("BG_Ballon").gameObject;
    }

    private void Start()
    {
        // Found by object name, so the scene needs an object called MainGame that carries
        // G2MainGame.
        mainGame = GameObject.Find("MainGame").GetComponent<G2MainGame>();
    }

    public void openChoseUI()
    {
        Layer.instance.closeAllTopLayer();
        choseUI.SetActive(true);
    }

    public void openDoor()
    {
        StartCoroutine(openDoorFlow());
    }

    private IEnumerator openDoorFlow()
    {
        // Timeline: after 1 s the opening shows, after 3 s the fireworks start and the UI switches
        // to free-game mode, and after 6.5 s the free games begin.
        yield return new WaitForSeconds(1);

        doorInit(false);
        doorOpeningUI.SetActive(true);
        yield return new WaitForSeconds(2);
        fireWork.SetActive(true);

        mainGame.lineCtrl.disableAllLine();

        choseUI.SetActive(false);
        showFreeGameUI(true);

        yield return new WaitForSeconds(3.5F);
        Layer.instance.topInfo.openUI(false, false);
        doorOpeningUI.SetActive(false);
        mainGame.gameAudio.BonusGameBGM();
        freeGame.startFreeGame();
    }

    private void doorInit(bool isEnd)
    {
        // true hides the balloon number and the fireworks; false shows the balloon with only the
        // digit child that matches the count.
        if (isEnd)
        {
            numberTrans.gameObject.SetActive(false);
            fireWork.gameObject.SetActive(false);
        }
        else
        {
            Transform number = numberTrans.Find("Top");
            for (int i = 0; i < number.childCount; i++)
            {
                number.GetChild(i).gameObject.SetActive(false);
            }
            // Top needs a child named after the count, for example "12" when SymbolList holds 12
            // entries.
            number.Find(getFreeGameCount().ToString()).gameObject.SetActive(true);
            numberTrans.gameObject.SetActive(true);

            ballonBG.SetActive(true);
        }
    }

    public int getFreeGameCount()
    {
        // The free-game count is the number of entries in SymbolList.
        return mainGame.gameData.freeGameInfo.SymbolList.Count;
    }

    /// <summary>
    /// 進行免費遊戲時不能點的按鈕及要換的圖片
    /// </summary>
    public void showFreeGameUI(bool isFreeGame)
    {
        mainGame.gameUI.autoBtn.gameObject.SetActive(!isFreeGame);
        mainGame.gameUI.spinBtn.gameObject.SetActive(!isFreeGame);
        // The stop button is touched only while auto spin is on; otherwise it keeps its current
        // state.
        if(mainGame.isAutoSpin())
        {
            mainGame.gameUI.stopBtn.gameObject.SetActive(!isFreeGame);
        }

        mainGame.gameUI.freeSpinCount.SetActive(isFreeGame);

        if (isFreeGame)
        {
            // The count text is written only when entering free-game mode.
            mainGame.gameUI.freeSpinCountTxt.text = getFreeGameCount().ToString();
        }
        mainGame.gameUI.freeSpinBG.SetActive(isFreeGame);
        mainGame.gameUI.freeGameRollBG.SetActive(isFreeGame);
        mainGame.gameUI.freeGameLogo.SetActive(isFreeGame);
        mainGame.gameUI.mainGameLogo.SetActive(!isFreeGame);
    }

    // paytable按鈕呼叫
    public void showWinLine()
    {
        freeGame.freeGameShowWinLine();
    }

    public void continueFreeGame()
    {
        freeGame.freeGameSpin();
    }

    /// <summary>
    /// Must be run as a coroutine. The closing screen stays up 2.5 s in total, and
    /// StopAllCoroutines at the end stops anything else still running on this component.
    /// </summary>
    public IEnumerator endBonusGame()
    {
        Layer.instance.closeAllTopLayer();
        mainGame.gameUI.payTable.SetActive(false);
        doorCloseUI.SetActive(true);

        yield return new WaitForSeconds(1);
        mainGame.columnCtrl.revertOriginalSymbol();
        showFreeGameUI(false);

        yield return new WaitForSeconds(1.5F);

        doorCloseUI.SetActive(false);
        Layer.instance.topInfo.openUI(true, false);
        mainGame.bonusGameEnd();
        StopAllCoroutines();
    }
}
