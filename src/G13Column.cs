/*
 * Animates one slot reel as two stacked symbol strips that scroll down and leapfrog each other,
 * refilling the strip that has passed with random symbols. startInit resets the reel and plays a
 * short upward bump, then startUp lets Update move it each frame while LateUpdate handles the
 * strip swaps. stopSpin supplies the result; once enough swaps have passed, the result is written
 * into strip 1 and endSpin eases the reel onto it. finishSpin then updates the shared bonus,
 * jackpot, wild and roll-tin state in the main game's column controller; column 5 triggers the
 * spin result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G13Column : MonoBehaviour
{
    private G13MainGame mainGame;
    /// <summary>
    /// Height of strip 1, set in Awake; every strip position and every swap threshold is a multiple
    /// of it.
    /// </summary>
    private float dis;
    private List<GameObject> symbolList_1 = new List<GameObject>();
    private List<GameObject> symbolList_2 = new List<GameObject>();
    /// <summary>
    /// Holds the reference passed to stopSpin, not a copy, so addBigWildSymbol's writes also change
    /// the caller's list.
    /// </summary>
    private List<int> symbolResultList = new List<int>();

    public float speed;
    private RectTransform columnTransform;

    private bool spinFlag;
    public bool stopFlag;
    public bool spinFinish;
    private GameObject columnObj_1;
    private GameObject columnObj_2;
    private GameObject wildAnimObj;
    private GameObject bigWild;
    /// <summary>
    /// Number of strip swaps done in the current spin; it is reset by init and finishSpin.
    /// </summary>
    private int spinCount;
    private int columnID;
    public int endSpinCount;

    void Awake()
    {
        columnObj_1 = transform.GetChild(0).gameObject;
        columnObj_2 = transform.GetChild(1).gameObject;
        for (int i = 0; i < columnObj_1.transform.childCount; i++)
        {
            GameObject temp = columnObj_1.transform.GetChild(i).gameObject;
            symbolList_1.Add(temp);
        }
        for (int i = 0; i < columnObj_2.transform.childCount; i++)
        {
            GameObject temp = columnObj_2.transform.GetChild(i).gameObject;
            symbolList_2.Add(temp);
        }
        spinFlag = false;
        stopFlag = false;
        dis = columnObj_1.gameObject.GetComponent<RectTransform>().rect.height;
        columnTransform = transform.GetComponent<RectTransform>();
    }

    void Start()
    {
        mainGame = GameObject.Find("MainGame").GetComponent<G13MainGame>();
    }

    void Update()
    {
        // With speed 2.5 from init, the reel falls 2500 units per second.
        if (spinFlag)
            valueChange(columnTransform.localPosition.y - Time.deltaTime * speed * 1000);
    }

    void LateUpdate()
    {
        if (spinFlag)
        {
            if (spinCount == 2)
            {
                if (bigWild)
                    Destroy(bigWild);
            }
                
            // Swap thresholds are y = 0, -dis, -2dis and so on, so one swap happens each time the
            // reel travels one strip height.
            if (columnTransform.localPosition.y <= 0 - dis * spinCount)
            {
                // Odd counts move strip 1 and even counts move strip 2, so only strip 1 can
                // receive the result symbols.
                if (spinCount % 2 == 1 && spinCount > 0)
                {
                    // Moving a strip up two heights puts it past the other strip. Trace with
                    // endSpinCount 3 and stopFlag already set: strip 1 goes 0, 2dis, 4dis, 6dis at
                    // counts 1, 3 and 5. At count 5 the stop fires, and endSpin eases the reel to
                    // -6dis, which lines strip 1 up with its starting place.
                    columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, columnObj_1.transform.localPosition.y + dis * 2);
                    
                        // Early stop in free game with at least three BAR_WILD results.
                        // endSpinCount/6 is integer division, so the default 3 gives 0. This path
                        // stops through endSpin and finishSpin just like the normal stop, only
                        // sooner.
                        if (stopFlag && spinCount > endSpinCount / 6 && mainGame.isFreeGame && getSymbolTypeCount(G13SymbolType.BAR_WILD) >= 3)
                        {
                            for (int i = 0; i < symbolList_1.Count; i++)
                            {
                                setSymbol(symbolList_1[i].gameObject, int.Parse(symbolResultList[i].ToString()));
                            }
                            endSpin();
                            spinFlag = false;
                            return;
                        }
                        if (stopFlag && spinCount > endSpinCount)
                        {//結束時顯示押住的圖案結束此輪動畫
                            for (int i = 0; i < symbolList_1.Count; i++)
                            {
                                setSymbol(symbolList_1[i].gameObject, int.Parse(symbolResultList[i].ToString()));
                            }

                            endSpin();

                            spinFlag = false;
                            return;
                        }
                        // No stop yet, so strip 1 gets filler symbols and keeps cycling.
                        for (int i = 0; i < symbolList_1.Count; i++)
                        {//複用圖案
                            setSymbol(symbolList_1[i].gameObject, getRandomSymbolType());
                        }
                    
                }
                else
                {
                    // Strip 2 starts at -dis, and at count 0 it is moved to +dis; it only ever
                    // shows random filler.
                    columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, columnObj_2.transform.localPosition.y + dis * 2);
                    for (int i = 0; i < symbolList_2.Count; i++)
                    {
                        setSymbol(symbolList_2[i].gameObject, getRandomSymbolType());
                    }
                }
                spinCount++;
            }
        }
    }

    //轉軸初始化
    void init()
    {
        // Clears any big-wild animation from the previous spin and puts both strips back in their
        // starting order, strip 1 at 0 and strip 2 one height below.
        if (wildAnimObj)
            Destroy(wildAnimObj);
        wildAnimObj = null;
        speed = 2.5f;
        valueChange(0);
        columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, 0);
        columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, 0 - dis);
        spinCount = 0;
        endSpinCount = 3;
        spinFinish = false;
    }

    //轉軸移動
    public void valueChange(float posY)
    {
        columnTransform.localPosition = new Vector2(columnTransform.localPosition.x, posY);
    }

    //轉軸開始轉動
    public void startInit(int deltaTime)
    {
        // iTween runs valueChange from 0 to 150 over 0.2 seconds, then calls startUp by name,
        // which lets Update start the fall.
        init();
        float nowPos = 150;
        Hashtable hash = new Hashtable();
        hash.Add("easeType", iTween.EaseType.linear);//設定緩動類型
        hash.Add("time", 0.2f);//動畫時間
        hash.Add("onComplete", "startUp");//結束時的Function
        hash.Add("onCompletetarget", gameObject);
        hash.Add("from", 0);//起始值
        hash.Add("to", nowPos);//終止值
        hash.Add("onupdate", "valueChange");//更新時的Function
        hash.Add("onupdatetarget", gameObject);
        iTween.ValueTo(gameObject, hash);
    }

    //轉軸停止轉動
    public void stopSpin(List<int> symbolIdx, int column, int endCount = 3)
    {
        // Stopping is not immediate: LateUpdate checks stopFlag only on odd swap counts above
        // endCount, or above the early-stop limit.
        columnID = column;
        symbolResultList = symbolIdx;
        endSpinCount = endCount;
        stopFlag = true;
    }

    //轉軸圖案替換
    public void changeSymbol()
    {
        // Draws from the full prefab list, without the per-column ranges getRandomSymbolType uses.
        for (int i = 0; i < symbolList_1.Count; i++)
        {
            setSymbol(symbolList_1[i].gameObject, Random.Range(0, mainGame.gameUI.symbolList.Count));
        }
    }

    //轉軸結束轉動
    public void endSpin()
    {
        // Aims one strip height past the current swap count so strip 1, already moved up, settles
        // in view; easeOutBack gives an overshoot before finishSpin runs. Strip 2 is nudged down
        // 14 units first.
        float nowPos = 0 - dis * (spinCount + 1);
        columnObj_2.transform.localPosition = new Vector3(columnObj_2.transform.localPosition.x, columnObj_2.transform.localPosition.y - 14, 0);
        Hashtable hash = new Hashtable();
        hash.Add("easeType", iTween.EaseType.easeOutBack);//設定緩動類型
        hash.Add("time", 0.5f);
        hash.Add("onComplete", "finishSpin");//結束時的Function
        hash.Add("onCompletetarget", gameObject);
        hash.Add("from", columnTransform.localPosition.y);
        hash.Add("to", nowPos);
        hash.Add("onupdate", "valueChange");
        hash.Add("onupdatetarget", gameObject);
        mainGame.gameAudio.StopSpin();
        iTween.ValueTo(gameObject, hash);
    }

    //轉軸開始
    public void startUp()
    {
        spinFlag = true;
    }

    //轉軸結束
    public void finishSpin()
    {
        // The bonus and jackpot counters go up by one per column whose result contains 10 or 9,
        // however many times the value appears.
        spinFinish = true;
        spinCount = 0;
        if (symbolResultList.Contains(10))
            mainGame.columnCtrl.nowBonusCount++;
        if (symbolResultList.Contains(9))
            mainGame.columnCtrl.nowJackPotCount++;
        switch (columnID)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                if (symbolResultList.Contains(8))
                {
                    StartCoroutine(mainGame.columnCtrl.showWildEffect(symbolResultList, columnID));
                }
                break;
            case 3:
                if (symbolResultList.Contains(8))
                {
                    StartCoroutine(mainGame.columnCtrl.showWildEffect(symbolResultList, columnID));
                }
                // After column 3 stops, the controller may add roll-tin to column 4.
                if (mainGame.columnCtrl.isShowRollTin())
                    mainGame.columnCtrl.addRollTin(columnID + 1);
                break;
            case 4:
                break;
            case 5:
                mainGame.columnCtrl.showSpinResult();
                break;
        }
        // The roll-tin sound for this column is removed after every stop, whatever the column.
        stopFlag = false;
        mainGame.columnCtrl.destroyRollTin(columnID);//停止停盤摩擦音效
    }
    /// <summary>
    /// 開獎圖示動畫
    /// </summary>
    /// <param name="index">第幾個獎圖</param>
    /// <param name="parentTrans">父物件</param>
    public void addSymbolAnim(int index, Transform parentTrans)
    {
        // Value 8 relies on wildAnimObj, which is set only by addBigWildSymbol and cleared by
        // init; other values add one animation per parent, skipping a parent that already has a
        // child.
        int idx = symbolResultList[index];
        if(idx == 8)
        {
            wildAnimObj.GetComponent<Animator>().SetTrigger("Win");
        }
        else
        {
            if (parentTrans.childCount > 0)
            {
                return;
            }
            GameObject anim = Instantiate(mainGame.gameUI.symbolAnimList[idx]);
            Vector3 pos = anim.transform.localPosition;
            anim.transform.SetParent(parentTrans);
            anim.transform.localPosition = pos;
            anim.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    /// <summary>
    /// 開獎圖示動畫
    /// </summary>
    /// <param name="symbolIdx">圖示索引(輪子資料)</param>
    /// <param name="type">圖示類型</param>
    /// <param name="parentTrans">父物件</param>
    /// <returns></returns>
    public GameObject addSymbolAnimByIdx(int symbolIdx, G13SymbolType type, Transform parentTrans)
    {
        // Picks the prefab by type alone; the prefab's own local position is kept after
        // reparenting.
        GameObject anim = Instantiate(mainGame.gameUI.symbolAnimList[(int)type]);
        Vector3 pos = anim.transform.localPosition;
        anim.transform.SetParent(parentTrans);
        anim.transform.localPosition = pos;
        anim.transform.localScale = new Vector3(1, 1, 1);
        return anim;
    }

    public void destroyScatter()
    {
        // Deactivates and destroys the child named scatter under each slot of strip 1.
        for (int i = 0; i < columnObj_1.transform.childCount; i++)
        {
            for (int k = 0; k < columnObj_1.transform.GetChild(i).childCount; k++)
            {
                if (columnObj_1.transform.GetChild(i).Find("scatter"))
                {
                    GameObject obj = columnObj_1.transform.GetChild(i).Find("scatter").gameObject;
                    obj.SetActive(false);
                    Destroy(obj);
                }
            }
        }
    }

    public void destroyBonusScatter()
    {
        // Like destroyScatter, but only for slots whose result is 10.
        for (int i = 0; i < symbolResultList.Count; i++)
        {
            int idx = symbolResultList[i];
            if (idx == 10)
            {
                for (int k = 0; k < columnObj_1.transform.GetChild(i).childCount; k++)
                {
                    if (columnObj_1.transform.GetChild(i).Find("scatter"))
                    {
                        GameObject Obj = columnObj_1.transform.GetChild(i).Find("scatter").gameObject;
                        Obj.SetActive(false);
                        Destroy(Obj);
                    }
                }
            }
        }
    }

    //取得此symbol的數量數值
    int getSymbolTypeCount(G13SymbolType type)
    {
        // Counts matches in the current result, so the early stop in LateUpdate sees the values
        // set by stopSpin.
        int symbolCount = 0;
        foreach (int symbol in symbolResultList)
        {
            if ((int)type == symbol)
            {
                symbolCount++;
            }
        }
        return symbolCount;
    }

    /// <summary>
    /// 還原圖案
    /// </summary>
    public void revertSymbol()
    {
        // Re-reads this column's raw results, stored as longs, from the main game's spin data
        // using the columnID set by stopSpin, and redraws strip 1 from them.
        List<object> symbolResultList = (List<object>)((List<object>)mainGame.gameData.spinResult["MainGameSymbolList"])[columnID];
        for (int i = 0; i < symbolList_1.Count; i++)
        {
            setSymbol(symbolList_1[i].gameObject, int.Parse(((long)symbolResultList[i]).ToString()));
        }
        if (bigWild)
            Destroy(bigWild);
    }

    /// <summary>
    /// 設定圖案
    /// </summary>
    /// <param name="slotObj">替換圖案的物件</param>
    /// <param name="symbolType">型態索引值</param>
    void setSymbol(GameObject slotObj, int symbolType)
    {
        // Every existing child of the slot is destroyed before the new prefab is added, so a slot
        // holds one symbol at a time.
        for (int i = 0; i < slotObj.transform.childCount; i++)
        {
            Destroy(slotObj.transform.GetChild(i).gameObject);
        }
        GameObject sbObj = Instantiate(mainGame.gameUI.symbolList[symbolType]);
        Vector3 tempPos = sbObj.transform.localPosition;
        sbObj.transform.SetParent(slotObj.transform);
        sbObj.transform.localScale = new Vector3(1, 1, 1);
        sbObj.transform.localPosition = tempPos;
    }

    //取得圖案隨機數
    private int getRandomSymbolType()
    {
        int idx = 0;
        // Random.Range with ints excludes the upper bound. Columns 2 and 3 draw 0 to 10; columns 1
        // and 4 redraw a value of 8 from 0 to 6, so 8 spins only on columns 2 and 3; columns 0 and
        // 5 draw 0 to 6. columnID keeps its default of 0 until stopSpin first runs.
        switch (columnID)
        {
            case 1:
            case 4:
                idx = Random.Range(0, 11);
                if (idx == 8)
                    idx = Random.Range(0, 7);
                break;
            case 2:
            case 3:
                idx = Random.Range(0, 11);
                break;
            case 0:
            case 5:
                idx = Random.Range(0, 7);
                break;
        }
        return idx;
    }

    /// <summary>
    /// 放置大WILD
    /// </summary>
    /// <param name="wildAnimX3Obj"></param>
    public void addBigWildSymbol(GameObject wildAnimX3Obj)
    {
        // Marks every result in this column as 8 and hides each slot's symbol. A single
        // symbolList[11] object is then placed on the first slot, so later animation and counting
        // treat the whole column as 8.
        wildAnimObj = wildAnimX3Obj;
        for (int i = 0; i < symbolList_1.Count; i++)
        {
            symbolResultList[i] = 8;
            symbolList_1[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        GameObject sbObj = Instantiate(mainGame.gameUI.symbolList[11]);//生成bigWild 圖形
        Vector3 tempPos = sbObj.transform.localPosition;
        sbObj.transform.SetParent(symbolList_1[0].transform);
        sbObj.transform.localScale = new Vector3(1, 1, 1);
        sbObj.transform.localPosition = tempPos;
    }

    /// <summary>
    /// 放置大WILD下面的動畫
    /// </summary>
    public void showWilBase()
    {
        // Does nothing unless addBigWildSymbol has set wildAnimObj during this spin.
        if (wildAnimObj)
        {
            wildAnimObj.GetComponent<Animator>().SetTrigger("WildBase");
            mainGame.gameAudio.WildSound();

        }
    }
}
