using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the five reels: each child is a reel whose children are its three slots, top to bottom; the sibling
/// "AnimSlot" holds the same slots for the symbol animations. A reel shows a copy of its symbol's prefab in each slot.
/// </summary>
public class G11ColumnCtrl : MonoBehaviour
{
    List<Transform> columnList = new List<Transform>();
    List<Transform> animList = new List<Transform>();

    G11MainGame mainGame;

    List<List<int>> resultSymbolList;

    void Awake()
    {
        Transform animParent = this.transform.parent.Find("AnimSlot");

        for (int idx = 0; idx < this.transform.childCount; idx++)
        {
            columnList.Add(this.transform.GetChild(idx));
        }
        for (int idx = 0; idx < animParent.childCount; idx++)
        {
            animList.Add(animParent.GetChild(idx));
        }
    }

    void Start()
    {
        mainGame = GameObject.Find("MainGame").GetComponent<G11MainGame>();
    }

    /// <summary>
    /// The reels start one after another and roll until stopSpin gives them their symbols.
    /// </summary>
    public IEnumerator startSpin()
    {
        destroyAnimList();
        for (int i = 0; i < columnList.Count; i++)
        {
            yield return new WaitForSeconds(0.05f);
            clearSlots(columnList[i]);
        }
    }

    /// <summary>
    /// The reels stop one after another on the server's symbols (one list of rows a reel); then the main game
    /// shows the spin's wins.
    /// </summary>
    public IEnumerator stopSpin(List<List<int>> symbolList)
    {
        resultSymbolList = symbolList;
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < columnList.Count; i++)
        {
            yield return new WaitForSeconds(0.3f);
            clearSlots(columnList[i]);
            for (int row = 0; row < symbolList[i].Count; row++)
            {
                addToSlot(mainGame.gameUI.symbolList[symbolList[i][row]], columnList[i].GetChild(row));
            }
        }
        mainGame.showWinLine();
    }

    /// <summary>
    /// Animates the symbols of a win line, from the left, count reels long.
    /// </summary>
    public void showAnim(int lineIdx, int count)
    {
        int[] lineArray = mainGame.gameData.LineIndexList[lineIdx];
        for (int i = 0; i < count; i++)
        {
            addAnimByIdx(i, lineArray[i], (G11SymbolType)resultSymbolList[i][lineArray[i]]);
        }
    }

    public void addAnimByIdx(int columnIdx, int symbolIdx, G11SymbolType type)
    {
        addToSlot(mainGame.gameUI.symbolAnimList[(int)type], animList[columnIdx].GetChild(symbolIdx));
    }

    /// <summary>
    /// The effect of a board of one symbol, over the middle of the board.
    /// </summary>
    public void addisfifteenSymbol(int type)
    {
        addToSlot(mainGame.gameUI.FifteenSymbolList[type], animList[2].GetChild(1));
    }

    public void destroyAnimList()
    {
        foreach (Transform column in animList)
        {
            clearSlots(column);
        }
    }

    // Removes what the slots of a reel show.
    void clearSlots(Transform parent)
    {
        foreach (Transform slot in parent)
        {
            for (int k = slot.childCount - 1; k >= 0; k--)
            {
                Destroy(slot.GetChild(k).gameObject);
            }
        }
    }

    void addToSlot(GameObject prefab, Transform slot)
    {
        GameObject obj = Instantiate(prefab);
        obj.transform.SetParent(slot);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
    }
}
