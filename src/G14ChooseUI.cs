/*
 * Drives the box-picking round: each activation resets every box and score, then the player opens
 * boxes one by one, and after 5 idle seconds a countdown picks a random box when it runs out. The
 * nth pick always gets the nth reward id in gameInfo.Boxes, whichever box is clicked, and its
 * table value raises the base score or the multiplier, with the total being their product. Id 0
 * ends the round: the remaining boxes reveal unused ids grayed out and the score panel opens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class G14ChooseUI : MonoBehaviour
{
	[SerializeField] private List<GameObject> m_chooseList;
	[SerializeField] private List<GameObject> m_chooseTextList;
	[SerializeField] private GameObject m_countDownObject;
	[SerializeField] private Text m_baseScoreTxt;
	[SerializeField] private Text m_multiplerTxt;
	[SerializeField] private Text m_totalScoreTxt;

	[SerializeField] private Sprite m_initImage;
	[SerializeField] private Sprite m_clickedImage;

	[SerializeField] private G14ChooseGame m_chooseGame;

	private Text m_countDownText;

	private List<int> m_openList = new List<int>();
	private List<int> m_notOpenList = new List<int>();
	private bool m_isCanClick;
	private Coroutine m_chooseFlow;
	int maxOpenCount{ get { return m_chooseGame.gameInfo.Boxes.Count; } }

	private int m_baseScore;
	/// <summary>
	/// A positive value deactivates and reactivates the text's first child so its highlight plays
	/// again; the multiplier does this only above 1, so resetting it to 1 shows no highlight.
	/// </summary>
	private int baseScore
	{
		get
		{
			return m_baseScore;
		}
		set
		{
			m_baseScore = value;
			m_baseScoreTxt.text = m_baseScore.ToString();
			var effect = m_baseScoreTxt.transform.GetChild( 0 ).gameObject;
			if( value > 0 )
			{
				effect.SetActive( false );
				effect.SetActive( true );
			}
		}
	}

	private int m_multiplerScore;
	private int multiplerScore
	{
		get
		{
			return m_multiplerScore;
		}
		set
		{
			m_multiplerScore = value;
			m_multiplerTxt.text = m_multiplerScore.ToString();
			var effect = m_multiplerTxt.transform.GetChild( 0 ).gameObject;
			if( value > 1 )
			{
				effect.SetActive( false );
				effect.SetActive( true );
			}
		}
	}

	private int m_totalScore;
	public int totalScore
	{
		get
		{
			return m_totalScore;
		}
		set
		{
			m_totalScore = value;
			m_totalScoreTxt.text = m_totalScore.ToString();
			var effect = m_totalScoreTxt.transform.GetChild( 0 ).gameObject;
			if( value > 0 )
			{
				effect.SetActive( false );
				effect.SetActive( true );
			}
		}
	}

	void Start()
	{
		m_countDownText = m_countDownObject.transform.GetComponentInChildren<Text>();
		for (int i = 0; i < m_chooseList.Count; i++)
		{
			int _idx = i;
			// _idx is copied per iteration so each listener keeps its own box index instead of
			// sharing the loop variable.
			m_chooseList[i].GetComponent<Button>().onClick.AddListener (()=>
				{
					StartCoroutine( processChoose(_idx) );
				}
			);
		}
	}
	private int m_second;
	void OnEnable()
	{
		init();
		m_chooseFlow = StartCoroutine( processChooseFlow() );

		StartCoroutine(processPickBoxSound());

	}

	void init()
	{
		m_openList.Clear();
		m_notOpenList.Clear();

		baseScore = 1;
		multiplerScore = 1;
		totalScore = 0;

		m_isCanClick = false;
		m_countDownObject.SetActive( false );
		initBox();
	}

	void initBox()
	{
		for( int i = 0; i < m_chooseList.Count; i++ )
		{
			var chooseObj = m_chooseList[i];
			chooseObj.SetActive( true );
			chooseObj.GetComponent<Button>().enabled = true;
			chooseObj.GetComponent<Button>().interactable = true;
			chooseObj.GetComponent<Image>().sprite = m_initImage;

			// m_chooseTextList is parallel to m_chooseList by index, and text_gray needs at least
			// as many children as text, since one count drives both.
			var textAmount = m_chooseTextList[i].transform.Find( "text" );
			var textGray = m_chooseTextList[i].transform.Find( "text_gray" );
			var textEnd = m_chooseTextList[i].transform.Find( "end" );
			var textEffect = m_chooseTextList[i].transform.Find( "Bonus_EFX" );
			textEnd.gameObject.SetActive( false );
			textEffect.gameObject.SetActive( false );
			for( int k = 0; k < textAmount.childCount; k++ )
			{
				textAmount.GetChild( k ).gameObject.SetActive( false );
				textGray.GetChild( k ).gameObject.SetActive( false );
			}

			m_notOpenList.Add( i );
		}
	}
    /// <summary>
    /// Holds the boxes' parent Animator for 1 s, then re-enables it and plays the pick-box sound 8
    /// times, 0.2 s apart.
    /// </summary>
    IEnumerator processPickBoxSound()
    {
        m_chooseList[0].GetComponentInParent<Animator>().enabled = false;
        yield return new WaitForSeconds(1.0f);
        m_chooseList[0].GetComponentInParent<Animator>().enabled = true;
        int boxCount = 0;
        while (boxCount < 8)
        {
            if(m_chooseGame != null)
            {
                m_chooseGame.bonusGameCtrl.mainGame.gameAudio.PickBox();
            }
            yield return new WaitForSeconds(0.2f);
            ++boxCount;
        }
    }
    
	IEnumerator processChoose( int index )
	{
		// Ignores the click once Boxes is used up, for a box already open, or while picks are
		// closed.
		if(
			m_openList.Count >= maxOpenCount
			|| m_openList.Contains( index )
			|| !m_isCanClick )
		{
			yield break;
		}
		// The reward follows pick order, not the box: e.g. with Boxes [3, 6, 0] the first box
		// clicked gets id 3, the second 6 and the third 0.
		int rewardId = m_chooseGame.gameInfo.Boxes[ m_openList.Count ];
		int value = m_chooseGame.getRewardValue( rewardId );
		m_openList.Add( index );
		m_notOpenList.Remove( index );

		if(m_isCanClick)
		{
			m_second = 0;
			CoolDownTimer.instance.removeTimer("ChooseGame");
			m_countDownObject.SetActive( false );
			// Each pick restarts the idle flow so the 5-second wait and the countdown begin again,
			// unless no picks remain.
			if( m_chooseFlow != null )
			{
				StopCoroutine( m_chooseFlow );
			}
			if( m_openList.Count < maxOpenCount )
			{
				m_chooseFlow = StartCoroutine( processChooseFlow() );
			}

			m_chooseList[index].GetComponent<Button>().enabled = false;
			m_chooseList[index].GetComponent<Button>().interactable = false;
			m_chooseList[index].GetComponent<Image>().sprite = m_clickedImage;

			var boxEffect = m_chooseTextList[index].transform.Find( "Bonus_EFX" );
			boxEffect.gameObject.SetActive(true);

			var boxEnd = m_chooseTextList[index].transform.Find( "end" );
			// A zero-value reward shows the end marker instead of an amount, and amount child
			// rewardId - 1 belongs to id rewardId.
			boxEnd.gameObject.SetActive( ( value == 0 ) );

			if( rewardId > 0 )
			{
				var boxAmount = m_chooseTextList[index].transform.Find( "text" ).GetChild( rewardId - 1 );
				boxAmount.gameObject.SetActive( !( value == 0 ) );
			}
			else
			{
				m_isCanClick = false;
			}
			
			setScoreText( rewardId );
			m_chooseGame.bonusGameCtrl.mainGame.gameAudio.PickOpen();

			yield return new WaitForSeconds( 0.5f );
		}


		if( rewardId == 0 )
		{
			m_isCanClick = false;
			StartCoroutine( processChooseCompleted() );
		}
	}

	IEnumerator processChooseCompleted()
	{
		if(  m_isCanClick )
		{
			yield break;
		}

		if( m_chooseGame.bonusGameCtrl.CHOOSE_TABLE.Length > m_openList.Count )
		{
			if( m_notOpenList.Count > 0 )
			{
				// 亂數順序
				List<int> propIndex = new List<int>(  m_chooseGame.bonusGameCtrl.CHOOSE_TABLE.Length );
				// Collects every table id not drawn in Boxes, from highest to lowest, inserting
				// each at a random position, which shuffles them; e.g. a 12-entry table with Boxes
				// [3, 6, 0] leaves 9 ids in random order.
				for( int i = m_chooseGame.bonusGameCtrl.CHOOSE_TABLE.Length - 1; i >= 0; i--)
				{
					if( m_chooseGame.gameInfo.Boxes.Contains( i ) )
					{
						continue;
					}
					propIndex.Insert( Random.Range(0, propIndex.Count + 1 ), i );
				}
				// 顯示
				int count = 0;
				for( int i = 0; i < m_chooseList.Count; i++ )
				{
					if( m_openList.Contains(i) )
					{
						continue;
					}
					m_notOpenList.Remove( i );
					// Each unopened box takes the next shuffled id. Id 0 was drawn by the ending
					// pick, so idx is at least 1 for GetChild(idx - 1). There must be at least as
					// many unused ids as unopened boxes.
					int idx = propIndex[count];
					int score = m_chooseGame.bonusGameCtrl.CHOOSE_TABLE[idx];
					var card = m_chooseList[i];
					var text = m_chooseTextList[i];

					card.GetComponent<Button>().interactable = false;
					text.transform.Find("text").GetChild(idx-1).gameObject.SetActive(false);
					text.transform.Find("text_gray").GetChild(idx-1).gameObject.SetActive(true);

					count++;
				}
			}
		}


		yield return new WaitForSeconds( 1f );
		m_chooseGame.showScorePanel();
	}

	IEnumerator processChooseFlow()
	{
		m_isCanClick = true; 
		m_second = 0;
		
		while( m_second < 5 )
		{
			m_second++;
			yield return new WaitForSeconds( 1f );
		}

		if( !m_isCanClick  || maxOpenCount == m_openList.Count )
		{
			CoolDownTimer.instance.removeTimer("ChooseGame");
			yield break;
		}

		m_countDownObject.SetActive( true );
		m_countDownText.text = m_second.ToString();

		// The end time is whole Unix seconds plus 6, so the timer runs about six seconds before
		// calling autoChoose.
		var endTime = (int)System.DateTime.UtcNow.Subtract( new System.DateTime(1970,1,1) ).TotalSeconds + 6;
		CoolDownTimer.instance.setCoolDownTimer("ChooseGame", endTime, onTimerValueChange, autoChoose );
	}

	void onTimerValueChange( int time , string name)
	{
		m_countDownText.text = ( time - 1 ).ToString();
		m_chooseGame.bonusGameCtrl.mainGame.gameAudio.CountDown();
	}

	void autoChoose( string name )
	{
		CoolDownTimer.instance.removeTimer("ChooseGame");
		m_countDownObject.SetActive( false );
		// Random.Range with int bounds excludes the upper bound, so any unopened box can be
		// chosen.
		StartCoroutine( processChoose( m_notOpenList[ Random.Range( 0, m_notOpenList.Count ) ] ) );
	}

	void setScoreText( int idx )
	{
		int score = m_chooseGame.getRewardValue( idx );
		// Ids below 5 with a positive value add to the base, and ids 5 and up add to the
		// multiplier. For example, starting from 1 × 1, id 2 worth 3 gives base 4 and total 4,
		// then id 6 worth 2 gives multiplier 3 and total 12.
		if( score > 0 && idx < 5 )
		{
			baseScore += score;
		}
		else if( idx > 4 )
		{
			multiplerScore += score;
		}
		totalScore = baseScore * multiplerScore;
	}
}
