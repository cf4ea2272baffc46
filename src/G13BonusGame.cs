/*
 * Runs the bonus round's presentation as coroutines on top of the main game. startBonusGame locks
 * the stop and auto buttons, plays the door animation and opens the pick UI; showBonusGameResult
 * later shows the win panel, closes the bonus UI and hands control back through the main game's
 * bonusGameEnd. The multiplier on the win panel is worked out from the free-game symbol list in
 * the main game's data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G13BonusGame : MonoBehaviour
{
    [SerializeField]
    private GameObject doorAnimObj;
    [SerializeField]
    private G13BonusChoseUI bonusGameUI;
    public G13MainGame mainGame;
    [SerializeField]
    private List<GameObject> winEffectPanelList = new List<GameObject>();
    private List<int> cardMultiplierList = new List<int>() { 50, 30, 20, 10 };

    /// <summary>
    /// The door object stays active from one second after the start until two seconds after the
    /// pick UI opens, so it covers the switch; the stop and auto buttons are not re-enabled in this
    /// class.
    /// </summary>
    public IEnumerator startBonusGame()
    {
        mainGame.gameUI.stopBtn.interactable = false;
        mainGame.gameUI.autoBtn.interactable = false;
        yield return new WaitForSeconds(1f);
        mainGame.gameAudio.BonusGameBGM();
        doorAnimObj.SetActive(true);
        Layer.instance.closeAllTopLayer();
        mainGame.gameUI.payTable.SetActive(false);
        yield return new WaitForSeconds(1f);
        bonusGameUI.openBonusChoseUI();
        yield return new WaitForSeconds(2f);
        doorAnimObj.SetActive(false);
    }

    public IEnumerator showBonusGameResult()
    {
        yield return new WaitForSeconds(1f);
        mainGame.gameAudio.BGMPause(true);
        StartCoroutine(showBonusWin(WinEffectUiType.YouWin, mainGame.gameData.freeGameInfo.TotalWin, mainGame.nowBet));
        TopLayer_AudioPool.instance.BonusYouWin();
        // The two waits below add up to SE_YouWinTime, with the music paused again one second
        // before the panels close.
        var waitTime = Layer.instance.winEffectUI.SE_YouWinTime;
        yield return new WaitForSeconds(waitTime - 1f);
        mainGame.gameAudio.BGMPause(true);
        yield return new WaitForSeconds(1f);
        closeWinEffect();
        bonusGameUI.closeUI();
        Layer.instance.topInfo.openUI(false, false);
        StartCoroutine(mainGame.bonusGameEnd());
    }

    public IEnumerator showBonusWin(WinEffectUiType type, long coin, long bet)
    {
        // Uses the fourth panel whatever type is passed, so winEffectPanelList needs at least four
        // entries; the texts are zeroed before the panel shows, then counted up one after another
        // at half-second steps.
        GameObject panel = winEffectPanelList[3];
        Text multiplierTxt = panel.transform.Find("Txt/Multiplier/MultiplierTxt").GetComponent<Text>();
        Text totalBetTxt = panel.transform.Find("Txt/TotalBet/TotalBet_Txt").GetComponent<Text>();
        Text totalWinTxt = panel.transform.Find("Txt/TotalWin/TotalWin_Txt").GetComponent<Text>();
        multiplierTxt.text = "0";
        totalBetTxt.text = "0";
        totalWinTxt.text = "0";
        panel.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        TweenTxt.valueTo(multiplierTxt.gameObject, 0, getBonusGameMultiplier(), 0.5f, true, false);
        yield return new WaitForSeconds(0.5f);
        TweenTxt.valueTo(totalBetTxt.gameObject, 0, bet, 0.5f, true, false);
        yield return new WaitForSeconds(0.5f);
        TweenTxt.valueTo(totalWinTxt.gameObject, 0, mainGame.gameData.freeGameInfo.TotalWin, 1.0f, true, false);
    }

    /// <summary>
    /// Counts each symbol value 0 to 3, since any other value falls outside countList and throws.
    /// Three of a kind doubles the multiplier and four of a kind multiplies it by that index's
    /// entry in cardMultiplierList. For example, [1,1,1,2] gives 2, [0,0,0,0] gives 50, and an
    /// empty list leaves 1.
    /// </summary>
    private int getBonusGameMultiplier()
    {
        var symbolList = mainGame.gameData.freeGameInfo.SymbolList;
        var countList = new List<int>() { 0, 0, 0, 0 };
        var multiplier = 1;
        foreach (var symbol in symbolList)
        {
            countList[symbol] += 1;
        }
        for (int i = 0; i < countList.Count; i++)
        {
            var count = countList[i];
            if (count == 3)
            {
                multiplier *= 2;
            }
            else if (count == 4)
            {
                multiplier *= cardMultiplierList[i];
            }
        }
        return multiplier;
    }

    private void closeWinEffect()
    {//關閉所有特效
        foreach (var obj in winEffectPanelList)
        {
            obj.SetActive(false);
        }
    }
}
