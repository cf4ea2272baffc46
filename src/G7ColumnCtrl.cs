using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Drives every reel under this object: spin start and stop, wild, scatter, bonus and jackpot
/// effects, and the lock layer used by free-game respins.
/// </summary>
public class G7ColumnCtrl : MonoBehaviour
{
    G7MainGame mainGame;
    List<G7Column> columnList = new List<G7Column>();
    [SerializeField]
    private G7WildEffect wildEffect;

    List<Transform> animList = new List<Transform>();
    List<Transform> lockList = new List<Transform>();
    List<List<int>> resultSymbolList;

    public bool jackPotRollFlag = false;
    void Awake()
    {
        // AnimSlot and LockSlot must be siblings of this object, with one child per reel in the
        // same order as the reels, because the lists are indexed by column number.
        Transform animSlot = transform.parent.Find("AnimSlot");
        Transform lockSlot = transform.parent.Find("LockSlot");
        for (int i = 0; i < transform.childCount; i++)
        {
            // G7Column is added at runtime rather than placed in the scene, so each reel child
            // gets exactly one, and its columnID is its child index.
            columnList.Add(transform.GetChild(i).gameObject.AddComponent<G7Column>());
            transform.GetChild(i).GetComponent<G7Column>().columnID = i;
        }
        for (int i = 0; i < animSlot.childCount; i++)
        {
            animList.Add(animSlot.GetChild(i));
        }

        for (int i = 0; i < lockSlot.childCount; i++)
        {
            lockList.Add(lockSlot.GetChild(i));
        }
    }

    void Start()
    {
        // The MainGame lookup runs in Start, not Awake, so that object has already woken up; any
        // call that reaches mainGame before Start will find it null.
        mainGame = GameObject.Find("MainGame").GetComponent<G7MainGame>();
    }

    public IEnumerator startSpin()
    {
        jackPotRollFlag = false;
        for (int i = 0; i < animList.Count; i++)
        {
            Transform symbolList = animList[i];
            for (int j = 0; j < symbolList.childCount; j++)
            {
                // Resets the symbol holders to a fixed 120-unit step from the top: child 0 at y
                // 180, child 1 at 60, child 2 at -60, child 3 at -180.
                symbolList.GetChild(j).localPosition = new Vector3(0, 180 - j * 120, 0);
            }
        }
        for (int i = 0; i < columnList.Count; i++)
        {
            // The 0.05 s wait between reels makes them start one after another, left to right.
            yield return new WaitForSeconds(0.05f);
            columnList[i].startInit(i);
        }
    }

    public IEnumerator stopSpin()
    {
        // With 3 base turns, the sixth reel (index 5) gets 18 when two earlier reels hit the bonus
        // or jackpot condition, which drags out the final stop.
        int spinCount = 3;
        if (mainGame.isHasWild)
        {
            // While a wild is showing, the reels stop on the wild layout. addWildEffect later
            // swaps in the plain result list.
            resultSymbolList = mainGame.gameData.spinSymbolWildList;
        }
        else
        {
            resultSymbolList = mainGame.gameData.spinSymbolResultList;
        }

        int jackpotCount = 0;
        int bonusCount = 0;

        // startSpin starts the first reel 0.05 s after the spin, and starting resets its stop: a quick answer
        // must not stop it before that.
        yield return new WaitForSeconds(0.05f);
        for (int i = 0; i < columnList.Count; i++)
        {
            // The wait grows with the reel index (0, 0.1, 0.2, … s), so each reel stops later than
            // the one before it.
            yield return new WaitForSeconds(0.1f * i);
            List<int> result = resultSymbolList[i];
            #region temp
            List<int> pResult = resultSymbolList[i];
            List<int> scatterList = pResult.FindAll(
                delegate (int smbol)
                {
                    return smbol == 9; //Scatter
                }
            );

            // A reel counts toward the jackpot only when at least four of its entries are 9; one
            // 10 on a reel counts toward the bonus.
            if (scatterList.Count >= 4)
            {
                if (i < 5)
                {
                    jackpotCount++;
                }
            }
            if (pResult.Contains(10) && i < 5)  //Bonus
            {
                bonusCount++;
            }

            // Only reels 0–4 add to the counts, so the condition only changes the spin count of
            // reel 5. Other reels keep the base count.
            if (bonusCount >= 2 || jackpotCount >= 2)
            {
                if (i == 5)
                {
                    spinCount += 15;
                }
            }
            #endregion

            columnList[i].stopSpin(result, i, spinCount, 2.5f);
        }
    }


    /// <summary>
    /// Free-game respin stop: symbolDict maps each respin number to its layout, and reSpinCount
    /// must be a key in it or the lookup throws.
    /// </summary>
    public IEnumerator stopSpin(Dictionary<int, List<List<int>>> symbolDict, int reSpinCount)
    {
        int spinCount = 8;
        for (int i = 0; i < columnList.Count; i++)
        {
            List<List<int>> symbolList = symbolDict[reSpinCount];
            yield return new WaitForSeconds(0.1f * i);
            columnList[i].stopSpin(symbolList[i], i, spinCount, 4);
        }
    }

    public void showSpinResult()
    {
        #region Scatter
        removeAllScatter();
        #endregion Scatter

        // In free games, respin results are not shown here. Only a result that is not a respin
        // goes on to the free-spin summary.
        if (mainGame.isFreeGame)
        {
            if (!mainGame.bonusGame.freeGame.isReSpin()) //ReSpin 不顯示
            {
                mainGame.showFreeSpinResult();
            }
            return;
        }

        // A wild result hands off to the wild effect, which shows the win lines itself once the
        // swap is done, so showWinLine is not called here.
        if (mainGame.isHasWild)
        {
            Fantasy.instance.phoneVibrate();
            wildEffect.startWildEffect();
            return;
        }

        mainGame.showWinLine();
    }

    public int getTotalColumn()
    {
        return transform.childCount;
    }

    public bool chkIsFinishAll()
    {
        foreach (var item in columnList)
        {
            if (item.spinFinish == false)
            {
                return false;
            }
        }
        return true;
    }

    public bool isSpinState()
    {
        // Only the last reel is checked, because it is always told to stop last.
        bool isSpin = !columnList[getTotalColumn() - 1].spinFinish;
        return isSpin;
    }


    public void showAnim(int lineIdx, int count)
    {
        // The int array for a line gives the symbol row used on each reel. Only the first count
        // reels are animated, matching a left-to-right win.
        int[] lineIdxList = mainGame.gameData.LineIndexList[lineIdx];
        for (int i = 0; i < count; i++)
        {
            columnList[i].addSymbolAnim(lineIdxList[i], animList[i].GetChild(lineIdxList[i]));
        }
    }
    public void destroyAllAnim()
    {
        for (int i = 0; i < animList.Count; ++i)
        {
            for (int j = 0; j < animList[i].childCount; ++j)
            {
                for (int k = 0; k < animList[i].GetChild(j).childCount; ++k)
                {
                    Destroy(animList[i].GetChild(j).GetChild(k).gameObject);
                }
            }
        }
    }

    public void removeAllScatter()
    {
        foreach (var item in columnList)
        {
            item.destroyScatter();
        }
    }


    public bool chkColumHasSymbol(int columnIdx, G7SymbolType type)
    {
        List<int> resultList = resultSymbolList[columnIdx];
        return resultList.Contains((int)type);
    }

    public void addRollTin(int columnIdx)
    {
        if (columnIdx >= columnList.Count)
        {
            return;
        }

        // The rollTin name doubles as a marker, so each reel gets at most one roll effect and one
        // vibration and sound.
        if (animList[columnIdx].transform.Find("rollTin"))
        {
            return;
        }
        Fantasy.instance.phoneVibrate();
        mainGame.gameAudio.TinSound();
        GameObject rollTin = Instantiate(mainGame.gameUI.rollTinPref);
        rollTin.transform.SetParent(animList[columnIdx].transform);
        rollTin.transform.localPosition = new Vector3(1, 1, 1);
        rollTin.transform.localScale = new Vector3(1, 1, 1);
        rollTin.name = "rollTin";
        // Changes the reel's speed while the roll effect is on it.
        columnList[columnIdx].speed = 4;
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
        foreach (var item in columnList)
        {
            item.destroyBonusScatter();
        }
    }
    

    public bool chkIsShowRollTin(int column)
    {
        int jackpotCount = 0;
        int bonusCount = 0;

        // Same counting as in stopSpin, but over reels 0..column inclusive, with no reel-index
        // limit. It returns true as soon as either count reaches 2.
        for (int i = 0; i <= column; i++)
        {
            List<int> pResult = resultSymbolList[i];
            List<int> scatterList = pResult.FindAll(
                delegate (int smbol)
                {
                    return smbol == 9; //Scatter
                }
            );

            if (scatterList.Count >= 4)
            {
                jackpotCount++;
            }
            if (pResult.Contains(10))   //Bonus
            {
                bonusCount++;
            }

            if (bonusCount >= 2 || jackpotCount >= 2)
            {
                return true;
            }
        }


        return false;
    }

    public void addAnimByIdx(int columnIdx, int symbolIdx, G7SymbolType type)
    {
        columnList[columnIdx].addSymbolAnimByIdx(symbolIdx, type, animList[columnIdx].GetChild(symbolIdx));
    }

    public IEnumerator addWildEffect(bool isStopSpin = false)
    {
        if (isStopSpin)
        {
            int key = (int)mainGame.gameData.wildShowInfo["WildBase"];
            // Grid positions are numbered column-major with 4 rows per reel, e.g. key 9 is reel 2,
            // row 1.
            int columnIdx = key / 4;
            int slotIdx = key % 4;

            mainGame.gameAudio.WildSound();
            mainGame.gameAudio.WildSound();

            StartCoroutine(columnList[columnIdx].addWildEffect(slotIdx, animList[columnIdx].GetChild(slotIdx), true));
            yield break;
        }
        List<int> symbolList = (List<int>)mainGame.gameData.wildShowInfo["SymbolList"];
        List<int> noSymbolList = (List<int>)mainGame.gameData.wildShowInfo["NoSymbolList"];

        for (int i = 0; i < symbolList.Count; i++)
        {
            if (noSymbolList.Contains(i))
            {
                continue;
            }
            // -1 marks a position that gets the wild effect, and positions in NoSymbolList are
            // skipped.
            if (symbolList[i] == -1)
            {
                int columnIdx = i / 4;
                int slotIdx = i % 4;

                StartCoroutine(columnList[columnIdx].addWildEffect(slotIdx, animList[columnIdx].GetChild(slotIdx), false));
            }          
        }

        mainGame.gameAudio.WildCPSound();
        yield return new WaitForSeconds(1f);

        // After the wild effect the result list switches back to the plain result, so later
        // chkColumHasSymbol calls see the reverted symbols.
        resultSymbolList = mainGame.gameData.spinSymbolResultList;

        foreach (var item in columnList)
        {
            item.revertWildSymbol();
        }
        yield return new WaitForSeconds(0.8f);
        mainGame.showWinLine();
    }

    public void addLockSymbol(int symbolType, int columnID, int idx)
    {
        columnList[columnID].addLockSymbol(idx, symbolType, lockList[columnID].GetChild(idx));
    }

    public void removeLockSymbol()
    {
        for (int i = 0; i < lockList.Count; ++i)
        {
            Transform column = lockList[i];
            for (int j = 0; j < column.childCount; ++j)
            {
                for (int k = 0; k < column.GetChild(j).childCount; ++k)
                {
                    Destroy(column.GetChild(j).GetChild(k).gameObject);
                }
            }
        }
    }
    public Vector3 getSlotItemWorldPos(int idx)
    {
        // Same column-major numbering with 4 rows per reel as the wild keys.
        int columnIdx = idx /4;
        int slotIdx = idx % 4;
        return columnList[columnIdx].getSlotItemWorldPos(slotIdx);
    }

    public void revertOriginalSymbol()
    {
        foreach (var item in columnList)
        {
            item.revertSymbol();
        }
    }
}
