/*
 * Plays the end-of-round tally. showResult sets the multiplier, bet and win texts to "0", then a
 * coroutine tweens the multiplier text to the chooser's total score, the bet text to the total bet
 * and the win text to TotalWin, with waits between them. At the end it hides itself and calls the
 * controller's showWinEffect. A click on the panel cuts the current wait short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G14ChooseScorePanel : MonoBehaviour
{
	private G14ChooseGame m_chooseGame;

	private Text m_multiplierTxt;
	private Text m_betTxt;
	private Text m_winTxt;
	private int m_elay;


	void Awake()
	{
		m_multiplierTxt = transform.Find ("Text_multiplier").GetComponent<Text> ();
		m_betTxt = transform.Find( "Text_bet" ).GetComponent<Text>();
		m_winTxt = transform.Find( "Text_win" ).GetComponent<Text>();
		var listener = this.gameObject.AddComponent<UIEventListener> ();
		// Each wait loop runs while --m_elay >= 0, so setting it to 0 ends the current loop after
		// its present 0.1 s step. The fixed WaitForSeconds calls cannot be skipped.
		listener.OnClick += delegate(GameObject panel)
		{
			m_elay = 0;
		};
	}

	internal void showResult( G14ChooseGame gameCtrl )
	{
		// Ignores calls while a tally is already showing.
		if(gameObject.activeSelf)
		{
			return;
		}
		m_chooseGame = gameCtrl;
		gameObject.SetActive(true);
		m_multiplierTxt.text = "0";
		m_betTxt.text = "0";
		m_winTxt.text = "0";
		StartCoroutine( delayShowResult() );
	}

	IEnumerator delayShowResult()
	{
		yield return null;
		yield return new WaitForSeconds( 0.2f );

		TweenTxt.valueTo( m_multiplierTxt.gameObject, 0L, m_chooseGame.totleScore, 0.4f, false, false );


		// 4 steps of 0.1 s match the 0.4 s multiplier tween.
		m_elay = 4;
		while( --m_elay >= 0 )
		{
			yield return new WaitForSeconds( 0.1f );
		}
		yield return new WaitForSeconds( 0.2f );

		TweenTxt.valueTo(m_betTxt.gameObject, 0L, m_chooseGame.bonusGameCtrl.mainGame.totalBet, 0.2f, true , false);
		m_elay = 2;
		while( --m_elay >= 0 )
		{
			yield return new WaitForSeconds( 0.1f );
		}


		m_elay = 3 ;
		while( --m_elay >= 0 )
		{
			yield return new WaitForSeconds( 0.1f );
		}

		TweenTxt.valueTo(m_winTxt.gameObject, 0L, m_chooseGame.gameInfo.TotalWin, 1.0f, true , false);
		m_elay=10;
		while (--m_elay >= 0 ) {
			yield return new WaitForSeconds( 0.1f );
		}
		yield return new WaitForSeconds( 0.2f );
		m_elay = 20 ;
		while( --m_elay >= 0 )
		{
			yield return new WaitForSeconds( 0.1f );
		}
		gameObject.SetActive(false);
		m_chooseGame.bonusGameCtrl.showWinEffect();

	}
}
