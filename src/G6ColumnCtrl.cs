/*
 * Coordinates the reels: it adds a G6Column to each child at wake-up, starts the reels one after
 * another, and gives each its final symbols with a swap count. That count grows as jackpot or
 * bonus symbols build up, so later reels spin longer. The last result list is kept here and
 * queried by the reels through chkColumHasSymbol and chkIsShowJackPotRollTin while they finish. It
 * also owns the per-column animation holders under the sibling AnimSlot, used for win animations
 * and roll effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class G6ColumnCtrl : MonoBehaviour
{
    G6MainGame mainGame;

    /// <summary>
    /// Reels and animation holders share an index; each holder's children are per-row slots.
    /// </summary>
    List<G6Column> columnList = new List<G6Column>();
    List<Transform> animList = new List<Transform>();

    /// <summary>
    /// Must be set before any reel finishes, because the check methods unbox its entries as long.
    /// </summary>
    List<object> resultSymbolList;

    public bool jackPotRollFlag;

    void Awake()
    {
        Transform animParent = transform.parent.Find("AnimSlot");

        for (int i = 0; i < transform.childCount; i++)
        {
           columnList.Add(transform.GetChild(i).gameObject.AddComponent<G6Column>());
        }

        for (int i = 0; i < animParent.childCount; i++)
        {
            animList.Add(animParent.GetChild(i));
        }
    }

    void Start()
    {
        mainGame = GameObject.Find("MainGame").GetComponent<G6MainGame>();
    }

    public IEnumerator startSpin()
    {
        jackPotRollFlag = false;

        for (int i = 0; i < columnList.Count; i++)
        {
            // The wait comes before each start, so column i starts about 0.05*(i+1) s after the
            // call.
            yield return new WaitForSeconds(0.05f);
            columnList[i].startInit(i);


        }
        
    }



    public IEnumerator stopSpin(List<object> symbolList)
    {
        // The count is cumulative, so an increase carries over to every later column.
        int spinCount = 3;
        resultSymbolList = symbolList;

        int jackpotCount = 0;
        for (int i = 0; i < columnList.Count; i++)
        {
            // Waits add up: column i gets its result about 0.1*(0+1+...+i) s after the call, e.g.
            // 0.6 s for column 3.
            yield return new WaitForSeconds(0.1f * i);

            List<int> result = ((List<object>)symbolList[i]).ConvertAll<int>(delegate(object s) { return (int)((long)s); });
            List<long> jackPotResult = ((List<object>)symbolList[i]).ConvertAll<long>(delegate(object s) { return ((long)s); });
            if (jackPotResult.Contains( (long) G6SymbolType.BAR_JACKPOT ) )
            {
                jackpotCount++;
            }

            // From the third jackpot column on, each column adds 10: jackpots in columns 0 to 2
            // give column 2 a count of 13 and column 3 at least 23.
            if (jackpotCount > 2)  
            {
                spinCount += 10;
            }


            if (i > 1)
            {
                List<long> scatterResult = ((List<object>)symbolList[i - 1]).ConvertAll<long>(delegate(object s) { return ((long)s);});

                // A bonus chain (BAR_BONUS in column 1 and in the previous column) adds 10 swaps,
                // or only 1 for column 4.
                if (scatterResult.Contains((long)G6SymbolType.BAR_BONUS) && chkColumHasSymbol(i - 1, G6SymbolType.BAR_BONUS) && chkColumHasSymbol(1, G6SymbolType.BAR_BONUS))
                {
                    if (i == 4)
                    {
                        spinCount += 1;
                    }
                    else
                    {
                        spinCount += 10;
                    }
                }
            }

            columnList[i].stopSpin(result, i, spinCount);
          
        }

    }



    public IEnumerator stopSpin(List<List<int>> symbolList)
    {
        // This variant uses a fixed count and speed 4 on every reel and leaves resultSymbolList
        // unchanged.
        int spinCount = 30;

        for (int i = 0; i < columnList.Count; i++)
        {
            yield return new WaitForSeconds(0.1f * i);
            //загружается чуть быстрее обычного слоты спин
            columnList[i].speed = 4f;

            columnList[i].stopSpin(symbolList[i], i, spinCount);
        }
    }

    public void showSpinResult()
    {
        removeAllScatter();
        mainGame.showWinLine();
    }

    public int getTotalColumn()
    {
        return transform.childCount;
    }

    public bool chkIsFinishAll()
    {
        foreach ( G6Column column in columnList)
        {
            if ( column.spinFinish == false )
            {
                return false;
            }
        }

        return true;
    }
    
    public bool isSpinState()
    {
        // Only the last reel's flag is checked.
        return (columnList[getTotalColumn() - 1].spinFinish == false);
    }

    public void showAnim(int lineIdx, int count)
    {
        int[] linePattern = mainGame.gameData.LineIndexList[lineIdx];

        // The line pattern gives a row per column; only the first count columns are animated.
        for (int i = 0; i < count; i++)
        {
            columnList[i].addSymbolAnim(linePattern[i], animList[i].GetChild(linePattern[i]));
        }
    }

    
    public void destroyAllAnim()
    {
        // Roll effects are direct children of a holder, so they are not destroyed here. Destroy is
        // deferred, so childCount does not change during the loop.
        for (int col = 0; col < animList.Count; col++)
        {
            for (int i = 0; i < animList[col].childCount; i++)
            {
                for (int j = 0 ; j < animList[col].GetChild(i).childCount ; j++)
                {
                    Destroy(animList[col].GetChild(i).GetChild(j).gameObject);
                }
            }
        }
    }

    public void removeAllScatter()
    {
        foreach(G6Column column in columnList)
        {
            column.destroyScatter();
        }
    }

    public bool chkColumHasSymbol(int columnIdx, G6SymbolType type)
    {
       
        // Throws if columnIdx is outside the stored result list.
        List<long> idxList = ((List<object>)resultSymbolList[columnIdx]).ConvertAll<long>(delegate(object s) { return ((long)s); });

       
        if (idxList.Contains((long)type))
        {
            return true;
        }

        return false;
    }

    public void addRollTin(int columnIdx)
    {
        // Skips an index past the last reel and allows one roll effect per column, found by name;
        // it raises that reel's speed to 4.
        if (columnIdx >= columnList.Count)
            return;

        if (animList[columnIdx].transform.Find("rollTin"))
        {
            return;
        }
		mainGame.gameAudio.TinSound();
        GameObject rollTin = Instantiate(mainGame.gameUI.rollTinPref);
        rollTin.transform.SetParent(animList[columnIdx].transform);
        rollTin.transform.localPosition = new Vector3(1, 1, 1);
        rollTin.transform.localScale = new Vector3(1, 1, 1);
        rollTin.name = "rollTin";

        columnList[columnIdx].speed = 4.0f;
    }

    public void destroyRollTin(int columnIdx)
    {
        if (animList[columnIdx].transform.Find("rollTin"))
        {
           
            Destroy(animList[columnIdx].transform.Find("rollTin").gameObject);
        }
    }

    public void destroyAllBonusScatter()
    {
        foreach (G6Column col in columnList)
        {
            col.destroyBonusScatter();
        }
    }

    public bool chkIsShowJackPotRollTin(int columnID)
    {
        bool isShowRollTin = false;

        int jackpotCount = 0;
        // Counts the columns from 0 through columnID that contain BAR_JACKPOT; two or more returns
        // true.
        for (int i = 0; i <= columnID; i++)
        {
            List<long> jackPotResult = ((List<object>)resultSymbolList[i]).ConvertAll<long>(delegate(object s) { return ((long)s); });
            if ( jackPotResult.Contains((long)G6SymbolType.BAR_JACKPOT) )
            {
                jackpotCount++;
            }
        }
        if ( jackpotCount >= 2 )
        {
            isShowRollTin = true;
        }

        return isShowRollTin;
    }

    public void addAnimByIdx(int columnIdx, int symbolIdx, G6SymbolType type)
    {
        columnList[columnIdx].addSymbolAnimByIdx(symbolIdx, type, animList[columnIdx].GetChild(symbolIdx));
    }
}
