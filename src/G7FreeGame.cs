/*
 * Plays the G7 free spins from gameData.freeGameInfo, one SymbolList entry per spin. Each spin
 * runs three spin-and-stop passes: isReSpin starts the next pass or, after the third, advances
 * nowSpinCount; once that reaches the list size, freeGameEnd shows the total win and hands back to
 * G7BonusGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class G7FreeGame : MonoBehaviour
{
	private G7BonusGame bonusGame;
	private G7ColumnCtrl columnCtrl;
	private G7MainGame mainGame;
	private G7LineCtrl lineCtrl;
	
	private int freeGameTotalCount;
	private int nowSpinCount;
	private int reSpinCount;

	public int lockType;

	void Start()
	{
		bonusGame = transform.GetComponent<G7BonusGame>();
		mainGame = bonusGame.mainGame;
		columnCtrl = mainGame.columnCtrl;
		lineCtrl = mainGame.lineCtrl;
	}

	public void startFreeGame()
	{
		nowSpinCount = 0;
		freeGameTotalCount = bonusGame.getFreeGameCount();
		freeGameSpin();
	}

	public void freeGameSpin()
	{
		reSpinCount = 0;
		if(nowSpinCount == bonusGame.getFreeGameCount())
		{
			StartCoroutine(freeGameEnd());
			return;
		}
		
		Invoke("setFreeSpinCountTxt",0.5f);
		lockType = mainGame.gameData.freeGameInfo.SymbolList[nowSpinCount][0][0][0];
		StartCoroutine(freeGameSpinFlow());
	}

	private IEnumerator freeGameSpinFlow()
	{
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(columnCtrl.startSpin());
		yield return new WaitForSeconds(1f);
		// reSpinCount is read before the increment, so one spin's passes get 0, 1 and 2.
		StartCoroutine(columnCtrl.stopSpin(mainGame.gameData.freeGameInfo.SymbolList[nowSpinCount], reSpinCount));

		reSpinCount++;
	}

	private IEnumerator freeGameEnd()
	{
		yield return new WaitForSeconds(1f);
		long freecion = mainGame.gameData.freeGameInfo.TotalWin+mainGame.gameData.mainGameWinCoin;
		Layer.instance.closeAllTopLayer();

		yield return new WaitForSeconds(mainGame.showWinAnim(freecion,false,false)+0.5f);        

		StartCoroutine(bonusGame.endBonusGame());
	}
	
	void setFreeSpinCountTxt()
	{
		// Shows the spins left after the current one: with 5 free spins and nowSpinCount 0 it
		// shows 4.
		mainGame.gameUI.freeSpinCountTxt.text = (freeGameTotalCount-nowSpinCount-1).ToString();
	}

	public void freeGameShowWinLine()
	{
		// Index nowSpinCount-1 is the spin isReSpin last finished, so nowSpinCount must be at
		// least 1.
		Dictionary<int, G7LineInfo> dic = mainGame.gameData.freeGameInfo.SpinLineInfo[nowSpinCount-1];

		lineCtrl.showFreeGameWinLine(dic);
	}

	public bool isReSpin()
	{
		if(reSpinCount >= 3)
		{
			nowSpinCount++;
			return false;
		}
		else
		{
			StartCoroutine(freeGameSpinFlow());
			return true;
		}
	}
}
