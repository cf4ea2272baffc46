/*
 * Plays the win-line presentation for a slot round. Line objects are gathered from the sibling
 * "Line" node, so a line number in spinLineInfo is an index into them; the main game component is
 * resolved in Start. showWinLine runs a coroutine that first flashes all winning lines. In manual
 * play it then cycles through the lines one by one and restarts itself; in auto play it shows them
 * together and calls autoSpin. Free-game spins and bonus triggers have their own coroutines, which
 * animate symbols read from the spin result and hand control back to the main game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G4LineCtrl : MonoBehaviour 
{
	List<GameObject> lineObjList = new List<GameObject> ();
	private G4MainGame mainGame;
	/// <summary>
	/// Set once the big-win animation has played so that repeated manual cycles don't replay it;
	/// only showWinLine clears it.
	/// </summary>
	bool isShowOverWinEffect= false;
	bool isShowOverJPEffect = false;
	Coroutine showLineRoutine;

	private void Awake()
	{
		Transform lineTrans = this.transform.parent.Find ("Line");
		for (int i = 0; i < lineTrans.childCount; i++) {
			lineObjList.Add (lineTrans.GetChild (i).gameObject);
		} 
	}
		
	private void Start()
	{
		mainGame = GameObject.Find ("MainGame").GetComponent<G4MainGame> ();
	}

	public void showWinLine(bool isAuto)
	{
		isShowOverWinEffect = false;
		isShowOverJPEffect = false;
		startShowLine (isAuto);
	}

	private void startShowLine(bool isAuto)
	{
		disableAllLine ();
		// Stopping the previous routine keeps a single display loop running when a new round
		// starts or the manual cycle restarts itself.
		if (showLineRoutine != null) StopCoroutine (showLineRoutine);
		showLineRoutine = StartCoroutine (showAllWinLine(isAuto));

	}

	IEnumerator showAllWinLine(bool isAuto)
	{
		// The keys are copied because the manual loop writes entries back into spinLineInfo while
		// walking them.
		List<int> buffer = new List<int> (mainGame.gameData.spinLineInfo.Keys);
		yield return new WaitForSeconds (0.2f);
		foreach (KeyValuePair<int,G4LineInfo> lineInfo in mainGame.gameData.spinLineInfo) {
			lineObjList [lineInfo.Key].SetActive (true);
		}
		mainGame.gameAudio.AllLineSound ();
		yield return new WaitForSeconds (1f);
		disableAllLine ();
		yield return null;
		if (!isAuto) {

			foreach (var Idx in buffer) {
				mainGame.showSymbolAnim (Idx, mainGame.gameData.spinLineInfo [Idx].WinCount);
				if (mainGame.gameData.spinLineInfo [Idx].WinMoney > 0) {
					mainGame.showWinLineMoney (mainGame.gameData.spinLineInfo [Idx].WinMoney);
					// Entries are structs, so WinMoney is cleared on a copy that is then stored
					// back; later cycles of the loop show the line without its money.
					G4LineInfo lineInfo;
					lineInfo.WinMoney = 0;
					lineInfo.WinSymbol = mainGame.gameData.spinLineInfo [Idx].WinSymbol;
					lineInfo.WinCount = mainGame.gameData.spinLineInfo [Idx].WinCount;
					mainGame.gameData.spinLineInfo [Idx] = lineInfo;
				}
				mainGame.gameAudio.ShowLineSound ();
				yield return new WaitForSeconds (1f);
				mainGame.destroyAllAnim ();
				yield return null;
				lineObjList [Idx].SetActive (false);
			}
			// showWinAnim returns how long to wait before moving on.
			if (mainGame.getMainGameWinBetBase () >= 6L && !isShowOverWinEffect) {
				yield return new WaitForSeconds (1f);
				isShowOverWinEffect = true;
				long effectCoin = 0;
				if (mainGame.isJackPot && !mainGame.gameData.jackPotInfo.isShowJackPotWin) {
					effectCoin = mainGame.gameData.mainGameWinCoin + mainGame.gameData.jackPotInfo.JackPotTotalWin;
				}
				else{
					effectCoin = mainGame.gameData.mainGameWinCoin;
				}
				yield return new WaitForSeconds (mainGame.showWinAnim (effectCoin, false, false));
			}
			Layer.instance.topInfo.updateCoin (0);
			if (Fantasy.instance.isContest) {
				Layer.instance.contestGameUI.getContestState ();
				if (Fantasy.instance.playerData.ContestCoin <= 0) {
					mainGame.showContestResult ();
					yield break;
				} else {
					// The manual display loops by restarting itself; it ends only when stopped
					// from outside, or in contest mode once ContestCoin reaches zero.
					startShowLine (isAuto);
				}
			} else {
				startShowLine (isAuto);
			}
				
		} else {
			if (mainGame.gameData.spinLineInfo.Count > 0) {
				foreach (KeyValuePair<int,G4LineInfo> lineInfo in mainGame.gameData.spinLineInfo) {
					mainGame.showSymbolAnim (lineInfo.Key, mainGame.gameData.spinLineInfo [lineInfo.Key].WinCount);
				}
			}
			mainGame.shwoTotalWinMoney (false);
			Layer.instance.topInfo.updateCoin (0);
			yield return new WaitForSeconds (1f);
			if (mainGame.getMainGameWinBetBase () >= 6L && !isShowOverWinEffect) {
				yield return new WaitForSeconds (1f);
				isShowOverWinEffect = true;
				long effectCoin = 0;
				if (mainGame.isJackPot && !mainGame.gameData.jackPotInfo.isShowJackPotWin) {
					effectCoin = mainGame.gameData.mainGameWinCoin + mainGame.gameData.jackPotInfo.JackPotTotalWin;
				}
				else{
					effectCoin = mainGame.gameData.mainGameWinCoin;
				}
				yield return new WaitForSeconds (mainGame.showWinAnim (effectCoin, false, false));
			}
			mainGame.autoSpin ();
		}
	}

	/// <summary>
	/// Stops any running main-game line loop before showing a free-game spin's lines.
	/// </summary>
	public void showFreeGameWinLine(Dictionary<int,G4LineInfo> lineInfo,int nowSpinCount)
	{
		if (showLineRoutine != null) StopCoroutine (showLineRoutine);
		StartCoroutine (showFreeGameAllWinLine(lineInfo,nowSpinCount));
	}

	IEnumerator showFreeGameAllWinLine(Dictionary<int,G4LineInfo> lineInfo,int nowSpinCount)
	{
		long lineWinCoin = 0;
		// Jackpot symbols in the current columns are animated and added to the running free-game
		// jackpot count.
		int jpCount = mainGame.columnCtrl.getSymbolTypeAllCount (G4SymbolType.SYMBOL_JP);
		if (jpCount > 0) {
			addJackPotAnim (nowSpinCount);
			mainGame.freeGameJackPotCount += jpCount;
		}
		if (lineInfo.Count > 0) {
			foreach (KeyValuePair<int,G4LineInfo> info in lineInfo) {
				// Line wins for this spin are summed and shown as one amount, e.g. lines paying 20
				// and 30 show 50.
				lineWinCoin += info.Value.WinMoney;
				mainGame.showSymbolAnim (info.Key, lineInfo [info.Key].WinCount);
			}
			mainGame.showWinLineMoney (lineWinCoin);
			mainGame.gameAudio.AllLineSound ();
			yield return new WaitForSeconds (1f);
			disableAllLine ();
			yield return null;
			mainGame.continueFreeGame ();
		} else {  
			yield return new WaitForSeconds (1f);
			disableAllLine ();
			yield return null;
			mainGame.continueFreeGame ();
		}
		// The jackpot odds panel is refreshed after the free game has been told to continue.
		mainGame.updateJPOddsPanel ();
	}

	public void disableAllLine()
	{
		mainGame.destroyAllAnim ();
		foreach (GameObject lineObj in lineObjList) {
			lineObj.SetActive (false);
		}
	}

	public int getLineCount()
	{
		return lineObjList.Count;
	}

	public void closeShowLine()
	{
		disableAllLine ();
		this.StopAllCoroutines ();
	}
		
	/// <summary>
	/// Returns the key of the first line with the largest positive WinMoney, or 0 when no line pays
	/// more than zero.
	/// </summary>
	private int getMaxWinLineInfoKey()
	{
		long maxWinCoin = 0;
		int returnKey = 0;
		foreach (KeyValuePair<int,G4LineInfo> lineInfo in mainGame.gameData.spinLineInfo) 
		{
			if (lineInfo.Value.WinMoney > maxWinCoin) {
				maxWinCoin = lineInfo.Value.WinMoney;
				returnKey = lineInfo.Key;
			}
		}
		return returnKey;
	}

	public IEnumerator showBonusGameSymbolAnim()
	{
		List<List<int>> symbolIdxList = getBonusSymbolIdx ();
		yield return new WaitForSeconds (1f);
		for(int i =0;i<symbolIdxList.Count;i++)
		{
			List<int> rowIdxList = symbolIdxList [i];
			for (int j = 0; j < rowIdxList.Count; j++) {
				int Idx = rowIdxList [j];
				if (Idx != -1) {
					mainGame.columnCtrl.addAnimByIdx (i, Idx, G4SymbolType.SYMBOL_BONUS, false);
				}
			}
		}
		yield return new WaitForSeconds (1f);
		disableAllLine ();
		yield return null;
		// After the bonus symbols have played, the chooser opens while all winning lines stay
		// visible with the total win.
		mainGame.openChoseUI ();
		foreach (KeyValuePair<int,G4LineInfo> lineInfo in mainGame.gameData.spinLineInfo) {
			lineObjList [lineInfo.Key].SetActive (true);
		}	
		mainGame.shwoTotalWinMoney (false);
		this.StopCoroutine ("showBonusGameSymbolAnim");
	}

	private List<List<int>> getBonusSymbolIdx()
	{
		// Symbols arrive as a list of columns holding boxed long values, which are cast to int;
		// column index i becomes the first argument to addAnimByIdx.
		List<object> mainGameSymbolList = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];
		List<List<int>> returnSymbolIdxList = new List<List<int> > ();
		for(int i = 0;i< mainGameSymbolList.Count; i++)
		{
			List<int> rolSymbolList = ((List<object>)mainGameSymbolList [i]).ConvertAll (new Converter<object, int> (s => (int)((long)s)));
			List<int> rowSymbolList = new List<int> ();
			for (int j = 0; j < rolSymbolList.Count; j++) {
				// Keeps each position holding 5 as its row index and marks the others -1, so a
				// column [3,5,1] becomes [-1,1,-1].
				if (rolSymbolList [j] == 5) {
					rowSymbolList.Add (j);
				} else {
					rowSymbolList.Add (-1);
				}
			}
			returnSymbolIdxList.Add (rowSymbolList);
		}
		return returnSymbolIdxList;
	}

	public void addJackPotAnim(int nowSpinCount)
	{
		List<object> freeGameSymbolList = (List<object>)mainGame.gameData.spinResult["FreeGameSymbolList"];
		// nowSpinCount is 1-based, so spin 1 reads entry 0 of FreeGameSymbolList.
		List<object> mainGameSymbolList =	(List<object>)freeGameSymbolList[nowSpinCount - 1];
		for(int i = 0;i< mainGameSymbolList.Count; i++)
		{
			List<int> rolSymbolList = ((List<object>)mainGameSymbolList [i]).ConvertAll (new Converter<object, int> (s => (int)((long)s)));
			for (int j = 0; j < rolSymbolList.Count; j++) {
				// Each position holding 7 gets a jackpot animation at its column and row.
				if (rolSymbolList [j] == 7) {
					mainGame.columnCtrl.addAnimByIdx (i, j, G4SymbolType.SYMBOL_JP, false);
				} 
			}
		}
	}
}
