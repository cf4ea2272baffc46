/*
 * Drives one reel of a slot machine: two stacked strips of symbols move downward, and each strip
 * is lifted above the other once it scrolls past, then refilled with random symbols. startInit
 * resets the reel and plays a short lift tween, and startUp then starts the per-frame scroll in
 * Update; LateUpdate counts strip swaps in spinCount. After stopSpin supplies the result list, a
 * later odd swap writes the real symbols into strip "1" (setSymbolResult) and endSpin eases the
 * reel onto them. finishSpin then asks the shared G7MainGame and its column controller for
 * scatters, locks, roll effects and wild effects. bigImgPosTmpDict carries the positions of the
 * two-row symbols from setSymbolResult to the animation methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G7Column : MonoBehaviour
{

    /// <summary>
    /// Found by name in Start, so every callback that reaches mainGame assumes Start has already
    /// run.
    /// </summary>
    private G7MainGame mainGame;

    /// <summary>
    /// Children of strip "1" in order: indexes 0-3 are the four row slots, and index 4 onward are
    /// the holders for two-row symbols (GetChild(4), GetChild(5), GetChild(4 + multi)). Final
    /// results are drawn only into this strip.
    /// </summary>
    private List<GameObject> symbolList_1 = new List<GameObject>();
    /// <summary>
    /// Children of strip "0", with the same layout as symbolList_1. This strip only ever shows
    /// random filler.
    /// </summary>
    private List<GameObject> symbolList_2 = new List<GameObject>();
    /// <summary>
    /// Result symbol id per row, top to bottom. stopSpin stores the caller's list instance itself,
    /// not a copy.
    /// </summary>
    private List<int> symbolResultList = new List<int>();
    /// <summary>
    /// Row index to the local y of the two-row holder that covers that row. setSymbolResult fills
    /// it, and addSymbolAnim and addWildEffect read it. It is cleared only in stopSpin.
    /// </summary>
    private Dictionary<int, float> bigImgPosTmpDict = new Dictionary<int, float>();



    /// <summary>
    /// Height of one strip: four rows of 120. It is the scroll distance between two swaps.
    /// </summary>
    private float dis;
    /// <summary>
    /// Scroll rate in thousands of units per second. For example, 2.5 moves the reel 2500 units
    /// each second.
    /// </summary>
    public float speed;
    private RectTransform columnTransform;
    /// <summary>
    /// True from startUp until a stop branch in LateUpdate. While true, Update scrolls the reel and
    /// LateUpdate checks for swaps.
    /// </summary>
    private bool spinFlag;
    /// <summary>
    /// Set by stopSpin. It lets LateUpdate stop once spinCount passes endSpinCount.
    /// </summary>
    public bool stopFlag;
    /// <summary>
    /// Reset by init. It is set by finishSpin, or directly by the free-game early stop, which skips
    /// finishSpin.
    /// </summary>
    public bool spinFinish;

    private GameObject columnObj_1;
    private GameObject columnObj_2;
    private GameObject wildAnimObj;
    private GameObject bigWild;

    /// <summary>
    /// Number of strip swaps done since init. Swap k fires when the reel's y reaches -480·k.
    /// </summary>
    private int spinCount;

    public int columnID;
    /// <summary>
    /// A stop is only taken on an odd spinCount greater than this value, so the default of 3 stops
    /// on swap 5.
    /// </summary>
    public int endSpinCount;
    private bool test;

    // Use this for initialization
    void Awake()
    {
        test = false;
        // The names are swapped on purpose: child "1" becomes columnObj_1, the strip that receives
        // results, and child "0" becomes columnObj_2.
        columnObj_1 = transform.Find("1").gameObject;
        columnObj_2 = transform.Find("0").gameObject;
        // 為了減少動態修改數量
        for (int i = 0; i < columnObj_1.transform.childCount; i++)
        {
            GameObject slotObj = columnObj_1.transform.GetChild(i).gameObject;
            symbolList_1.Add(slotObj);
        }

        for (int i = 0; i < columnObj_2.transform.childCount; i++)
        {
            GameObject slotObj = columnObj_2.transform.GetChild(i).gameObject;
            symbolList_2.Add(slotObj);
        }


        spinFlag = false;
        stopFlag = false;
        // Must equal four rows of 120 for the swap positions and endSpin's target to line up with
        // the rows.
        dis = 480f;
        columnTransform = GetComponent<RectTransform>();


    }

    void Start()
    {
        // A scene object named "MainGame" with a G7MainGame component must exist, otherwise this
        // line throws.
        mainGame = GameObject.Find("MainGame").GetComponent<G7MainGame>();
    }

    // Update is called once per frame
    void Update()
    {
        if (spinFlag)
        {
            // Moves the reel down by an amount scaled by frame time. For example, at speed 2.5 and
            // a 0.02 s frame, y drops by 50.
            valueChange(columnTransform.localPosition.y - (Time.deltaTime * speed * 1000));
        }
    }

    void LateUpdate()
    {
        if (spinFlag)
        {
            // 清bigWild初始設定

            if (spinCount == 2 && bigWild)
            {
                Destroy(bigWild);
            }

            // Checked at most once per frame, so a large frame step still advances spinCount by
            // only one. After init this first fires when y reaches 0, because the lift tween
            // leaves y at 150 first.
            if (columnTransform.localPosition.y <= -(dis * spinCount))
            {
                // Odd swaps recycle strip "1" and even swaps recycle strip "0". Only odd swaps can
                // stop, because only then is strip "1" the one about to scroll into view.
                if (spinCount % 2 == 1 && spinCount > 0)
                {
                    // Leapfrogs strip "1" two strip heights up, above strip "0". For example, at
                    // spinCount 1 it moves from 0 to 960 while the reel sits at -480.
                    columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, columnObj_1.transform.localPosition.y + dis * 2);
                    // Makes strip "0" render on top of its sibling, because later siblings draw
                    // over earlier ones in Unity UI.
                    columnObj_2.transform.SetAsLastSibling();

                    // endSpinCount / 6 is integer division, so with the default of 3 it is 0 and
                    // any odd swap qualifies. A free-game result with three or more wilds stops at
                    // once, without the endSpin tween and without calling finishSpin.
                    if (stopFlag && (spinCount > (endSpinCount / 6) && mainGame.isFreeGame && getSymbolTypeCount(G7SymbolType.BAR_WILD) >= 3))
                    {
                        setSymbolResult();
                        spinFinish = true;
                        spinFlag = false;
                        return;
                    }
                    else if (stopFlag && spinCount > endSpinCount)
                    {

                        // Puts the result strip on top before the results are drawn into it and
                        // the landing tween plays.
                        columnObj_1.transform.SetAsLastSibling();
                        setSymbolResult();
                        endSpin();
                        spinFlag = false;
                        return;
                    }
                    else
                    {

                        // Clears the two-row holders (children 4 to 6) of the strip being
                        // recycled, so that setSymbol can place one new large symbol in holder 4.
                        for (int i = 4; i <= 6; i++)
                        {
                            if (symbolList_1[i].transform.childCount > 0)
                            {
                                DestroyImmediate(symbolList_1[i].transform.GetChild(0).gameObject);
                            }

                        }

                        // Refills the four rows with random filler for the next pass.
                        for (int i = 0; i < 4; i++)
                        {
                            int temp = i;

                            setSymbol(symbolList_1[i].gameObject, getRandomSymbolType(), temp);

                        }
                    }
                }
                else
                {
                    // Even swaps, including the first one at y = 0, lift strip "0" two strip
                    // heights. For example, it goes from -480 to 480.
                    columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, columnObj_2.transform.localPosition.y + dis * 2);
                    columnObj_1.transform.SetAsLastSibling();

                    // Only holders 4 and 5 are cleared here, which is the two holders setSymbol
                    // uses.
                    for (int i = 4; i < 6; i++)
                    {
                        if (symbolList_2[i].transform.childCount > 0)
                        {
                            DestroyImmediate(symbolList_2[i].transform.GetChild(0).gameObject);
                        }

                    }

                    for (int i = 0; i < 4; i++)
                    {
                        int temp = i;
                        setSymbol(symbolList_2[i].gameObject, getRandomSymbolType(), temp);

                    }

                }

                // Not reached on a stop, because both stop branches return first. endSpin
                // therefore sees the spinCount of the stopping swap.
                spinCount++;

            }

        }
    }


    void init()
    {
        // Resets the reel to its rest layout: reel at 0, strip "1" at 0 and strip "0" one strip
        // height below. It also restores the default speed and stop count.
        speed = 2.5f;
        valueChange(0f);
        columnObj_1.transform.localPosition = new Vector2(columnObj_1.transform.localPosition.x, 0);
        columnObj_2.transform.localPosition = new Vector2(columnObj_2.transform.localPosition.x, -dis);
        stopFlag = false;
        spinCount = 0;
        endSpinCount = 3;
        spinFinish = false;
    }

    public void valueChange(float posY)
    {
        columnTransform.localPosition = new Vector2(columnTransform.localPosition.x, posY);
    }


    // column開始

    public void startInit(int deltaTime)
    {
        // Plays a 0.2 s linear lift from y 0 to 150, then starts the free scroll. The int
        // parameter is not read.
        init();
        float t = 150f;
        Hashtable hash = new Hashtable();
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("time", 0.2f);
        // iTween calls back by method name on the target object, so renaming startUp or
        // valueChange breaks the tween without a compile error.
        hash.Add("onComplete", "startUp");
        hash.Add("onCompletetarget", gameObject);
        hash.Add("from", 0);
        hash.Add("to", t);
        hash.Add("onupdate", "valueChange");
        hash.Add("onupdatetarget", gameObject);
        iTween.ValueTo(gameObject, hash);

    }
    // column 停止
    public void stopSpin(List<int> symbolIdx, int column, int endCount = 3, float _speed = 2.5f)
    {

        speed = _speed;
        columnID = column;
        // Later changes the caller makes to this list show up here, because the same instance is
        // stored.
        symbolResultList = symbolIdx;
        bigImgPosTmpDict.Clear();
        endSpinCount = endCount;
        // Does not stop the reel by itself. LateUpdate acts on it at the next qualifying odd swap.
        stopFlag = true;
    }

    public void endSpin()
    {

        // Lands one strip below the stopping swap. For example, at spinCount 5 the reel is near
        // -2400 and tweens to -2880, where strip "1" (lifted to 2880) sits at the view's origin.
        float endPosY = (-dis * (spinCount + 1));
        Hashtable hash = new Hashtable();
        // easeOutBack overshoots the target and then settles, which gives the reel its bounce.
        // When the tween ends, it calls finishSpin by name.
        hash.Add("easeType", iTween.EaseType.easeOutBack);
        hash.Add("time", 0.5f);
        hash.Add("onComplete", "finishSpin");
        hash.Add("onCompletetarget", gameObject);
        hash.Add("from", columnTransform.localPosition.y);
        hash.Add("to", endPosY);
        hash.Add("onupdate", "valueChange");
        hash.Add("onupdatetarget", gameObject);
        iTween.ValueTo(gameObject, hash);

    }

    public void startUp()
    {
        spinFlag = true;
    }

    public void finishSpin()
    {

        spinFinish = true;
        // The spin sound is stopped only by column 0.
        if (columnID == 0)
        {
            mainGame.gameAudio.StopSpin();
        }

        if (mainGame.isFreeGame)
        {
            // In free game, each row whose result matches the locked symbol type is handed to the
            // controller to be locked.
            for (int i = 0; i < 4; i++)
            {
                int index = symbolResultList[i];

                if (mainGame.bonusGame.freeGame.lockType == index)
                {
                    mainGame.columnCtrl.addLockSymbol(index, columnID, i);
                    // Skips the row after a lock, because the free-game symbols are two rows tall.
                    // With results [1,1,2,2] and lockType 1, only row 0 is locked.
                    i++;
                }
            }

            if (columnID == 5)
            {
                mainGame.columnCtrl.showSpinResult();
            }
        }
        else
        {
            switch (columnID)
            {
                case 0:
                case 2:
                    break;
                case 1:
                    // Literal 10 is tested here, while addScatter compares rows against BAR_BONUS.
                    if (symbolResultList.Contains(10))
                    {
                        addScatter();

                    }
                    break;
                case 3:
                    // Column 3 keeps its scatters only if column 1 also showed a bonus symbol.
                    // Otherwise the controller removes the bonus scatters.
                    if (symbolResultList.Contains(10) && mainGame.columnCtrl.chkColumHasSymbol(1, G7SymbolType.BAR_BONUS))
                    {
                        addScatter();
                    }
                    else
                    {
                        mainGame.columnCtrl.destroyAllBonusScatter();
                    }
                    break;
                case 4:
                    // Column 4 passes the roll effect on to column 5 when the controller reports
                    // that it should be shown.
                    if (mainGame.columnCtrl.chkIsShowRollTin(4))
                        mainGame.columnCtrl.addRollTin(columnID + 1);

                    break;
                case 5:
                    // Column 5 is the last reel: it clears its roll effect and triggers the spin
                    // result in both modes.
                    if (mainGame.gameData.freeGameInfo.TotalWin > 0)
                    {
                        addScatter();
                    }

                    mainGame.columnCtrl.destroyRollTin(columnID);
                    mainGame.columnCtrl.showSpinResult();
                    break;

            }
        }

        // This runs after the mode-specific handling, and it runs in both normal and free game.
        if (mainGame.isHasWild && symbolResultList.Contains((int)G7SymbolType.BAR_WILD))
        {
            StartCoroutine(mainGame.columnCtrl.addWildEffect(true));
        }
    }

    void addScatter()
    {
        // Adds one scatter overlay to each result row equal to BAR_BONUS, and plays the bonus
        // sound once per match.
        for (int i = 0; i < symbolResultList.Count; i++)
        {
            int index = symbolResultList[i];
            if (index == (int)G7SymbolType.BAR_BONUS) //Scatter
            {

                mainGame.gameAudio.BonusSound();

                GameObject g = Instantiate(mainGame.gameUI.scatterPref);
                // The name "scatter" is what destroyScatter and destroyBonusScatter search for.
                g.name = "scatter";
                g.transform.SetParent(columnObj_1.transform.GetChild(i));
                g.transform.localPosition = new Vector3(0f, 0f, 0f);
                g.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }

    #region SymbolAnim

    public void addSymbolAnim(int index, Transform parentTrans)
    {
        // A holder that already has a child is left untouched, so repeated calls do not stack
        // animations.
        if (parentTrans.childCount > 0)
        {
            return;
        }

        int symbolIdx = symbolResultList[index];
        var g = Instantiate(mainGame.gameUI.symbolAnimList[symbolIdx]);
        // Ids below 4 and id 12 are the two-row symbols. Their holder is moved to the y recorded
        // in bigImgPosTmpDict.
        if (symbolIdx < 4 || symbolIdx == 12)
        {
            // The Dictionary indexer throws KeyNotFoundException if setSymbolResult did not record
            // this row.
            var imgPos = bigImgPosTmpDict[index];
            if (!mainGame.isHasWild)
            {
                // A holder at 240 or -240 shows only half its symbol inside the four rows. Its
                // light is therefore filled halfway, and at -240 fillOrigin is set to 1.
                if (imgPos == 240f)
                {
                    g.transform.Find("SB_00_Light").GetComponent<Image>().fillAmount = 0.5f;
                }
                else if (imgPos == -240f)
                {
                    g.transform.Find("SB_00_Light").GetComponent<Image>().fillAmount = 0.5f;
                    g.transform.Find("SB_00_Light").GetComponent<Image>().fillOrigin = 1;

                }

            }


            parentTrans.localPosition = new Vector3(0f, imgPos, 0f);
            g.transform.SetParent(parentTrans);
            g.transform.localPosition = new Vector3(0f, 0f, 0f);
            g.transform.localScale = new Vector3(1f, 1f, 1f);

        }
        else if (symbolIdx == 9)
        {
            parentTrans.localPosition = new Vector3(0f, 180f, 0f);
            g.transform.SetParent(parentTrans);
            g.transform.localPosition = new Vector3(0f, 0f, 0f);
            g.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            // Row centres: index 0 is at 180, 1 at 60, 2 at -60 and 3 at -180.
            parentTrans.localPosition = new Vector3(0f, 180f - 120 * index, 0f);
            g.transform.SetParent(parentTrans);
            g.transform.localPosition = new Vector3(0f, 0f, 0f);
            g.transform.localScale = new Vector3(1f, 1f, 1f);
        }

    }

    public void addSymbolAnimByIdx(int symbolIdx, G7SymbolType type, Transform parentTrans)
    {
        // The prefab is chosen only by type. The symbolIdx parameter is not read.
        var g = Instantiate(mainGame.gameUI.symbolAnimList[(int)type]);
        g.transform.SetParent(parentTrans);
        g.transform.localPosition = new Vector3(0f, 0f, 0f);
        g.transform.localScale = new Vector3(1f, 1f, 1f);
    }



    public void addLockSymbol(int symbolIdx, int type, Transform parentTrans)
    {
        // A holder with two or more children is treated as already locked, so a duplicate lock is
        // skipped.
        if (parentTrans.childCount >= 2) return;

        mainGame.gameAudio.FreeGameLockSound();
        var symbol = Instantiate(mainGame.gameUI.symbolList[type]);
        var mask = Instantiate(mainGame.gameUI.lockFrame);
        symbol.transform.SetParent(parentTrans);
        mask.transform.SetParent(parentTrans);
        mask.transform.localPosition = new Vector3(0f, 0f, 0f);
        // The lock frame sits at the holder's origin, and the symbol is placed 60 lower within it.
        symbol.transform.localPosition = new Vector3(0f, -60f, 0f);

        symbol.transform.localScale = new Vector3(1f, 1f, 1f);

        mask.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public IEnumerator addWildEffect(int index, Transform parentTrans, bool isStopSpin = false)
    {
        // Read before any branch, so the index must be within symbolResultList even when
        // isStopSpin is true.
        int type = symbolResultList[index];

        // 大wild 並且 有scatter的話
        if (isStopSpin)
        {
            // The hint animation uses prefab 8. It is shown for 2 seconds and then destroyed.
            var wildAnimObj = Instantiate(mainGame.gameUI.symbolAnimList[8]).GetComponent<Animator>();
            wildAnimObj.SetTrigger("Hint");
            wildAnimObj.transform.SetParent(parentTrans);
            wildAnimObj.transform.localPosition = new Vector3(0f, 0f, 0f);

            wildAnimObj.transform.localScale = new Vector3(1f, 1f, 1f);
            yield return new WaitForSeconds(2f);
            Destroy(wildAnimObj.gameObject);
        }
        else if (type < 4)
        {
            // Needs a recorded entry for this row, as in addSymbolAnim.
            var posY = bigImgPosTmpDict[index];

            // A half-visible two-row symbol first slides fully into view for 1 second before the
            // wild replaces it.
            if (posY == 240f || posY == -240f)
            {
                var symbolAnimObj = Instantiate(mainGame.gameUI.symbolAnimList[type]).GetComponent<Animator>();
                if (posY == 240f)
                {
                    symbolAnimObj.SetTrigger("MoveDown");
                }
                else if (posY == -240f)
                {
                    symbolAnimObj.SetTrigger("MoveUp");

                }

                parentTrans.localPosition = new Vector3(0f, posY, 0f);
                symbolAnimObj.transform.SetParent(parentTrans);
                symbolAnimObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                symbolAnimObj.transform.localScale = new Vector3(1f, 1f, 1f);
                yield return new WaitForSeconds(1f);
                Destroy(symbolAnimObj.gameObject);
                yield return null;
            }

            var wildAnimObj = Instantiate(mainGame.gameUI.symbolAnimList[12]).GetComponent<Animator>();
            wildAnimObj.SetTrigger("Create");
            parentTrans.localPosition = new Vector3(0f, posY, 0f);
            wildAnimObj.transform.SetParent(parentTrans);
            // Offsets the wild so it covers the two visible rows. For example, holder -240 + 120
            // puts its centre at -120, between the rows at -60 and -180.
            if (posY == -240f)
            {
                wildAnimObj.transform.localPosition = new Vector3(0f, 120f, 0f);
            }
            else if (posY == 240f)
            {
                wildAnimObj.transform.localPosition = new Vector3(0f, -120f, 0f);
            }
            else
            {
                wildAnimObj.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            wildAnimObj.transform.localScale = new Vector3(1f, 1f, 1f);


        }
        else
        {
            // Symbols that are not two rows tall get the single-row wild prefab 8, with the
            // "Create" trigger.
            var g = Instantiate(mainGame.gameUI.symbolAnimList[8]).GetComponent<Animator>();
            g.SetTrigger("Create");
            g.transform.SetParent(parentTrans);
            g.transform.localPosition = new Vector3(0f, 0f, 0f);
            g.transform.localScale = new Vector3(1f, 1f, 1f);
        }

    }

    // 進到bonus game 清掉
    public void destroyScatter()
    {

        // Searches every slot and holder of strip "1" for the "scatter" overlay.
        for (int i = 0; i < columnObj_1.transform.childCount; i++)
        {
            for (int j = 0; j < columnObj_1.transform.GetChild(i).childCount; j++)
            {
                if (columnObj_1.transform.GetChild(i).Find("scatter"))
                {

                    GameObject scatter = columnObj_1.transform.GetChild(i).Find("scatter").gameObject;
                    // Destroy only takes effect at the end of the frame, so the overlay is also
                    // hidden right away.
                    scatter.SetActive(false);
                    Destroy(scatter);
                }
            }
        }

    }

    // 沒有進入freegame 要清掉
    public void destroyBonusScatter()
    {
        // Unlike destroyScatter, only rows whose result is 10 are cleared.
        for (int i = 0; i < symbolResultList.Count; i++)
        {
            if (symbolResultList[i] == 10) // bonus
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

    // 傳回該column 出現某symbol 數量
    int getSymbolTypeCount(G7SymbolType type)
    {
        // Counts every row equal to the given type, not just adjacent ones. For example, [9,2,9,9]
        // gives 3 for id 9.
        int count = 0;

        foreach (var val in symbolResultList)
        {
            if ((int)type == val)
            {
                count++;
            }
        }

        return count;
    }
    #endregion

    // 用於把column結果還原到進完freegame
    public void revertSymbol()
    {
        // Each column's list holds boxed longs. They are unboxed as long and then narrowed to int,
        // and any other boxed type throws InvalidCastException.
        var symbolList = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];
        symbolResultList = ((List<object>)symbolList[columnID]).ConvertAll(s => (int)(long)s);
        setSymbolResult();
    }

    /// <summary>
    /// Redraws strip "1" from symbolResultList. Old children are destroyed at the end of the frame,
    /// so for this frame they sit alongside the new ones.
    /// </summary>
    void setSymbolResult()
    {
        // Counts the two-row symbols placed so far, so each one gets its own holder: child 4, then
        // 5, and so on.
        int multi = 0;

        foreach (var obj in symbolList_1)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Destroy(obj.transform.GetChild(i).gameObject);
            }
        }

        for (int i = 0; i < symbolResultList.Count; i++)
        {
            var type = symbolResultList[i];

            var parObj = symbolList_1[i];
            var symbolObjPar = parObj.transform.parent.GetChild(4 + multi);

            // Two-row symbol: it goes into a holder instead of the row slot.
            if (type < 4 || type == 12)
            {
                var g = Instantiate(mainGame.gameUI.symbolList[type]);
                multi++;
                // A run starting at row 0 with odd length can't be paired from the top, so that
                // first symbol is shown half above the view at 240. Any other case pairs the row
                // with the one below it.
                if (i > 0 || (countMatchSymbol(i) % 2 == 0))
                {
                    // Centres the holder between row i and row i+1. For example, i = 0 gives 120
                    // and i = 1 gives 0. For i = 3 it gives -240, which is half below the view.
                    var posY = (120 - i * 120);
                    symbolObjPar.localPosition = new Vector3(0f, posY, 0f);
                    bigImgPosTmpDict[i] = posY;
                    if (i < 3)
                    {
                        bigImgPosTmpDict[i + 1] = posY;

                    }
                    // The row below is consumed by this holder. Trace [2,2,2,5]: row 0 has a run
                    // of 3 and goes to 240, rows 1-2 go to 0, and row 3 is drawn as a single
                    // symbol.
                    i++;
                }
                else
                {
                    symbolObjPar.localPosition = new Vector3(0f, 240f, 0f);
                    bigImgPosTmpDict[i] = 240f;

                }

                g.transform.SetParent(symbolObjPar, false);
                g.transform.localScale = new Vector3(1f, 1f, 1f);
                g.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            else
            {
                // Single-row symbols are drawn straight into the row's own slot.
                var g = Instantiate(mainGame.gameUI.symbolList[type]);
                g.transform.SetParent(parObj.transform, false);
                g.transform.localScale = new Vector3(1f, 1f, 1f);
                g.transform.localPosition = new Vector3(0f, 0f, 0f);
            }

        }
    }
    /// <summary>
    /// Length of the run of equal ids that starts at idx, counting idx itself. For example,
    /// [2,2,5,2] from 0 gives 2.
    /// </summary>
    int countMatchSymbol(int idx)
    {

        int t = symbolResultList[idx];
        int count = 1;
        for (int i = idx + 1; i < symbolResultList.Count; i++)
        {
            if (symbolResultList[i] == t)
            {
                count++;
            }
            else
            {
                break;
            }
        }

        return count;
    }

    void setSymbol(GameObject slotObj, int symbolType, int idx)
    {

        // The callers pass idx 0-3, so a slot's previous filler is always removed before
        // refilling.
        if (slotObj.transform.childCount > 0 && idx < 4)//四個固定大圖
        {
            Destroy(slotObj.transform.GetChild(0).gameObject);
        }

        GameObject g;
        // Both holders of the strip that owns this slot: siblings 4 and 5.
        var parentObj = slotObj.transform.parent.GetChild(4); // 第一個 child
        var parentObj2 = slotObj.transform.parent.GetChild(5); // 第二個 child
        // In free game, the strip shows two stacked two-row symbols, at 120 and -120. Each call
        // fills the first holder that is still empty, and the row slot itself stays empty.
        if (mainGame.isFreeGame)
        {
            parentObj.gameObject.SetActive(true);
            parentObj2.gameObject.SetActive(true);
            parentObj.localPosition = new Vector3(0f, 120f, 0f);
            parentObj2.localPosition = new Vector3(0f, -120f, 0f);

            if (parentObj.childCount == 0)
            {
                g = Instantiate(mainGame.gameUI.symbolList[symbolType]);
                g.transform.SetParent(parentObj);

                g.transform.localScale = new Vector3(1f, 1f, 1f);
                g.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            else if (parentObj2.childCount == 0)
            {
                g = Instantiate(mainGame.gameUI.symbolList[symbolType]);
                g.transform.SetParent(parentObj2);

                g.transform.localScale = new Vector3(1f, 1f, 1f);
                g.transform.localPosition = new Vector3(0f, 0f, 0f);
            }

            return;
        }
        // Cases compare against G7SymbolType values. An id that matches none of them places
        // nothing.
        switch (symbolType)
        {
            case (int)G7SymbolType.BAR_3BAR:
            case (int)G7SymbolType.BAR_2BAR:
            case (int)G7SymbolType.BAR_1BAR:
            case (int)G7SymbolType.BAR_TOOTH:
                {

                    // Only one two-row symbol is placed per strip refill: the first call finding
                    // holder 4 empty claims it. Row 3 never starts one, because it would extend
                    // below the strip.
                    if (parentObj.transform.childCount == 0 && idx != 3)
                    {
                        parentObj.gameObject.SetActive(true);

                        switch (idx)
                        {
                            case 0:
                                parentObj.localPosition = new Vector3(0f, 120f, 0f);
                                break;
                            case 1:
                                parentObj.localPosition = new Vector3(0f, 0f, 0f);
                                break;
                            case 2:
                                parentObj.localPosition = new Vector3(0f, -120f, 0f);
                                break;
                            case 3:
                                break;
                        }

                        g = Instantiate(mainGame.gameUI.symbolList[symbolType]);
                        g.transform.SetParent(parentObj);

                        g.transform.localScale = new Vector3(1f, 1f, 1f);
                        g.transform.localPosition = new Vector3(0f, 0f, 0f);
                    }
                    // Every row still gets a small filler (ids 5, 6 or 7, since Range's int
                    // maximum is exclusive), so the slot is never empty behind the holder.
                    g = Instantiate(mainGame.gameUI.symbolList[UnityEngine.Random.Range(5, 8)]);

                    g.transform.SetParent(slotObj.transform);

                    g.transform.localScale = new Vector3(1f, 1f, 1f);
                    g.transform.localPosition = new Vector3(0f, 0f, 0f);
                    break;
                }
            case (int)G7SymbolType.BAR_FREE:
                // BAR_FREE is only drawn on the first refill call (idx 0), centred on the whole
                // strip at y 0.
                if (parentObj.transform.childCount == 0 && idx == 0)
                {
                    parentObj.localPosition = new Vector3(0f, 0f, 0f);
                    g = Instantiate(mainGame.gameUI.symbolList[symbolType]);
                    g.transform.SetParent(parentObj);

                    g.transform.localScale = new Vector3(1f, 1f, 1f);
                    g.transform.localPosition = new Vector3(0f, 0f, 0f);
                }
                g = Instantiate(mainGame.gameUI.symbolList[UnityEngine.Random.Range(5, 8)]);

                g.transform.SetParent(slotObj.transform);

                g.transform.localScale = new Vector3(1f, 1f, 1f);
                g.transform.localPosition = new Vector3(0f, 0f, 0f);

                break;
            // These types occupy a single row and go directly into the slot.
            case (int)G7SymbolType.BAR_75:
            case (int)G7SymbolType.BAR_50:
            case (int)G7SymbolType.BAR_25:
            case (int)G7SymbolType.BAR_10:
            case (int)G7SymbolType.BAR_WILD:
            case (int)G7SymbolType.BAR_BONUS:
                g = Instantiate(mainGame.gameUI.symbolList[symbolType]);

                g.transform.SetParent(slotObj.transform);

                g.transform.localScale = new Vector3(1f, 1f, 1f);
                g.transform.localPosition = new Vector3(0f, 0f, 0f);
                break;


        }
    }

    int getRandomSymbolType()
    {
        int randomType = 0;
        // 假設 freeGame
        if (mainGame.isFreeGame)
        {
            // Free game filler uses only ids 0-2.
            return UnityEngine.Random.Range(0, 3);
        }

        // Later columns can draw higher ids. Columns 3 and 5 draw 0-10, column 4 draws 0-8, and
        // columns 0-2 draw 0-7. Any other columnID always gets 0.
        switch (columnID)
        {

            case 3:
            case 5:
                randomType = UnityEngine.Random.Range(0, 11);
                return randomType;
            case 4:
                randomType = UnityEngine.Random.Range(0, 9);
                return randomType;
            case 0:
            case 1:
            case 2:
                randomType = UnityEngine.Random.Range(0, 8);
                return randomType;
            default:
                return randomType;

        }
    }


    public Vector3 getSlotItemWorldPos(int childIdx)
    {
        var rootParent = symbolList_1[childIdx].transform;
        // InverseTransformVector ignores translation, so this returns the slot's world position
        // vector mapped through the inverse of the slot's own rotation and scale.
        Vector3 result = rootParent.InverseTransformVector(rootParent.transform.position);

        return result;
    }
    #region hack 修改
    // 進入free第一個columm結果有wild 要變化
    public void revertWildSymbol()
    {
        // Uses this column's list from spinSymbolResultList as the new result instance, and
        // redraws strip "1" from it.
        symbolResultList = mainGame.gameData.spinSymbolResultList[columnID];
        setSymbolResult();
    }

    #endregion

}
