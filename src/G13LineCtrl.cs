/*
 * Plays the win presentation after a spin: it lights pay-line objects (one child per line index),
 * spawns symbol animations through mainGame, and shows win amounts and big-win effects.
 * showWinLine starts a single coroutine through startShowLine, which first stops any earlier one.
 * The coroutine may play wild-base and jackpot effects, then flashes all winning lines. After that
 * it either cycles through the lines one by one and restarts itself, or, in auto mode, shows
 * everything at once and calls autoSpin. The two flags limit the jackpot and big-win effects to
 * once per showWinLine call across those restarts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class G13LineCtrl : MonoBehaviour {

    private List<GameObject> lineObjList = new List<GameObject>();

    private G13MainGame mainGame;

    private bool isShowOverWinEffect = false;
    private bool isShowOverJPEffect = false;
    private Coroutine showLineRoutine;
    void Awake()
    {
        for (int i = 0; i < transform.childCount;i++)
        {
            lineObjList.Add(transform.GetChild(i).gameObject);
        }
    }

	void Start ()
    {
        mainGame = GameObject.Find("MainGame").GetComponent<G13MainGame>();
    }

    public void showWinLine(bool isAuto)
    {
        isShowOverWinEffect = false;
        isShowOverJPEffect = false;
        startShowLine(isAuto);        
    }
    /// <summary>
    /// 顯示贏得的其中一條線
    /// </summary>
    /// <returns></returns>
    private void startShowLine(bool isAuto)
    {

        disableAllLine();
        // Stopping the previous routine keeps only one presentation running. When called from
        // inside showAllWinLine, it ends that same routine and starts a fresh pass.
        if (showLineRoutine != null) StopCoroutine(showLineRoutine);
        showLineRoutine = StartCoroutine(showAllWinLine(isAuto));
    }


    /// <summary>
    /// 顯示贏得的其中一條線
    /// </summary>
    /// <returns></returns>
    private IEnumerator showAllWinLine(bool isAuto)
    {
        mainGame.gameUI.showWinLineMask.SetActive(false);
        // The keys are copied so the manual loop can assign spinLineInfo entries while iterating
        // over them.
        List<int> _lineKeyBuffer = new List<int>(mainGame.gameData.spinLineInfo.Keys);

        yield return new WaitForSeconds(.2f);

        // A wild base above 1 is shown once and then reset to 1, so later passes skip this block.
        if(mainGame.gameData.wildBase > 1)
        {
            mainGame.columnCtrl.openWildBaseAnim();
            mainGame.gameData.wildBase = 1;
            yield return new WaitForSeconds(1f);
            mainGame.setButtontStatus(false);
        }

        if(mainGame.isJackPot)
        {
            addJackPotAnim();
            yield return new WaitForSeconds(1.2f);
            // With isShowJackPotWin, the full win animation plays once and the coroutine waits the
            // duration that showWinAnim returns; otherwise only the jackpot money is shown.
            // Zeroing jackPotWinCoin afterwards means later passes only replay the jackpot symbol
            // animations.
            if(mainGame.jackPotWinCoin > 0)
            {
                if(mainGame.gameData.jackPotInfo.isShowJackPotWin && !isShowOverJPEffect)
                {
                    isShowOverJPEffect = true;
                    long _jpCoin = mainGame.gameData.jackPotInfo.JackPotTotalWin;
                    yield return new WaitForSeconds(mainGame.showWinAnim(_jpCoin, true));
                    mainGame.addWinMoneyTxt(_jpCoin);
                }
                else
                {
                    mainGame.showWinLineMoney(mainGame.gameData.jackPotInfo.JackPotTotalWin);
                    yield return new WaitForSeconds(1);
                }
                
            }
            mainGame.jackPotWinCoin = 0;
         
        }


        foreach (var _line in mainGame.gameData.spinLineInfo)
        {
            lineObjList[_line.Key].SetActive(true);
        }
        mainGame.gameAudio.AllLineSound();
        yield return new WaitForSeconds(1f);



        disableAllLine();
        // Waits a frame after destroyAllAnim, since Destroy takes effect at the end of the frame,
        // before new animations are spawned.
        yield return null;

        if (!isAuto)
        {
            mainGame.gameUI.showWinLineMask.SetActive(true);
            foreach (var _idx in _lineKeyBuffer)
            {
                
                mainGame.showSymbolAnim(_idx, mainGame.gameData.spinLineInfo[_idx].WinCount);
                if (mainGame.gameData.spinLineInfo[_idx].WinMoney > 0)
                {
                    mainGame.showWinLineMoney(mainGame.gameData.spinLineInfo[_idx].WinMoney);
                    // G13LineInfo is a value type, so the entry is rebuilt with WinMoney 0 and
                    // reassigned. Later passes then show the line's animation without its money.
                    G13LineInfo _info;
                    _info.WinMoney = 0 ;
                    _info.WinSymbol = mainGame.gameData.spinLineInfo[_idx].WinSymbol;
                    _info.WinCount = mainGame.gameData.spinLineInfo[_idx].WinCount;
                    mainGame.gameData.spinLineInfo[_idx] = _info;
                }
                
                mainGame.gameAudio.ShowLineSound();
                yield return new WaitForSeconds(1.2f);

                mainGame.destroyAllAnim();
                yield return null;
                lineObjList[_idx].SetActive(false);
            }

            // Reached after every line has been shown. When getMainGameWinBetBase returns 6 or
            // more, the big-win effect plays once, and jackpot money is added if it was not
            // already shown on its own.
            if (mainGame.getMainGameWinBetBase() >= 6 && !isShowOverWinEffect)
            {
                yield return new WaitForSeconds(1);
                isShowOverWinEffect = true;
                long _effectCoin = 0;
                if (mainGame.isJackPot && !mainGame.gameData.jackPotInfo.isShowJackPotWin)
                {
                    _effectCoin = mainGame.gameData.mainGameWinCoin + mainGame.gameData.jackPotInfo.JackPotTotalWin;
                }
                else
                {
                    _effectCoin = mainGame.gameData.mainGameWinCoin;
                }
                yield return new WaitForSeconds(mainGame.showWinAnim(_effectCoin));
            }
            Layer.instance.topInfo.updateCoin(0);
            // In a contest, the loop ends and the result is shown once ContestCoin reaches 0;
            // otherwise the pass restarts through startShowLine.
            if (Fantasy.instance.isContest)
            {
                Layer.instance.contestGameUI.getContestState();

                if (Fantasy.instance.playerData.ContestCoin <= 0)
                {
                    mainGame.showContestResult();
                }
                else
                {
                    startShowLine(isAuto);
                }
            }
            else
            {
                startShowLine(isAuto);
            }
        }
        else
        {
            if (mainGame.gameData.spinLineInfo.Count > 0)
            {
                mainGame.gameUI.showWinLineMask.SetActive(true);
                // Auto mode plays every winning line's animations together, then moves on to the
                // next spin through autoSpin.
                foreach (var _idx in mainGame.gameData.spinLineInfo)
                {
                    mainGame.showSymbolAnim(_idx.Key, mainGame.gameData.spinLineInfo[_idx.Key].WinCount);
                }
                mainGame.gameAudio.ShowLineSound();
            }
            
            mainGame.shwoTotalWinMoney();
            Layer.instance.topInfo.updateCoin(0);
            yield return new WaitForSeconds(1.2f);

            if (mainGame.getMainGameWinBetBase() >= 6 && !isShowOverWinEffect)
            {
                yield return new WaitForSeconds(1);
                isShowOverWinEffect = true;
                long _effectCoin = 0;
                if (mainGame.isJackPot && !mainGame.gameData.jackPotInfo.isShowJackPotWin)
                {
                    _effectCoin = mainGame.gameData.mainGameWinCoin + mainGame.gameData.jackPotInfo.JackPotTotalWin;
                }
                else
                {
                    _effectCoin = mainGame.gameData.mainGameWinCoin;
                }
                yield return new WaitForSeconds(mainGame.showWinAnim(_effectCoin));
            }

            mainGame.autoSpin();
        }

    }

    /// <summary>
    /// 關閉全部贏得划線特效
    /// </summary>
    public void disableAllLine()
    {
        mainGame.destroyAllAnim();
        foreach(var _line in lineObjList)
        {
            _line.SetActive(false);
        }
    }


    /// <summary>
    /// 取得全部線數
    /// </summary>
    /// <returns></returns>
    public int getLineCount()
    {
        return lineObjList.Count;
    }

    /// <summary>
    /// 關閉全部特效和停止字程序
    /// </summary>
    public void closeShowLine()
    {
        disableAllLine();
        StopAllCoroutines();
    }

    /// <summary>
    /// 取得最大贏分的key
    /// </summary>
    /// <returns></returns>
    private int getMaxWinLineInfoKey()
    {
        // Returns 0 when no line has positive WinMoney; on a tie, the first line met keeps the
        // key.
        long _maxWin = 0;
        int _key = 0;
        foreach (var _line in mainGame.gameData.spinLineInfo)
        {
            if (_line.Value.WinMoney > _maxWin)
            {
                _maxWin = _line.Value.WinMoney;
                _key = _line.Key;
            }
        }
        return _key;
    }

    /// <summary>
    /// 顯示Bonus得線
    /// </summary>
    /// <returns></returns>
    public IEnumerator showBonusGameSymbolAnim()
    {
        List<int> _symbolIdx = getBonusSymbolIdx();

        yield return new WaitForSeconds(.5f);
        mainGame.gameAudio.BGMPause(true);
        for (int i = 0; i < _symbolIdx.Count; i++)
        {
            int _idx = _symbolIdx[i];
            // The list index is the column, and columns without code 10 carry -1 and are skipped.
            if (_idx != -1)
            {
                mainGame.columnCtrl.addAnimByIdx(i, _idx, G13SymbolType.BAR_BONUS);
            }
        }
        yield return new WaitForSeconds(1f);
        disableAllLine();
        yield return null;
        mainGame.openChoseUI();

        // The winning lines are lit again and the total is shown after openChoseUI is called.
        foreach (var _line in mainGame.gameData.spinLineInfo)
        {
            lineObjList[_line.Key].SetActive(true);
        }
        mainGame.shwoTotalWinMoney();
        StopCoroutine("showBonusGameSymbolAnim");
    }
    /// <summary>取得Bonus符號的Index</summary> <returns></returns>
    private List<int> getBonusSymbolIdx()
    {
        List<object> _columnIndex = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];
        List<int> _bonusInx = new List<int>();

        // Each column's values arrive boxed as long. IndexOf keeps only the first code 10 in each
        // column, and -1 marks a column with none.
        for (int i = 0; i < _columnIndex.Count; i++)
        {
            List<long> _idxs = (_columnIndex[i] as List<object>).ConvertAll(s => (long)s);
            if (_idxs.Contains(10))
            {
                _bonusInx.Add(_idxs.IndexOf(10));
            }
            else
            {
                _bonusInx.Add(-1);
            }

        }
        return _bonusInx;
    }

    /// <summary>
    /// 顯示JackPot符號動畫
    /// </summary>
    public void addJackPotAnim()
    {
        List<object> _symbolIdx = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];

        for (int i = 0; i < _symbolIdx.Count; i++)
        {
            List<int> _symbols = (_symbolIdx[i] as List<object>).ConvertAll(s => (int)(long)s);
            for (int j = 0; j < _symbols.Count; j++)
            {
                // Unlike the bonus search, every code 9 in a column gets a BAR_JACKPOT animation.
                if (_symbols[j] == 9)
                {
                    mainGame.columnCtrl.addAnimByIdx(i, j, G13SymbolType.BAR_JACKPOT);
                }
            }

        }
    }

}
