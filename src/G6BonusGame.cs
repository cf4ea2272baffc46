/*
 * Drives the bonus game around the flower pick UI. startBonusGame locks the stop and auto buttons,
 * switches the music, plays the door animation and opens the pick UI. After the last pick, the
 * pick UI starts showBonusGameResult, which shows the win panel with tweened figures, waits out
 * the win effect, closes everything and returns to the main game. Each result comes from
 * freeGameInfo.SymbolList as an index into two parallel tables.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G6BonusGame : MonoBehaviour {
    [SerializeField] private GameObject doorAnimObj;
    [SerializeField] private G6BonusChoseUI bonusGameUI;
    [SerializeField] private List<GameObject> winEffectPanelList = new List<GameObject>();

    public G6MainGame mainGame;

    /// <summary>
    /// Parallel to resultScoreMap: the same index gives the name of the child object to reveal and
    /// its score, and the -1 entries double the multiplier.
    /// </summary>
    private List<string> resultNameMap = new List<string>() { "Plus02", "Plus02", "Plus02", "Plus03", "Plus03", "Plus03", "Plus05", "Plus05", "Plus10", "Mcl", "Mcl", "Mcl" };
    private List<int> resultScoreMap = new List<int>() { 2, 2, 2, 3, 3, 3, 5, 5, 10, -1, -1, -1 };

    public IEnumerator startBonusGame() {
        mainGame.gameUI.stopBtn.interactable = false;
        mainGame.gameUI.autoBtn.interactable = false;
        yield return new WaitForSeconds(2);
        //進入免費遊戲
        mainGame.gameAudio.BonusGameBGM();
        doorAnimObj.SetActive(true);
        Layer.instance.closeAllTopLayer();
        mainGame.gameUI.payTable.SetActive(false);
        yield return new WaitForSeconds(3);
        doorAnimObj.SetActive(false);
        bonusGameUI.openBonusChoseUI();
    }

    /// <summary>
    /// Waiting waitTime minus 0.5 and then 0.5 makes the panel close SE_YouWinTime after the effect
    /// starts, one second after this coroutine begins.
    /// </summary>
    public IEnumerator showBonusGameResult() {
        yield return new WaitForSeconds(1);
        mainGame.gameAudio.BGMPause(true);
        StartCoroutine(showWinEffect(WinEffectUiType.YouWin, mainGame.gameData.freeGameInfo.TotalWin, mainGame.nowBet));
        TopLayer_AudioPool.instance.BonusYouWin();

        float waitTime = Layer.instance.winEffectUI.SE_YouWinTime;

        yield return new WaitForSeconds(waitTime - 0.5f);
        mainGame.gameAudio.BGMPause(true);

        yield return new WaitForSeconds(0.5f);
        closeWinEffect();
        bonusGameUI.closeUI();
        Layer.instance.topInfo.openUI(false,false);
        StartCoroutine(mainGame.bonusGameEnd());
    }

    /// <summary>
    /// Uses the fourth panel and counts its three texts up one after another, 0.5 s apart, from 0
    /// to the multiplier, the bet and the total win.
    /// </summary>
    public IEnumerator showWinEffect(WinEffectUiType type, long coin, long bet) {
        GameObject panel = winEffectPanelList[3];
        Text multiplierTxt = panel.transform.Find("Txt/Multiplier/MultiplierTxt").GetComponent<Text>();
        Text totalBetTxt = panel.transform.Find("Txt/TotalBet/TotalBet_Txt").GetComponent<Text>();
        Text totalWinTxt = panel.transform.Find("Txt/TotalWin/TotalWin_Txt").GetComponent<Text>();
        multiplierTxt.text = "0";
        totalBetTxt.text = "0";
        totalWinTxt.text = "0";
        panel.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        TweenTxt.valueTo(multiplierTxt.gameObject, 0, getBonusGameMultiplier(), 0.5f, true);
        yield return new WaitForSeconds(0.5f);
        TweenTxt.valueTo(totalBetTxt.gameObject, 0, bet, 0.5f, true);
        yield return new WaitForSeconds(0.5f);
        TweenTxt.valueTo(totalWinTxt.gameObject, 0, mainGame.gameData.freeGameInfo.TotalWin, 1f, true);
    }

    /// <summary>
    /// idx is a result position; the SymbolList value found there must be between 0 and 11 to index
    /// the maps.
    /// </summary>
    public string getResultName(int idx) {
        int resultNum = mainGame.gameData.freeGameInfo.SymbolList[idx];
        return resultNameMap[resultNum];
    }

    public int getResultScore(int idx) {
        int resultNum = mainGame.gameData.freeGameInfo.SymbolList[idx];
        return resultScoreMap[resultNum];
    }

    /// <summary>
    /// Repeats the pick UI's base-times-multiplier rule over the first five results. For example,
    /// symbols 0, 3, 9, 6, 9 score 2, 3, -1, 5, -1, giving base 10, multiplier 4 and a result of
    /// 40.
    /// </summary>
    private int getBonusGameMultiplier() {
        int result = 0;
        int baseScore = 0;
        int multiplerScore = 1;
        for (int i = 0; i < 5; i++) {
            int tmpResultScore = getResultScore(i);
            if (tmpResultScore > 0) {
                baseScore += tmpResultScore;

            } else {
                multiplerScore *= 2;
            }
        }
        result = baseScore * multiplerScore;
        return result;
    }

    private void closeWinEffect() {
        foreach (GameObject tmpPanel in winEffectPanelList) {
            tmpPanel.SetActive(false);
        }
    }
}
