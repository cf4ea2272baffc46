/*
 * Runs the extra-wild rounds and the big-wild overlays for columns 1 to 3. startExtarWild advances
 * the main game's lineRunCount. ExtarWildSpin then runs processSpinFlow, which places big wilds,
 * starts the spin and stops it, or, once lineRunCount reaches extraWildCount, runs endExtraWild to
 * settle and hand control back. m_bigWildList and m_bigWildAnimList are parallel lists indexed by
 * column minus one. m_bigWildCount counts the static big wilds turned on by addBigWild.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G14ExtraWildCtrl : MonoBehaviour
{
    [SerializeField]
    List<GameObject> m_bigWildList;

    [SerializeField]
    List<GameObject> m_bigWildAnimList;

    G14MainGame m_mainGame;
    int m_bigWildCount;

    /// <summary>
    /// 是否有該欄位的wild
    /// </summary>
    /// <param name="index">欄位索引 1開始</param>
    /// <returns>該欄位是否有wild</returns>
    public bool isHaveWild(int index)
    {
        // Accepts only 1 to 3, so both lists need at least three entries.
        if (index < 1 || index > 3)
        {
            return false;
        }

        return m_bigWildList[index - 1].activeSelf;
    }

    /// <summary>
    /// 大wild數量是否超過2個
    /// </summary>
    public bool isNeedReset()
    {
        // Returns true only when all three columns have a big wild.
        return m_bigWildCount > 2;
    }

    void Start () {
        m_mainGame = GameObject.Find("MainGame").GetComponent<G14MainGame>();
    }
	
	/// <summary>
    /// 額外wild流程
    /// </summary>
    IEnumerator processSpinFlow()
    {
        addAllBigWild(m_mainGame.gameRunData.symbolList[m_mainGame.lineRunCount]);
        // Waits 0.5 s after placing the wilds and 1.0 s after the spin starts, then the stop
        // coroutine adds its own staggered delays.
        yield return new WaitForSeconds(0.5f);        
        StartCoroutine(m_mainGame.columnCtrl.processStartExtraWildSpin());
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(m_mainGame.columnCtrl.processStopExtraWildSpin(
            m_mainGame.gameRunData.symbolList[m_mainGame.lineRunCount]));
    }

    /// <summary>
    /// 額外wild結算
    /// </summary>
    IEnumerator endExtraWild()
    {
        if (m_mainGame.checkTotleWinBetBase() >= 6)
        {

            // Waits for the duration returned by showWinAnim plus 0.5 s before cleanup.
            yield return new WaitForSeconds(m_mainGame.showWinAnim(m_mainGame.gameRunData.totalWin, false, false));
            yield return new WaitForSeconds(0.5f);
        }
        removeAllBigWild();
        // removeAllBigWild has just zeroed the count, and this call turns the static wild back on
        // for each animated column, so those wilds stay visible while the count stays 0.
        removeAllBigWildAnim();
        // Afterwards the column cells get their own big wilds without animation before the main
        // game ends the round.
        m_mainGame.columnCtrl.addAllBigWild();
        m_mainGame.endExtraWild();
    }

    /// <summary>
    /// 顯示額外的獎項
    /// </summary>
    public void showExtarWildWin()
    {
        var winINfo = m_mainGame.gameRunData.spinLineInfo[m_mainGame.lineRunCount];
        m_mainGame.lineCtrl.showExtraWildWinLine(winINfo);
    }

    /// <summary>
    /// 開始額外wild
    /// </summary>
    public void startExtarWild()
    {
        m_mainGame.lineRunCount++;
        ExtarWildSpin();
    }

    public void ExtarWildSpin()
    {
        if (m_mainGame.lineRunCount >= m_mainGame.extraWildCount)
        {
            StartCoroutine(endExtraWild());
            return;
        }

        StartCoroutine(processSpinFlow());        
    }

    /// <summary>
    /// 加入大wild 並播放聲音
    /// </summary>
    /// <param name="index">欄位索引 1開始</param>
    public void addBigWild(int index)
    {
        // An active column returns early, so the sound and the count are not repeated.
        if (m_bigWildList[index - 1].activeSelf)
        {
            return;
        }

        m_bigWildList[index - 1].SetActive(true);
        m_mainGame.gameAudio.Wild();

        ++m_bigWildCount;
    }

    public void addAllBigWild(List<List<int>> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            var column = list[i];
            // Each result column containing WILD_EXTRA is handed to the main game's wildCtrl.
            if (column.Contains((int)G14SymbolType.WILD_EXTRA))
            {
                m_mainGame.wildCtrl.addBigWild(i);
            }
        }
    }

    /// <summary>
    /// 以大wild動畫取代大wild
    /// </summary>
    /// <param name="index">欄位索引 1開始</param>
    public void addBigWildAnim(int index)
    {
        // Swaps the static wild for its animated one without changing m_bigWildCount.
        m_bigWildList[index - 1].SetActive(false);
        m_bigWildAnimList[index - 1].SetActive(true);
    }

    public bool removeBigWild(int index)
    {
        if (!isHaveWild(index))
        {
            return false;
        }
        m_bigWildList[index - 1].SetActive(false);
        // Decrements only for a wild that was active, so repeated removals do not push the count
        // below its number of active wilds.
        m_bigWildCount--;

        return true;
    }

    public void removeAllBigWild()
    {
        foreach (var wild in m_bigWildList)
        {
            wild.SetActive(false);
        }
        m_bigWildCount = 0;

    }

    public void removeAllBigWildAnim()
    {
        for (int i = 0; i < m_bigWildAnimList.Count; i++)
        {
            if (m_bigWildAnimList[i].activeSelf)
            {
                m_bigWildAnimList[i].SetActive(false);
                m_bigWildList[i].SetActive(true);
                // Plays WILD_normal at normalized time 1 so the restored wild shows the clip's end
                // pose at once.
                m_bigWildList[i].GetComponent<Animator>().Play("WILD_normal", -1, 1);                
            }
        }
    }
}
