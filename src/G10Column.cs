/*
 * Drives one reel column of a slot game as two stacked strips of symbol slots that leapfrog upward
 * while the column's RectTransform scrolls down, so the reel looks endless. A spin runs startInit,
 * then startUp sets spinFlag, Update moves the column each frame, and LateUpdate recycles strips
 * and fills them with random symbols. stopSpin supplies the result; once enough strip heights have
 * passed, LateUpdate places it (or a merged big symbol) and endSpin eases the column to rest.
 * finishSpin then plays bonus/JP listen effects and, when columnCtrl reports all columns finished,
 * starts a respin, enters the bonus game or shows the result. The other methods instantiate
 * prefabs from mainGame.gameUI under slot transforms, or remove them by child name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G10Column : MonoBehaviour
{

	public G10MainGame mainGame;
	public List<GameObject> symbolList_1 = new List<GameObject>();
	public List<GameObject> symbolList_2 = new List<GameObject>();
	/// <summary>
	/// Height of one strip; it is both the scroll step that LateUpdate counts and the distance a
	/// strip jumps (two of these) when recycled.
	/// </summary>
	public float dis = 0f;
	/// <summary>
	/// Scroll rate multiplier; Update moves speed * 1000 units per second, e.g. 2.5 gives 2500
	/// units/s, about 42 per frame at 60 fps.
	/// </summary>
	public float speed = 0f;
	public RectTransform columnTransform;
	public bool spinFlag = false;
	public bool stopFlag = false;
	public bool spinFinish = false;
	public GameObject columnObj_1;
	public GameObject columnObj_2;
    public GameObject wildAnimObj;
	/// <summary>
	/// Number of strip heights the column has passed this spin; odd values recycle strip 1, even
	/// values recycle strip 2.
	/// </summary>
	public int spinCount = 0;
	/// <summary>
	/// Minimum spinCount before a requested stop may land; init resets it to 3.
	/// </summary>
	public int endSpinCount = 0;
	public List<int> symbolResultList = new List<int>();
	public int columnID = 0;
	/// <summary>
	/// Holds the first result list ever passed to stopSpin; later calls do not replace it, and
	/// originalSymbol uses only its length.
	/// </summary>
	public List<int> originallist = new List<int>();
	public Button TestSpinButton;
	/// <summary>
	/// 0 for a normal column, 5 once three matching low symbols on column 0 were merged into one
	/// big symbol; several methods branch on exactly these two values.
	/// </summary>
	public int isBigSymbol;

	void Awake()
	{
		// Child 0 and child 1 are the two strips; their own children are the symbol slots, so the
		// hierarchy order must stay fixed.
		columnObj_1 = transform.GetChild(0).gameObject;
		columnObj_2 = transform.GetChild(1).gameObject;
		for (int i = 0; i < columnObj_1.transform.childCount; i++)
		{
			GameObject symbol = columnObj_1.transform.GetChild (i).gameObject as GameObject;
			symbolList_1.Add (symbol);
		}
		for (int i = 0; i < columnObj_2.transform.childCount; i++)
		{
			GameObject symbol = columnObj_2.transform.GetChild (i).gameObject as GameObject;
			symbolList_2.Add (symbol);
		}

		spinFlag = false;
		stopFlag = false;
        // Both strips are taken to be the same height as strip 1.
        dis = columnObj_1.gameObject.GetComponent<RectTransform>().rect.height;
	    columnTransform = transform.GetComponent<RectTransform>();
	}

	void Start()
	{
		mainGame = GameObject.Find ("MainGame").GetComponent<G10MainGame> ();

	}

	void Update()
	{
		if (spinFlag) {
			// Frame-rate independent: the downward step scales with Time.deltaTime.
			valueChange (columnTransform.localPosition.y - (Time.deltaTime * speed * 1000));
		}
	}
		

	public void valueChange(float posY)
	{
		columnTransform.localPosition = new Vector2 (columnTransform.localPosition.x, posY);
	}

	public void stopSpin(List<int> symbolIdx, int column, int endCount = 3)
	{
		// Only the first result is kept here, so originallist.Count stays at the first call's
		// length.
		if (originallist.Count == 0) {
			originallist = symbolIdx;
		}
		symbolResultList = symbolIdx;
		columnID = column;
		endSpinCount = endCount;
		stopFlag = true;
	}

	void LateUpdate()
	{
		if (spinFlag) {
			// True each time the column has scrolled one more strip height, e.g. with spinCount 2
			// it fires once y <= -2 * dis.
			if (columnTransform.localPosition.y <= (0 - (dis * spinCount))) {
				// On odd counts strip 1 jumps two heights above its position, landing just above
				// strip 2, and this is the only branch that may stop the reel.
				if ((spinCount % 2) == 1 && spinCount > 0) {
					columnObj_1.transform.localPosition = new Vector2 (columnObj_1.transform.localPosition.x,
						columnObj_1.transform.localPosition.y + dis * 2);
					// A stop is honoured only after the minimum count: with endSpinCount 3 the
					// first eligible pass is spinCount 5, when strip 1 sits at 6 * dis.
					if (stopFlag && spinCount > endSpinCount) {
						// A slot 0 with no child (as the big-symbol branch below leaves it after
						// destroying slot contents) gets fresh random symbols in slots 0 and 2
						// before results are placed.
						if (symbolList_1 [0].transform.childCount == 0 && isBigSymbol == 0) {
							newRandomSymbol (symbolList_1 [0].transform);
							newRandomSymbol (symbolList_1 [2].transform);
						}
						// Three equal results on column 0 with a symbol value below 4 replace the
						// three slots with one big symbol and mark the column with isBigSymbol 5.
						if (symbolResultList [0] == symbolResultList [1] && symbolResultList [1] == symbolResultList [2] 
                            && columnID == 0 && symbolResultList [0] < 4)
						{
							isBigSymbol = 5;
							// Each of these needs slots 0 to 2 to have at least one child,
							// otherwise GetChild(0) throws.
							Destroy (symbolList_1 [2].gameObject.transform.GetChild (0).gameObject);
							Destroy (symbolList_1 [1].gameObject.transform.GetChild (0).gameObject);
							Destroy (symbolList_1 [0].gameObject.transform.GetChild (0).gameObject);
                            mainGame.columnCtrl.addNormalBigSymbolByIdx(columnID, 1, symbolResultList[0]);
							mainGame.G10GameAudio.BigSymbolSound (symbolResultList[0]);
						}
						if (isBigSymbol == 0) {
							for (int i = 0; i < symbolList_1.Count; i++)
							{
								setSymbol (symbolList_1[i].gameObject, symbolResultList[i]);
							}
						}
						// spinCount is not incremented on this path, so endSpin targets
						// -(spinCount + 1) * dis, e.g. -6 * dis for spinCount 5, aligning strip 1
						// with the view.
						endSpin ();
						// Clearing spinFlag stops both Update scrolling and further recycling
						// before the ease-out tween takes over.
						spinFlag = false;
						return;
					} else {
						if (isBigSymbol == 0) {
							for (int i = 0; i < symbolList_1.Count; i++) {
								// The int overload of Random.Range excludes the upper bound, so
								// any entry of resetlist can be chosen.
								setSymbol (symbolList_1 [i].gameObject, mainGame.resetlist [Random.Range (0, mainGame.resetlist.Count)]);
							}
						}						
					}
				} else {
					// Even counts, including the very first pass at y = 0, move strip 2 two
					// heights up, from -dis to +dis on the first pass.
					columnObj_2.transform.localPosition = new Vector2 (columnObj_2.transform.localPosition.x,
						columnObj_2.transform.localPosition.y + dis * 2);
					for (int i = 0; i < symbolList_2.Count; i++) {
						setSymbol (symbolList_2 [i].gameObject, mainGame.resetlist [Random.Range (0, mainGame.resetlist.Count)]);
					}
				}
				spinCount++;
			}
		}
	}

	public void init()
	{
        // The bonus game spins faster, 4.5 instead of 2.5.
        speed = 2.5f;
        if (mainGame.inTheBouns)
        {
            speed = 4.5f;
        }
		   
		valueChange (0f);
		columnObj_1.transform.localPosition = new Vector2 (columnObj_1.transform.localPosition.x, 0f);
		// Strip 2 starts one height below strip 1 and is moved above it by the first LateUpdate
		// pass.
		columnObj_2.transform.localPosition = new Vector2 (columnObj_2.transform.localPosition.x, 0f - dis);

		stopFlag = false;
		spinFinish = false;
		spinCount = 0;
		// Each spin gets the default minimum again; stopSpin may set another value afterwards.
		endSpinCount = 3;
	}

	public void startInit(int deltaTime)
	{
		// A column holding a big symbol does not spin.
		if (isBigSymbol == 0) {
			init();
            float endValue = 0f;

            // Tweens from 0 to 0 over 0.1 s, so the column stays at rest and spinning starts only
            // when startUp runs on completion.
            Hashtable ht = new Hashtable();
			ht.Add("easeType", iTween.EaseType.linear);
			ht.Add("time", 0.1f);
			ht.Add("onComplete", "startUp");
			ht.Add("onCompletetarget", gameObject);
			ht.Add("from", 0);
			ht.Add("to", endValue);
			ht.Add("onupdate", "valueChange");
			ht.Add("onupdatetarget", gameObject);
			iTween.ValueTo (gameObject, ht);
		}

	}

	public void startUp()
	{
		spinFlag = true;
	}

	public void endSpin()
	{
		// One strip height beyond the current count, matching the spot where strip 1 was placed in
		// LateUpdate.
		float endValue = 0 - (dis * (spinCount + 1));
		Hashtable ht = new Hashtable();
		// easeOutBack overshoots slightly and settles, giving the reel a bounce before finishSpin
		// is called.
		ht.Add("easeType", iTween.EaseType.easeOutBack);
		ht.Add("time", 0.3f);
		ht.Add("onComplete", "finishSpin");
		ht.Add("onCompletetarget", gameObject);
		ht.Add("from", columnTransform.localPosition.y);
		ht.Add("to", endValue);
		ht.Add("onupdate", "valueChange");
		ht.Add("onupdatetarget", gameObject);
		iTween.ValueTo (gameObject, ht);
	}

    public void finishSpin()
	{
		mainGame.G10GameAudio.Stop_wheel ();
		spinFinish = true;
		// Listen effects are only added outside the bonus game.
		if (!mainGame.inTheBouns) {
			for (int i = 0; i < symbolResultList.Count; i++) {
				int symbolType = symbolResultList [i];
				// A BONUS on column 0 always gets a listen animation; on column 2 it also needs a
				// BAR_BONUS on column 0, and then the extra listen coroutine runs with 1 (0 for
				// the JP case).
				if (symbolType == (int)G10SymbolType.BONUS && columnID == 0) {
					mainGame.G10GameAudio.Bonus ();
					mainGame.columnCtrl.addAnimByIdx (columnID, i, G10SymbolType.BONUS_Listen);
				} else if (symbolType == (int)G10SymbolType.BONUS && columnID == 2
					&& mainGame.columnCtrl.chkColumHasSymbol (0, G10SymbolType.BAR_BONUS)) {
					mainGame.G10GameAudio.Bonus ();
					mainGame.columnCtrl.addAnimByIdx (columnID, i, G10SymbolType.BONUS_Listen);
					StartCoroutine (mainGame.columnCtrl.addJPBonusListenAnim (4, 1));
				} if (symbolType == (int)G10SymbolType.JP && columnID == 0) {
					mainGame.G10GameAudio.JP ();
					mainGame.columnCtrl.addAnimByIdx (columnID, i, G10SymbolType.JP_Listen);
				} else if (symbolType == (int)G10SymbolType.JP && columnID == 2
					&& mainGame.columnCtrl.chkColumHasSymbol (0, G10SymbolType.BAR_JACKPOT)) {
					mainGame.G10GameAudio.JP ();
					mainGame.columnCtrl.addAnimByIdx (columnID, i, G10SymbolType.JP_Listen);
					StartCoroutine (mainGame.columnCtrl.addJPBonusListenAnim (4, 0));
				}
			}
		}
		// Only once columnCtrl reports all columns finished is the next step chosen from isBonus:
		// 0 respin or show, 1 enter the bonus game and move to 2, 2 bonus respin or show.
		if (mainGame.columnCtrl.chkIsFinishAll ()) {
			if (mainGame.isBonus == 0) {
				StartCoroutine (isRestColumn ());
			} else if (mainGame.isBonus == 1) {
				mainGame.inTheBouns = true;
				mainGame.isBonus = 2;
				mainGame.columnCtrl.ALLOriginalSymbol ();
				StartCoroutine (mainGame.columnCtrl.StartBounsGame ());
			} else if (mainGame.isBonus == 2) {
				StartCoroutine (bounsRestColumn ());
			}
		}
	}

	public IEnumerator isRestColumn()
	{
		// Each respin costs one of randomCount; holds are opened first, then after 2 s all columns
		// spin again and, one frame later, are told to stop on FakeResult.
		if (mainGame.columnCtrl.chkIsFinishAll() && mainGame.columnCtrl.randomCount > 0) {
			mainGame.columnCtrl.addHoldOpen ();
			mainGame.columnCtrl.randomCount--;
			yield return new WaitForSeconds (2f);
			StartCoroutine (mainGame.columnCtrl.startSpin ());
			mainGame.G10GameAudio.ReSpin ();
			yield return null;
			StartCoroutine (mainGame.columnCtrl.fakeStopSpin (mainGame.FakeResult));
		} else if (mainGame.columnCtrl.chkIsFinishAll() && mainGame.columnCtrl.randomCount == 0) {
			mainGame.columnCtrl.addHoldOpen ();
			mainGame.columnCtrl.destroyAllAnim ();
			mainGame.columnCtrl.ALLOriginalSymbol ();
			StartCoroutine (mainGame.columnCtrl.showSpin ());
		}

	}

	/// <summary>
	/// Same respin flow as isRestColumn, but the final step shows the bonus spin result instead of
	/// restoring symbols.
	/// </summary>
	public IEnumerator bounsRestColumn()
	{
		if (mainGame.columnCtrl.chkIsFinishAll() && mainGame.columnCtrl.randomCount > 0) {
			mainGame.columnCtrl.addHoldOpen ();
			mainGame.columnCtrl.randomCount--;
			yield return new WaitForSeconds (2f);
			StartCoroutine (mainGame.columnCtrl.startSpin ());
			mainGame.G10GameAudio.ReSpin ();
			yield return null;
			StartCoroutine (mainGame.columnCtrl.fakeStopSpin(mainGame.FakeResult));
		} else if (mainGame.columnCtrl.chkIsFinishAll() && mainGame.columnCtrl.randomCount == 0) {
			StartCoroutine (mainGame.columnCtrl.showBonusSpinResult ());
		}
	}

	/// <summary>
	/// Places a Hold prefab centred on the given parent at unit scale.
	/// </summary>
	public void addHold(Transform parentTrans)
	{
		GameObject Hold = (GameObject)Instantiate (mainGame.gameUI.Hold);
		Hold.transform.SetParent (parentTrans);
		Hold.transform.localPosition = new Vector3 (0, 0, 0);
		Hold.transform.localScale = new Vector3 (1, 1, 1);
	}

	/// <summary>
	/// Does not stack animations: an occupied parent is skipped during auto spin and in the bonus
	/// game.
	/// </summary>
	public void addSymbolAnim(int index, Transform parentTrans)
	{
		if (parentTrans.childCount > 0 && mainGame.isAutoSpin ()) {
			return;
		}
		if (parentTrans.childCount > 0 && mainGame.inTheBouns)
		{
			return;
		}
		if (isBigSymbol == 0) {
			// The animation is chosen from mainGame.originalList for this column and row, not from
			// symbolResultList.
			GameObject symbolAnim = (GameObject)Instantiate (mainGame.gameUI.symbolAnimList [mainGame.originalList [columnID] [index]]);
            symbolAnim.transform.SetParent(parentTrans);
            symbolAnim.transform.localPosition = new Vector3(0, 0, 0);
            symbolAnim.transform.localScale = new Vector3(1, 1, 1);
		} else if (isBigSymbol == 5)
		{
			// Big-symbol animations all go under the second child of columnCtrl.animList[0] and
			// use NowLockType to pick the prefab.
			if (mainGame.columnCtrl.animList [0].GetChild (1).childCount > 0 && mainGame.isAutoSpin ()) {
				return;
			}

			GameObject symbolAnim = (GameObject)Instantiate (mainGame.gameUI.bigSymbolAnimList [mainGame.columnCtrl.NowLockType]);
            symbolAnim.transform.SetParent(mainGame.columnCtrl.animList[0].GetChild(1));
            symbolAnim.transform.localPosition = new Vector3(0, 0, 0);
            symbolAnim.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	public void addNormalByIdx(int symbolIdx, int type, Transform parentTrans)
	{
		GameObject normalSymbol = (GameObject)Instantiate (mainGame.gameUI.symbolList [type]);
		normalSymbol.transform.SetParent (parentTrans);
		normalSymbol.transform.localPosition = new Vector3(0, 0, 0);
		normalSymbol.transform.localScale = new Vector3(1, 1, 1);
	}

	public void addSymbolAnimByIdx(int symbolIdx, G10SymbolType type, Transform parentTrans)
	{
		GameObject symbolAnim = (GameObject)Instantiate (mainGame.gameUI.symbolAnimList [(int)type]);
		symbolAnim.transform.SetParent (parentTrans);
		symbolAnim.transform.localPosition = new Vector3(0, 0, 0);
		symbolAnim.transform.localScale = new Vector3(1, 1, 1);
	}

	public void addNormalBigSymbolByIdx(int symbolIdx, Transform parentTrans, int type)
	{
        GameObject normalBigSymbol = (GameObject)Instantiate(mainGame.gameUI.bigSymbolList[type]);
		normalBigSymbol.transform.SetParent (parentTrans);
		normalBigSymbol.transform.localPosition = new Vector3(0, 0, 0);
		normalBigSymbol.transform.localScale = new Vector3(1, 1, 1);
	}

	public void addBigHoldAnim(Transform parentTrans, int type)
	{
        // Only one big hold per parent; an occupied parent is left unchanged.
        if (parentTrans.childCount > 0)
        {
            return;
        }
        wildAnimObj = (GameObject)Instantiate(mainGame.gameUI.BigHold);
        // Named so it can be found by name later; wildAnimObj keeps only the latest instance
        // created by this or addJPBonusListen.
        wildAnimObj.transform.name = "Hold";
        wildAnimObj.transform.SetParent(parentTrans);
        wildAnimObj.transform.localPosition = new Vector3(0, 0, 0);
        wildAnimObj.transform.localScale = new Vector3(1, 1, 1);
    }

	public void addJPBonusListen(Transform parentTrans)
	{
		wildAnimObj = (GameObject)Instantiate (mainGame.gameUI.bonusJPReadyHand);
		wildAnimObj.transform.name = "Listen";
		wildAnimObj.transform.SetParent (parentTrans);
		// Offset 22 units down from the slot centre, unlike the other prefabs placed at zero.
		wildAnimObj.transform.localPosition = new Vector3 (0, -22, 0);
		wildAnimObj.transform.localScale = new Vector3 (1, 1, 1);
	}

	public void destroyHold()
	{
		for (int i = 0; i < columnObj_1.transform.childCount; i++) {
			for (int j = 0; j < columnObj_1.transform.GetChild (i).childCount; j++) {
                // Only slots that contain a child named JP have their Hold child removed.
                if (columnObj_1.transform.GetChild(i).Find("JP")) {
                    GameObject dHold = columnObj_1.transform.GetChild(i).Find("Hold").gameObject;
                    // Deactivating first hides the object at once, since Destroy takes effect only
                    // at the end of the frame.
                    dHold.SetActive(false);
                    Destroy(dHold);
                }
			}
		}
	}

	public void destroyBonusListen()
	{
		// Rows are matched by index: result i maps to slot i of strip 1.
		for (int i = 0; i < symbolResultList.Count; i++) {
			if (symbolResultList [i] == (int)G10SymbolType.BONUS) {
				for (int j = 0; j < columnObj_1.transform.GetChild (i).childCount; j++) {
                    if (columnObj_1.transform.GetChild(i).Find("Listen"))
                    {
                        GameObject dHold = columnObj_1.transform.GetChild(i).Find("Listen").gameObject;
                        dHold.SetActive(false);
                        Destroy(dHold);
                    }
				}
			}
		}
	}

	/// <summary>
	/// Counts matching entries in the current result, e.g. a result with WILD in rows 0 and 2 gives
	/// 2 for WILD.
	/// </summary>
	public int getSymbolTypeCount(G10SymbolType type)
	{
		int typeNum = 0;
		foreach (int symbolValue in symbolResultList) {
			if (type == (G10SymbolType)symbolValue) {
				typeNum++;
			}
		}
		return typeNum;
	}

	public void addHoldOpen()
	{
		// A big symbol gets one big hold for the whole column; otherwise holds need hasHold, or
		// bonusHasHold during the bonus game, and hasHold == 1 is checked first.
		if (isBigSymbol == 5)
		{
			mainGame.columnCtrl.addBigHoldAnim (columnID, symbolResultList [0]);
		}
		else if (isBigSymbol == 0 && mainGame.hasHold == 1)
		{ 
			// Expects at least three results; rows with WILD or the current lock type get a fresh
			// symbol plus hold, and a row matching both is handled twice.
			for (int i = 0; i < 3; i++) {
				int symbolType = symbolResultList [i];
				if (symbolType == (int)G10SymbolType.WILD) {
					mainGame.columnCtrl.addNormalByIdx (columnID, i, (int)G10SymbolType.WILD);
					mainGame.columnCtrl.addHoldByIdx (columnID, i);
				}
				if (symbolType == mainGame.columnCtrl.NowLockType) {
					mainGame.columnCtrl.addNormalByIdx (columnID, i, mainGame.columnCtrl.NowLockType);
					mainGame.columnCtrl.addHoldByIdx (columnID, i);
				}
			}
		}
		else if (isBigSymbol == 0 && mainGame.bonusHasHold == 1 && mainGame.inTheBouns)
		{ 
			for (int i = 0; i < 3; i++) {
				int symbolType = symbolResultList [i];
				if (symbolType == (int)G10SymbolType.WILD) {
					mainGame.columnCtrl.addNormalByIdx (columnID, i, (int)G10SymbolType.WILD);
					mainGame.columnCtrl.addHoldByIdx (columnID, i);
				}
				if (symbolType == mainGame.columnCtrl.NowLockType) {
					mainGame.columnCtrl.addNormalByIdx (columnID, i, mainGame.columnCtrl.NowLockType);
					mainGame.columnCtrl.addHoldByIdx (columnID, i);
				}
			}
		}
	}

	public void setSymbol(GameObject slotObj, int symbolType)
	{
		// Destroy is deferred, so until the end of the frame the old child still counts in
		// childCount beside the new one.
		if (slotObj.transform.childCount > 0) {
			Destroy (slotObj.transform.GetChild (0).gameObject);
		}
		GameObject symbol = (GameObject)Instantiate (mainGame.gameUI.symbolList [symbolType]);
		symbol.transform.SetParent (slotObj.transform);
		symbol.transform.localScale = new Vector3 (1, 1, 1);
		symbol.transform.localPosition = new Vector3 (1, 1, 1);
	}

	public void setRandomSymbol(GameObject slotObj, int symbolType)
	{
		if (slotObj.transform.childCount > 0) {
			Destroy (slotObj.transform.GetChild (0).gameObject);
		}
		// symbolType is not used for the choice; the symbol comes from one of
		// columnCtrl.resetlist's first ten entries, indices 0 to 9, so that list needs at least
		// ten entries.
		GameObject symbol = (GameObject)Instantiate (mainGame.gameUI.symbolList [mainGame.columnCtrl.resetlist [UnityEngine.Random.Range (0, 10)]]);
		symbol.transform.SetParent (slotObj.transform);
		symbol.transform.localScale = new Vector3 (1, 1, 1);
		symbol.transform.localPosition = new Vector3 (1, 1, 1);
	}

	public void newRandomSymbol(Transform pos)
	{
		// Same random pick as setRandomSymbol but adds to the slot without removing any existing
		// child.
		GameObject symbol = (GameObject)Instantiate (mainGame.gameUI.symbolList [mainGame.columnCtrl.mainGame.resetlist [UnityEngine.Random.Range (0, 10)]]);
		symbol.transform.SetParent (pos);
		symbol.transform.localScale = new Vector3 (1, 1, 1);
		symbol.transform.localPosition = new Vector3 (1, 1, 1);
	}

	public void originalSymbol()
	{
		// Restores only WILD rows, plus lock-type rows when no big symbol is shown, from
		// mainGame.originalList for this column.
		for (int i = 0; i < originallist.Count; i++) {
			int fakeNum = mainGame.originalList [columnID] [i];
			if (fakeNum == (int)G10SymbolType.WILD) {
				setSymbol (symbolList_1[i].gameObject, mainGame.originalList [columnID] [i]);
			}
			if (fakeNum == mainGame.columnCtrl.NowLockType && isBigSymbol == 0) {
				setSymbol (symbolList_1[i].gameObject, mainGame.originalList [columnID] [i]);
			}
		}
	}
}
