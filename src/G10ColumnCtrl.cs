using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the five reels, which are created here as G10Column components on each child, plus the matching animation
/// slots under the sibling AnimSlot, where the holds, the held symbols and the animations stand over the reels.
/// </summary>
public class G10ColumnCtrl : MonoBehaviour
{
    public G10MainGame mainGame;

    public List<G10Column> columnList = new List<G10Column>();
    public List<Transform> animList = new List<Transform>();

    /// <summary>
    /// The symbol (0 to 3) that the first reel shows whole: the other reels hold it, and the wilds, as they spin again.
    /// </summary>
    public int NowLockType;

    /// <summary>
    /// How many staged results are still to be shown before the server's own, the last of the list.
    /// </summary>
    public int randomCount;

    /// <summary>
    /// The symbols the reels draw while they spin: the main game's list.
    /// </summary>
    public List<int> resetlist { get { return mainGame.resetlist; } }

    void Awake()
    {
        Transform animationTrans = transform.parent.Find("AnimSlot");

        for (int i = 0; i < transform.childCount; i++)
        {
            columnList.Add(transform.GetChild(i).gameObject.AddComponent<G10Column>());
        }

        for (int i = 0; i < animationTrans.childCount; i++)
        {
            animList.Add(animationTrans.GetChild(i));
        }
    }

    void Start()
    {
        mainGame = GameObject.Find("MainGame").GetComponent<G10MainGame>();
    }

    public IEnumerator startSpin()
    {
        for (int i = 0; i < columnList.Count; i++)
        {
            yield return new WaitForSeconds(0.05f);
            columnList[i].startInit(i);
        }
    }

    /// <summary>
    /// The reels stop one after another on the given symbols (one list of rows a reel). Each waits 0.3 s more than the
    /// one before, so that none is told to stop before it has started.
    /// </summary>
    public IEnumerator oneStopSpin(List<List<int>> symbolList)
    {
        for (int i = 0; i < columnList.Count; i++)
        {
            yield return new WaitForSeconds(0.3f);
            columnList[i].stopSpin(symbolList[i], i);
        }
    }

    /// <summary>
    /// Stops on the staged result that randomCount points at: with 2 left the first, with none the last (the server's).
    /// </summary>
    public IEnumerator fakeStopSpin(List<List<List<int>>> resultList)
    {
        return oneStopSpin(resultList[resultList.Count - 1 - randomCount]);
    }

    public bool chkIsFinishAll()
    {
        foreach (G10Column p in columnList)
        {
            if (!p.spinFinish)
                return false;
        }
        return true;
    }

    public bool chkColumHasSymbol(int columnIdx, G10SymbolType type)
    {
        return columnList[columnIdx].getSymbolTypeCount(type) > 0;
    }

    /// <summary>
    /// The result is on the reels: the main game shows its wins.
    /// </summary>
    public IEnumerator showSpin()
    {
        // One frame, so that the animations just removed are gone.
        yield return null;
        mainGame.showWinLine();
    }

    /// <summary>
    /// A free spin's result is on the reels: its held symbols are put back and its wins shown.
    /// </summary>
    public IEnumerator showBonusSpinResult()
    {
        destroyAllAnim();
        ALLOriginalSymbol();
        yield return null;
        mainGame.showBonusWinLine();
    }

    /// <summary>
    /// The bonus symbols animate and the main game's win is counted in; then the free game's look comes on and its
    /// spins start.
    /// </summary>
    public IEnumerator StartBounsGame()
    {
        for (int i = 0; i < columnList.Count; i++)
        {
            for (int j = 0; j < mainGame.originalList[i].Count; j++)
            {
                if (mainGame.originalList[i][j] == (int)G10SymbolType.BONUS)
                    addAnimByIdx(i, j, G10SymbolType.BONUS);
            }
        }
        mainGame.G10GameAudio.Bonus();
        if (mainGame.gameData.mainGameWinCoin > 0)
            mainGame.showWinLineMoney(mainGame.gameData.mainGameWinCoin);
        yield return new WaitForSeconds(2f);
        destroyAllAnim();
        mainGame.BonusGameUISwitch(true);
        yield return new WaitForSeconds(1f);
        mainGame.StartCoroutine(mainGame.bonusGameSpin());
    }

    /// <summary>
    /// The ready hand over a reel that may still bring the third bonus (type 1) or jackpot (type 0) symbol; when the
    /// reel stops, the hand goes and the symbol it brought animates.
    /// </summary>
    public IEnumerator addJPBonusListenAnim(int columnIdx, int type)
    {
        G10Column column = columnList[columnIdx];
        column.addJPBonusListen(animList[columnIdx].GetChild(1));
        GameObject hand = column.wildAnimObj;
        while (!column.spinFinish)
            yield return null;
        Destroy(hand);
        G10SymbolType symbol = type == 1 ? G10SymbolType.BONUS : G10SymbolType.JP;
        for (int i = 0; i < column.symbolResultList.Count; i++)
        {
            if (column.symbolResultList[i] == (int)symbol)
                addAnimByIdx(columnIdx, i, type == 1 ? G10SymbolType.BONUS_Listen : G10SymbolType.JP_Listen);
        }
    }

    public void showAnim(int lineIdx, int count)
    {
        // LineIndexList gives the row for each reel along a payline, and count is the number of reels in the win.
        int[] rowList = mainGame.gameData.LineIndexList[lineIdx];
        for (int i = 0; i < count; i++)
        {
            columnList[i].addSymbolAnim(rowList[i], animList[i].GetChild(rowList[i]));
        }
    }

    public void destroyAllAnim()
    {
        for (int i = 0; i < animList.Count; i++)
        {
            for (int j = 0; j < animList[i].childCount; j++)
            {
                for (int k = 0; k < animList[i].GetChild(j).childCount; k++)
                    Destroy(animList[i].GetChild(j).GetChild(k).gameObject);
            }
        }
    }

    public void addAnimByIdx(int columnIdx, int symbolIdx, G10SymbolType type)
    {
        columnList[columnIdx].addSymbolAnimByIdx(symbolIdx, type, animList[columnIdx].GetChild(symbolIdx));
    }

    /// <summary>
    /// The big symbol stands on the reel's own slot, so that it moves with the reel as it settles.
    /// </summary>
    public void addNormalBigSymbolByIdx(int columnIdx, int symbolIdx, int type)
    {
        columnList[columnIdx].addNormalBigSymbolByIdx(symbolIdx, columnList[columnIdx].symbolList_1[symbolIdx].transform, type);
    }

    public void addBigHoldAnim(int columnIdx, int type)
    {
        columnList[columnIdx].addBigHoldAnim(animList[columnIdx].GetChild(1), type);
    }

    public void addNormalByIdx(int columnIdx, int symbolIdx, int type)
    {
        columnList[columnIdx].addNormalByIdx(symbolIdx, type, animList[columnIdx].GetChild(symbolIdx));
    }

    public void addHoldByIdx(int columnIdx, int symbolIdx)
    {
        columnList[columnIdx].addHold(animList[columnIdx].GetChild(symbolIdx));
    }

    public void addHoldOpen()
    {
        foreach (G10Column p in columnList)
        {
            p.addHoldOpen();
        }
    }

    public void ALLOriginalSymbol()
    {
        foreach (G10Column p in columnList)
        {
            p.originalSymbol();
        }
    }
}
