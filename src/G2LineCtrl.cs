/*
 * Drives the payline display of a slot game, using each child of this transform as one line
 * graphic indexed by the line keys in the spin result. showWinLine starts one coroutine that shows
 * any jackpot effect, flashes all winning lines together, then either cycles through them one at a
 * time and restarts itself (manual play) or animates their symbols once and calls autoSpin (auto
 * play). Free games use a separate coroutine that ends in continueFreeGame. mainGame is looked up
 * in Start, so no display method can run before then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class G2LineCtrl : MonoBehaviour {

	/// <summary>
	/// Filled in Awake in child order, so a key from spinLineInfo is used directly as a list index;
	/// key 3 shows the fourth child.
	/// </summary>
	List<GameObject> lineObjList = new List<GameObject> ();

	G2MainGame mainGame;
	/// <summary>
	/// This flag and the jackpot flag are cleared only by showWinLine, and the manual loop's
	/// restart leaves them set, so each effect plays at most once per spin.
	/// </summary>
	bool isShowOverWinEffect;
	bool isShowOverJPEffect;
	Coroutine showLineRoutine;


	void  Awake (){
		for (int i=0; i<transform.childCount; i++) {
			lineObjList.Add (transform.GetChild(i).gameObject);
		}
	}
	void Start(){
		mainGame = GameObject.Find ("MainGame").GetComponent<G2MainGame>();
	}

	public void showWinLine(bool isAuto){
		isShowOverWinEffect = false;
		isShowOverJPEffect = false;
		startShowLine (isAuto);
	}

	void startShowLine(bool isAuto){
		disableAllLine ();
		// The earlier run is stopped through its handle, so only one display runs at a time.
		if (showLineRoutine != null) StopCoroutine (showLineRoutine);
		showLineRoutine = StartCoroutine (showAllWinLine(isAuto));
	}

	IEnumerator showAllWinLine(bool isAuto){
		mainGame.gameUI.showWinLineMask.SetActive (false);	
		// The manual loop below writes back into spinLineInfo, so it walks this copy of the keys
		// rather than the dictionary itself.
		List<int> buffer = new List<int> (mainGame.gameData.spinLineInfo.Keys);
		yield return new WaitForSeconds (0.2f);
		if(mainGame.isJackPot){
			addJackPotAnim ();
			yield return new WaitForSeconds (1.2f);

			// With isShowJackPotWin set, the full win animation plays for the time showWinAnim
			// returns; otherwise only the line amount shows for one second. jackPotWinCoin is
			// zeroed afterwards, so later restarts replay the jackpot symbol animation but skip
			// this block.
			if(mainGame.jackPotWinCoin>0){
				if(mainGame.gameData.jackPotInfo.isShowJackPotWin && !isShowOverJPEffect){
					isShowOverJPEffect = true;
					long jpcoin = mainGame.gameData.jackPotInfo.JackPotTotalWin;
					yield return new WaitForSeconds (mainGame.showWinAnim (jpcoin ,true ,false));
					mainGame.addWinMoneyTxt(jpcoin);
				}else{
					mainGame.showWinLineMoney (mainGame.gameData.jackPotInfo.JackPotTotalWin);
					yield return new WaitForSeconds (1);
				}
			}
			mainGame.jackPotWinCoin = 0;
		}
		foreach (KeyValuePair<int, G2LineInfo> info in mainGame.gameData.spinLineInfo) {

			lineObjList [info.Key].SetActive (true);

		}
		mainGame.gameAudio.ShowLineSound ();
		yield return new WaitForSeconds (1);


		disableAllLine ();

		// Manual play shows one line at a time, then loops back through startShowLine until
		// something else stops the coroutine.
		if (!isAuto) {
			
			mainGame.gameUI.showWinLineMask.SetActive (true);

			foreach (int info in buffer) {

				// When isFifteenSymbol is set, the fifteen-symbol display replaces the per-line
				// cycle: only the first line is handled and the loop breaks.
				if (mainGame.isFifteenSymbol >= 0) {
					yield return new WaitForSeconds (1f);			
					mainGame.columnCtrl.addIsFifteenSymbol (mainGame.isFifteenSymbol);
					mainGame.shwoTotalWinMoney ();
					yield return new WaitForSeconds (2f);
					mainGame.destroyAllAnim ();
					yield return null;
					lineObjList [info].SetActive (false);
					break;
				}

				mainGame.showSymbolAnim (info, mainGame.gameData.spinLineInfo [info].WinCount);

				// After its amount is shown once, the entry is replaced by a copy with WinMoney 0,
				// so a line worth 500 shows 500 on the first pass and only its symbols on later
				// passes.
				if (mainGame.gameData.spinLineInfo [info].WinMoney > 0) {					
					mainGame.showWinLineMoney (mainGame.gameData.spinLineInfo [info].WinMoney);
					G2LineInfo info2 = new G2LineInfo ();
					info2.WinMoney = 0;
					info2.WinSymbol = mainGame.gameData.spinLineInfo [info].WinSymbol;
					info2.WinCount = mainGame.gameData.spinLineInfo [info].WinCount;
					mainGame.gameData.spinLineInfo [info] = info2;
				}



				mainGame.gameAudio.ShowLineSound ();
				yield return new WaitForSeconds (1.2f);

				mainGame.destroyAllAnim ();
				yield return null;
				lineObjList [info].SetActive (false);

			}

			// Big-win effect at six or more times the bet base. The jackpot total is added only
			// when it was not already shown through its own animation above.
			if (mainGame.getMainGameWinBetBase () >= 6 && !isShowOverWinEffect) {
				
				yield return new WaitForSeconds (1);
				isShowOverWinEffect = true;
				long effectCoin = 0;
				if(mainGame.isJackPot && !mainGame.gameData.jackPotInfo.isShowJackPotWin){
					effectCoin = mainGame.gameData.mainGameWinCoin + mainGame.gameData.jackPotInfo.JackPotTotalWin;
				}else{
					effectCoin = mainGame.gameData.mainGameWinCoin;
				}

				yield return new WaitForSeconds (mainGame.showWinAnim (effectCoin ,false ,false));
			}

			Layer.instance.topInfo.updateCoin (0);
			// In contest mode the loop ends and the contest result shows once ContestCoin is zero
			// or less.
			if (Fantasy.instance.isContest) {				
				Layer.instance.contestGameUI.getContestState ();
				if (Fantasy.instance.playerData.ContestCoin <= 0) {
					mainGame.showContestResult ();						
				} else {
					startShowLine (isAuto);
				}

			} else {

				startShowLine (isAuto);

			}

		} else {

			// Auto play animates every winning line's symbols at once, without per-line pauses,
			// then starts the next spin through autoSpin instead of looping.
			if (mainGame.gameData.spinLineInfo.Count > 0) {
				mainGame.gameUI.showWinLineMask.SetActive (true);
				foreach (KeyValuePair<int, G2LineInfo> info in mainGame.gameData.spinLineInfo) {

					if (mainGame.isFifteenSymbol >= 0) {
						yield return new WaitForSeconds (1f);			
						mainGame.columnCtrl.addIsFifteenSymbol (mainGame.isFifteenSymbol);
						yield return new WaitForSeconds (2f);
						break;
					}

					mainGame.showSymbolAnim (info.Key, mainGame.gameData.spinLineInfo [info.Key].WinCount);

				}
			}
			mainGame.shwoTotalWinMoney ();
			Layer.instance.topInfo.updateCoin (0);
			yield return new WaitForSeconds (1.2f);

			if(mainGame.getMainGameWinBetBase() >= 6 && !isShowOverWinEffect){
				
				yield return new WaitForSeconds (1);
				isShowOverWinEffect = true;
				long effectCoin = 0;
				if(mainGame.isJackPot && !mainGame.gameData.jackPotInfo.isShowJackPotWin){
					effectCoin = mainGame.gameData.mainGameWinCoin + mainGame.gameData.jackPotInfo.JackPotTotalWin;
				}else{
					effectCoin = mainGame.gameData.mainGameWinCoin;
				}

				yield return new WaitForSeconds (mainGame.showWinAnim (effectCoin ,false ,false));
			}
			mainGame.autoSpin ();

		}

	}

	public void showFreeGameWinLine(Dictionary<int,G2LineInfo> lineInfo){
		// The free-game routine's handle is not stored, so closeShowLine's StopAllCoroutines is
		// what stops it.
		if (showLineRoutine != null) StopCoroutine (showLineRoutine);
		StartCoroutine (showFreeGameAllWinLine (lineInfo));

	}
	IEnumerator showFreeGameAllWinLine(Dictionary<int,G2LineInfo> lineInfo){

		// Sum of all lines' WinMoney, shown as one amount; lines worth 100 and 250 show 350.
		long lineWinCoin = 0;
		if (lineInfo.Count > 0) {

			foreach (KeyValuePair<int, G2LineInfo> info in lineInfo) {
				lineObjList [info.Key].SetActive (true);
				lineWinCoin += info.Value.WinMoney;
			}

			// When isFifteenSymbol is set, lines show for a second, hide, then the fifteen-symbol
			// effect gets a longer three-second pause before the free game continues.
			if (mainGame.isFifteenSymbol >= 0) {
				yield return new WaitForSeconds (1);
				foreach (GameObject lineObj in lineObjList) {
					lineObj.SetActive (false);
				}
				yield return new WaitForSeconds (1);

				GameObject effctObj = mainGame.columnCtrl.FreeGameFifteenSymbol (mainGame.isFifteenSymbol);
				mainGame.gameAudio.ShowLineSound ();
				mainGame.showWinLineMoney (lineWinCoin);
				mainGame.columnCtrl.showNextBigWildAnim ();
				mainGame.columnCtrl.addFreeGameBigWild ();
				yield return new WaitForSeconds (3);
				disableAllLine ();			
				mainGame.continueFreeGame ();
				yield break;
			}
				
			mainGame.showWinLineMoney (lineWinCoin);
			mainGame.gameAudio.ShowLineSound ();
			mainGame.columnCtrl.showNextBigWildAnim ();
			mainGame.columnCtrl.addFreeGameBigWild ();
			yield return new WaitForSeconds (2);
			disableAllLine ();
			mainGame.continueFreeGame ();

		} else {
			yield return new WaitForSeconds (1f);
			mainGame.columnCtrl.addFreeGameBigWild ();
			disableAllLine ();
			yield return null;
			mainGame.continueFreeGame ();
		}



	}


	/// <summary>
	/// Clears the symbol animations as well as hiding every line graphic.
	/// </summary>
	public void disableAllLine(){
		mainGame.destroyAllAnim ();
		foreach (GameObject lineObj in lineObjList) {
			lineObj.SetActive (false);
		}
	}
	
	public int getLineCount(){
		return lineObjList.Count;
	}
		
	public void closeShowLine(){
		disableAllLine ();
		StopAllCoroutines ();
	}
	/// <summary>
	/// Returns the key of the line with the highest WinMoney; ties keep the earlier one, and an
	/// empty or all-zero result gives 0.
	/// </summary>
	int getMaxWinLineInfoKey(){
		long winMoney = 0;
		int lineInfoKey = 0;
		foreach (KeyValuePair<int,G2LineInfo> info in mainGame.gameData.spinLineInfo) {
			if (info.Value.WinMoney > winMoney) {
				winMoney = info.Value.WinMoney;
				lineInfoKey = info.Key;
			}
		}
		return lineInfoKey;
	}

	/// <summary>
	/// Public iterator, so the caller runs it as a coroutine: marks bonus symbols, pauses the music
	/// for the bonus sound, then opens the choice UI with the winning lines shown again.
	/// </summary>
	public IEnumerator showBonusGameSymbolAnim(){
		List<int> symbolIdxList = getBonusSymbolIdx ();
		yield return new WaitForSeconds (0.5f);
		for (int i = 0; i < symbolIdxList.Count; i++) {
			int idx = symbolIdxList [i];
			if (idx != -1) {
				mainGame.columnCtrl.addAnimByIdx (i, idx, G2SymbolType.BAR_BONUS);
			}
		}
		mainGame.gameAudio.BGMPause (true);
		mainGame.gameAudio.BonusWinSound ();
		yield return new WaitForSeconds (0.6f);
		disableAllLine ();
		mainGame.openChoseUI ();
		foreach (KeyValuePair<int, G2LineInfo> info in mainGame.gameData.spinLineInfo) {
			lineObjList [info.Key].SetActive (true);
		}		
		mainGame.shwoTotalWinMoney ();
		StopCoroutine ("showBonusGameSymbolAnim");
	}

	List<int> getBonusSymbolIdx(){
		// Each column arrives as a list of boxed longs, so every cell is cast to long before
		// searching for symbol value 10.
		List<object> symbolList = (List<object>)mainGame.gameData.spinResult ["MainGameSymbolList"];

		List<int> symbolIdxList = new List<int> ();
		for (int column = 0; column < symbolList.Count; column++) {
			List<long> symbolColumnList = ((List<object>)symbolList [column]).ConvertAll<long> (s => (long)s);
			if (symbolColumnList.Contains (10L)) {
				// One entry per column: the row of the first value 10, or -1 if absent; a column
				// [3, 10, 10] gives 1.
				symbolIdxList.Add (symbolColumnList.IndexOf (10L));
			} else {
				symbolIdxList.Add (-1);
			}
		}
		return symbolIdxList;
	}

	public void addJackPotAnim(){
		// Unlike the bonus scan, every cell holding value 9 gets a jackpot animation, not only the
		// first in each column.
		List<object> symbolList = (List<object>)mainGame.gameData.spinResult ["MainGameSymbolList"];
		for (int column = 0; column < symbolList.Count; column++) {
			// Each boxed long is turned into a string and parsed as int, so a value outside int
			// range would throw here.
			List<int> symbolColumnList = ((List<object>)symbolList [column]).ConvertAll<int>(s => int.Parse(((long)s).ToString()));
			for(int idx = 0 ;idx<symbolColumnList.Count;idx++){
				if (symbolColumnList[idx] == 9) {
					mainGame.columnCtrl.addAnimByIdx(column,idx,G2SymbolType.BAR_JACKPOT);
				}
			}

		}

	}

}
