/*
 * Runs one reel of a slot machine: two stacked strips of symbol slots scroll downward and leapfrog
 * each other so the reel seems endless, and the strip that jumps up is refilled with random
 * symbols. startInit resets the reel and plays a short upward tween, then startUp turns on
 * scrolling. stopSpin later supplies the final symbols and a swap count; once that count is
 * passed, the first strip gets the result and endSpin eases the reel into place. finishSpin then
 * reports to the shared G6ColumnCtrl, which adds scatter and roll highlights and, after the last
 * column, shows the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class G6Column : MonoBehaviour
{
    G6MainGame mainGame;

    /// <summary>
    /// Slot objects of each strip in child order; index i of symbolList_1 matches index i of
    /// symbolResultList.
    /// </summary>
    List<GameObject> symbolList_1 = new List<GameObject>();
    List<GameObject> symbolList_2 = new List<GameObject>();

    /// <summary>
    /// Height of one strip; every swap threshold and the final stop position are multiples of it.
    /// </summary>
    float dis;

    /// <summary>
    /// Each frame moves the reel down by deltaTime*speed*1000, so speed 2.5 at 60 fps moves about
    /// 41.7 units per frame.
    /// </summary>
    public float speed;

    RectTransform columnTransform;

    /// <summary>
    /// spinFlag gates scrolling, stopFlag marks that results have arrived, and spinFinish tells the
    /// controller the reel is at rest.
    /// </summary>
    bool spinFlag;
    public bool stopFlag;
    public bool spinFinish;
    GameObject columnObj_1, columnObj_2;
    GameObject wildAnimObj;
    GameObject bigWild;

    List<int> symbolResultList = new List<int>();

    /// <summary>
    /// Number of strip swaps since init; the reel stops on the first odd count above endSpinCount
    /// once stopFlag is set.
    /// </summary>
    int spinCount;
    /// <summary>
    /// Stays 0 until stopSpin assigns it; it picks the random symbol range and the highlight rules.
    /// </summary>
    int columnID;
    public int endSpinCount;
    void Awake()
    {
        // Child 0 and child 1 must be the two strips, each holding the slot objects.
        columnObj_1 = transform.GetChild(0).gameObject;
        columnObj_2 = transform.GetChild(1).gameObject;

        for (int i = 0; i < columnObj_1.transform.childCount; i++)
        {
            GameObject symbolObj = columnObj_1.transform.GetChild(i).gameObject;
            symbolList_1.Add(symbolObj);
        }

        for (int i = 0; i < columnObj_2.transform.childCount; i++)
        {
            GameObject symbolObj = columnObj_2.transform.GetChild(i).gameObject;
            symbolList_2.Add(symbolObj);
        }

        spinFlag = false;
        stopFlag = false;
        dis = columnObj_1.gameObject.GetComponent<RectTransform>().rect.height;
        columnTransform = this.transform.GetComponent<RectTransform>();
    }

    void Start()
    {
        mainGame = GameObject.Find("MainGame").GetComponent<G6MainGame>();
    }

    void Update()
    {
        if (spinFlag)
        {
            valueChange(columnTransform.localPosition.y - (Time.deltaTime * speed * 1000));
        }
    }

    void LateUpdate()
    {
        if (spinFlag)
        {
            if (spinCount == 2 && bigWild) //спин 2раза и удаляет create big wild //
            {
                Destroy(bigWild);
            }

            // Fires once per strip height travelled: with dis 300, at y <= 0, -300, -600 and so
            // on. After the wind-up tween the reel starts at y 150, so the first swap happens once
            // it drops below 0.
            if (columnTransform.localPosition.y <= (0 - dis * spinCount)) 
            {

                // Odd counts lift the first strip and even counts the second, each by two heights.
                // With dis 300: count 0 moves strip 2 from -300 to 300, count 1 moves strip 1 from
                // 0 to 600, and count 2 moves strip 2 to 900.
                if (spinCount % 2 == 1 && spinCount > 0 )
                {
                    columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, columnObj_1.transform.localPosition.y + (dis * 2));

                    // Free-game stop when the result holds three or more BAR_WILD. endSpinCount/6
                    // is integer division, so 3 gives 0 and 13 gives 2. This path sets spinFinish
                    // but skips endSpin, so neither the settle tween nor finishSpin runs.
                    if (stopFlag && (spinCount > (endSpinCount / 6)) && mainGame.isFreeGame && getSymbolTypeCount(G6SymbolType.BAR_WILD)>=3 ) //косяк если 3 бар вайлд в фрии игре 
                    {
                        for (int i = 0; i < symbolList_1.Count; i++)
                        {

                            setSymbol(symbolList_1[i].gameObject, int.Parse(symbolResultList[i].ToString()));
                        }
                        spinFinish = true;
                        spinFlag = false;
                        return;
                    }

                    // Normal stop, tested only on odd counts so the result lands on the first
                    // strip; returning before spinCount++ keeps the count that endSpin uses.
                    if (stopFlag && spinCount > endSpinCount)
                    {
                        for (int i = 0; i < symbolList_1.Count; i++)
                        {
                            setSymbol(symbolList_1[i].gameObject, int.Parse(symbolResultList[i].ToString()));
                        }
                        // With endSpinCount 3 and stopFlag set, this happens at count 5, when
                        // strip 1 has just moved to 6*dis; endSpin eases the reel to -6*dis, so
                        // strip 1 ends back at the reel's origin.
                        endSpin();
                        spinFlag = false;
                        return;
                    }

                    for (int i = 0; i < symbolList_1.Count; i++)
                    {
                        setSymbol(symbolList_1[i].gameObject, getRandomSymbolType());
                    }
                }
                else
                {
                    columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, columnObj_2.transform.localPosition.y + (dis * 2));

                    for (int i = 0; i < symbolList_2.Count; i++)
                    {
                        setSymbol(symbolList_2[i].gameObject, getRandomSymbolType());
                    }
                }

                spinCount ++ ;
            }
        }
    }


    /// <summary>
    /// Puts the reel and both strips back at their start positions and clears the counters.
    /// LateUpdate measures from y 0, so this must run before scrolling restarts.
    /// </summary>
    void init()
    {
        //дефолт настроийки спин
        speed = 2.5f;

        valueChange(0);
        columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, 0);
        columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, 0 - dis);

        stopFlag = false;
        spinCount = 0;
        endSpinCount = 3;
        spinFinish = false;
        
    }

    /// <summary>
    /// Both tweens also call this as their onupdate target and pass in the current tweened value.
    /// </summary>
    public void valueChange(float posY)
    {
        columnTransform.localPosition = new Vector2(columnTransform.localPosition.x, posY);
    }


    public void startInit(int deltaTime)
    {
        init();

        // Tweens the reel's y from 0 up to 150 over 0.2 s; its onComplete, startUp, then switches
        // on scrolling.
        const float iTweenValue = 150f;
        Hashtable tweenHashtable = new Hashtable();
        tweenHashtable.Add("easeType", iTween.EaseType.linear);
        tweenHashtable.Add("time", 0.2f);
        tweenHashtable.Add("onComplete", "startUp");
        tweenHashtable.Add("onCompletetarget", this.gameObject);
        tweenHashtable.Add("from", 0);
        tweenHashtable.Add("to", iTweenValue);
        tweenHashtable.Add("onupdate", "valueChange");
        tweenHashtable.Add("onupdatetarget", this.gameObject);
        iTween.ValueTo(this.gameObject, tweenHashtable);
    }

    /// <summary>
    /// The reel keeps scrolling until LateUpdate reaches a qualifying odd count, so endCount sets
    /// how many more swaps it makes. The list is stored by reference.
    /// </summary>
    public void stopSpin(List<int> symbolIdx, int column ,  int endCount = 3)
    {
        columnID = column;
        symbolResultList = symbolIdx;
        endSpinCount = endCount;
        stopFlag = true;
    }

    /// <summary>
    /// Uses the full symbol list, not the per-column range used while spinning.
    /// </summary>
    public void changeSymbol()
    {
        for (int i = 0; i < symbolList_1.Count; i++)
        {
            setSymbol(symbolList_1[i].gameObject, Random.Range(0, mainGame.gameUI.symbolList.Count));
        }
    }

    public void endSpin()
    {
        // One strip height past the current count, which puts the first strip back at the origin;
        // easeOutBack overshoots briefly before settling.
        float iTweenValue = (0 - dis * (spinCount + 1));

        Hashtable tweenHashtable = new Hashtable();
        tweenHashtable.Add("easeType", iTween.EaseType.easeOutBack);
        tweenHashtable.Add("time", 0.5f);
        tweenHashtable.Add("onComplete", "finishSpin");
        tweenHashtable.Add("onCompletetarget", this.gameObject);
        tweenHashtable.Add("from", columnTransform.localPosition.y);
        tweenHashtable.Add("to", iTweenValue);
        tweenHashtable.Add("onupdate", "valueChange");
        tweenHashtable.Add("onupdatetarget", this.gameObject);
        iTween.ValueTo(this.gameObject, tweenHashtable);
    }
    public void startUp()
    {
        spinFlag = true;
    }
    /// <summary>
    /// Runs when the settle tween completes. The next reel may get a roll effect before this reel's
    /// effect is removed, and only the last reel calls showSpinResult.
    /// </summary>
    public void finishSpin()
    {
        spinFinish = true;
        if(columnID == 0){
              mainGame.gameAudio.StopSpin();
        }
      
        // The scatter pass runs only when the result contains symbol index 9 or 10.
        if ( symbolResultList.Contains(9) || symbolResultList.Contains(10) )
        {
            addScatter();
        }

        // Two or more jackpot columns up to this one give the next reel a roll effect; addRollTin
        // ignores an index past the last reel.
        if (mainGame.columnCtrl.chkIsShowJackPotRollTin(columnID))
        {
            mainGame.columnCtrl.addRollTin(columnID + 1);
        }

        if (columnID == mainGame.columnCtrl.getTotalColumn() - 1)
        {
            mainGame.columnCtrl.showSpinResult();
        }
        mainGame.columnCtrl.destroyRollTin(columnID);

        // When column 2 or 3 has no BAR_BONUS, the bonus chain is over and the bonus scatters on
        // every reel are removed.
        if (columnID > 1 && columnID < 4 && !mainGame.columnCtrl.chkColumHasSymbol(columnID, G6SymbolType.BAR_BONUS))
        {

            mainGame.columnCtrl.destroyAllBonusScatter() ;
        }
    }

    void addScatter()
    {
        // Marks jackpot slots on any column, and bonus slots from column 1 on while the chain
        // holds.
        for (int i = 0; i < symbolResultList.Count; i++)
        {
            int idx = symbolResultList[i];

            if (idx == (int)G6SymbolType.BAR_JACKPOT)
            {
                mainGame.gameAudio.JackPotSound();
                GameObject scatter = Instantiate(mainGame.gameUI.scatterPref);
                scatter.name = "scatter";
                scatter.transform.SetParent(columnObj_1.transform.GetChild(i));
                scatter.transform.localPosition = new Vector3(1, 1, 1);
                scatter.transform.localScale = new Vector3(1, 1, 1);
            }

            if ((idx == (int)G6SymbolType.BAR_BONUS) && columnID > 0)
            {
                // Column 1 always marks its bonus slots; a later column marks them only when the
                // previous column and column 1 both hold BAR_BONUS, so column 3 needs bonus
                // symbols in columns 1 and 2.
                if ( columnID == 1 )
                {
                    mainGame.gameAudio.BonusSound();
                    GameObject scatter = Instantiate(mainGame.gameUI.scatterPref);
                    scatter.name = "scatter";
                    scatter.transform.SetParent(columnObj_1.transform.GetChild(i));
                    scatter.transform.localPosition = new Vector3(1, 1, 1);
                    scatter.transform.localScale = new Vector3(1, 1, 1);
                }  else if(mainGame.columnCtrl.chkColumHasSymbol(columnID - 1 , G6SymbolType.BAR_BONUS) && mainGame.columnCtrl.chkColumHasSymbol(1, G6SymbolType.BAR_BONUS)) 
                {
                    mainGame.gameAudio.BonusSound();
                    GameObject scatter = Instantiate(mainGame.gameUI.scatterPref);
                    scatter.name = "scatter";
                    scatter.transform.SetParent(columnObj_1.transform.GetChild(i));
                    scatter.transform.localPosition = new Vector3(1, 1, 1);
                    scatter.transform.localScale = new Vector3(1, 1, 1);
                }
            }
        }

        // A column other than 3 that continues the chain gives the next reel a roll effect and
        // vibrates the device.
        if ( mainGame.columnCtrl.chkColumHasSymbol(columnID , G6SymbolType.BAR_BONUS) && mainGame.columnCtrl.chkColumHasSymbol(1, G6SymbolType.BAR_BONUS)
                && columnID != 3)
        {
                        mainGame.columnCtrl.addRollTin(columnID + 1);
                        Fantasy.instance.phoneVibrate();
        
        }

    }

    public void addSymbolAnim(int index, Transform parentTrans)
    {
        // A slot that already has an animation is skipped, so overlapping win lines add one
        // animation per slot.
        if (parentTrans.childCount > 0)
            return;

        GameObject wildAnimObj = Instantiate(mainGame.gameUI.symbolAnimList[int.Parse(symbolResultList[index].ToString())]);
        wildAnimObj.transform.SetParent(parentTrans);
        wildAnimObj.transform.localPosition = new Vector3(0, 0, 0);
        wildAnimObj.transform.localScale = new Vector3(1, 1, 1);
    }

    public void addSymbolAnimByIdx(int symbolIdx, G6SymbolType type, Transform parentTrans)
    {
        // Picks the prefab by type rather than from the result list.
        GameObject wildAnimObj = Instantiate(mainGame.gameUI.symbolAnimList[(int)type]);
        wildAnimObj.transform.SetParent(parentTrans);
        wildAnimObj.transform.localPosition = new Vector3(0, 0, 0);
        wildAnimObj.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// scatter 
    /// </summary>
    public void destroyScatter()
    {

        // SetActive(false) hides the marker at once, because Destroy takes effect only at the end
        // of the frame.
        for (int j = 0; j < columnObj_1.transform.childCount; j++)
        {

            for (int i = 0; i < columnObj_1.transform.GetChild(j).childCount; i++)
            {
                if (columnObj_1.transform.GetChild(j).Find("scatter"))
                {
                    GameObject scatter = columnObj_1.transform.GetChild(j).Find("scatter").gameObject;
                    scatter.SetActive(false);
                    Destroy(scatter);
                }
            }

          
        }
    }

    /// <summary>
    /// скатер бонуса [удиление 
    /// </summary>
    public void destroyBonusScatter()
    {
        // Only slots whose result is BAR_BONUS are cleared, so jackpot markers stay.
        for (int i = 0; i < symbolResultList.Count; i++)
        {
            if (symbolResultList[i] == (int)G6SymbolType.BAR_BONUS) {
                for (int j = 0; j < columnObj_1.transform.GetChild(i).childCount; j++)
                {
                    if (columnObj_1.transform.GetChild(i).Find("scatter"))
                    {
                        GameObject scatter = columnObj_1.transform.GetChild(i).Find("scatter").gameObject;
                        scatter.SetActive(false);
                        Destroy(scatter);
                    }
                }

            }
        }
    }

    int getSymbolTypeCount(G6SymbolType type )
    {
        int rtnCount = 0 ;
        foreach ( int symbolType in symbolResultList)
        {
            if ((int)type == symbolType)
            {
                rtnCount++;
            }
        }
        return rtnCount;
    }

    public void revertSymbol()
    {
        // Entries in the stored spin result are boxed longs; unboxing with (long) fails for any
        // other boxed type.
        List<object> symbolResult = (List<object>)((List<object>)mainGame.gameData.spinResult["MainGameSymbolList"])[columnID];

        for (int i = 0; i < symbolList_1.Count; i++)
        {
            setSymbol(symbolList_1[i].gameObject, int.Parse(((long)symbolResult[i]).ToString()));
        }

        if (bigWild)
        {
            Destroy(bigWild);
        }
    }

    void setSymbol(GameObject slotObj, int symbolType)
    {
        // Only the first child is destroyed; symbolType must be a valid index into symbolList.
        if (slotObj.transform.childCount > 0)
        {
            Destroy(slotObj.transform.GetChild(0).gameObject);
        }
        GameObject symbol = Instantiate(mainGame.gameUI.symbolList[symbolType]);
        symbol.transform.SetParent(slotObj.transform);
        symbol.transform.localScale = new Vector3(1, 1, 1);
        symbol.transform.localPosition = new Vector3(1, 1, 1);
    }
    
    int getRandomSymbolType()
    {
        int symbolType = 0;
        switch (columnID)
        {
            case 0:
            case 4:
                // Random.Range excludes the upper int bound, so columns 0 and 4 draw indices 0 to
                // 8; any columnID outside 0 to 4 returns 0.
                symbolType = Random.Range(0, 9);
                break;

            case 1:
            case 2:
            case 3:
                symbolType = Random.Range(0, mainGame.gameUI.symbolList.Count);
                break;
        }

        return symbolType;
    }

   
}
