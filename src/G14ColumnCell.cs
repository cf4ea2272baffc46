/*
 * Animates one slot-machine reel column made of two stacked symbol strips that leapfrog each other
 * while the whole column scrolls down. startSpin resets the layout and tweens a short upward
 * windup. After that, the owner calls spinUpdate to scroll and spinLateUpdate to recycle strips
 * each frame. stopSpin supplies the result and a minimum swap count; a later swap writes the
 * result into strip 1, and endSpin eases the column so strip 1 rests at the origin. finishSpin
 * then hands off to the game's controller for scatters, roll effects and result display, depending
 * on the game mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class G14ColumnCell : MonoBehaviour {
    /// <summary>
    /// Scroll rate multiplier; spinUpdate moves the column speed*1000 units per second, so init's
    /// 2.5 gives 2500.
    /// </summary>
    public float speed;
    /// <summary>
    /// Minimum strip swaps before a pending stop is honoured; init resets it to 3 and stopSpin
    /// overwrites it.
    /// </summary>
    public int endSpinCount;
    /// <summary>
    /// Set once the column has landed, either in finishSpin or directly in the bonus-game wild
    /// branch of spinLateUpdate.
    /// </summary>
    public bool spinFinish;
    
    /// <summary>
    /// True while the column scrolls; set by the windup tween's startUp callback and cleared when
    /// the result is placed.
    /// </summary>
    bool spinFlag;
    bool stopFlag;

    G14MainGame m_mainGame;

    /// <summary>
    /// Slot objects of each strip in child order; for strip 1 the index matches the index into
    /// columnResultList.
    /// </summary>
    List<GameObject> columnList_1 = new List<GameObject>();
    List<GameObject> columnList_2 = new List<GameObject>();

    /// <summary>
    /// Height of one strip, which is also the scroll distance between strip swaps.
    /// </summary>
    float height;
    Transform columnTransform;

    GameObject columnObj_1;
    GameObject columnObj_2;
    GameObject bigWild;

    /// <summary>
    /// Final symbol ids for this column, one per slot of strip 1.
    /// </summary>
    List<int> columnResultList = new List<int>();

    /// <summary>
    /// Number of strip swaps done this spin; swap k happens once the column's y reaches -height*k.
    /// </summary>
    int spinCount;
    int columnID;
    // 欄位組成列表
    List<int> m_columnsType = new List<int>();

    // 欄位組成實例列表 
    List<GameObject> m_columnsObj = new List<GameObject>();

    public bool isHaveWild()
    {
        // Counts BAR_WILD in the stored result, so it reflects the last stopSpin call, not what is
        // on screen.
        return getColumnTypeCount(G14SymbolType.BAR_WILD) > 0;
    }

    int getColumnTypeCount(G14SymbolType type)
    {
        int num = 0;
        foreach (var item in columnResultList)
        {
            if ((int)type == item)
            {
                num++;
            }
        }

        return num;
    }

    /// <summary>
    /// 隨機取得欄位類型
    /// </summary>
    int getRandomColumnType()
    {
        // Draws a filler symbol index. Columns 0, 3 and 4 redraw certain ids from a lower range
        // that excludes the last three prefabs, column 1 always uses that lower range, and column
        // 2 keeps any draw. Example: with 11 prefabs, a column-3 draw of 10 is redrawn from 0..7.
        int type = UnityEngine.Random.Range(0, m_mainGame.gameUI.symbolList.Count);
        if(columnID == 0)
        {
            if(type == 9 || type == 8)
            {
                return UnityEngine.Random.Range(0, m_mainGame.gameUI.symbolList.Count - 3);
            }
        }

        if (columnID == 1)
        {
            return UnityEngine.Random.Range(0, m_mainGame.gameUI.symbolList.Count - 3);
        }

        if (columnID == 3)
        {
            if (type == 10 || type == 8)
            {
                return UnityEngine.Random.Range(0, m_mainGame.gameUI.symbolList.Count - 3);
            }
        }

        if (columnID == 4)
        {
            if (type == 8)
            {
                return UnityEngine.Random.Range(0, m_mainGame.gameUI.symbolList.Count - 3);
            }
        }

        return type;
    }

	/// <summary>
	/// Caches both strips, their slots in child order and the strip height; the transform needs at
	/// least two children, and the first is the strip that receives results.
	/// </summary>
	void Awake ()
    {
        // 取得當前欄位物件
        columnObj_1 = transform.GetChild(0).gameObject;
        columnObj_2 = transform.GetChild(1).gameObject;
        
        for(int i=0;i< columnObj_1.transform.childCount;i++)
        {
            GameObject slotObj = columnObj_1.transform.GetChild(i).gameObject;

            // 轉輪符號列表
            columnList_1.Add(slotObj);
        }

        for (int i = 0; i < columnObj_2.transform.childCount; i++)
        {
            GameObject slotObj = columnObj_2.transform.GetChild(i).gameObject;

            // 轉輪符號列表
            columnList_2.Add(slotObj);
        }

        spinFlag = false;
        stopFlag = false;

        // 欄位長度
        height = (columnObj_1.gameObject.GetComponent<RectTransform>()).rect.height;

        // 欄位位置
        columnTransform = transform;
    }
	
    /// <summary>
    /// Restores the rest layout: column at y 0, strip 1 at 0 and strip 2 one height below, so swap
    /// 0 fires when the column returns to y 0 after the windup.
    /// </summary>
    void init()
    {
        speed = 2.5f;

        valueChange(0.0f);

        columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, 0);
        columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, 0 - height);

        // 輪轉結束判斷
        stopFlag = false;

        // 轉輪次數倒數器
        spinCount = 0;

        // 欄位轉幾個才開始結束
        endSpinCount = 3;

        // 輪轉是否結束
        spinFinish = false;
    }

    /// <summary>
    /// 替換符號
    /// </summary>
    void setSymbol(int idx, GameObject slotObj, int columnType, bool isEnd)
    {
        // 刪除當前符號
        if (slotObj.transform.childCount > 0)
        {
            // Destroy is deferred to the end of the frame, so the old symbol still exists briefly
            // beside the new one.
            Destroy(slotObj.transform.GetChild(0).gameObject);
        }

        GameObject symbol = Instantiate(m_mainGame.gameUI.symbolList[columnType]);
        symbol.SetActive(true);
        // Passing false keeps the prefab's local values, which are then reset so the symbol
        // centres in its slot.
        symbol.transform.SetParent(slotObj.transform,false);
        symbol.transform.localScale = Vector3.one;
        symbol.transform.localPosition = Vector3.zero;
    }

    void createScatter(Transform parent)
    {
        GameObject scatter = Instantiate(m_mainGame.gameUI.scatterPref);
        // The fixed name is what removeScatter searches for.
        scatter.name = "scatter";
        scatter.transform.SetParent(parent,false);
        scatter.transform.localPosition = Vector3.zero;
        scatter.transform.localScale = Vector3.one;
    }

    void removeScatter(int idx)
    {
        // Hides each scatter before destroying it so it disappears at once, since Destroy waits
        // until the frame ends.
        for (int i = 0; i < columnObj_1.transform.GetChild(idx).childCount; i++)
        {
            if (columnObj_1.transform.GetChild(idx).Find("scatter"))
            {
                GameObject scatter = columnObj_1.transform.GetChild(idx).Find("scatter").gameObject;
                scatter.SetActive(false);
                Destroy(scatter);
            }
        }
    }

    public void setMainGame(G14MainGame mainGame=null)
    {
        m_mainGame = mainGame;
    }

    public void spinUpdate(float deltaTime) {
        if (spinFlag)
        {
            // Example: a 0.016 s frame at speed 2.5 moves the column down 40 units.
            valueChange(columnTransform.localPosition.y - deltaTime*speed*1000);
        }
    }
    
    public void spinLateUpdate()
    {
        // Recycles strips each time the column has scrolled one more height. Odd swap counts move
        // strip 1 up and refill it, with the result once a stop is due. Even counts move strip 2
        // up with random filler.
        if (spinFlag)
        {
            // 滾輪開始(前兩次)，不顯示wild
            if(spinCount == 2)
            {
                // Any big wild overlay left on strip 1 is destroyed once two swaps have passed.
                if(bigWild)
                {
                    Destroy(bigWild);
                }
            }

            // Example with height 600: at spinCount 0 this fires at y 0 and moves strip 2 from
            // -600 to 600; at spinCount 1 it fires at y -600 and moves strip 1 from 0 to 1200.
            if (columnTransform.localPosition.y <= 0 - height * spinCount)
            {
                // 先做1,3,5 ... 更換上方
                if (spinCount % 2 == 1 && spinCount > 0)
                {
                    columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, columnObj_1.transform.localPosition.y + height * 2);
                    // 停止符號顯示
                    if (stopFlag && spinCount > endSpinCount && m_mainGame.isBonusGame2 && isHaveWild())
                    {
                        for(int i = 0; i < columnList_1.Count; i++)
                        {
                            setSymbol(i,columnList_1[i].gameObject, columnResultList[i],true);
                        }
                        spinFinish = true;
                        stopFlag = false;
                        spinFlag = false;
                        return;
                    }
                    // 旋轉超過3輪後才停
                    else if (stopFlag && spinCount > endSpinCount)
                    {
                        
                        // Only odd swaps refill strip 1, so a stop lands on an odd spinCount
                        // greater than endSpinCount; with the default 3 the earliest is 5.
                        for (int i = 0; i < columnList_1.Count; i++)
                        {
                            setSymbol(i, columnList_1[i].gameObject , columnResultList[i],true);
                        }
                        endSpin();
                        spinFlag = false;
                        return;
                    }
                    else
                    {
                        
                        for (int i = 0; i < columnList_1.Count; i++)
                        {
                            setSymbol(i,columnList_1[i].gameObject, getRandomColumnType(),false);
                        }
                    }
                }
                // 更換下方
                else
                {
                    // Even swaps, including 0, move strip 2 above strip 1 and refill it with
                    // filler; strip 2 never shows the result.
                    columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, columnObj_2.transform.localPosition.y + height * 2);

                    for (int i = 0; i < columnList_2.Count; i++)
                    {
                        setSymbol(i + columnList_1.Count,columnList_2[i].gameObject, getRandomColumnType(),false);
                    }
                }
                spinCount++;
            }
        }
    }

    public void valueChange(float posY)
    {
        // Also serves as the iTween onupdate callback, found by the name string in the tween
        // tables.
        columnTransform.localPosition = new Vector2(columnTransform.localPosition.x, posY);
    }

    public void startUp()
    {
        spinFlag = true;       
    }

    public void startSpin(int deltaTime)
    {
        // Resets the column, then tweens its y linearly from 0 up to 150 over 0.2 s; startUp runs
        // on completion and scrolling begins.
        init();

        float val = 150.0f;

        Hashtable ht = new Hashtable();
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("time", 0.2f);
        ht.Add("onComplete", "startUp");
        ht.Add("onCompletetarget", this.gameObject);
        ht.Add("from", 0);
        ht.Add("to", val);
        ht.Add("onupdate", "valueChange");
        ht.Add("onupdatetarget", this.gameObject);

        iTween.ValueTo(this.gameObject, ht);
    }

    public void endSpin()
    {
        // Strip 1 was last moved to height*(spinCount+1), so this target puts it at the origin;
        // e.g. spinCount 5 targets y -6*height.
        float val = 0 - height * (spinCount+1);

        Hashtable ht = new Hashtable();
        // easeOutBack overshoots slightly before settling; finishSpin runs through onComplete.
        ht.Add("easeType", iTween.EaseType.easeOutBack);
        ht.Add("time", 0.4f);
        ht.Add("onComplete", "finishSpin");
        ht.Add("onCompletetarget", this.gameObject);
        ht.Add("from", columnTransform.localPosition.y);
        ht.Add("to", val);
        ht.Add("onupdate", "valueChange");
        ht.Add("onupdatetarget", this.gameObject);
        iTween.ValueTo(this.gameObject, ht);
        m_mainGame.gameAudio.ReelStop();
    }

    /// <summary>
    /// 欄位停止
    /// </summary>
    public void stopSpin(List<int> columnIdx, int column,int endCount = 3)
    {
        // The column index drives getRandomColumnType and finishSpin; the list is kept by
        // reference, not copied.
        columnID = column;
        columnResultList = columnIdx;
        endSpinCount = endCount;
        stopFlag = true;
    }

    public void finishSpin()
    {        
        // In bonus game 2 or extra-wild mode, only the mode's result is triggered, once every
        // column is finished. Otherwise it adds scatter overlays, starts result display from the
        // last column, and clears bonus scatters when column 2 or 4 lacks BAR_BONUS.
        spinFinish = true;
        if (m_mainGame.isBonusGame2)
        {
            if(m_mainGame.columnCtrl.checkFinishAll())
            {
                m_mainGame.showFreeGameResult();
            }
        }
        else if(m_mainGame.isExtraWild)
        {
            if(m_mainGame.columnCtrl.checkFinishAll())
            {
                m_mainGame.wildCtrl.showExtarWildWin();
            }
        }
        else
        {            
            // 加獎池
            if (columnResultList.Contains(9) || columnResultList.Contains(10))
            {
                addScatter();
            }

            // 最後欄位完成
            if (columnID == (m_mainGame.columnCtrl.getTotalColumn() -1))
            {
                // Invoked by name after 0.1 s, so the string must match the controller's method.
                m_mainGame.columnCtrl.Invoke("showSpinResult", 0.1f);
            }
            m_mainGame.columnCtrl.removeRollTin(columnID);

            // 處理最後一轉
            if (columnID == 2 || columnID == 4)
            {
                if (!m_mainGame.columnCtrl.checkColumnCell(columnID, G14SymbolType.BAR_BONUS))
                {
                    m_mainGame.columnCtrl.removeAllBonusScatter();
                }
            }
        }
    }

    void addScatter()
    {
        // Result 9 always gets an overlay and the JP sound. Result 10 gets one only on column 0,
        // or when columns 0 and 2 both hold BAR_BONUS. Afterwards addRollTin(4) is requested from
        // column 3 under the jackpot flag and from column 2 under the double-bonus condition.
        for (int j = 0; j < columnResultList.Count; j++)
            {
            int result = columnResultList[j];
            if (result == 9)
            {
                m_mainGame.gameAudio.JP();
                createScatter(columnObj_1.transform.GetChild(j));
            }

            if (result == 10)
            {
                if (columnID == 0 || (m_mainGame.columnCtrl.checkColumnCell(0, G14SymbolType.BAR_BONUS) && m_mainGame.columnCtrl.checkColumnCell(2, G14SymbolType.BAR_BONUS)))
                {
                    m_mainGame.gameAudio.Bonus();
                    createScatter(columnObj_1.transform.GetChild(j));
                }
            }
        }

        // 加jackpot
        if (m_mainGame.columnCtrl.jackPotRollFlag && columnID == 3)
        {
            m_mainGame.columnCtrl.addRollTin(4);
        }

        // 加bonus
        if (m_mainGame.columnCtrl.checkColumnCell(0, G14SymbolType.BAR_BONUS)
                && m_mainGame.columnCtrl.checkColumnCell(2, G14SymbolType.BAR_BONUS)
                && columnID == 2)
        {
            m_mainGame.columnCtrl.addRollTin(4);
        }
    }

    #region 增加效果

    /// <summary>
    /// 放大wild
    /// </summary>
    public void addBigWild(bool isPlay) 
    {
        // Only one big wild per column; calls are ignored while one exists.
        if (bigWild) return;

        bigWild = Instantiate(m_mainGame.gameUI.bigWild);
        bigWild.transform.SetParent(columnObj_1.transform, false);
        bigWild.transform.localPosition = Vector3.zero;
        bigWild.transform.localScale = Vector3.one;
        bigWild.name = "bigWild";
        
        if (!isPlay)
        {
            // Normalized time 1 jumps straight to the end of WILD_normal instead of animating it.
            bigWild.GetComponent<Animator>().Play("WILD_normal", -1, 1);
        }

        // Snaps the column and strips back to the rest layout so the overlay on strip 1 lines up
        // with the visible window.
        valueChange(0);
        columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, 0);
        columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, 0 - height);
    }

    /// <summary>
    /// 增加動畫
    /// </summary>
    public void addSymbolAnim(int index,Transform parentTrans)
    {
        // Type 8 gets no animation.
        int columnType = columnResultList[index];
        if (columnType == 8)
        {
            return;
        }

        GameObject symbolAnim = m_mainGame.columnCtrl.getSymbolAnim(columnType);
        symbolAnim.transform.SetParent(parentTrans, false);
        symbolAnim.transform.localPosition = Vector3.zero;
        symbolAnim.transform.localScale = Vector3.one;
    }

    public void addSymbolAnimByIdx(int symbolIdx,G14SymbolType type,Transform parentTrans)
    {
        GameObject symbolAnim = m_mainGame.columnCtrl.getSymbolAnim((int)type);
        symbolAnim.transform.SetParent(parentTrans, false);
        symbolAnim.transform.localPosition = Vector3.zero;
        symbolAnim.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 更換回原本狀態
    /// </summary>
    public void revertSymbol()
    {
        // Ids are stored as boxed longs, so each is unboxed to long before narrowing to int;
        // casting a boxed long straight to int would throw.
        List<object> result = (List<object>)((List<object>)m_mainGame.gameRunData.spinResult["MainGameSymbolList"])[columnID];
        for (int i = 0; i < columnList_1.Count; i++)
        {
            setSymbol(i, columnList_1[i].gameObject,(int)(long)result[i],true);
        }
        if (bigWild)
        {
            Destroy(bigWild);
        }
    }

    public void removeScatter()
    {
        // Clears scatter overlays from every slot of strip 1.
        for (int j = 0; j < columnObj_1.transform.childCount; j++)
        {
            removeScatter(j);
        }
    }

    public void removeBonusScatter()
    {
        // Clears overlays only for slots whose result is 10, leaving those for 9.
        for (int j = 0; j < columnResultList.Count; j++)
        {
            if(columnResultList[j] == 10)
            {
                removeScatter(j);
            }
        }
    }
    #endregion
}
