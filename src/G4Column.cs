/*
 * Drives one reel made of two symbol strips stacked in a moving column. Each time the column
 * scrolls down past another strip height, the strip that has left view is moved two heights up and
 * refilled, so the reel loops. startInit resets the reel and tweens a short rise before scrolling,
 * and stopSpin records the result and a pass threshold. LateUpdate then writes the result into
 * strip 1 on a qualifying pass and calls endSpin, whose landing tween ends in finishSpin, which
 * reports back to G4ColumnCtrl and the main game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class G4Column : MonoBehaviour
{
  private G4MainGame mainGame;
  /// <summary>
  /// Height of one symbol strip, taken from strip 1; every scroll threshold and landing position is
  /// a multiple of it.
  /// </summary>
  private float dis;
  /// <summary>
  /// Scroll speed in thousands of UI units per second; init resets it to 2.5, and G4ColumnCtrl
  /// raises it to 4 for long suspense stops.
  /// </summary>
  public float speed;
  private RectTransform columnTransform;

  private bool spinFlag;
  public bool stopFlag;
  public bool spinFinish;

  private List<GameObject> symbolList_1 = new List<GameObject>();
  private List<GameObject> symbolList_2 = new List<GameObject>();
  private GameObject columnObj_1;
  private GameObject columnObj_2;
  private GameObject wildAnimObj;
  private GameObject bigWild;

  /// <summary>
  /// Result symbol ids for this column, one per slot of strip 1; setSymbol draws a random symbol
  /// for any entry of -1.
  /// </summary>
  private List<int> symbolResultList = new List<int>();

  /// <summary>
  /// Number of strip-height thresholds passed so far in the current spin; even passes recycle strip
  /// 2 and odd passes recycle strip 1.
  /// </summary>
  public int spinCount;
  private int columnID;
  /// <summary>
  /// The pass count must exceed this before the reel may stop; init sets it to 100, so a reel keeps
  /// spinning until stopSpin lowers it.
  /// </summary>
  public int endSpinCount;

  void Awake()
  {
    columnObj_1 = transform.GetChild(0).gameObject;
    columnObj_2 = transform.GetChild(1).gameObject;

    for (int i = 0; i < columnObj_1.transform.childCount; ++i)
    {
      GameObject sym = columnObj_1.transform.GetChild(i).gameObject;
      symbolList_1.Add(sym);
    }

    for (int i = 0; i < columnObj_2.transform.childCount; ++i)
    {
      GameObject sym = columnObj_2.transform.GetChild(i).gameObject;
      symbolList_2.Add(sym);
    }

    spinFlag = false;
    stopFlag = false;
    dis = columnObj_1.gameObject.GetComponent<RectTransform>().rect.height;
    columnTransform = gameObject.GetComponent<RectTransform>();
  }

  // Use this for initialization
  void Start()
  {
    this.mainGame = GameObject.Find("MainGame").GetComponent<G4MainGame>();
  }

  void Update()
  {
    if (spinFlag)
    {
      valueChange(columnTransform.localPosition.y - Time.deltaTime * speed * 1000);
    }
  }

  void LateUpdate()
  {
    if (spinFlag)
    {
      // Worked passes: after init strip 1 is at 0 and strip 2 at -dis. Pass 0 moves strip 2 to
      // +dis, pass 1 (column at -dis) moves strip 1 to 2*dis, and pass 2 moves strip 2 to 3*dis,
      // so the moved strip always lands above the visible one.
      if (columnTransform.localPosition.y <= -1 * dis * spinCount)
      {
        // Only odd passes can stop the reel, because the result is written into strip 1 and strip
        // 1 is only moved on odd passes.
        if (spinCount % 2 == 1 && spinCount > 0)
        {
          columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, columnObj_1.transform.localPosition.y + dis * 2);

          // With endSpinCount 2, pass 3 is the first pass that stops the reel; with the default of
          // 100, no pass stops it.
          if (stopFlag && spinCount > endSpinCount)
          {
            // When the result holds the wild symbol, every slot of strip 1 is hidden; only in
            // column 2 is slot 1 shown again while each slot is given the wild symbol.
            if (symbolResultList.Contains((int)G4SymbolType.SYMBOL_WILD))
            {
              for (int i = 0; i < symbolList_1.Count; ++i)
              {
                symbolList_1[i].gameObject.SetActive(false);

                if (columnID == 2)
                {
                  symbolList_1[1].gameObject.SetActive(true);
                  setSymbol(symbolList_1[i].gameObject, (int)G4SymbolType.SYMBOL_WILD);
                }
              }
            }
            else
            {
              for (int i = 0; i < symbolList_1.Count; ++i)
              {
                symbolList_1[i].gameObject.SetActive(true);
                setSymbol(symbolList_1[i].gameObject, int.Parse(symbolResultList[i].ToString()));
              }
            }

            endSpin();
            spinFlag = false;
            return;
          }
          else
          {
            for (int i = 0; i < symbolList_1.Count; ++i)
            {
              symbolList_1[i].gameObject.SetActive(true);
              setSymbol(symbolList_1[i].gameObject, mainGame.columnCtrl.getRandomSymbolType(columnID, i));
            }
          }
        }
        else
        {
          columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, columnObj_2.transform.localPosition.y + dis * 2);
          for (int i = 0; i < symbolList_2.Count; ++i)
          {
            symbolList_1[i].gameObject.SetActive(true);
            setSymbol(symbolList_2[i].gameObject, mainGame.columnCtrl.getRandomSymbolType(columnID, i));
          }
        }
        spinCount++;
      }
    }
  }

  private void init()
  {
    speed = 2.5f;
    valueChange(0);
    columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, 0);
    columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, -1 * dis);
    stopFlag = false;
    spinCount = 0;
    endSpinCount = 100;
    spinFinish = false;
  }

  public void valueChange(float posY)
  {
    columnTransform.localPosition = new Vector2(columnTransform.localPosition.x, posY);
  }

  /// <summary>
  /// Resets the reel, then tweens it 150 units up over 0.2 seconds, calling valueChange each frame
  /// and startUp at the end; startUp sets spinFlag, which starts the downward scroll.
  /// </summary>
  public void startInit(int deltaTime)
  {
    init();
    float height = 150.0f;
    Hashtable hash = new Hashtable();

    hash.Add("easeType", iTween.EaseType.linear);
    hash.Add("time", 0.2f);
    hash.Add("onComplete", "startUp");
    hash.Add("onCompletetarget", gameObject);
    hash.Add("from", 0);
    hash.Add("to", height);
    hash.Add("onupdate", "valueChange");
    hash.Add("onupdatetarget", gameObject);

    iTween.ValueTo(gameObject, hash);
  }

  /// <summary>
  /// Only records the result and lowers the stop threshold; the reel actually stops in LateUpdate
  /// on a later qualifying pass.
  /// </summary>
  public void stopSpin(List<int> symbolIdx, int column, int endCount = 3)
  {
    columnID = column;
    symbolResultList = symbolIdx;
    endSpinCount = endCount;
    stopFlag = true;
  }

  public void changeSymbol()
  {
    for (int i = 0; i < symbolList_1.Count; ++i)
    {
      setSymbol(symbolList_1[i].gameObject, Random.Range(0, mainGame.gameUI.symbolList.Count));
    }
  }

  public void endSpin()
  {
    // The landing target puts strip 1 back at the column's rest position: stopping after pass 1
    // leaves strip 1 at 2*dis, and the target of -dis*(1+1) = -2*dis cancels that offset.
    float height = (-1 * dis * (spinCount + 1));
    
    int wildCount = symbolResultList.FindAll(smbol => smbol == -1).Count;

    // Exactly one -1 entry in the result shifts the landing 80 units further down; revertSymbol
    // applies the same offset.
    if (wildCount == 1)
    {
      height -= 80;
    }
    mainGame.gameAudio.StopSpin();

    Hashtable hash = new Hashtable();

    hash.Add("easeType", iTween.EaseType.easeOutBack);
    hash.Add("time", 0.5f);
    hash.Add("onComplete", "finishSpin");
    hash.Add("onCompletetarget", gameObject);
    hash.Add("from", columnTransform.localPosition.y);
    hash.Add("to", height);
    hash.Add("onupdate", "valueChange");
    hash.Add("onupdatetarget", gameObject);

    iTween.ValueTo(gameObject, hash);
  }

  public void startUp()
  {
    spinFlag = true;
  }

  /// <summary>
  /// Marks the reel finished and plays the bonus effect, or the jackpot effect if there is no
  /// bonus. In a free spin it lets the reel that finds every reel finished show the result; in the
  /// main game it updates the roller lights for its column.
  /// </summary>
  public void finishSpin()
  {
    spinFinish = true;

    if (mainGame.columnCtrl.chkColumHasSymbol(columnID, G4SymbolType.SYMBOL_BONUS))
    {
      addSpiecalSymbolAnim(G4SymbolType.SYMBOL_BONUS);
      mainGame.gameAudio.CustomizeSound(mainGame.gameAudio._clips.Bonus, "Bonus");
    }
    else if (mainGame.columnCtrl.chkColumHasSymbol(columnID, G4SymbolType.SYMBOL_JP))
    {
      addSpiecalSymbolAnim(G4SymbolType.SYMBOL_JP);
      mainGame.gameAudio.CustomizeSound(mainGame.gameAudio._clips.JP, "JP");
    }

    if (mainGame.isFreeGame)
    {
      if (mainGame.columnCtrl.chkIsFinishAll())
      {
        mainGame.showFreeSpinResult();
      }
    }
    else
    {
      switch (columnID)
      {
        case 0:
          mainGame.gameUI.rollerLight_L.SetActive(false);
          if (mainGame.columnCtrl.chkColumHasSymbol(columnID, G4SymbolType.SYMBOL_BONUS))
          {
            mainGame.gameUI.rollerLight_C.SetActive(true);
            mainGame.gameAudio.TinSound();
            Fantasy.instance.phoneVibrate();
          }
          break;
        case 1:
          if (mainGame.columnCtrl.getWildStatus())
          {
            mainGame.gameUI.rollerLight_L.SetActive(true);
            mainGame.gameUI.rollerLight_R.SetActive(true);
            mainGame.gameAudio.TinSound();
            mainGame.gameAudio.WildSound();
            Fantasy.instance.phoneVibrate();
          }
          break;
        case 2:
          mainGame.gameUI.rollerLight_C.SetActive(false);
          
          if (mainGame.columnCtrl.chkColumHasSymbol(columnID, G4SymbolType.SYMBOL_BONUS) || mainGame.columnCtrl.chkColumHasSymbol(0, G4SymbolType.SYMBOL_BONUS))
          {
            mainGame.gameUI.rollerLight_R.SetActive(true);
            mainGame.gameAudio.TinSound();
            Fantasy.instance.phoneVibrate();
          }
          break;
        case 3:
          break;
        // In the main game the spin result is shown when column 4 lands, without checking the
        // other columns.
        case 4:
          mainGame.gameUI.rollerLight_R.SetActive(false);
          mainGame.columnCtrl.showSpinResult();
          break;
      }
    }
  }

  /// <summary>
  /// Adds a win animation for one slot under parentTrans; a parent that already has a child is
  /// skipped, so a slot shared by several win lines gets only one animation.
  /// </summary>
  public void addSymbolAnim(int index, Transform parentTrans)
  {
    if (parentTrans.childCount > 0)
    {
      return;
    }

    int symType = symbolResultList[index];

    // A -1 entry borrows the symbol of the entry before it for its animation.
    if (symbolResultList[index] == -1)
    {
      symType = symbolResultList[index - 1];
    }

    // Bonus and jackpot symbols are left out here; they get their stop effects from
    // addSpiecalSymbolAnim.
    if (symType == (int)G4SymbolType.SYMBOL_BONUS || symType == (int)G4SymbolType.SYMBOL_JP)
    {
      return;
    }

    GameObject newObj = GameObject.Instantiate(mainGame.gameUI.symbolAnimList[symType]);
    newObj.transform.SetParent(parentTrans);
    newObj.transform.localPosition = new Vector3(0, 0, 0);
    newObj.transform.localScale = new Vector3(1f, 1f, 1f);
  }

  public void addSymbolAnimByIdx(int symbolIdx, G4SymbolType type, Transform parentTrans, bool isSpicalSmbol = false)
  {
    GameObject newObj = null;
    if (isSpicalSmbol)
    {
      switch (type)
      {
        case G4SymbolType.SYMBOL_BONUS:
          newObj = GameObject.Instantiate(mainGame.gameUI.bonusStonAnim);
          break;
        case G4SymbolType.SYMBOL_WILD:
          newObj = GameObject.Instantiate(mainGame.gameUI.wildStopAnim);
          break;
        case G4SymbolType.SYMBOL_JP:
          newObj = GameObject.Instantiate(mainGame.gameUI.jackpotStopAnim);
          break;
      }
    }
    else
    {
      newObj = GameObject.Instantiate(mainGame.gameUI.symbolAnimList[(int)type]);
    }

    newObj.transform.SetParent(parentTrans);
    newObj.transform.localPosition = new Vector3(0, 0, 0);
    newObj.transform.localScale = new Vector3(1f, 1f, 1f);
  }

  public int getSymbolTypeCount(G4SymbolType type)
  {
    int cnt = 0;

    foreach (int val in symbolResultList)
    {
      if ((int)type == val)
      {
        cnt++;
      }
    }
    return cnt;
  }

  /// <summary>
  /// Restores this reel to the main-game result stored in spinResult, resetting the strips the same
  /// way init does and applying the same 80-unit offset as endSpin.
  /// </summary>
  public void revertSymbol()
  {
    List<int> list = mainGame.getGame4SymbolList((List<object>)mainGame.gameData.spinResult["MainGameSymbolList"])[columnID];

    valueChange(0);

    columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, 0);
    columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, -1 * dis);

    int wildCount = list.FindAll(smbol => smbol == -1).Count;
    if (wildCount == 1)
    {
      columnTransform.localPosition = new Vector3(columnTransform.localPosition.x, -80, 0);
    }

    for (int i = 0; i < symbolList_1.Count; ++i)
    {
      setSymbol(symbolList_1[i].gameObject, list[i]);
    }

    if (bigWild)
    {
      GameObject.Destroy(bigWild);
    }
  }

  private void setSymbol(GameObject slotObj, int symbolType)
  {
    if (symbolType == -1)
    {
      // A -1 entry gets a random symbol from column 0's range; columns 1 and 3 then swap a bonus
      // result for one of ids 0 to 4.
      symbolType = mainGame.columnCtrl.getRandomSymbolType(0);

      if (columnID == 1 || columnID == 3)
      {
        if (symbolType == (int)G4SymbolType.SYMBOL_BONUS)
        {
          symbolType = Random.Range(0, 5);
        }
      }
    }

    for (int i = 0; i < slotObj.transform.childCount; ++i)
    {
      // Destroy takes effect at the end of the frame, so childCount does not shrink during this
      // loop.
      GameObject.Destroy(slotObj.transform.GetChild(i).gameObject);
    }

    GameObject newObj = GameObject.Instantiate(mainGame.gameUI.symbolList[symbolType]);

    newObj.transform.SetParent(slotObj.transform);
    newObj.transform.localScale = new Vector3(1f, 1f, 1f);
    newObj.transform.localPosition = new Vector3(1f, 1f, 1f);
  }

  private void addSpiecalSymbolAnim(G4SymbolType symbolType)
  {
    // Jackpot effects are not added for columns 3 and above.
    if (symbolType == G4SymbolType.SYMBOL_JP && columnID >= 3)
    {
      return;
    }
    int wildCount = symbolResultList.FindAll(smbol => smbol == -1).Count;
    List<int> spiecalIndexList = new List<int>();

    for (int i = 0; i < symbolResultList.Count; ++i)
    {
      int smbolType = symbolResultList[i];
      // Only slots holding the requested effect type are collected.
      if (smbolType == (int)symbolType)
      {
        spiecalIndexList.Add(i);
      }
    }

    foreach (int i in spiecalIndexList)
    {
      if (wildCount == 1)
      {
        addSymbolAnimByIdx(i, symbolType, columnObj_1.transform.GetChild(i), true);
      }
      else
      {
        addSymbolAnimByIdx(1, symbolType, columnObj_1.transform.GetChild(i), true);
      }
    }
  }
}
