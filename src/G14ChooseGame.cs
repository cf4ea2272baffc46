/*
 * Runs the pick-box bonus round's screen transitions: showChooseUI plays a door-opening animation
 * and switches to the bonus music, then activates the choose UI, whose own activation starts the
 * picking. hideChooseUI plays a closing mask, deactivates the choose UI and calls the main game's
 * hideBonusGame. The score panel is reached through showScorePanel, and the round data and reward
 * table are read through bonusGameCtrl.
 */
using UnityEngine;
using System.Collections;

public class G14ChooseGame : MonoBehaviour
{
	public G14BonusGameCtrl bonusGameCtrl;
	private G14ChooseUI m_chooseUi;
	private G14ChooseScorePanel m_scorePanel;

	private GameObject m_doorOpeningUI;
	private GameObject m_doorClosingInUI;
	public G14BonusGame3Info gameInfo { get { return bonusGameCtrl.mainGame.gameRunData.bonusGame3Info; } }
	public int totleScore{ get { return m_chooseUi.totalScore; } }



	internal int getRewardValue( int rewardId )
	{
		// A reward id is an index into CHOOSE_TABLE, and the entry is the value that id pays.
		return bonusGameCtrl.CHOOSE_TABLE [rewardId];
	}

	void Awake()
	{
		m_doorOpeningUI = transform.Find ("bonusOpening").gameObject;
		m_doorClosingInUI = transform.parent.Find ("OpenMask/featureOpening").gameObject;
	}

	void Start()
	{
		// Replaces any inspector-assigned controller with the one found on this object or a
		// parent.
		bonusGameCtrl = transform.GetComponentInParent<G14BonusGameCtrl>();

		// init ui
		m_chooseUi = transform.Find("BonusChose").gameObject.GetComponent<G14ChooseUI>();
		m_scorePanel = transform.Find ("BonusChose/featuregame_calculate").gameObject.GetComponent<G14ChooseScorePanel>();
	}


	IEnumerator processShowChooseUI()
	{
		bonusGameCtrl.mainGame.gameAudio.Transitions();
		m_doorOpeningUI.SetActive(true);
		bonusGameCtrl.mainGame.gameAudio.BGMPause( true );
		bonusGameCtrl.mainGame.gameAudio.ChoseGameBGM();
		yield return new WaitForSeconds( 1.0f );
		m_chooseUi.gameObject.SetActive( true );
		yield return new WaitForSeconds( 1.0f );
		m_doorOpeningUI.SetActive(false);
	}

	IEnumerator processHideChooseUI()
	{
		//opening
		bonusGameCtrl.mainGame.gameAudio.Transitions();
		m_doorClosingInUI.SetActive(true);
		yield return new WaitForSeconds (0.5f);
		m_chooseUi.gameObject.SetActive( false );
		yield return new WaitForSeconds( 2.0f );
		m_doorClosingInUI.SetActive(false);
		bonusGameCtrl.mainGame.hideBonusGame();
		this.StopAllCoroutines();
	}

	public void showChooseUI()
	{
		StartCoroutine( processShowChooseUI() );
	}

	public void hideChooseUI()
	{
		StartCoroutine( processHideChooseUI() );
	}

	public void showScorePanel()
	{
		m_scorePanel.showResult( this );
	}
}
