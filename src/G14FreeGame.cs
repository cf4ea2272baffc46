/*
 * Runs the free-spin bonus from gameRunData.bonusGame2Info. showFreeGameUI opens the door,
 * switches buttons and background to free-game mode and calls startFreeGame, which resets the
 * counters and makes the first spinFreeGame call; each later spinFreeGame call either runs one
 * spin or, once finished rounds equal getFreeGameCount, plays the win effect. hideFreeGameUI
 * restores the main-game screen under a closing mask. m_nowSpinCount indexes SymbolList and
 * SpinLineInfo across all spins, while m_nowRoundCount advances when a round reaches its spin
 * count from SymbolWildCountList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G14FreeGame : MonoBehaviour
{
    private GameObject m_doorOpeningUI;

    private GameObject m_doorClosingInUI;

    private G14BonusGameCtrl m_bonusGameCtrl;

    private G14MainGame m_mainGame;

    private G14ColumnCtrl m_columnCtrl;

    private G14LineCtrl m_lineCtrl;

    private int m_totalCount;
    private int m_nowSpinCount;
    private int m_nowRoundCount;
    private int m_nowRoundSpinCount;

    private void Awake()
    {
        m_doorOpeningUI = transform.Find("FreegameOpening").gameObject;
        m_doorClosingInUI = transform.parent.Find("OpenMask/featureOpening").gameObject;
    }

    private void Start()
    {
        m_bonusGameCtrl = transform.GetComponentInParent<G14BonusGameCtrl>();
        m_mainGame = m_bonusGameCtrl.mainGame;
        m_columnCtrl = m_mainGame.columnCtrl;
        m_lineCtrl = m_mainGame.lineCtrl;
    }

    private IEnumerator processOpenDoor()
    {
        m_mainGame.gameAudio.Transitions();
        m_doorOpeningUI.SetActive(true);
        yield return new WaitForSeconds(1f);
        // Lines are disabled and the UI switched while the opening door covers the screen.
        m_mainGame.lineCtrl.disableAllLine(true);
        //開啟freegame ui
        showFreeGameUI(true);
        yield return new WaitForSeconds(1f);
        m_doorOpeningUI.SetActive(false);

        m_mainGame.gameAudio.FreeGameBGM();

        //開始freegame
        startFreeGame();
    }

    private IEnumerator processCloseDoor()
    {
        m_mainGame.gameAudio.Transitions();
        m_doorClosingInUI.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        // Wilds are swapped back while the closing mask covers the reels.
        m_mainGame.wildCtrl.removeAllBigWild();
        m_mainGame.columnCtrl.addAllBigWild();
        //關上freegame ui
        showFreeGameUI(false);
        yield return new WaitForSeconds(2f);
        m_doorClosingInUI.SetActive(false);
        m_mainGame.hideBonusGame();
        StopAllCoroutines();
    }

    private void showFreeGameUI(bool isFreeGame)
    {
        //按鈕
        m_mainGame.gameUI.spinBtn.gameObject.SetActive(!isFreeGame);
        // The stop button is switched only when auto spin is on.
        if (m_mainGame.isAutoSpin())
        {
            m_mainGame.gameUI.stopBtn.gameObject.SetActive(!isFreeGame);
        }

        //顯示freegame畫面剩餘次數
        m_mainGame.gameUI.freeSpinCount.SetActive(isFreeGame);
        //設定剩餘次數
        if (isFreeGame)
        {
            m_mainGame.gameUI.freeSpinCountTxt.text = m_bonusGameCtrl.getFreeGameCount().ToString();
        }
        //背景
        m_mainGame.gameUI.freeSpinBG.SetActive(isFreeGame);
        m_mainGame.gameUI.mainGameBG.SetActive(!isFreeGame);
    }

    private IEnumerator processSpinFlow()
    {
        //上一輪沒有盤面，且一般wild有變化=移除wild
        if (m_nowSpinCount > 0 && m_mainGame.gameRunData.bonusGame2Info.SpinLineInfo[m_nowSpinCount - 1].Count == 0 ||
            m_mainGame.wildCtrl.isNeedReset())
        {
            // The condition above groups as (spin count > 0 and the previous spin has no line
            // info) or isNeedReset(); the > 0 check keeps the index from being -1. For both 1 and
            // 3, addBigWild runs only if removeBigWild returned true.
            if (m_mainGame.wildCtrl.removeBigWild(1))
            {
                m_mainGame.columnCtrl.addBigWild(1, false);
            }
            if (m_mainGame.wildCtrl.removeBigWild(3))
            {
                m_mainGame.columnCtrl.addBigWild(3, false);
            }
        }
        yield return new WaitForEndOfFrame();

        //被消掉wild重新亮起來
        m_mainGame.wildCtrl.addAllBigWild(m_mainGame.gameRunData.bonusGame2Info.SymbolList[m_nowSpinCount]);

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(m_columnCtrl.processStartFreeSpin());
        // Runs before the counters advance, so during round r it shows total - r - 1; with a total
        // of 5, round 0 shows 4.
        setFreeSpinCountTxt();
        yield return new WaitForSeconds(1f);

        StartCoroutine(m_columnCtrl.processStopFreeSpin(m_mainGame.gameRunData.bonusGame2Info.SymbolList[m_nowSpinCount]));

        // The counters advance as soon as the stop is started, so showFreeGameWin afterwards sees
        // this spin as already counted.
        m_nowRoundSpinCount++;
        m_nowSpinCount++;

        // E.g. with SymbolWildCountList {2,1}, spins 0 and 1 make round 0, spin 2 makes round 1,
        // and m_nowRoundCount then reaches 2.
        if (m_nowRoundSpinCount == m_mainGame.gameRunData.bonusGame2Info.SymbolWildCountList[m_nowRoundCount])
        {
            m_nowRoundCount++;
            m_nowRoundSpinCount = 0;
        }
    }

    private IEnumerator processEndFreeGame()
    {
        yield return new WaitForSeconds(1f);
        m_bonusGameCtrl.showWinEffect();
    }

    private void setFreeSpinCountTxt()
    {
        m_mainGame.gameUI.freeSpinCountTxt.text = (m_totalCount - m_nowRoundCount - 1).ToString();
    }

    public void showFreeGameUI()
    {
        StartCoroutine(processOpenDoor());
    }

    public void hideFreeGameUI()
    {
        StartCoroutine(processCloseDoor());
    }

    public void startFreeGame()
    {
        m_nowSpinCount = 0;
        m_nowRoundCount = 0;
        m_totalCount = m_bonusGameCtrl.getFreeGameCount();

        //開始FreeGame
        spinFreeGame();
    }

    public void spinFreeGame()
    {
        // Ends once the finished rounds reach getFreeGameCount; otherwise it runs one more spin.
        if (m_nowRoundCount == m_bonusGameCtrl.getFreeGameCount())
        {
            StartCoroutine(processEndFreeGame());
            return;
        }

        StartCoroutine(processSpinFlow());
    }

    public void showFreeGameWin()
    {
        // Reads m_nowSpinCount - 1 because processSpinFlow has already advanced the counter, so at
        // least one spin must have run first.
        Dictionary<int, G14LineInfo> _lineInfo = m_mainGame.gameRunData.bonusGame2Info.SpinLineInfo[m_nowSpinCount - 1];
        m_lineCtrl.showFreeGameWinLine(_lineInfo);
    }
}
