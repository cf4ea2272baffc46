/*
 * Drives the reel columns of the slot view: it wraps each child transform in a G13Column and pairs
 * it by index with a child of the sibling AnimSlot, into which effect objects are spawned.
 * startSpin and stopSpin start and stop the columns with short staggered delays. stopSpin also
 * keeps the spin result in resultSymbolList, which destroyAllAnim, chkColumHasSymbol,
 * openWildBaseAnim and showWildEffect then read, so it must run before them. Once a column holding
 * code 8 is stopped, later columns are left spinning faster, and showWildEffect stops them while
 * consuming WildBaseList entries from mainGame's spin result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class G13ColumnCtrl : MonoBehaviour {

    private G13MainGame mainGame;

    private List<G13Column> columnList = new List<G13Column>();

    private List<Transform> animList = new List<Transform>();

    private List<List<int>> resultSymbolList;

    public int nowJackPotCount = 0;
    public int nowBonusCount = 0;


    void Awake()
    {
        // AnimSlot must be a sibling with one child per column, because animList[i] is the effect
        // layer used for columnList[i] throughout.
        Transform _animSlot = transform.parent.Find("AnimSlot");

        for (int i = 0; i < transform.childCount;i++)
        {
            // Columns are added at runtime, so index i in columnList follows the child order under
            // this transform.
            columnList.Add(transform.GetChild(i).gameObject.AddComponent<G13Column>());
        }

        for (int k = 0; k < _animSlot.childCount; k++)
        {
            animList.Add(_animSlot.GetChild(k));
        }
    }


	void Start () {
        mainGame = GameObject.Find("MainGame").GetComponent<G13MainGame>();
        nowJackPotCount = 0;
        nowBonusCount = 0;
	}

    /// <summary>
    /// 滾輪
    /// </summary>
    /// <returns></returns>
    public IEnumerator startSpin()
    {
        // Resets the counters that isShowRollTin reads before any column starts.
        nowJackPotCount = 0;
        nowBonusCount = 0;
        for (int i = 0;i < columnList.Count; i ++)
        {
            yield return new WaitForSeconds(0.05f);
            columnList[i].startInit(i);
        }
    }

    /// <summary>
    /// 滾輪停止
    /// </summary>
    /// <param Name="symbolList">轉盤結果</param>
    public IEnumerator stopSpin(List<List<int>> symbolList)
    {
        // spinCount is passed to each column as it stops and only ever grows. The counts are
        // checked before the current column is tallied, so a third jackpot or bonus among columns
        // 0–3 lengthens column 4. For example, code 9 in columns 0, 2 and 3 gives spin counts 2,
        // 2, 2, 2, 15, 17.
        int spinCount = 2;
        resultSymbolList = symbolList;
        int jackpotCount = 0;
        int bonusCount = 0;
        bool hasWild = false;
        for (int i = 0; i < columnList.Count; i++)
        {
            yield return new WaitForSeconds(0.1f);
            List<int> result = symbolList[i];
            if (jackpotCount >= 3 || bonusCount >= 3)
            {
                if (i == 4)
                {
                    spinCount += 13;
                }else if(i == 5)
                {
                    spinCount += 2;
                }
            }
            if (result.Contains(9))
            {
                jackpotCount++;
            }

            if(result.Contains(10))
            {
                bonusCount++;
            }

            // After a column containing code 8 has been handed to stopSpin, every later column
            // only has its speed set to 4 and is not stopped here; showWildEffect stops those
            // columns later.
            if(hasWild)
            {
                columnList[i].speed = 4f;
            }
            else
            {
                columnList[i].stopSpin(result, i, spinCount);
            }
            // The flag is set after the branch above, so the column holding the wild still
            // receives its own stopSpin.
            if (result.Contains(8))
            {
                hasWild = true;
            }

        }
    }


    public void showSpinResult()
    {
        removeAllScatter();
        StartCoroutine(mainGame.showWinLine());
    }


    public IEnumerator showWildEffect(List<int> symbolList, int columnIdx)
    {

        yield return new WaitForSeconds(0.5f);
        // Only the first 8 in the column is used. Its slot picks the anim parent and the animator
        // trigger name; for example, slot 2 fires trigger "2".
        int slotIdx = symbolList.IndexOf(8);
        // Hides the static symbol so only the animation shows at that slot.
        columnList[columnIdx].transform.GetChild(0).GetChild(slotIdx).GetChild(0).gameObject.SetActive(false);
        GameObject wildAnimObj = columnList[columnIdx].addSymbolAnimByIdx(slotIdx, G13SymbolType.BAR_WILD, animList[columnIdx].GetChild(slotIdx));
        Animator wildAtor = wildAnimObj.GetComponent<Animator>();

        wildAtor.SetTrigger(slotIdx.ToString());
        yield return new WaitForSeconds(0.5f);

        GameObject.Destroy(wildAnimObj);
        GameObject wildAnimX3Obj = columnList[columnIdx].addSymbolAnimByIdx(0, G13SymbolType.BAR_WILDX3, animList[columnIdx].GetChild(0));
        // WildBaseList is used as a queue: its head is read and then removed, so each wild column
        // consumes one entry. The values arrive boxed as long and are cast through long. The value
        // selects which SB_Num children to activate.
        int wildBase = (mainGame.gameData.spinResult["WildBaseList"] as List<object>).ConvertAll(s => (int)(long)s)[0];
        (mainGame.gameData.spinResult["WildBaseList"] as List<object>).RemoveAt(0);
        wildAnimX3Obj.transform.Find("Num/SB_Num/SB_Num" + wildBase).gameObject.SetActive(true);
        wildAnimX3Obj.transform.Find("Num/SB_Num_Light/SB_Num" + wildBase + "_Light").gameObject.SetActive(true);

        yield return new WaitForSeconds(1f);
        columnList[columnIdx].addBigWildSymbol(wildAnimX3Obj);
        // Marks the whole column as code 8, so destroyAllAnim keeps its animations and
        // chkColumHasSymbol reports it as wild.
        resultSymbolList[columnIdx] = new List<int>() { 8, 8, 8, 8 };
        
        for (int i = columnIdx + 1; i < columnList.Count; i ++)
        {
            Debug.Log(columnList[i].stopFlag);
            if (!columnList[i].stopFlag)
            {
                // While wild entries remain, only the next running column is stopped and the
                // coroutine ends, leaving the rest spinning. Otherwise every remaining column is
                // stopped 0.3 s apart.
                if (((List<object>)mainGame.gameData.spinResult["WildBaseList"]).Count > 0)
                {
                    columnList[i].stopSpin(resultSymbolList[i], i, 1);
                    yield break;
                }
                yield return new WaitForSeconds(0.3f);
                columnList[i].stopSpin(resultSymbolList[i], i, 1);
            }
        }
    }

    public void openWildBaseAnim()
    {
        // Iterates over the result count, which must not exceed the number of columns.
        for(int i = 0; i < resultSymbolList.Count; i ++)
        {
            columnList[i].showWilBase();
        }
    }



    public int getTotalColumn()
    {
        return transform.childCount;
    }

    /// <summary>
    /// 是否所有滾輪都結束
    /// </summary>
    /// <returns></returns>
    public bool chkIsFinishAll()
    {
        foreach (var _column in columnList)
        {
            if (!_column.spinFinish) return false; 
        }
        return true;
    }


    /// <summary>
    /// 是否正在滾輪
    /// </summary>
    /// <returns></returns>
    public bool isSpinState()
    {
        // Only the last column's spinFinish is read; chkIsFinishAll checks every column.
        return !columnList[getTotalColumn() - 1].spinFinish;
    }

    /// <summary>
    /// 顯示贏得的線號動畫
    /// </summary>
    /// <param name="lineIdx">線號</param>
    public void showAnim(int lineIdx,int count)
    {
        // LineIndexList[lineIdx] gives the row for each column along the pay line. Only the first
        // count columns get an animation; for example, count 3 marks columns 0 to 2.
        int[] _lineIdxList = mainGame.gameData.LineIndexList[lineIdx];
        for(int i = 0; i < count; i ++)
        {
            columnList[i].addSymbolAnim(_lineIdxList[i], animList[i].GetChild(_lineIdxList[i]));
        }
    }

    /// <summary>
    /// 移除所有動畫
    /// </summary>
    public void destroyAllAnim(bool removeBarWild = false)
    {
        for(int i = 0; i < animList.Count;i ++)
        {
            for(int j = 0;j < animList[i].childCount;j ++)
            {
                for (int k = 0; k < animList[i].GetChild(j).childCount; k++)
                {
                    // An object is kept when the result entry at index k of column i equals 8,
                    // unless removeBarWild is true. This needs resultSymbolList from stopSpin.
                    if (resultSymbolList[i][k] == 8 && !removeBarWild) continue;
                    
                    GameObject.Destroy(animList[i].GetChild(j).GetChild(k).gameObject);
                }
            }
        }
    }

    /// <summary>
    /// 移除所有scatter
    /// </summary>
    public void removeAllScatter()
    {
        foreach (var columns in columnList)
        {
            columns.destroyScatter();
        }
    }

    /// <summary>
    ///  確認滾輪中有無包含
    /// </summary>
    /// <param Name="columnIdx"></param>
    /// <param Name="type"></param>
    public bool chkColumHasSymbol(int columnIdx , G13SymbolType type)
    {
        return resultSymbolList[columnIdx].Contains((int)type);
    }

    /// <summary>
    /// 顯示符號動畫
    /// </summary>
    /// <param Name="columnIdx"></param>
    /// <param Name="symbolIdx"></param>
    /// <param Name="type"></param>
    public void addAnimByIdx(int columnIdx , int symbolIdx , G13SymbolType type)
    {
        columnList[columnIdx].addSymbolAnimByIdx(symbolIdx, type, animList[columnIdx].GetChild(symbolIdx));
    }
    /// <summary>
    /// 新增Tin效果
    /// </summary>
    public void addRollTin(int columnIdx)
    {
        // Ignores an out-of-range column and one that already has a rollTin, so the vibration and
        // sound fire once per column.
        if (columnIdx >= columnList.Count || animList[columnIdx].transform.Find("rollTin") != null) return;
        Fantasy.instance.phoneVibrate();
        mainGame.gameAudio.TinSound();
        GameObject _rollTin = GameObject.Instantiate(mainGame.gameUI.rollTinPref);
        _rollTin.transform.SetParent(animList[columnIdx].transform);
        _rollTin.transform.localPosition = new Vector3(1, 1, 1);
        _rollTin.transform.localScale = new Vector3(1, 1, 1);
        // This name is what the guard above and destroyRollTin look up.
        _rollTin.name = "rollTin";
        columnList[columnIdx].speed = 4f;
    }

    /// <summary>
    /// 摧毀Tin
    /// </summary>
    public void destroyRollTin(int columnIdx)
    {
        if (animList[columnIdx].transform.Find("rollTin") != null)
        {
            GameObject.Destroy(animList[columnIdx].transform.Find("rollTin").gameObject);
            mainGame.gameAudio.StopAudio("Tin");
        }

    }

    /// <summary>
    /// 摧毀Bosnus scatter
    /// </summary>
    public void destroyAllBonusScatter()
    {
        foreach (var columns in columnList)
        {
            columns.destroyBonusScatter();
        }
    }


    public bool isShowRollTin()
    {
        // Returns true once either counter reaches 3.
        if (nowJackPotCount >= 3 || nowBonusCount >= 3) return true;
        return false;
    }
}
