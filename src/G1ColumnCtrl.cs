using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives all reel columns, which are created here as G1Column components on each child, plus the
/// matching animation slots under the sibling AnimSlot.
/// </summary>
public class G1ColumnCtrl : MonoBehaviour
{
    G1MainGame mainGame;

    List<G1Column> columnList = new List<G1Column>();
    List<Transform> animList = new List<Transform>();

    List<System.Object> resultSymbolList;

    void Awake ()
    {
        Transform animationTrans = transform.parent.Find("AnimSlot");

        for (int i = 0; i < transform.childCount; i++)
        {
            columnList.Add(transform.GetChild(i).gameObject.AddComponent<G1Column>());
        }

        for (int i = 0; i < animationTrans.childCount; i++)
        {
            animList.Add(animationTrans.GetChild(i));
        }
    }

    void Start()
    {
        mainGame = GameObject.Find("MainGame").GetComponent<G1MainGame>();
    }

    public IEnumerator startSpin()
    {
        for (int i = 0; i < columnList.Count; i++)
        {
            // Column 0 starts at once: a spin's answer arriving within the delay must find it spinning.
            columnList[i].startInit(i);
            yield return new WaitForSeconds(0.05f);
        }
    }

    public IEnumerator stopSpin(List<System.Object> symbolList)
    {
        // The extra stop count accumulates, so once the bonus chain holds, every later column
        // spins longer too.
        int spinCount = 3;
        resultSymbolList = symbolList;

        for (int i = 0; i < columnList.Count; i++)
        {
            // Waits grow with the index, so column 4 stops a total of 1.0 s after the first one.
            yield return new WaitForSeconds(0.1f * i);

            // Result values arrive as boxed longs from the parsed data and must be unboxed as long
            // before converting.
            List<int> result = ((List<System.Object>)symbolList[i]).ConvertAll(s => int.Parse(((long)s).ToString()));

            if (i > 1)
            {
                List<System.Object> pre_SymbolResultList_1 = (List<System.Object>)symbolList[i - 1];
                List<long> pre_SymbolResultList = pre_SymbolResultList_1.ConvertAll(s => (long)s);
                // If columns 1 and i-1 both hold bonuses, the next reel is stretched: plus 10
                // strips for columns 2 and 3, and plus 1 for column 4.
                if (pre_SymbolResultList.Contains(10) && chkColumHasSymbol(i - 1, G1SymbolType.BAR_BONUS) && chkColumHasSymbol(1, G1SymbolType.BAR_BONUS))
                {
                    if (i == 4)
                        spinCount++;
                    else
                        spinCount += 10;
                }
            }
            columnList[i].stopSpin(result, i, spinCount);
        }
    }

    /// <summary>
    /// Overload for locally built results. All columns spin 30 strips at speed 4.
    /// </summary>
    public IEnumerator stopSpin(List<List<int>> symbolList)
    {
        int spinCount = 30;
        for (int i = 0; i < columnList.Count; i++)
        {
            yield return new WaitForSeconds(0.1f * i);
            columnList[i].speed = 4;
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
        foreach (G1Column p in columnList)
        {
            if (!p.spinFinish)
                return false;
        }
        return true;
    }

    public bool isSpinState()
    {
        // Uses the last column because it is the final one to stop.
        return !columnList[getTotalColumn() - 1].spinFinish;
    }

    public void showAnim(int lineIdx, int count)
    {
        // LineIndexList gives the row for each column along a payline, and count is the number of
        // columns in the win.
        int[] rowList = mainGame.gameData.LineIndexList[lineIdx];
        for (int i = 0; i < count; i++)
        {
            columnList[i].addSymbolAnim(rowList[i], animList[i].GetChild(rowList[i]));
        }
    }

    public void destroyAllAnim()
    {
        for(int i=0;i<animList.Count;i++)
        {
            for(int j=0;j< animList[i].childCount; j++)
            {
                for (int k = 0; k < animList[i].GetChild(j).childCount; k++)
                    Destroy(animList[i].GetChild(j).GetChild(k).gameObject);
            }
        }
    }

    public void removeAllScatter()
    {
        foreach (G1Column p in columnList)
        {
            p.destroyScatter();
        }
    }

    public bool chkColumHasSymbol(int columnIdx, G1SymbolType type)
    {
        // Relies on resultSymbolList being set by the object-list stopSpin.
        List<System.Object> pre_SymbolResultList_1 = (List<System.Object>)resultSymbolList[columnIdx];
        List<long> pre_SymbolResultList = pre_SymbolResultList_1.ConvertAll(s => (long)s);
        return pre_SymbolResultList.Contains((int)type);
    }

    public void addRollTin(int columnIdx)
    {
        mainGame.gameAudio.TinSound();
        GameObject tinObj = Instantiate(mainGame.gameUI.rollTinPref) as GameObject;
        tinObj.transform.SetParent(animList[columnIdx].transform);
        tinObj.transform.localPosition = new Vector3(1, 1, 1);
        tinObj.transform.localScale = new Vector3(1, 1, 1);
        tinObj.transform.name = "rollTin";
        // The anticipated column speeds up from 2.5 to 4.
        columnList[columnIdx].speed = 4;
    }

    public void destroyRollTin(int columnIdx)
    {
        if (animList[columnIdx].transform.Find("rollTin")) Destroy(animList[columnIdx].transform.Find("rollTin").gameObject);
    }

    public void destroyAllBonusScatter()
    {
        foreach (G1Column p in columnList)
        {
            p.destroyBonusScatter();
        }
    }

    public void addAnimByIdx(int columnIdx, int symbolIdx, G1SymbolType type)
    {
        columnList[columnIdx].addSymbolAnimByIdx(symbolIdx, type, animList[columnIdx].GetChild(symbolIdx));
    }

    public void addBigWildAnim(int columnIdx)
    {
        columnList[columnIdx].addBigWildAnim(animList[columnIdx].GetChild(1));
    }

    public void showNextBigWildAnim()
    {
        foreach (G1Column p in columnList)
        {
            p.showNextBigWildAnim();
        }
    }

    public void addFreeGameBigWild()
    {
        foreach (G1Column p in columnList)
        {
            p.addFreeGameBigWild();
        }
    }

    public void revertOriginalSymbol()
    {
        foreach (G1Column p in columnList)
        {
            p.revertSymbol();
        }
    }

    public void stopSpinNow()
    {

    }
}
