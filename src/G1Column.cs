/*
 * Drives one reel of a slot display built from two stacked symbol strips that leapfrog each other
 * while the reel's RectTransform scrolls downward. A spin begins with startInit, which eases the
 * reel up by 150 units and then enables per-frame scrolling. LateUpdate moves whichever strip has
 * passed out of view back above the other and fills it with random sprites. Once stopSpin has
 * supplied the result indices, a later pass writes them onto the first strip and eases the reel to
 * rest. finishSpin then reports to the shared G1MainGame and its column controller, which add
 * scatter, bonus and roll markers and show the results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G1Column : MonoBehaviour
{
    G1MainGame mainGame;
    public float speed;
    /// <summary>
    /// Height of one strip, read in Awake; every leapfrog step and end position is a multiple of
    /// it.
    /// </summary>
    float dis;

    RectTransform columnTransform;
    List<Image> symbolList_1 = new List<Image>();
    List<Image> symbolList_2 = new List<Image>();
    /// <summary>
    /// Symbol indices for this reel's final rows, one per row of the first strip, in the same order
    /// as symbolList_1.
    /// </summary>
    List<int> symbolResultList = new List<int>();
    bool spinFlag;
    public bool stopFlag;
    public bool spinFinish;

    GameObject columnObj_1;
    GameObject columnObj_2;

    GameObject wildAnimObj;
    GameObject bigWild;
    /// <summary>
    /// Number of strip swaps done in the current spin; the reel is due for its next swap once its y
    /// falls to -dis * spinCount.
    /// </summary>
    int spinCount;
    int columnID;
    /// <summary>
    /// A stop is only allowed after spinCount passes this value, so larger values make the reel run
    /// longer after stopSpin.
    /// </summary>
    public int endSpinCount;

	/// <summary>
	/// Both strips must be the first two children, and each of their children must carry an Image,
	/// one per row.
	/// </summary>
	void Awake ()
    {
        columnObj_1 = transform.GetChild(0).gameObject;
        columnObj_2 = transform.GetChild(1).gameObject;

        for (int i = 0; i < columnObj_1.transform.childCount; i++)
        {
            Image img = columnObj_1.transform.GetChild(i).GetComponent<Image>();
            symbolList_1.Add(img);
        }

        for (int i = 0; i < columnObj_2.transform.childCount; i++)
        {
            Image img = columnObj_2.transform.GetChild(i).GetComponent<Image>();
            symbolList_2.Add(img);
        }
        spinFlag = false;
        stopFlag = false;
        dis = columnObj_1.gameObject.GetComponent<RectTransform>().rect.height;
        columnTransform = transform.GetComponent<RectTransform>();
    }

    void Start()
    {
        mainGame = GameObject.Find("MainGame").GetComponent<G1MainGame>();
    }

    /// <summary>
    /// At the default speed of 2.5 the reel moves 2500 units per second downward.
    /// </summary>
    void Update()
    {
        if (spinFlag)
            valueChange(columnTransform.localPosition.y - Time.deltaTime * speed * 1000);
    }

    /// <summary>
    /// Strip swaps are checked after Update has moved the reel, so a swap happens in the same frame
    /// as the move that made it due.
    /// </summary>
    void LateUpdate()
    {
        if (spinFlag)
        {
            if (spinCount == 2 && bigWild) Destroy(bigWild);

            // Strip positions in this reel's space: the first strip starts at 0 and the second at
            // -dis. The reel must start above 0 for the first swap to come after scrolling;
            // startInit moves it up to 150 before scrolling begins.
            if (columnTransform.localPosition.y <= -dis * spinCount)
            {
                // Odd counts move the first strip, even counts the second. After count k (odd) the
                // first strip sits at (k+1)*dis, so it lines up with the rest position once the
                // reel reaches -(k+1)*dis.
                if (spinCount % 2 == 1 && spinCount > 0) //columnObj_2
                {
                    columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, columnObj_1.transform.localPosition.y + dis * 2);

                    // Integer division: with endSpinCount 3, 3 / 6 is 0, so any odd count
                    // qualifies. In this branch the reel stops where it is, with no endSpin tween,
                    // and finishSpin is not called.
                    if (stopFlag && spinCount > endSpinCount / 6 && mainGame.isFreeGame && getSymbolTypeCount(G1SymbolType.BAR_WILD) >= 3)
                    {
                        //bigWild
                        mainGame.columnCtrl.addBigWildAnim(columnID);
                        for (int i = 0; i < symbolList_1.Count; i++)
                            symbolList_1[i].sprite = mainGame.gameUI.symbolList[int.Parse(symbolResultList[i].ToString())];

                        spinFinish = true;
                        spinFlag = false;
                        return;
                    }
                    else if (stopFlag && spinCount > endSpinCount)
                    {
                        //endspin
                        for (int i = 0; i < symbolList_1.Count; i++)
                            symbolList_1[i].sprite = mainGame.gameUI.symbolList[int.Parse(symbolResultList[i].ToString())];
                        endSpin();
                        spinFlag = false;
                        return;
                    }
                    else //normal
                    {
                        for (int i = 0; i < symbolList_1.Count; i++)
                            symbolList_1[i].sprite = mainGame.gameUI.symbolList[Random.Range(0, mainGame.gameUI.symbolList.Count)];
                    }
                }
                else //columnObj_1
                {
                    columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, columnObj_2.transform.localPosition.y + dis * 2);

                    for (int i = 0; i < symbolList_2.Count; i++)
                        symbolList_2[i].sprite = mainGame.gameUI.symbolList[Random.Range(0, mainGame.gameUI.symbolList.Count)];
                }
                // Not reached on either stopping branch, so spinCount keeps the value endSpin uses
                // for its target.
                spinCount++;
            }
        }
    }

    /// <summary>
    /// Puts both strips and the reel back in their starting layout and clears the stop state before
    /// a new spin.
    /// </summary>
    private void init()
    {
        speed = 2.5f; //2.5
        valueChange(0);

        columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, 0);
        columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, -dis);

        stopFlag = false;
        spinCount = 0;
        endSpinCount = 3;
        spinFinish = false;
    }

    /// <summary>
    /// Also used as the per-frame callback for the iTween value tweens in startInit and endSpin.
    /// </summary>
    public void valueChange(float posY)
    {
        columnTransform.localPosition = new Vector2(columnTransform.localPosition.x, posY);
    }

    /// <summary>
    /// Resets the reel, then tweens its y linearly from 0 to 150 over 0.2 seconds. When the tween
    /// completes, startUp turns scrolling on.
    /// </summary>
    public void startInit(int deltaTime)
    {
        init();
        float endPos = 150;

        Hashtable param = new Hashtable();
        
        param.Add("easeType", iTween.EaseType.linear);
        param.Add("time", 0.2f);
        param.Add("onComplete", "startUp");
        param.Add("onCompletetarget", this.gameObject);
        param.Add("from", 0);
        param.Add("to", endPos);
        param.Add("onupdate", "valueChange");
        param.Add("onupdatetarget", this.gameObject);

        iTween.ValueTo(this.gameObject, param);
    }

    /// <summary>
    /// Only records the result and the stop request; the actual stop happens in a later LateUpdate
    /// pass once spinCount allows it.
    /// </summary>
    public void stopSpin(List<int> symbolIdx, int column, int endCount = 3)
    {
        columnID = column;
        symbolResultList = symbolIdx;
        endSpinCount = endCount;
        stopFlag = true;
    }

    /// <summary>
    /// Moves the first strip's sprites onto the second strip and refills the first with random
    /// symbols. The second strip must have at least as many rows.
    /// </summary>
    public void changeSymbol()
    {
        for (int i = 0; i < symbolList_1.Count; i++)
        {
            Image tmp = symbolList_1[i];
            symbolList_2[i].sprite = tmp.sprite;
            symbolList_1[i].sprite = mainGame.gameUI.symbolList[Random.Range(0, mainGame.gameUI.symbolList.Count)];
        }
    }

    /// <summary>
    /// Eases from the current y to the position that aligns the first strip with rest. The
    /// easeOutBack curve overshoots slightly before settling, and finishSpin runs once the tween
    /// completes.
    /// </summary>
    public void endSpin()
    {
        float endPos = -dis * (spinCount + 1);
        float time = 0.5f;

        Hashtable param = new Hashtable();
        param.Add("easeType", iTween.EaseType.easeOutBack);
        param.Add("time", time);
        param.Add("onComplete", "finishSpin");
        param.Add("onCompletetarget", this.gameObject);
        param.Add("from", columnTransform.localPosition.y);
        param.Add("to", endPos);
        param.Add("onupdate", "valueChange");
        param.Add("onupdatetarget", this.gameObject);

        iTween.ValueTo(this.gameObject, param);
    }

    public void startUp()
    {
        spinFlag = true;
    }

    public void finishSpin()
    {
        // chkIsFinishAll and isSpinState read this flag from the controller.
        spinFinish = true;

        if (columnID == 0) mainGame.gameAudio.StopSpin();

        if (mainGame.isFreeGame)
        {
            // In free games, only the last reel to finish triggers the free-spin result, since
            // every reel checks whether all have finished.
            if (mainGame.columnCtrl.chkIsFinishAll())
                mainGame.showFreeSpinResult();
        }
        else
        {
            if (symbolResultList.Contains(9) || symbolResultList.Contains(10))
                addScatter();

            // The main-game result is shown when the last column finishes, even if an earlier
            // column is still moving.
            if (columnID == mainGame.columnCtrl.getTotalColumn() - 1) mainGame.columnCtrl.showSpinResult();

            mainGame.columnCtrl.destroyRollTin(columnID);

            // If column 2 or 3 lands without BAR_BONUS, all bonus markers are removed from every
            // column.
            if (columnID > 1 && columnID < 4 && !mainGame.columnCtrl.chkColumHasSymbol(columnID, G1SymbolType.BAR_BONUS))
                mainGame.columnCtrl.destroyAllBonusScatter();
        }
    }

    /// <summary>
    /// Adds a marker prefab to each first-strip row whose result is 9 or 10. Bonus markers follow
    /// chain rules: column 0 never gets one, and column 1 always does. A later column gets one only
    /// if both the previous column and column 1 contain BAR_BONUS.
    /// </summary>
    void addScatter()
    {
        for (int i = 0; i < symbolResultList.Count; i++)
        {
            int symbolIdx = symbolResultList[i];
            if(symbolIdx == 9) //scatter
            {
                mainGame.gameAudio.JackPotSound();
                GameObject scatterObj = Instantiate(mainGame.gameUI.scatterPref) as GameObject;
                scatterObj.transform.SetParent(columnObj_1.transform.GetChild(i));
                scatterObj.transform.localPosition = new Vector3(1, 1, 1);
                scatterObj.transform.localScale = new Vector3(1, 1, 1);
            }

            if (symbolIdx == 10 && columnID > 0) //bonus
            {
                if (columnID == 1)
                {
                    mainGame.gameAudio.BonusSound();
                    GameObject bonusObj = Instantiate(mainGame.gameUI.scatterPref) as GameObject;
                    bonusObj.transform.SetParent(columnObj_1.transform.GetChild(i));
                    bonusObj.transform.localPosition = new Vector3(1, 1, 1);
                    bonusObj.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    if (mainGame.columnCtrl.chkColumHasSymbol(columnID - 1, G1SymbolType.BAR_BONUS) && mainGame.columnCtrl.chkColumHasSymbol(1, G1SymbolType.BAR_BONUS))
                    {
                        mainGame.gameAudio.BonusSound();
                        GameObject bonusObj = Instantiate(mainGame.gameUI.scatterPref) as GameObject;
                        bonusObj.transform.SetParent(columnObj_1.transform.GetChild(i));
                        bonusObj.transform.localPosition = new Vector3(1, 1, 1);
                        bonusObj.transform.localScale = new Vector3(1, 1, 1);
                    }
                }
            }
        }

        // When the chain continues through this column, the next column gets a roll effect and
        // speeds up. Column 3 is excluded.
        if (mainGame.columnCtrl.chkColumHasSymbol(columnID, G1SymbolType.BAR_BONUS) && mainGame.columnCtrl.chkColumHasSymbol(1, G1SymbolType.BAR_BONUS) && columnID != 3)
        {
            mainGame.columnCtrl.addRollTin(columnID + 1);
            Fantasy.instance.phoneVibrate();
        }
    }

    /// <summary>
    /// Does nothing if the slot already holds a child, so repeated win-line calls on the same cell
    /// do not stack animations.
    /// </summary>
    public void addSymbolAnim(int index, Transform parentTrans)
    {
        if (parentTrans.childCount > 0) return;
        GameObject animObj = Instantiate(mainGame.gameUI.symbolAnimList[int.Parse(symbolResultList[index].ToString())]) as GameObject;
        animObj.transform.SetParent(parentTrans);
        animObj.transform.localPosition = new Vector3(0, 0, 0);
        animObj.transform.localScale = new Vector3(1, 1, 1);
    }

    public void addSymbolAnimByIdx(int symbolIdx, G1SymbolType type, Transform parentTrans)
    {
        GameObject animObj = Instantiate(mainGame.gameUI.symbolAnimList[(int)type]) as GameObject;
        animObj.transform.SetParent(parentTrans);
        animObj.transform.localPosition = new Vector3(0, 0, 0);
        animObj.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// The instance is kept in wildAnimObj so that showNextBigWildAnim and addFreeGameBigWild can
    /// find it later.
    /// </summary>
    public void addBigWildAnim(Transform parentTrans)
    {
        wildAnimObj = Instantiate(mainGame.gameUI.bigWildAnim) as GameObject;
        wildAnimObj.transform.name = "BigWildAnim";
        wildAnimObj.transform.SetParent(parentTrans);
        wildAnimObj.transform.localPosition = new Vector3(0, 0, 0);
        wildAnimObj.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so child counts do not shrink during the loops.
    /// SetActive(false) hides each object at once.
    /// </summary>
    public void destroyScatter()
    {
        for(int i=0;i< columnObj_1.transform.childCount;i++)
        {
            for(int j=0;j< columnObj_1.transform.GetChild(i).childCount;j++)
            {
                GameObject childObj = columnObj_1.transform.GetChild(i).GetChild(j).gameObject;
                childObj.SetActive(false);
                Destroy(childObj);
            }
        }
    }

    /// <summary>
    /// Only rows whose result is 10 are cleared, matching the rows that addScatter may have marked.
    /// </summary>
    public void destroyBonusScatter()
    {
        for (int i = 0; i < symbolResultList.Count; i++)
        {
            if (symbolResultList[i] == 10)
            {
                for (int j = 0; j < columnObj_1.transform.GetChild(i).childCount; j++)
                {
                    GameObject childObj = columnObj_1.transform.GetChild(i).GetChild(j).gameObject;
                    childObj.SetActive(false);
                    Destroy(childObj);
                }
            }
        }
    }

    /// <summary>
    /// Compares the enum's integer value directly with the stored result indices.
    /// </summary>
    private int getSymbolTypeCount(G1SymbolType type)
    {
        int number = 0;
        foreach (int idx in symbolResultList)
        {
            if ((int)type == idx)
                number++;
        }
        return number;
    }

    public void showNextBigWildAnim()
    {
        if(wildAnimObj)
            wildAnimObj.GetComponent<Animator>().SetTrigger("next");
    }

    /// <summary>
    /// Only reels that received a big-wild animation get the overlay. Those reels are then snapped
    /// back to the initial layout, so the first strip is visible at rest under it.
    /// </summary>
    public void addFreeGameBigWild()
    {
        if (wildAnimObj)
        {
            bigWild = Instantiate(mainGame.gameUI.bigWild) as GameObject;
            bigWild.transform.SetParent(columnObj_1.transform);
            bigWild.transform.localPosition = new Vector3(1, 1, 1);
            bigWild.transform.localScale = new Vector3(1, 1, 1);
            bigWild.transform.name = "bigWild";
            valueChange(0);
            columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, 0);
            columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, -dis);
        }
    }

    /// <summary>
    /// Restores the first strip from the spin result stored in mainGame.gameData, indexed by this
    /// reel's columnID. It also removes any big-wild overlay.
    /// </summary>
    public void revertSymbol()
    {
        List<System.Object> origSymbolList = (List<System.Object>)((List<System.Object>)mainGame.gameData.spinResult["MainGameSymbolList"])[columnID];
        for (int i = 0; i < symbolList_1.Count; i++)
            symbolList_1[i].sprite = mainGame.gameUI.symbolList[int.Parse(origSymbolList[i].ToString())];

        if (bigWild) Destroy(bigWild);
    }

}
