/*
 * Coordinates the reels in columnList. startSpin starts them 0.05 seconds apart. normalStopSpin
 * stores the result grid and gives each reel its result column and a stop threshold chosen from
 * the result, so suspense cases keep later reels spinning longer. Reels and the main game then
 * query the stored grid for symbols, wild status and win-line animations, which are parented to
 * the AnimSlot children.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class G4ColumnCtrl : MonoBehaviour
{
  private G4MainGame mainGame;

  public List<G4Column> columnList = new List<G4Column>();
  private List<Transform> animList = new List<Transform>();
  /// <summary>
  /// Result grid indexed by [column][slot]; it stays null until the first normalStopSpin, and every
  /// symbol query reads it.
  /// </summary>
  private List<List<int>> resultSymbolList;

  public bool jackPotRollFlag = false;

  void Awake()
  {
    Transform animTrans = transform.parent.Find("AnimSlot");

    for (int i = 0; i < animTrans.childCount; ++i)
    {
      animList.Add(animTrans.GetChild(i));
    }
  }

  void Start()
  {
    mainGame = GameObject.Find("MainGame").GetComponent<G4MainGame>();
  }

  public IEnumerator startSpin()
  {
    jackPotRollFlag = false;

    for (int i = 0; i < columnList.Count; ++i)
    {
      yield return new WaitForSeconds(0.05f);
      columnList[i].startInit(i);
    }
  }

  public IEnumerator normalStopSpin(List<List<int>> symbolList)
  {
    int spinCount = 0;
    // Stored before the call to getWildStatus, which reads this grid.
    resultSymbolList = symbolList;
    bool isHasWild = getWildStatus();

    for (int i = 0; i < columnList.Count; ++i)
    {
      List<int> result = symbolList[i];
      if (isHasWild)
      {
        if (i == 0)
        {
          yield return new WaitForSeconds(0.5f);
        }

        // Wild in column 1: after one 0.5-second pause, columns 1 to 3 stop after pass 3, column 0
        // after pass 27 and column 4 after pass 41, with columns 0 and 4 at speed 4.
        if (i == 1 || i == 2 || i == 3)
        {
          spinCount = 2;
        }
        else if (i == 0)
        {
          columnList[i].speed = 4f;
          spinCount = 25;
        }
        else
        {
          columnList[i].speed = 4f;
          spinCount = 40;
        }
      }
      else if (chkColumHasSymbol(0, G4SymbolType.SYMBOL_BONUS))
      {
        yield return new WaitForSeconds(0.5f);
        // Bonus in column 0 without a wild: thresholds run 2, 4, 25, 8, 35, with speed 4 on
        // columns 2 and 4, and each stop waits 0.5 seconds.
        switch (i)
        {
          case 0:
          case 1:
            spinCount += 2;
            break;
          case 2:
            columnList[i].speed = 4f;
            spinCount = 25;
            break;
          case 3:
            spinCount = 8;
            break;
          case 4:
            columnList[i].speed = 4f;
            spinCount = 35;
            break;
        }
      }
      else
      {
        yield return new WaitForSeconds(0.5f);
        // Plain spin: thresholds grow 2, 4, 6, 8, 10, so the reels stop one by one; a bonus in
        // column 2 lifts column 4 to 20 at speed 4.
        spinCount += 2;
      
        if (chkColumHasSymbol(2, G4SymbolType.SYMBOL_BONUS) && i == 4)
        {
          columnList[i].speed = 4f;
          spinCount += 10;
        }
      }

      columnList[i].stopSpin(result, i, spinCount);
    }

  }

  public void showSpinResult()
  {
    mainGame.showWinLine();
  }

  public int getTotalColumn()
  {
    return transform.childCount;
  }

  public bool chkIsFinishAll()
  {
    foreach (G4Column column in columnList)
    {
      if (!column.spinFinish)
      {
        return false;
      }
    }
    return true;
  }

  public bool isSpinState()
  {
    // Checks only the last reel, which is also the reel whose landing shows the main-game result.
    return !columnList[getTotalColumn() - 1].spinFinish;
  }

  public void showAnim(int lineIdx, int count)
  {
    // LineIndexList gives, for each column, the slot the win line crosses; each of the first count
    // columns gets an animation unless its symbol is wild or jackpot.
    int[] symIdx = mainGame.gameData.LineIndexList[lineIdx];

    if (getWildStatus())
    {
      mainGame.gameUI.wildAnim.SetActive(true);
    }
    for (int i = 0; i < count; ++i)
    {
      int symbolIdx = resultSymbolList[i][symIdx[i]];
      if (symbolIdx == (int)G4SymbolType.SYMBOL_WILD || symbolIdx == (int)G4SymbolType.SYMBOL_JP)
      {
        continue;
      }
      columnList[i].addSymbolAnim(symIdx[i], animList[i].GetChild(symIdx[i]));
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
          GameObject.Destroy(animList[i].GetChild(j).GetChild(k).gameObject);
        }
      }
    }
  }

  public bool chkColumHasSymbol(int columnIdx, G4SymbolType type)
  {
    return resultSymbolList[columnIdx].Contains((int)type);
  }

  public void addAnimByIdx(int columnIdx, int symbolIdx, G4SymbolType type, bool isSpicalSmbol = false)
  {
    columnList[columnIdx].addSymbolAnimByIdx(symbolIdx, type, animList[columnIdx].GetChild(symbolIdx), isSpicalSmbol);
  }

  public void revertOriginalSymbol()
  {
    foreach (G4Column column in columnList)
    {
      column.revertSymbol();
    }
  }

  public int getRandomSymbolType(int columnID, int slotID = -1)
  {
    int randType = 0;
    switch (columnID)
    {
      case 1:
      case 3:
        randType = Random.Range(0, 5);
        break;
      case 0:
      case 2:
      case 4:
        // Random.Range with ints excludes its upper bound, so columns 1 and 3 draw ids 0 to 4 and
        // the other columns draw from all but the last two entries of symbolList.
        randType = Random.Range(0, mainGame.gameUI.symbolList.Count - 2);
        break;
    }
    return randType;
  }

  public int getSymbolTypeAllCount(G4SymbolType type)
  {
    int count = 0;
    foreach (G4Column column in columnList)
    {
      count += column.getSymbolTypeCount(type);
    }
    return count;
  }

  public bool getWildStatus()
  {
    if (chkColumHasSymbol(1, G4SymbolType.SYMBOL_WILD))
    {
      return true;
    }
    return false;
  }

  public void stopSpinNow()
  {
    
  }
}
