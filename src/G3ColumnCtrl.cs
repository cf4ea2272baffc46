using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Linq;

/// <summary>
/// Runs all reels: staggered starts, stop counts per reel, and the effects that span several reels.
/// </summary>
public class G3ColumnCtrl : MonoBehaviour
{
    List<G3Column> columnList = new List<G3Column>();
    List<Transform> animList = new List<Transform>();

    G3MainGame mainGame;

    List<object> resultSymbolList;

    public bool jackPotRollFlag;

    void Awake()
    {

        Transform animParent = this.transform.parent.Find("AnimSlot");

        for (int idx = 0; idx < this.transform.childCount; idx++)
        {
            columnList.Add(this.transform.GetChild(idx).gameObject.AddComponent<G3Column>());
        }
        for(int idx = 0; idx < animParent.childCount; idx++)
        {
            animList.Add(animParent.GetChild(idx));
        }
    }

    void Start()
    {
        mainGame = GameObject.Find("MainGame").GetComponent<G3MainGame>();
    }

    public IEnumerator startSpin()
    {
        jackPotRollFlag = false;
        for (int i = 0; i < columnList.Count; i++)
        {
            columnList[i].startInit(i);
            yield return new WaitForSeconds(0.05f);
        }
        
        
    }

    public IEnumerator stopSpin(List<object> symbolList)
    {
        // spinCount carries over and grows from reel to reel, so later reels spin at least as long
        // as earlier ones.
        int spinCount = 3;
        int jackpotCount = 0; 
        resultSymbolList = symbolList;

        for (int i = 0; i < columnList.Count; i++)
        {
            yield return new WaitForSeconds(0.1f * i);

            // Server values are boxed longs, so they are unboxed as long before the cast to int.
            List<int> result = ((List<object>)symbolList[i]).ConvertAll(s => (int)(long)s);
            List<long> pResult = ((List<object>)symbolList[i]).ConvertAll(s => (long)s);

            if (pResult.Contains(9))
                jackpotCount++;

            // Reel 4 gets 20 extra steps once four columns show a scatter.
            if (jackpotCount >= 4)
            {
                jackPotRollFlag = true;

                if(i == 4)
                    spinCount += 20;
            }

            // Reels 2 to 4 spin longer when reel 1 and the reel before both show a bonus: 10 more
            // steps, or 1 more on reel 4.
            if (i > 1)
            {
                pResult = ((List<object>)symbolList[i - 1]).ConvertAll(s => (long)s);

                if (pResult.Contains(10) && chkColumHasSymbol(i-1, G3SymbolType.BAR_BONUS) &&
                    chkColumHasSymbol(1, G3SymbolType.BAR_BONUS))
                {
                    if(i == 4)
                        spinCount += 1;
                    else
                        spinCount += 10;
                }
            }

            columnList[i].stopSpin(result,i, spinCount);
        }

    }

    public IEnumerator stopSpin(List<List<int>> symbolList)
    {
        // Free spins use a higher count and faster speed; columnCtrl.startSpin must already be
        // running.
        int spinCount = 30;
        for (int i = 0; i < columnList.Count; i++)
        {
            yield return new WaitForSeconds(0.1f * i);
            columnList[i].speed = 4;
            columnList[i].stopSpin(symbolList[i],i, spinCount);

        }

    }

    public void showSpinResult()
    {
        removeAllScatter();
        mainGame.showWinLine();
    }

    public int getTotalColumn()
    {
        return this.transform.childCount;
    }

    public bool chkIsFinishAll()
    {
        foreach (G3Column temp in columnList)
        {
            if (!temp.spinFinish)
                return false;
        }

        return true;
    }

    public bool isSpinState()
    {
        // Only the last reel is checked, as it finishes last under the staggered stops.
        return !columnList[getTotalColumn()-1].spinFinish;
    }

    public void addIsFifteenSymbol(int type)
    {
        GameObject animObj = GameObject.Instantiate(mainGame.gameUI.FifteenSymbolList[type]);
        // Added to the middle slot of the last column.
        animObj.transform.SetParent(animList[4].GetChild(2).transform);
        animObj.transform.localPosition = new Vector3(0, 0);
        animObj.transform.localScale = new Vector3(1, 1);
    }

    public void showAnim(int lineIdx,int count)
    {
        int[] lineArray = mainGame.gameData.LineIndexList[lineIdx];

        // Only the first count reels of the line get animations, for a left-to-right win.
        for (int i = 0; i < count; i++)
        {
            columnList[i].addSymbolAnim(lineArray[i], animList[i].GetChild(lineArray[i]));
        }
    }

    public void destroyAllAnim()
    {
        for (int i = 0; i < animList.Count; i++)
        {
            for (int j = 0; j < animList[i].childCount; j++)
            {

                for (int k = 0; k < animList[i].GetChild(j).childCount;k++)
                    Destroy(animList[i].GetChild(j).GetChild(k).gameObject);

            }
        }
    }

    public void removeAllScatter()
    {
        foreach(G3Column column in columnList)
        {
            column.destroyScatter();
        }
    }

    public bool chkColumHasSymbol(int columnIdx,G3SymbolType type)
    {
        // Requires a result from stopSpin; before the first stop resultSymbolList is null.
        List<long> column = ((List<object>)resultSymbolList[columnIdx]).ConvertAll(s => (long)s);
        
        return column.Contains((int)type);
    }

    public void addRollTin(int columnIdx)
    {
        mainGame.gameAudio.TinSound();
        GameObject rollTinPref = GameObject.Instantiate(mainGame.gameUI.rollTinPref);
        rollTinPref.transform.SetParent(animList[columnIdx].transform);
        rollTinPref.transform.localPosition = new Vector3(1, 1, 1);
        rollTinPref.transform.localScale = new Vector3(1, 1, 1);
        rollTinPref.name = "rollTin";
        // The reel with the effect moves faster, at 4, until it is reset at its next start.
        columnList[columnIdx].speed = 4;
    }

    public void destroyRollTin(int columnIdx)
    {
        if (animList[columnIdx].transform.Find("rollTin"))
            Destroy(animList[columnIdx].transform.Find("rollTin").gameObject);
    }

    public void destroyAllBonusScatter()
    {
        foreach(G3Column column in columnList)
        {
            column.destroyBonusScatter();
        }
    }

    public void addAnimByIdx(int columnIdx,int symbolIdx,G3SymbolType type)
    {
        columnList[columnIdx].addSymbolAnimByIdx(symbolIdx, type, animList[columnIdx].GetChild(symbolIdx));
    }

    public void addBigWildAnim(int columnIdx)
    {
        // The big-wild animation goes on the middle slot of the column.
        columnList[columnIdx].addBigWildAnim(animList[columnIdx].GetChild(1));
    }


    public void showNextBigWildAnim()
    {
        foreach (G3Column temp in columnList)
        {
            temp.showNextBigWildAnim();
        }
    }
    public void addFreeGameBigWild()
    {
        foreach (G3Column temp in columnList)
        {
            temp.addFreeGameBigWild();
        }
    }
    public void revertOriginalSymbol()
    {
        foreach (G3Column temp in columnList)
        {
            temp.revertSymbol();
        }
    }


    public void stopSpinNow()
    {

    }

}
