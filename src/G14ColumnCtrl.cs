/*
 * Drives the slot board's reel columns. Awake wraps each child transform in a G14ColumnCell and
 * collects the sibling AnimSlot columns, and Start moves the cells under a new symbolsLayer. One
 * of the processStart coroutines sets m_spinFlag, so Update advances every cell each frame. A
 * processStop coroutine then gives each cell its result list and stop count in column order. Raw
 * results are converted into resultColumnList, which checkColumnCell and processStopSpin read. Win
 * animations go into the AnimSlot children, and m_showingFlags marks each animated cell until
 * removeAllAnim clears everything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G14ColumnCtrl : MonoBehaviour {
    /// <summary>
    /// Reset to false at every spin start, and set true in processStopSpin once a second column
    /// holding WILD_JACKPOT has been seen.
    /// </summary>
    public bool jackPotRollFlag;

    List<G14ColumnCell> columnList   = new List<G14ColumnCell>();
    List<Transform>     animList     = new List<Transform>();
    public Transform animLayer { get; private set; }         //BIG WILD大動畫層

    /// <summary>
    /// Holds one list of symbol ids per column, rebuilt by convertList when a stop begins, so
    /// checkColumnCell only has data after processStopSpin has started.
    /// </summary>
    List<List<int>>     resultColumnList      = new List<List<int>>();
    Dictionary<int,GameObject> m_cacheAnim    = new Dictionary<int,GameObject>();

    G14MainGame         m_mainGame;
    /// <summary>
    /// Has one flag per row and column pair, indexed in showAnim as row * animList.Count + column,
    /// so one cell is not animated twice by overlapping lines.
    /// </summary>
    bool[]              m_showingFlags;     //動畫顯示旗標
    /// <summary>
    /// Gates Update: every processStart coroutine sets it and showSpinResult clears it.
    /// </summary>
    bool                m_spinFlag;         //轉輪狀態

    public int getTotalColumn() {
        return columnList.Count;
    }

    /// <summary>
    /// Looks only at the last column, which the start and stop coroutines reach last, and it throws
    /// if there are no columns.
    /// </summary>
    public bool isSpinState() {
        return !columnList[getTotalColumn() - 1].spinFinish;
    }

    /// <summary>
    /// Indexes resultColumnList, so it throws for a column that convertList has not filled yet.
    /// </summary>
    public bool checkColumnCell(int columnIdx, G14SymbolType type) {
        return resultColumnList[columnIdx].Contains((int)type);
    }

    public bool checkFinishAll() {
        foreach (var cell in columnList) {
            if (!cell.spinFinish) {
                return false;
            }
        }
        return true;
    }

    #region 框架
    void Awake() {
        var symbolAnimObj = transform.parent.Find("AnimSlot");

        // Child order becomes the column index used by every other method here.
        for (int i = 0; i < transform.childCount; i++) {
            columnList.Add(transform.GetChild(i).gameObject.AddComponent<G14ColumnCell>());
        }

        for (int i = 0; i < symbolAnimObj.childCount; i++) {
            animList.Add(symbolAnimObj.GetChild(i));
        }
        // Sized from the first animation column's child count, so AnimSlot must have at least one
        // child, for example 5 columns of 3 rows give 15 flags.
        m_showingFlags  = new bool[animList.Count * animList[0].childCount];

        // Created under AnimSlot with zero local position and unit scale so its contents line up
        // with the slot; removeAllAnim empties it.
        animLayer = new GameObject().transform;
        animLayer.name = "AnimLayer";
        animLayer.SetParent(symbolAnimObj, false);
        animLayer.localPosition = Vector3.zero;
        animLayer.localScale = Vector3.one;
    }

    void Start() {
        // Requires a scene object named "MainGame" carrying G14MainGame, and the cells get that
        // reference before any spin.
        m_mainGame = GameObject.Find("MainGame").GetComponent<G14MainGame>();

        foreach( var cell in columnList ) {
            cell.setMainGame(m_mainGame);
        }

        var symbolsLayer = new GameObject().transform;
        symbolsLayer.gameObject.name = "symbolsLayer";
        symbolsLayer.SetParent(transform, false);
        symbolsLayer.localPosition = Vector3.zero;
        symbolsLayer.localScale = Vector3.one;

        // columnList keeps its references, so moving the cells under symbolsLayer leaves the
        // column order unchanged.
        for (int i = 0; i < columnList.Count; i++) {
            columnList[i].transform.SetParent(symbolsLayer, false);
        }

        var columnSize = GetComponent<RectTransform>().sizeDelta;
    }

    void Update() {
        if (!m_spinFlag) {
            return;
        }

        float dt = Time.deltaTime;
        // Clamps the step so that a 0.5 s frame hitch advances the reels only 0.1 s instead of
        // jumping them far.
        if (dt > 0.1f) {
            dt = 0.1f;
        }
        for (int i = 0; i < columnList.Count; i++) {
            columnList[i].spinUpdate(dt);
        }
        // The update pass runs on every cell before any late pass, so each spinLateUpdate sees all
        // columns already advanced.
        for (int i = 0; i < columnList.Count; i++) {
            columnList[i].spinLateUpdate();
        }
    }

    /// <summary>
    /// Each element must be a boxed Int64 before it is narrowed to int, and any other boxed type
    /// throws InvalidCastException on unboxing.
    /// </summary>
    void convertList(IList resultList) {
        resultColumnList.Clear();
        for (int i = 0; i < resultList.Count; i++) {
            IList column = (IList)resultList[i];
            List<int> result = new List<int>(column.Count);
            for (int j = 0; j < column.Count; j++) {
                result.Add((int)((System.Int64)column[j]));
            }

            resultColumnList.Add(result);
        }
    }

    /// <summary>
    /// Stops Update from driving the cells, clears scatter effects on every column, then asks the
    /// main game to show win lines.
    /// </summary>
    void showSpinResult() {
        m_spinFlag = false;

        removeAllScatter();

        m_mainGame.showWinLine();
    }

    #region 轉輪
    /// <summary>
    /// Starts the columns 0.05 s apart, with a wait even before the first, so with 5 columns the
    /// last starts after 0.25 s.
    /// </summary>
    public IEnumerator processStartSpin() {
        m_spinFlag = true;
        jackPotRollFlag = false;
        for (int i = 0; i < columnList.Count; i++) {
            yield return new WaitForSeconds(0.05f);
            columnList[i].startSpin(i);
        }
    }

    /// <summary>
    /// Skips the columns that wildCtrl.isHaveWild reports, and a skipped column adds no delay.
    /// </summary>
    public IEnumerator processStartExtraWildSpin() {
        m_spinFlag = true;
        jackPotRollFlag = false;
        for (int i = 0; i < columnList.Count; i++) {
            if (m_mainGame.wildCtrl.isHaveWild(i) ) {
                continue;
            }
            yield return new WaitForSeconds(0.05f);
            columnList[i].startSpin(i);
        }
    }

    /// <summary>
    /// Uses the same stagger and skipping rule as processStartExtraWildSpin.
    /// </summary>
    public IEnumerator processStartFreeSpin() {
        m_spinFlag = true;
        jackPotRollFlag = false;
        for (int i = 0; i < columnList.Count; i++) {
            if (m_mainGame.wildCtrl.isHaveWild(i)) {
                continue;
            }
            yield return new WaitForSeconds(0.05f);
            columnList[i].startSpin(i);
        }
    }

    public IEnumerator processStopSpin(IList resultList) {
        // spinCount accumulates across columns, so a later column never gets fewer stop spins than
        // an earlier one.
        int spinCount       = 3;
        int jackpotCount    = 0;
        int bonusCount       = 0; 

        convertList(resultList);
        for (int i = 0; i < columnList.Count; i++) {
            yield return new WaitForSeconds(0.6f);
            var result = resultColumnList[i];

            if (result.Contains((int)G14SymbolType.WILD_JACKPOT)) {
                ++jackpotCount;
                // Once jackpotCount passes 1 it only grows, so the flag stays true for the rest of
                // the stop.
                jackPotRollFlag = jackpotCount > 1;
            }
            if (result.Contains((int)G14SymbolType.BAR_BONUS)) {
                ++bonusCount;
            }

            // Extra spins apply only from column index 4. For example, jackpots in columns 0 and 1
            // give column 4 a count of 23 at speed 4, and a column 5 would get 43.
            if (i > 3) {
                if (jackpotCount > 1) {
                    spinCount += 20;
                    columnList[i].speed = 4.0f;
                }
                // The bonus extension also needs BAR_BONUS in the results of both columns 0 and 2,
                // not just in more than one column.
                if (bonusCount > 1 && checkColumnCell(0, G14SymbolType.BAR_BONUS) && checkColumnCell(2, G14SymbolType.BAR_BONUS)) {
                    spinCount += 20;
                    columnList[i].speed = 4.0f;
                }
            }
            // Columns before index 4 always stop with the base count of 3.
            columnList[i].stopSpin(result, i, spinCount);
        }
    }

    /// <summary>
    /// The waits add up one after another, so column 0 stops at 0.2 s, column 1 at 0.5 s and column
    /// 2 at 0.9 s. list needs an entry for every column.
    /// </summary>
    public IEnumerator processStopExtraWildSpin(List<List<int>> list) {
        int spinCount = 20;
        for (int i = 0; i < columnList.Count; i++) {
            yield return new WaitForSeconds(0.2f + 0.1f*i);
            columnList[i].speed = 4.0f;
            columnList[i].stopSpin(list[i], i, spinCount);
        }
    }

    public IEnumerator processStopFreeSpin(List<List<int>> list) {
        int spinCount = 20;
        for (int i = 0; i < columnList.Count; i++) {
            yield return new WaitForSeconds(0.2f + 0.1f*i);
            columnList[i].speed = 4.0f;
            columnList[i].stopSpin(list[i], i, spinCount);
        }
    }
    #endregion

    #region 動畫們
    /// <summary>
    /// lineInfo gives the row for each column along the line, and only the first count columns are
    /// animated. A column whose cell holds a wild also gets the big-wild animation from wildCtrl.
    /// </summary>
    public void showAnim(int lineIdx, int count) {
        var lineInfo  = m_mainGame.gameRunData.LineIndexList[lineIdx];
        for (int i = 0; i < count; i++) {
            var flagIndex   = lineInfo[i] * animList.Count + i; 
            if (m_showingFlags[flagIndex]) {
                continue;
            }
            m_showingFlags[flagIndex]   = true;
            columnList[i].addSymbolAnim(lineInfo[i], animList[i].GetChild(lineInfo[i]));

            if (columnList[i].isHaveWild()) {
                m_mainGame.wildCtrl.addBigWildAnim(i);
            }
        }
    }

    /// <summary>
    /// Clears the flags first so showAnim can animate any cell again after the cleanup.
    /// </summary>
    public void removeAllAnim() {
        for (int i = 0; i < m_showingFlags.Length; i++) {
            m_showingFlags[i] = false;
        }
        m_cacheAnim.Clear();

        for (int i = 0; i < animList.Count; i++) {
            var animColumn  = animList[i];
            for (int j = 0; j < animColumn.childCount; j++) {
                var animSymobl  = animColumn.GetChild(j);
                // A "bigWild" child is destroyed whole, while other row objects are kept and only
                // their children are removed.
                if (animSymobl.name == "bigWild") {
                    Destroy(animSymobl.gameObject);
                }    
                else {
                    for (int k = 0; k < animSymobl.childCount; k++) {
                        Destroy(animSymobl.GetChild(k).gameObject);
                    }
                }
            }
        }

        // Destroy takes effect at the end of the frame, so childCount does not shrink while this
        // loop runs.
        for (int i = animLayer.childCount-1; i >= 0; i--) {
            Destroy(animLayer.GetChild(i).gameObject);
        }
    }

    public void removeAllScatter() {
        foreach (var cell in columnList) {
            cell.removeScatter();
        }
    }
    public void removeAllBonusScatter() {//飛機動畫
        foreach (var cell in columnList) {
            cell.removeBonusScatter();
        }
    }
    #endregion
    
    #region 動畫們

    public void addRollTin(int columnIdx) {
        // The name set below is what this lookup finds, so each column gets at most one rollTin
        // and the sound plays once.
        if ( animList[columnIdx].transform.Find("rollTin") ) {
            return;
        }

        m_mainGame.gameAudio.Tin();
        var rollTin = GameObject.Instantiate(m_mainGame.gameUI.rollTinPref);
        rollTin.transform.SetParent( animList[columnIdx].transform, false);
        rollTin.transform.localPosition = Vector3.zero;
        rollTin.transform.localScale    = Vector3.one;
        rollTin.transform.localRotation = Quaternion.Euler(0, 0, 0);
        rollTin.name = "rollTin";

        // Also speeds up the column's cell to 4.
        columnList[columnIdx].speed = 4.0f;
    }

    public void removeRollTin(int columnIdx) {
        if ( animList[columnIdx].transform.Find("rollTin") ) {
            GameObject.Destroy(animList[columnIdx].transform.Find("rollTin").gameObject);
        }
    }

    public void addAnimByIdx(int columnIdx, int symbolIdx, G14SymbolType type) {
        columnList[columnIdx].addSymbolAnimByIdx(symbolIdx, type, animList[columnIdx].GetChild(symbolIdx));
    }

    public void addBigWild(int index, bool isPlay = true) {
        columnList[index].addBigWild(isPlay);
    }

    /// <summary>
    /// isPlay is false, so big wilds are placed on every column holding a wild without playing
    /// their animation.
    /// </summary>
    public void addAllBigWild() {
        for (int i = 0; i < columnList.Count; i++) {
            if (columnList[i].isHaveWild()) {
                addBigWild(i, false);
            }
        }
    }

    public void revertOriginalSymbol() {
        foreach (var cell in columnList) {
            cell.revertSymbol();
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// Each call instantiates a new copy of the prefab at index symbolType in
    /// gameUI.symbolAnimList.
    /// </summary>
    internal GameObject getSymbolAnim(int symbolType) {
        return GameObject.Instantiate(m_mainGame.gameUI.symbolAnimList[symbolType]);
    }
}
