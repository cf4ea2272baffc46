using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates a G2Column on every child reel and runs them together; reel indexes match the AnimSlot
/// overlay children.
/// </summary>
public class G2ColumnCtrl : MonoBehaviour {

    private G2MainGame  mainGame;
    private List<G2Column> columnList = new List<G2Column>();
    private List<Transform> animList = new List<Transform>();
    private List<object> resultSymbolList;

    public bool jackPotRollFlag;

    void Awake ()
    {
        Transform animParent = transform.parent.Find("AnimSlot");

        for (int i = 0; i < transform.childCount; i++)
        {
            columnList.Add(transform.GetChild(i).gameObject.AddComponent<G2Column>());
        }

        for (int i = 0; i < animParent.childCount; i++)
        {
            animList.Add(animParent.GetChild(i));
        }
    }

    void Start()
    {
        mainGame = GameObject.Find("MainGame").GetComponent<G2MainGame>();
    }

    public IEnumerator startSpin()
    {
        // Cleared each spin; stopSpin sets it again if scatters are found.
        jackPotRollFlag = false;

        for (int i = 0; i < columnList.Count; i++)
        {
            columnList[i].startInit(i);
            yield return new WaitForSeconds(0.05f);
        }
    }

    public IEnumerator stopSpin(List<object> symbolList)
    {
        int spinCount = 3;
        int jackpotCount = 0;
        resultSymbolList = symbolList;

        for (int i = 0; i < columnList.Count; i++)
        {
            // Waits get longer for each reel: 0, 0.1, 0.2 s and so on, so the reels stop left to
            // right.
            yield return new WaitForSeconds(0.1f * i);
            List<int> result = ((List<object>)symbolList[i]).ConvertAll(new System.Converter<object, int>(s => int.Parse(((long)s).ToString())));
            List<long> pResult = ((List<object>)symbolList[i]).ConvertAll(new System.Converter<object, long>(s => (long)s));

            if (pResult.Contains((long)G2SymbolType.SCATTER))
                jackpotCount++;

            // From the second scatter-bearing reel on, the rest of the spin is flagged; if the
            // flag is set by reel 4, that reel adds 20 steps.
            if (jackpotCount >= 2)
            {
                jackPotRollFlag = true;
                if (i == 4)
                {
                    spinCount += 20;
                }
            }

            if (i > 1)
            {
                pResult = ((List<object>)symbolList[i - 1]).ConvertAll(new System.Converter<object, long>(s => (long)s));
                // Extends a reel when reel 1 and the previous reel hold BAR_BONUS: 10 more steps
                // for reels 2 and 3, 1 more for reel 4. The counts add up, so later reels wait
                // longer.
                if(pResult.Contains((long)G2SymbolType.BAR_BONUS) &&
                    chkColumHasSymbol(i-1, G2SymbolType.BAR_BONUS) &&
                    chkColumHasSymbol(1,G2SymbolType.BAR_BONUS))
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
        // Free spins always use 30 steps at speed 4 on every reel.
        int spinCount = 30;
        for (int i = 0; i < columnList.Count; i++)
        {
            yield return new WaitForSeconds(0.1f * i);
            columnList[i].speed = 4;
            columnList[i].stopSpin(symbolList[i], i , spinCount);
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
        foreach (G2Column column in columnList)
        {
            if (!column.spinFinish)
                return false;
        }
        return true;
    }

    public bool isSpinState()
    {
        // Only the last reel is checked, because it always stops last.
        return !columnList[getTotalColumn() - 1].spinFinish;
    }

    public void showAnim(int lineIdx, int count)
    {
        int[] lineData = mainGame.gameData.LineIndexList[lineIdx];

        for (int i = 0; i < count; i++)
        {
            columnList[i].addSymbolAnim(lineData[i], animList[i].GetChild(lineData[i]));
        }
    }

    public void destroyAllAnim()
    {
        for (int i = 0; i < animList.Count; i++)
        {
            for (int j = 0; j < animList[i].childCount; j++)
            {
                for (int k = 0; k < animList[i].GetChild(j).childCount; k++)
                {
                    Destroy(animList[i].GetChild(j).GetChild(k).gameObject);
                }
            }
        }
    }

    public void removeAllScatter()
    {
        foreach (G2Column column in columnList)
        {
            column.destroyScatter();
        }
    }

    public bool chkColumHasSymbol(int columnIdx, G2SymbolType type)
    {
        List<long> result = ((List<object>)resultSymbolList[columnIdx]).ConvertAll(new System.Converter<object, long>(s => (long)s));
        // The int converts to long, so this matches the boxed long values in the server list.
        // Needs resultSymbolList to have been set by the main-game stopSpin first.
        return result.Contains((int)type);
    }

    public void addIsFifteenSymbol(int type)
    {
        GameObject symbolPref = Instantiate(mainGame.gameUI.FifteenSymbolList[type]);
        symbolPref.transform.SetParent(animList[4].GetChild(2).transform);
        symbolPref.transform.localPosition = new Vector3(0, 0, 0);
        symbolPref.transform.localScale = new Vector3(1, 1, 1);
    }

    public GameObject FreeGameFifteenSymbol(int type)
    {
        // Type 8 uses prefab 0.
        if(type==8)
            type = 0;
        GameObject symbolPref = Instantiate(mainGame.gameUI.FifteenSymbolList[type]);
        symbolPref.transform.SetParent(animList[4].GetChild(2).transform);
        symbolPref.transform.localPosition = new Vector3(0, 0, 0);
        symbolPref.transform.localScale = new Vector3(1, 1, 1);
        return symbolPref;
    }

    public void addRollTin(int columnIdx)
    {
        mainGame.gameAudio.TinSound();
        GameObject symbolPref = Instantiate(mainGame.gameUI.rollTinPref);
        symbolPref.transform.SetParent(animList[columnIdx].transform);
        symbolPref.transform.localPosition = new Vector3(1, 1, 1);
        symbolPref.transform.localScale = new Vector3(1, 1, 1);
        symbolPref.name = "rollTin";

        // A reel showing anticipation spins faster until it stops.
        columnList[columnIdx].speed = 4;
    }

    public void destroyRollTin(int columnIdx)
    {
        if (animList[columnIdx].transform.Find("rollTin"))
            Destroy(animList[columnIdx].transform.Find("rollTin").gameObject);
    }
    
    public void destroyAllBonusScatter()
    {
        foreach (G2Column column in columnList)
        {
            column.destroyBonusScatter();
        }
    }

    public void addAnimByIdx(int columnIdx, int symbolIdx, G2SymbolType type)
    {
        columnList[columnIdx].addSymbolAnimByIdx(symbolIdx, type, animList[columnIdx].GetChild(symbolIdx));
    }

    public void addBigWildAnim(int columnIdx)
    {
        columnList[columnIdx].addBigWildAnim(animList[columnIdx].GetChild(1));
    }

    public void showNextBigWildAnim() 
    {
        foreach (G2Column column in columnList)
        {
            column.showNextBigWildAnim();
        }
    }

    public void addFreeGameBigWild()
    {
        foreach (G2Column column in columnList)
        {
            column.addFreeGameBigWild();
        }
    }

    public void revertOriginalSymbol()
    {
        foreach (G2Column column in columnList)
        {
            column.revertSymbol();
        }
    }

    public void stopSpinNow()
    {
    }
}
