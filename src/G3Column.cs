/*
 * Drives one slot reel. The column scrolls down continuously while two symbol strips leapfrog: the
 * strip that has scrolled out is lifted above the other and refilled. The controller calls
 * startInit to begin and stopSpin to arm a stop with the final symbols. LateUpdate then writes
 * those symbols into the first strip on a later swap, and endSpin eases the column so that strip
 * lands in view. finishSpin then reports to the main game and controller. The remaining methods
 * place and remove scatter markers, win animations and the free-game big wild inside the reel's
 * slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class G3Column : MonoBehaviour
{

    G3MainGame mainGame;
    /// <summary>
    /// Height of one strip. Every strip swap and every stop position is a multiple of it.
    /// </summary>
    float dis;
    /// <summary>
    /// Update moves the reel down speed × 1000 units per second. The default 2.5 set in init gives
    /// 2500, and the boosted 4 gives 4000.
    /// </summary>
    public float speed;

    RectTransform columnTransform;
    bool spinFlag;
    public bool stopFlag;

    public bool spinFinish;

    /// <summary>
    /// wildAnimObj and bigWild hold this column's free-game big-wild animation and overlay.
    /// </summary>
    GameObject columnObj_1, columnObj_2, wildAnimObj, bigWild;

    List<GameObject> symbolList_1 = new List<GameObject>();
    List<GameObject> symbolList_2 = new List<GameObject>();

    /// <summary>
    /// Final symbol indexes for the visible rows, supplied by stopSpin. Row i matches slot i of the
    /// first strip.
    /// </summary>
    List<int> symbolResultList = new List<int>();
    /// <summary>
    /// spinCount counts strip swaps in this spin; endSpinCount is the swap count after which the
    /// reel may stop.
    /// </summary>
    int spinCount = 0,columnID;
    public int endSpinCount;

    void Awake()
    {

        columnObj_1 = this.transform.GetChild(0).gameObject;
        columnObj_2 = this.transform.GetChild(1).gameObject;

        for (int i = 0; i < columnObj_1.transform.childCount; i++)
        {
            GameObject obj = columnObj_1.transform.GetChild(i).gameObject;
            symbolList_1.Add(obj);
        }
        for (int i = 0; i < columnObj_2.transform.childCount; i++)
        {
            GameObject obj = columnObj_2.transform.GetChild(i).gameObject;
            symbolList_2.Add(obj);
        }
        spinFlag = false;
        stopFlag = false;

        dis = columnObj_1.gameObject.GetComponent<RectTransform>().rect.height;
        columnTransform = this.transform.GetComponent<RectTransform>();

    }

    void Start()
    {
        mainGame = GameObject.Find("MainGame").GetComponent<G3MainGame>();
    }

    void Update()
    {
        if (spinFlag)
        {
            // The drop per frame is scaled by Time.deltaTime, so the scroll speed does not depend
            // on frame rate.
            valueChange(columnTransform.localPosition.y - Time.deltaTime * speed  * 1000);
        }
    }

    void LateUpdate()
    {
        if (spinFlag)
        {
            
            // A big-wild overlay left from the previous free spin is removed once the reel has
            // swapped strips twice.
            if(spinCount == 2 && bigWild)
            {
                Destroy(bigWild);
            }

            // A swap happens each time the column has dropped one more strip height below zero.
            // The first is at y ≤ 0, right after the 150-unit lift from startInit, the next at y ≤
            // −dis, and so on.
            if (columnTransform.localPosition.y <= 0 - dis * spinCount)
            {
                // Odd counts lift the first strip and even counts the second. Only the first strip
                // ever receives the result symbols, which is why stopping is checked only here.
                if (spinCount % 2 == 1 && spinCount > 0)
                {

                    // Lifting by two heights puts this strip directly above the other one.
                    columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, columnObj_1.transform.localPosition.y + dis * 2);
                    // Free-game early stop: with three or more BAR_WILD in the result, the reel
                    // stops on its first odd swap past endSpinCount / 6. That is integer division,
                    // so 5 for the free-game count of 30. There is no easing tween and finishSpin
                    // is not called; only spinFinish is set.
                    if (stopFlag && spinCount > endSpinCount / 6&& mainGame.isFreeGame && getSymbolTypeCount(G3SymbolType.BAR_WILD) >= 3)
                    {
                        
                        mainGame.columnCtrl.addBigWildAnim(columnID);
                        for (int i = 0; i < symbolList_1.Count; i++)
                            setSymbol(symbolList_1[i].gameObject, int.Parse(symbolResultList[i].ToString()));

                        spinFinish = true;
                        spinFlag = false;

                        return;

                    }
                    else if (stopFlag && spinCount > endSpinCount)
                    {
                        for (int i = 0; i < symbolList_1.Count; i++)
                            setSymbol(symbolList_1[i].gameObject, int.Parse(symbolResultList[i].ToString()));

                        // endSpin eases the column to −dis × (spinCount + 1). With the default
                        // endSpinCount 3 this runs at spinCount 5, when the first strip has been
                        // lifted at counts 1, 3 and 5 to 6 × dis, so ending at −6 × dis puts the
                        // result strip exactly in view.
                        endSpin();
                        // Clearing spinFlag stops scrolling and further swaps while the tween
                        // runs. spinCount is not incremented on either stop path.
                        spinFlag = false;

                        return;
                    }
                    
                    // Not stopping yet, so the recycled strip gets random filler symbols.
                    for (int i = 0; i < symbolList_1.Count; i++)
                        setSymbol(symbolList_1[i].gameObject, UnityEngine.Random.Range(0, mainGame.gameUI.symbolList.Count));

                }
                else
                {
                    columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, columnObj_2.transform.localPosition.y + dis * 2);
                    for (int i = 0; i < symbolList_2.Count; i++)
                        setSymbol(symbolList_2[i].gameObject, UnityEngine.Random.Range(0, mainGame.gameUI.symbolList.Count));
                }
                spinCount++;

            }
        }
        
    }

    /// <summary>
    /// Resets the reel to rest: column at 0, first strip at 0, second strip one height below, and a
    /// default stop threshold of 3 swaps.
    /// </summary>
    void init()
    {

        speed = 2.5f;
        valueChange(0);
        columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, 0);
        columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, 0 - dis);
        stopFlag = false;
        spinCount = 0;
        endSpinCount = 3;
        spinFinish = false;
    }

    public void valueChange(float posY)
    {
        columnTransform.localPosition = new Vector2(columnTransform.localPosition.x, posY);
    }

    /// <summary>
    /// The column is first tweened up 150 units over 0.2 s. startUp then sets spinFlag, so
    /// scrolling starts from y = 150. init runs first so the tween starts from the rest layout.
    /// </summary>
    public void startInit(int deltaTime)
    {
        init();

        float endPos = 150;

        Hashtable ht = new Hashtable();
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("time", 0.2f);
        ht.Add("onComplete", "startUp");
        ht.Add("onCompletetarget", gameObject);
        ht.Add("from", 0);
        ht.Add("to", endPos);
        ht.Add("onupdate", "valueChange");
        ht.Add("onupdatetarget", gameObject);

        iTween.ValueTo(gameObject, ht);

    }
    
    /// <summary>
    /// Only arms the stop; the reel keeps scrolling until LateUpdate reaches an odd swap past
    /// endCount. The list reference is stored, and finishSpin, addScatter and the animation helpers
    /// read it later.
    /// </summary>
    public void stopSpin(List<int> symbolIdx,int column, int endCount = 3)
    {
        columnID = column;
        symbolResultList = symbolIdx;
        endSpinCount = endCount;
        stopFlag = true;
    }

    public void changeSymbol()
    {
        for(int i = 0; i< symbolList_1.Count; i++)
            setSymbol(symbolList_1[i].gameObject, UnityEngine.Random.Range(0, mainGame.gameUI.symbolList.Count));
    }

    public void endSpin()
    {

        float endPos = 0 - dis * (spinCount + 1);
        Hashtable ht = new Hashtable();
        ht.Add("easeType", iTween.EaseType.easeOutBack);
        ht.Add("time", 0.5f);
        ht.Add("onComplete", "finishSpin");
        ht.Add("onCompletetarget", gameObject);
        ht.Add("from", columnTransform.localPosition.y);
        ht.Add("to", endPos);
        ht.Add("onupdate", "valueChange");
        ht.Add("onupdatetarget", gameObject);
        iTween.ValueTo(gameObject, ht);
    }

    public void startUp()
    {
        spinFlag = true;
    }

    /// <summary>
    /// Called when the endSpin tween lands. In the free game, the last reel to land triggers the
    /// spin result. In the base game, each reel handles its own markers and roll effect, and the
    /// last column by index shows the result.
    /// </summary>
    public void finishSpin()
    {
        spinFinish = true;

        if(columnID == 0)
            mainGame.gameAudio.StopSpin();

        if (mainGame.isFreeGame)
        {
            if(mainGame.columnCtrl.chkIsFinishAll())
                mainGame.showFreeSpinResult();
        }
        else
        {

            if(this.symbolResultList.Contains(9) || this.symbolResultList.Contains(10))
                addScatter();

            if(columnID == mainGame.columnCtrl.getTotalColumn() - 1)
                mainGame.columnCtrl.showSpinResult();

            mainGame.columnCtrl.destroyRollTin(columnID);

            // Columns 2 and 3 that lack BAR_BONUS remove the symbol-10 markers on every reel.
            if (columnID > 1 && columnID < 4 && !mainGame.columnCtrl.chkColumHasSymbol(columnID, G3SymbolType.BAR_BONUS))
                mainGame.columnCtrl.destroyAllBonusScatter();
            
        }
    }

    /// <summary>
    /// Symbol 9 is marked in every column. Symbol 10 is marked in column 1 always, and in later
    /// columns only when both column 1 and the previous column contain BAR_BONUS. Markers are named
    /// "scatter" so the destroy methods can find them.
    /// </summary>
    void addScatter()
    {
        for(int i =0;i < symbolResultList.Count; i++)
        {
            int type = symbolResultList[i];
            
            if (type == 9)// Scatter Sound

            {
                mainGame.gameAudio.JackPotSound();
                GameObject scatterPref = GameObject.Instantiate(mainGame.gameUI.scatterPref);
                scatterPref.name = "scatter";
                scatterPref.transform.SetParent(columnObj_1.transform.GetChild(i));
                scatterPref.transform.localPosition = new Vector3(1, 1, 1);
                scatterPref.transform.localScale = new Vector3(1, 1, 1);
            }
            else if (type == 10 && columnID > 0)// Bonus Sound
            {
                if(columnID == 1)
                {
                    mainGame.gameAudio.BonusSound();
                    GameObject scatterPref = GameObject.Instantiate(mainGame.gameUI.scatterPref);
                    scatterPref.name = "scatter";
                    scatterPref.transform.SetParent(columnObj_1.transform.GetChild(i));
                    scatterPref.transform.localPosition = new Vector3(1, 1, 1);
                    scatterPref.transform.localScale = new Vector3(1, 1, 1);
                }
                else if (mainGame.columnCtrl.chkColumHasSymbol(columnID - 1,G3SymbolType.BAR_BONUS) && mainGame.columnCtrl.chkColumHasSymbol(1, G3SymbolType.BAR_BONUS))
                {
                    mainGame.gameAudio.BonusSound();
                    GameObject scatterPref = GameObject.Instantiate(mainGame.gameUI.scatterPref);
                    scatterPref.name = "scatter";
                    scatterPref.transform.SetParent(columnObj_1.transform.GetChild(i));
                    scatterPref.transform.localPosition = new Vector3(1, 1, 1);
                    scatterPref.transform.localScale = new Vector3(1, 1, 1);
                }
                    
            }

        }


        // When the controller counted four or more columns with symbol 9, column 2 landing starts
        // the roll effect on column 4.
        if (mainGame.columnCtrl.jackPotRollFlag && columnID == 2)
        {
            mainGame.columnCtrl.addRollTin(4);
            Fantasy.instance.phoneVibrate();
        }

        // A BAR_BONUS in both column 1 and this column starts the roll effect on the next column,
        // except when this is column 3.
        if (mainGame.columnCtrl.chkColumHasSymbol(columnID, G3SymbolType.BAR_BONUS) &&
            mainGame.columnCtrl.chkColumHasSymbol(1, G3SymbolType.BAR_BONUS) && columnID != 3)
        {
            mainGame.columnCtrl.addRollTin(columnID+1);
            Fantasy.instance.phoneVibrate();
        }
        
    }
    
    /// <summary>
    /// index is the row. A slot that already holds an animation is skipped, so a cell shared by
    /// several win lines gets only one.
    /// </summary>
    public void addSymbolAnim(int index,Transform parentTrans)
    {
        if (parentTrans.childCount > 0)
            return;

        GameObject anim = GameObject.Instantiate(
            mainGame.gameUI.symbolAnimList[
                int.Parse(symbolResultList[index].ToString())]);

        anim.transform.SetParent(parentTrans);
        anim.transform.localPosition = new Vector3(0, 0);
        anim.transform.localScale = new Vector3(1, 1);

    }

    /// <summary>
    /// The animation prefab is chosen by type, not by this reel's result.
    /// </summary>
    public void addSymbolAnimByIdx(int symbolIdx,G3SymbolType type, Transform parentTrans)
    {
        GameObject anim = GameObject.Instantiate(mainGame.gameUI.symbolAnimList[(int)type]);
        anim.transform.SetParent(parentTrans);
        anim.transform.localPosition = new Vector3(0, 0);
        anim.transform.localScale = new Vector3(1, 1);
    }

    public void addBigWildAnim(Transform parentTrans)
    {
        wildAnimObj = GameObject.Instantiate(mainGame.gameUI.bigWildAnim);
        wildAnimObj.transform.name = "BigWildAnim";
        wildAnimObj.transform.SetParent(parentTrans);
        wildAnimObj.transform.localPosition = new Vector3(0, 0);
        wildAnimObj.transform.localScale = new Vector3(1, 1);
    }

    /// <summary>
    /// Removes the "scatter" marker from each slot of the first strip, where addScatter places
    /// them.
    /// </summary>
    public void destroyScatter()
    {

        for (int i = 0; i < columnObj_1.transform.childCount; i++)
        {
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

    /// <summary>
    /// Like destroyScatter, but only for rows whose result is symbol 10.
    /// </summary>
    public void destroyBonusScatter()
    {

        for (int i = 0; i < this.symbolResultList.Count; i++)
        {
            if (symbolResultList[i] == 10)
            {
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

    int getSymbolTypeCount(G3SymbolType type)
    {
        int count = 0;
        foreach(int i in symbolResultList)
        {
            if((int)type == i)
                count++;
        }

        return count;
    }

    public void showNextBigWildAnim()
    {
        if(wildAnimObj)
            wildAnimObj.GetComponent<Animator>().SetTrigger("next");
    }

    /// <summary>
    /// Only reels that received a big-wild animation get the overlay. The reel also snaps back to
    /// its rest layout, so the first strip, which carries the result, is in view.
    /// </summary>
    public void addFreeGameBigWild()
    {
        if (wildAnimObj)
        {
            bigWild = GameObject.Instantiate(mainGame.gameUI.bigWild);
            bigWild.transform.SetParent(columnObj_1.transform);
            bigWild.transform.localPosition = new Vector3(1, 1, 1);
            bigWild.transform.localScale = new Vector3(1, 1, 1);
            bigWild.name = "bigWild";
            valueChange(0);
            columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, 0);
            columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, 0 - dis);
        }
    }

    /// <summary>
    /// Restores the first strip to this column's main-game result from spinResult. The entries must
    /// be boxed longs for the cast to succeed.
    /// </summary>
    public void revertSymbol()
    {

        List<object> resultSymbol = (List<object>)((List<object>)mainGame.gameData.spinResult["MainGameSymbolList"])[columnID];
        for (int i = 0; i < symbolList_1.Count; i++)
            setSymbol(symbolList_1[i].gameObject, int.Parse(((long)resultSymbol[i]).ToString()));
        
        if(bigWild)
            Destroy(bigWild);
    }

    /// <summary>
    /// symbolType indexes gameUI.symbolList. Destroy takes effect at the end of the frame, so the
    /// old and new symbols coexist briefly.
    /// </summary>
    void setSymbol(GameObject slotObj, int symbolType)
    {
        if (slotObj.transform.childCount > 0)
        {
            Destroy(slotObj.transform.GetChild(0).gameObject);
        }
        GameObject prefab = GameObject.Instantiate(mainGame.gameUI.symbolList[symbolType]);
        prefab.transform.SetParent(slotObj.transform);
        prefab.transform.localScale = new Vector3(1, 1, 1);
        prefab.transform.localPosition = new Vector3(1, 1, 1);
    }

}
