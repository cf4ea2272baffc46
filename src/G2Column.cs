/*
 * Drives one slot reel made of two stacked image strips. Update scrolls the column down while
 * spinning; LateUpdate, each time another strip height has passed, lifts the strip that went out
 * below back above the other and refills it. startInit resets the layout and plays a short upward
 * tween before the spin; stopSpin supplies the result. Once enough swaps have passed, LateUpdate
 * paints the result onto strip 1 and endSpin eases the column into place. finishSpin reports to
 * G2ColumnCtrl and G2MainGame, which also call in here to place markers, animations and big wilds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G2Column : MonoBehaviour {

    private G2MainGame  mainGame;
    
    private List<Image> symbolList_1 = new List<Image>();
    private List<Image> symbolList_2 = new List<Image>();
    private List<int> symbolResultList = new List<int>();

    /// <summary>
    /// Height of strip 1, used as the scroll distance between strip swaps; both strips are
    /// positioned in multiples of it.
    /// </summary>
    private float dis;
    /// <summary>
    /// Update multiplies this by 1000 per second, so init's 2.5 moves 2500 units per second and the
    /// 4 set by G2ColumnCtrl moves 4000.
    /// </summary>
    public float speed;

    private RectTransform columnTransform;

    /// <summary>
    /// True only while Update scrolls the column; startUp sets it after the wind-up tween, and
    /// LateUpdate clears it on stop.
    /// </summary>
    private bool spinFlag;
    /// <summary>
    /// Set by stopSpin once the result is known; until then LateUpdate keeps refilling with random
    /// sprites.
    /// </summary>
    public bool stopFlag;
    public bool spinFinish;

    private GameObject columnObj_1;
    private GameObject columnObj_2;
    private GameObject wildAnimObj;
    private GameObject bigWild;

    /// <summary>
    /// Number of strip swaps in this spin; one swap happens each time the column has dropped
    /// another dis.
    /// </summary>
    private int spinCount;
    private int columnID;
    /// <summary>
    /// Minimum swap count before the reel may stop; only odd counts can stop, because strip 1
    /// carries the result.
    /// </summary>
    public int endSpinCount;

    void Awake ()
    {
        // Child 0 becomes strip 1, the only strip that receives result sprites; child 1 becomes
        // strip 2, which only gets random or copied sprites.
        columnObj_1 = transform.GetChild(0).gameObject;
        columnObj_2 = transform.GetChild(1).gameObject;

        // Images are taken in child order, so list index i matches row i of the result list.
        for (int i = 0; i < columnObj_1.transform.childCount; i++)
        {
            Image symbol = columnObj_1.transform.GetChild(i).GetComponent<Image>() ;
            symbolList_1.Add(symbol);
        }

        for (int i = 0; i < columnObj_2.transform.childCount; i++)
        {
            Image symbol = columnObj_2.transform.GetChild(i).GetComponent<Image>();
            symbolList_2.Add(symbol);
        }
        spinFlag = false;
        stopFlag = false;

        dis = columnObj_1.gameObject.GetComponent<RectTransform>().rect.height;
        columnTransform = transform.GetComponent<RectTransform>();
    }

    void Start()
    {
        // Looked up in Start rather than Awake, so methods that use mainGame must not run before
        // Start.
        mainGame = GameObject.Find("MainGame").GetComponent<G2MainGame>();
    }

    private void Update()
    {
        if (spinFlag)
        {
            valueChange(columnTransform.localPosition.y - Time.deltaTime * speed * 1000f);
        }
    }

    private void LateUpdate()
    {
        if (!spinFlag)
            return;

        // A free-game big wild overlay from the previous spin stays visible for the first two
        // swaps of the next spin and is removed here.
        if (spinCount == 2 && bigWild)
            Destroy(bigWild);

        // Crossing -dis*spinCount means another strip height has scrolled past; with dis = 600,
        // swaps happen at y 0, -600, -1200 and so on. Only one swap is counted per frame, so a
        // large frame step crosses later boundaries on following frames.
        if (columnTransform.localPosition.y <= 0 - dis * spinCount)
        {
            // On odd counts strip 1 is the strip below view; at count n it moves to (n+1)*dis, the
            // height endSpin later aligns the column to.
            if (spinCount % 2 == 1 && spinCount > 0)
            {
                columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, columnObj_1.transform.localPosition.y + (dis*2));

                // Free-game early stop: with three or more BAR_WILD results the reel may stop
                // after endSpinCount/6 swaps (integer division, so 30 gives 5 and the stop lands
                // on count 7). This path skips endSpin, so finishSpin is not called from here and
                // the column stays where it is.
                if (stopFlag && spinCount > (endSpinCount / 6)
                    && mainGame.isFreeGame && getSymbolTypeCount(G2SymbolType.BAR_WILD) >= 3)
                {
                    mainGame.columnCtrl.addBigWildAnim(columnID);
                    for (int i = 0; i < symbolList_1.Count; i++)
                    {
                        symbolList_1[i].sprite = mainGame.gameUI.symbolList[int.Parse(symbolResultList[i].ToString())];
                    }
                    spinFinish = true;
                    spinFlag = false;
                    return;
                }

                // Normal stop at the first odd count above endSpinCount: with 3 that is count 5,
                // strip 1 sits at 6*dis, and endSpin eases the column to -6*dis, so strip 1 lands
                // at net height 0.
                if (stopFlag && spinCount > endSpinCount)
                {
                    for (int i = 0; i < symbolList_1.Count; i++)
                    {
                        symbolList_1[i].sprite = mainGame.gameUI.symbolList[int.Parse(symbolResultList[i].ToString())];
                    }
                    endSpin();
                    spinFlag = false;
                    return;
                }
                else
                {
                    for (int i = 0; i < symbolList_1.Count; i++)
                    {
                        symbolList_1[i].sprite = mainGame.gameUI.symbolList[UnityEngine.Random.Range(0, mainGame.gameUI.symbolList.Count)];
                    }
                }
           
            }
            else
            {
                // Even counts, including 0, lift strip 2 instead; at count 0 it jumps from -dis to
                // +dis, above strip 1.
                columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, columnObj_2.transform.localPosition.y + (dis * 2));
                for (int i = 0; i < symbolList_2.Count; i++)
                {
                    symbolList_2[i].sprite = mainGame.gameUI.symbolList[UnityEngine.Random.Range(0, mainGame.gameUI.symbolList.Count)];
                }
            }
            spinCount++;
        }
        
    }

    /// <summary>
    /// Restores the resting layout: column at 0, strip 1 at 0 and strip 2 one strip height below,
    /// with default speed and a minimum of 3 swaps.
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
    /// Resets the reel, then tweens the column up 150 units over 0.2 s through valueChange; only
    /// when that ends does startUp let Update begin the downward spin.
    /// </summary>
    public void startInit(int deltaTime)
    {
        init();

        float startDis = 150;
        Hashtable moveSun = new Hashtable();
        moveSun.Add("easeType", iTween.EaseType.linear);
        moveSun.Add("time", 0.2f);
        moveSun.Add("onComplete", "startUp");
        moveSun.Add("onCompletetarget", this.gameObject);
        moveSun.Add("from", 0);
        moveSun.Add("to", startDis);
        moveSun.Add("onupdate", "valueChange");
        moveSun.Add("onupdatetarget", this.gameObject);
        iTween.ValueTo(this.gameObject, moveSun);
    }

    /// <summary>
    /// Only records the stop request; the stop itself happens in a later LateUpdate once spinCount
    /// passes endCount. symbolIdx needs an entry for every row of strip 1.
    /// </summary>
    public void stopSpin(List<int> symbolIdx, int column, int endCount = 3)
    {
        columnID = column;
        symbolResultList = symbolIdx;
        endSpinCount = endCount;
        stopFlag = true;
    }

    /// <summary>
    /// Moves strip 1's sprites onto strip 2 and refills strip 1 randomly; strip 2 needs at least as
    /// many images as strip 1.
    /// </summary>
    public void changeSymbol()
    {
        for (int i = 0; i < symbolList_1.Count; i++)
        {
            Image symbolImg = symbolList_1[i];
            symbolList_2[i].sprite = symbolImg.sprite;
            symbolList_1[i].sprite = mainGame.gameUI.symbolList[UnityEngine.Random.Range(0, mainGame.gameUI.symbolList.Count)];
        }
    }

    /// <summary>
    /// Eases from the current height to the aligned stop height over 0.5 s; easeOutBack overshoots
    /// the target and settles back, then finishSpin runs.
    /// </summary>
    public void endSpin()
    {
        float endDis = 0 - dis* (spinCount+1);
        Hashtable moveSun = new Hashtable();
        moveSun.Add("easeType", iTween.EaseType.easeOutBack);
        moveSun.Add("time", 0.5f);
        moveSun.Add("onComplete", "finishSpin");
        moveSun.Add("onCompletetarget", this.gameObject);
        moveSun.Add("from", columnTransform.localPosition.y);
        moveSun.Add("to", endDis);
        moveSun.Add("onupdate", "valueChange");
        moveSun.Add("onupdatetarget", this.gameObject);
        iTween.ValueTo(this.gameObject, moveSun);
    }

    public void startUp()
    {
        spinFlag = true;
    }

    /// <summary>
    /// In free games this only checks whether every column is done before showing the free spin
    /// result. In the main game it places scatter and bonus markers, removes this column's roll tin
    /// and clears bonus markers when the chain breaks.
    /// </summary>
    public void finishSpin()
    {
        spinFinish = true;

        if (columnID == 0) // make sure run one time(for audio)
            mainGame.gameAudio.StopSpin();

        if (mainGame.isFreeGame)
        {
            if (mainGame.columnCtrl.chkIsFinishAll())
            {
                mainGame.showFreeSpinResult();
                return;
            }
        }
        else
        {
            if (symbolResultList.Contains((int)G2SymbolType.SCATTER) ||
                symbolResultList.Contains((int)G2SymbolType.BAR_BONUS))
            {
                addScatter();
            }

            // Only the last column triggers showSpinResult, which also removes every column's
            // scatter markers.
            if (columnID == mainGame.columnCtrl.getTotalColumn() - 1)
                mainGame.columnCtrl.showSpinResult();

            mainGame.columnCtrl.destroyRollTin(columnID);

            // A column 2 or 3 without BAR_BONUS breaks the bonus chain, so the bonus markers on
            // every column are removed.
            if (columnID > 1 && columnID < 4 && !mainGame.columnCtrl.chkColumHasSymbol(columnID, G2SymbolType.BAR_BONUS))
                mainGame.columnCtrl.destroyAllBonusScatter();
        }
    }

    /// <summary>
    /// finishSpin calls this only when the result holds a SCATTER or BAR_BONUS, so the roll-tin
    /// checks at the end run only then. Markers go under the matching row cell of strip 1, where
    /// destroyScatter clears them.
    /// </summary>
    void addScatter()
    {
        for (int i = 0; i < symbolResultList.Count; i++)
        {
            int symbol = symbolResultList[i];
            if (symbol == (int)G2SymbolType.SCATTER)                   // 彩球
            {
                mainGame.gameAudio.JackPotSound();
                GameObject partent = Instantiate(mainGame.gameUI.scatterPref);
                partent.transform.SetParent(columnObj_1.transform.GetChild(i));
                partent.transform.localPosition = new Vector3(1, 1, 1);
                partent.transform.localScale = new Vector3(1, 1, 1);
            }

            // BAR_BONUS in column 0 is never marked; column 1 always is, and later columns only
            // when column 1 and the previous column both hold BAR_BONUS.
            if (symbol == (int)G2SymbolType.BAR_BONUS && columnID > 0)
            {
                if (columnID == 1)
                {
                    mainGame.gameAudio.BonusSound();
                    GameObject partent = Instantiate(mainGame.gameUI.scatterPref);
                    partent.transform.SetParent(columnObj_1.transform.GetChild(i));
                    partent.transform.localPosition = new Vector3(1, 1, 1);
                    partent.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    if (mainGame.columnCtrl.chkColumHasSymbol(columnID - 1, G2SymbolType.BAR_BONUS) && // 前一個
                        mainGame.columnCtrl.chkColumHasSymbol(1, G2SymbolType.BAR_BONUS)   // 第一個
                        )
                    {
                        mainGame.gameAudio.BonusSound();
                        GameObject partent = Instantiate(mainGame.gameUI.scatterPref);
                        partent.transform.SetParent(columnObj_1.transform.GetChild(i));
                        partent.transform.localPosition = new Vector3(1, 1, 1);
                        partent.transform.localScale = new Vector3(1, 1, 1);
                    }
                }
            }
        }

        // When two or more columns showed a scatter, column 2 finishing adds a roll tin on column
        // 4.
        if(mainGame.columnCtrl.jackPotRollFlag && columnID == 2){
            mainGame.columnCtrl.addRollTin(4);
            Fantasy.instance.phoneVibrate();
        }

        // A continuing bonus chain adds a roll tin on the next column, except from column 3.
        if (mainGame.columnCtrl.chkColumHasSymbol(columnID, G2SymbolType.BAR_BONUS) &&
            mainGame.columnCtrl.chkColumHasSymbol(1, G2SymbolType.BAR_BONUS)   // 第一個
            && columnID != 3 )
        {
            mainGame.columnCtrl.addRollTin(columnID+1);          
            Fantasy.instance.phoneVibrate();
        }
    }

    /// <summary>
    /// Skips cells that already hold an animation, so a cell shared by several win lines is
    /// animated once; index is the row and picks that row's result symbol.
    /// </summary>
    public void addSymbolAnim(int index , Transform parentTrans)
    {
        if (parentTrans.childCount > 0)
            return;

        GameObject symbolPref = Instantiate(mainGame.gameUI.symbolAnimList[int.Parse(symbolResultList[index].ToString())]);
        symbolPref.transform.SetParent(parentTrans);
        symbolPref.transform.localPosition = new Vector3(0, 0, 0);
        symbolPref.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// The prefab comes from type, not from the result list, and an existing animation in the cell
    /// is not checked.
    /// </summary>
    public void addSymbolAnimByIdx (int symbolIdx, G2SymbolType type ,Transform parentTrans)
    {
        GameObject symbolPref = Instantiate(mainGame.gameUI.symbolAnimList[(int)type]);
        symbolPref.transform.SetParent(parentTrans);
        symbolPref.transform.localPosition = new Vector3(0, 0, 0);
        symbolPref.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Kept in wildAnimObj, which showNextBigWildAnim and addFreeGameBigWild test to find columns
    /// with a big wild.
    /// </summary>
    public void addBigWildAnim(Transform parentTrans)
    {
        wildAnimObj = Instantiate(mainGame.gameUI.bigWildAnim);
        wildAnimObj.name = "BigWildAnim";
        wildAnimObj.transform.SetParent(parentTrans);
        wildAnimObj.transform.localPosition = new Vector3(0, 0, 0);
        wildAnimObj.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Removes every object placed under any cell of strip 1. Destroy is deferred to the end of the
    /// frame, so childCount stays stable in the loop, and SetActive(false) hides each object at
    /// once.
    /// </summary>
    public void destroyScatter()
    {
        for (int i = 0; i < columnObj_1.transform.childCount; i++)
        {
            for (int j = 0; j < columnObj_1.transform.GetChild(i).childCount; j++)
            {
                GameObject partent = columnObj_1.transform.GetChild(i).GetChild(j).gameObject;
                partent.SetActive(false);
                Destroy(partent);
            }
        }
    }

    /// <summary>
    /// Like destroyScatter, but only for rows whose result is BAR_BONUS.
    /// </summary>
    public void destroyBonusScatter()
    {
        for (int i = 0; i < symbolResultList.Count; i++)
        {
            if (symbolResultList[i] == (int)G2SymbolType.BAR_BONUS)
            {
                for (int j = 0; j < columnObj_1.transform.GetChild(i).childCount; j++)
                {
                    GameObject partent = columnObj_1.transform.GetChild(i).GetChild(j).gameObject;
                    partent.SetActive(false);
                    Destroy(partent);
                }
            }
        }
    }

    private int getSymbolTypeCount(G2SymbolType type)
    {
        int count = 0;
        foreach (int resultType in symbolResultList)
        {
            if ((int)type == resultType)
                count++;
        }
        return count;
    }

    public void showNextBigWildAnim()
    {
        if(wildAnimObj){
            wildAnimObj.GetComponent<Animator>().SetTrigger("next");
        }
    }

    /// <summary>
    /// Only a column with a big wild animation places the overlay on strip 1 and returns the column
    /// and both strips to the resting layout; LateUpdate or revertSymbol removes the overlay later.
    /// </summary>
    public void addFreeGameBigWild()
    {
        if(wildAnimObj){
            bigWild = Instantiate(mainGame.gameUI.bigWild);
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
    /// Repaints strip 1 with this column's main-game result from spinResult, where each symbol is a
    /// boxed long, and removes any big wild overlay.
    /// </summary>
    public void revertSymbol()
    {
        List<object> columnResult = (List<object>)((List<object>)mainGame.gameData.spinResult["MainGameSymbolList"])[columnID];
        for (int i = 0; i < symbolList_1.Count; i++)
        {
            symbolList_1[i].sprite = mainGame.gameUI.symbolList[int.Parse(((long)columnResult[i]).ToString())];
        }

        if (bigWild)
        {
            Destroy(bigWild);
        }
    }
}
