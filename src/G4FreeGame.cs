/*
 * Plays the free-spin round for G4BonusGame. startFreeGame resets the spin counter and calls
 * freeGameSpin, and G4BonusGame.continueFreeGame calls it again after each spin. Each call either
 * runs the next spin from the stored free-game grids or, once the count is reached, runs
 * freeGameEnd. freeGameEnd shows the jackpot win or the You Win panel, then the win animation, and
 * starts G4BonusGame.endBonusGame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class G4FreeGame : MonoBehaviour
{
  private G4BonusGame bonusGame;
  private G4ColumnCtrl columnCtrl;
  private G4MainGame mainGame;
  private G4LineCtrl lineCtrl;

  private int freeGameTotalCount;
  /// <summary>
  /// Number of spins started so far; it is incremented when a spin starts, so during a spin it is
  /// one past that spin's index.
  /// </summary>
  private int nowSpinCount;

  [SerializeField]
  private List<GameObject> winEffectPanelList = new List<GameObject>();

  void Start()
  {
    bonusGame = gameObject.GetComponent<G4BonusGame>();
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
    {
      StartCoroutine(freeGameSpinFlow());
    }
  }

  private IEnumerator freeGameSpinFlow()
  {
    yield return new WaitForSeconds(0.5f);
    StartCoroutine(columnCtrl.startSpin());
    // normalStopSpin's first 0.5-second wait comes after startSpin's staggered inits, which
    // matters because init resets each reel's stop threshold to 100.
    StartCoroutine(columnCtrl.normalStopSpin(mainGame.gameData.freeGameInfo.SymbolList[nowSpinCount]));
    nowSpinCount++;
    setFreeSpinCountTxt();
  }
  private IEnumerator freeGameEnd()
  {
    bool isShowJP = false;
    yield return new WaitForSeconds(1.0f);
    // freecoin adds the main-game win and the jackpot win to the free-round total.
    long freecoin = mainGame.gameData.freeGameInfo.TotalWin + mainGame.jackPotWinCoin + mainGame.gameData.mainGameWinCoin;
    Layer.instance.closeAllTopLayer();

    mainGame.gameUI.payTable.SetActive(false);
    if (mainGame.gameData.jackPotInfo.isShowJackPotWin && mainGame.jackPotWinCoin > 0)
    {
      yield return new WaitForSeconds(mainGame.showWinAnim(mainGame.gameData.jackPotInfo.JackPotTotalWin, true));
      isShowJP = true;
    }
    else
    {
      yield return StartCoroutine(showWinEffect(WinEffectUiType.YouWin, freecoin));
    }

    if (mainGame.jackPotWinCoin > 0)
    {
      mainGame.shwoTotalWinMoney(true);
    }

    mainGame.gameAudio.BGMPause(true);

    yield return new WaitForSeconds(1.0f);
    if (isShowJP)
    {
      Layer.instance.winEffectUI.closeEffect();
    }
    else
    {
      closeWinEffect();
      yield return new WaitForSeconds(mainGame.showWinAnim(freecoin, false));
      mainGame.gameAudio.BGMPause(true);
    }
    StartCoroutine(bonusGame.endBonusGame());
  }

  private void setFreeSpinCountTxt()
  {
    // Remaining spins: with 8 in total, the counter reads 7 once the first spin starts.
    mainGame.gameUI.freeSpinCountTxt.text = (freeGameTotalCount - nowSpinCount).ToString();
  }

  public void freeGameShowWinLine()
  {
    // nowSpinCount - 1 is the spin that just ran, since the counter was advanced when that spin
    // started.
    Dictionary<int, G4LineInfo> winLineMap = mainGame.gameData.freeGameInfo.SpinLineInfo[nowSpinCount - 1];
    lineCtrl.showFreeGameWinLine(winLineMap, nowSpinCount);
  }

  public IEnumerator showWinEffect(WinEffectUiType type, long coin)
  {
    TopLayer_AudioPool.instance.BonusYouWin();

    // Only the panel at index 1 is used here, while closeWinEffect hides all of them.
    GameObject panel = winEffectPanelList[1];
    GameObject jpObj = panel.transform.Find("Txt/JP").gameObject;
    GameObject bonusObj = panel.transform.Find("Txt/BonusWin").gameObject;
    GameObject totalObj = panel.transform.Find("Txt/TotalWin").gameObject;
    Text totalWinTxt = totalObj.transform.Find("TotalWin_Txt").GetComponent<Text>();

    jpObj.SetActive(false);
    bonusObj.SetActive(false);
    totalObj.SetActive(false);

    panel.SetActive(true);

    jpObj.transform.Find("JpCount").GetComponent<Text>().text = mainGame.freeGameJackPotCount.ToString();
    jpObj.transform.Find("JPTxt").GetComponent<Text>().text = mainGame.gameData.jackPotInfo.JackPotTotalWin.ToString("#,##0");
    bonusObj.transform.Find("BonusWin_Txt").GetComponent<Text>().text = mainGame.gameData.freeGameInfo.TotalWin.ToString("#,##0");
    totalWinTxt.text = "0";

    jpObj.SetActive(true);
    yield return new WaitForSeconds(0.5f);
    bonusObj.SetActive(true);
    yield return new WaitForSeconds(0.5f);
    totalObj.SetActive(true);

    // The counted-up total is the jackpot plus the free-round win, without the main-game win that
    // freecoin includes.
    TweenTxt.valueTo(totalWinTxt.gameObject, 0, mainGame.gameData.jackPotInfo.JackPotTotalWin + mainGame.gameData.freeGameInfo.TotalWin, 1.0f);

    float waitTime = Layer.instance.winEffectUI.SE_YouWinTime;
    // With the two 0.5-second reveals, the coroutine lasts SE_YouWinTime minus 0.5 seconds in all.
    yield return new WaitForSeconds(waitTime - 1.5f);
    mainGame.gameAudio.BGMPause(true);
  }

  private void closeWinEffect()
  {
    foreach (GameObject g in winEffectPanelList)
    {
      g.SetActive(false);
    }
  }
}
