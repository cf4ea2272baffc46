using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class G10LineCtrl : MonoBehaviour {

	private G10MainGame mainGame;

	private List<GameObject> lineObjList = new List<GameObject>();
	private bool isShowOverWinEffect = false;
	private bool isShowOverJPEffect = false;

	void Awake () {
		//把所有的線都加進來
		for(int i=0;i<transform.childCount;i++)
		{
			lineObjList.Add(transform.GetChild(i).gameObject);
		}
	}

	void Start () {
		mainGame = GameObject.Find("MainGame").GetComponent<G10MainGame>();
	}

	/// <summary>
	/// 顯示所有得分線
	/// </summary>
	public void showWinLine(bool isAuto){
		isShowOverWinEffect = false;
		isShowOverJPEffect = false;
		startShowLine(isAuto);
	}

	void startShowLine(bool isAuto) {
		disableAllLine();
		StartCoroutine(showAllWinLine(isAuto));
	}

	/// <summary>
	/// The jackpot first, then all the won lines together; by hand each line in turn with its win, over and over until
	/// the next spin; in auto play all of them at once with the total, then the next spin. The jackpot's coins and a
	/// big win's effect (6 times the bet or more, jackpot included) come once.
	/// </summary>
	IEnumerator showAllWinLine(bool isAuto) {
		mainGame.gameUI.showWinLineMask.SetActive(false);
		List<int> buffer = new List<int>(mainGame.gameData.spinLineInfo.Keys);
		yield return new WaitForSeconds(0.2f);

		if (mainGame.hasJP) {
			addJackPotAnim();
			mainGame.G10GameAudio.JP();
			yield return new WaitForSeconds(1.2f);
			if (!isShowOverJPEffect) {
				isShowOverJPEffect = true;
				mainGame.addWinUpdateTxt(mainGame.jackPotWinCoin);
			}
			mainGame.destroyAllAnim();
		}

		foreach (KeyValuePair<int, G10LineInfo> pair in mainGame.gameData.spinLineInfo)
		{
			lineObjList[pair.Key].SetActive(true);
		}
		yield return new WaitForSeconds(1f);
		disableAllLine();
		if (!isAuto)
		{
			mainGame.gameUI.showWinLineMask.SetActive(true);
			foreach (int idx in buffer)
			{
				mainGame.showSymbolAnim(idx, mainGame.gameData.spinLineInfo[idx].WinCount);

				if (mainGame.gameData.spinLineInfo[idx].WinMoney > 0)
				{
					mainGame.showWinLineMoney(mainGame.gameData.spinLineInfo[idx].WinMoney);

					// The line's money is counted once: later passes show the line alone.
					G10LineInfo info = mainGame.gameData.spinLineInfo[idx];
					info.WinMoney = 0;
					mainGame.gameData.spinLineInfo[idx] = info;
				}
				yield return new WaitForSeconds(1.2f);
				mainGame.destroyAllAnim();

				yield return null;
				lineObjList[idx].SetActive(false);
			}

			yield return StartCoroutine(showWinEffect());

			Layer.instance.topInfo.updateCoin(0);

			if(Fantasy.instance.isContest)
			{
				Layer.instance.contestGameUI.getContestState();
				if(Fantasy.instance.playerData.ContestCoin <= 0)
				{
					mainGame.showContestResult();
					yield break;
				}
			}
			startShowLine(isAuto);
		}
		else
		{
			if (mainGame.gameData.spinLineInfo.Count > 0)
			{
				mainGame.gameUI.showWinLineMask.SetActive(true);
				foreach (KeyValuePair<int, G10LineInfo> pair in mainGame.gameData.spinLineInfo)
				{
					mainGame.showSymbolAnim(pair.Key, pair.Value.WinCount);
				}
			}

			mainGame.showTotalWinMoney();

			Layer.instance.topInfo.updateCoin(0);
			yield return new WaitForSeconds(1.2f);

			yield return StartCoroutine(showWinEffect());

			mainGame.StartCoroutine(mainGame.autoSpin());
		}
	}

	IEnumerator showWinEffect() {
		if (mainGame.getMainGameWinBetBase() >= 6 && !isShowOverWinEffect)
		{
			yield return new WaitForSeconds(1f);
			isShowOverWinEffect = true;
			long effectCoin = mainGame.gameData.mainGameWinCoin + (mainGame.hasJP ? mainGame.jackPotWinCoin : 0);
			yield return new WaitForSeconds(mainGame.show10WinEffectAnim(effectCoin, mainGame.hasJP));
		}
	}

	/// <summary>
	/// 顯示免費模式的所有線: a free spin's won lines and their sum, then the next free spin.
	/// </summary>
	public IEnumerator showFreeGameAllWinLine(Dictionary<int, G10LineInfo> lineInfo) {
		long lineWinCoin = 0;
		if (lineInfo.Count > 0)
		{
			foreach (KeyValuePair<int, G10LineInfo> pair in lineInfo)
			{
				lineObjList[pair.Key].SetActive(true);
				lineWinCoin += pair.Value.WinMoney;
			}
			mainGame.showWinLineMoney(lineWinCoin);
			yield return new WaitForSeconds(2f);
			disableAllLine();
		}
		else
		{
			yield return new WaitForSeconds(1f);
		}
		mainGame.StartCoroutine(mainGame.bonusGameSpin());
	}

	/// <summary>
	/// 隱藏所有得分線
	/// </summary>
	public void disableAllLine()
	{
		mainGame.destroyAllAnim();
		foreach (GameObject obj in lineObjList)
		{
			obj.SetActive(false);
		}
	}

	/// <summary>
	/// 取得得分線總數
	/// </summary>
	public int getLineCount() {
		return lineObjList.Count;
	}

	/// <summary>
	/// The jackpot symbols (9) of the result animate.
	/// </summary>
	void addJackPotAnim() {
		List<object> tableSymbol = (List<object>)mainGame.gameData.spinResult["MainGameSymbolList"];
		for (int i = 0; i < tableSymbol.Count; i++) {
			List<object> sList = (List<object>)tableSymbol[i];
			for (int j = 0; j < sList.Count; j++) {
				if ((long)sList[j] == (long)G10SymbolType.JP) {
					mainGame.columnCtrl.addAnimByIdx(i, j, G10SymbolType.JP);
				}
			}
		}
	}
}
