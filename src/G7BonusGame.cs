/*
 * Runs the entry and exit of the G7 bonus round: closes top layers, shows the door animations,
 * swaps main-game controls for the free-spin counter and logos, switches music and hands play to
 * G7FreeGame, whose freeGameEnd calls back into endBonusGame when its spins run out.
 */
using System.Collections;
using UnityEngine;

public class G7BonusGame : MonoBehaviour
{
	public G7MainGame mainGame;
	public G7FreeGame freeGame;

	private GameObject doorOpeningUI;
	private GameObject doorCloseUI;
	
	void Awake()
	{
		// transform.Find searches only direct children by name; a missing child makes .gameObject
		// throw here.
		doorOpeningUI = transform.Find("FreeSpinOpening").gameObject;
		doorCloseUI = transform.Find("FreeSpinEnd").gameObject;
		freeGame = transform.GetComponent<G7FreeGame>();
	}

	void Start()
	{
		// G7FreeGame.Start copies mainGame from this field, so it must already be set, in the
		// Inspector or by this Start running first.
		mainGame = GameObject.Find("MainGame").GetComponent<G7MainGame>();
	}

	public IEnumerator startBonusGame()
	{
		Layer.instance.closeAllTopLayer();

		yield return new WaitForSeconds(1f);

		doorOpeningUI.SetActive(true);

		yield return new WaitForSeconds(1.5f);

		mainGame.lineCtrl.disableAllLine();
		doorOpeningUI.SetActive(false);

		showFreeGameUI(true);
		Layer.instance.topInfo.openUI(false, false);
		mainGame.gameAudio.BonusGameBGM();

		freeGame.startFreeGame();
	}

	public int getFreeGameCount()
	{
		return mainGame.gameData.freeGameInfo.SymbolList.Count;
	}

	public IEnumerator endBonusGame()
	{
		doorCloseUI.SetActive(true);

		yield return new WaitForSeconds(1f);

		mainGame.columnCtrl.revertOriginalSymbol();

		showFreeGameUI(false);
		yield return new WaitForSeconds(1.3f);

		doorCloseUI.SetActive(false);
		Layer.instance.topInfo.openUI(true, false);

		mainGame.bonusGameEnd();

		StopAllCoroutines();
	}

	public void continueFreeGame()
	{
		freeGame.freeGameSpin();
	}

	public void showWinLine()
	{
		freeGame.freeGameShowWinLine();
	}

	public void showFreeGameUI(bool isFreeGame)
	{
		mainGame.gameUI.autoBtn.gameObject.SetActive(!isFreeGame);
		mainGame.gameUI.spinBtn.gameObject.SetActive(!isFreeGame);
		// Outside auto-spin mode the stop button's visibility is left as it is.
		if(mainGame.isAutoSpin())
		{
			mainGame.gameUI.stopBtn.gameObject.SetActive(!isFreeGame);
		}

		mainGame.gameUI.freeSpinCount.SetActive(isFreeGame);

		if(isFreeGame)
		{
			mainGame.gameUI.freeSpinCountTxt.text = getFreeGameCount().ToString();
		}

		mainGame.gameUI.freeSpinBG.SetActive(isFreeGame);
		mainGame.gameUI.freeGameLogo.SetActive(isFreeGame);	
		mainGame.gameUI.mainGameLogo.SetActive(!isFreeGame);
	}
}
