/*
 * Shows a scrolling marquee of server messages. A payload is flattened into PlayingText: the
 * official messages come first, followed by win announcements formatted in the current language.
 * moveMarquee then steps through the list, spawning one text clone per message and scheduling the
 * next message MarqueeTime − 3 seconds later. A separate RepeatTime timer controls when new
 * messages are requested: immediately if the list has already finished, or else at the end of
 * playback through isReplay5minute. When playback ends with no pending request, the background is
 * hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Marquee : MonoBehaviour
{
	public struct MarqueeData
	{
		public string Servertime;
		public string PlayerName;
		public long Value;
		public int WinTimes;
		public int GameNo;
		public int WinType;
	};

	private List<Marquee.MarqueeData> msgInfoList;
	[SerializeField]
	private List<string> PlayingText = new List<string>();
	[SerializeField]
	private Text msgTxt;
	[SerializeField]
	private bool isReplay5minute;
	[SerializeField]
	private bool testMode;
	[SerializeField]
	private int PlayingIndex;
	[SerializeField]
	private float MarqueeTime;
	[SerializeField]
	private float RepeatTime;
	[SerializeField]
	private GameObject marqueeBG;
	[SerializeField]
	private GameObject MarqueeText;
	[SerializeField]
	private Coroutine ACoroutine;
	private IEnumerator AIE;
	private IEnumerator RepatIE;
	public float RectX;
	public float RectY;
	public float RectWidth;
	public float RectHeight;
	public Vector3 v3Scale;
	public Vector3 v3Pos;
	public Vector3 v3localScale;
	public Vector3 v3localPos;
	public bool firstTime;

	void Awake()
	{
		marqueeBG = gameObject.transform.Find("MarqueeBG").gameObject;
		// The enumerator is created but not started here, so the StopCoroutine(AIE) call in
		// setMarqueeData has a non-null target on the first payload.
		AIE = eventCall(new eventA(moveMarquee), MarqueeTime-3);

	}

	void Start()
	{

	}

	public void getS2CMarqueeMsg(Dictionary<string, object> _data)
	{
		firstTime = true;
		setMarqueeData(_data);
		marqueeBG.SetActive(true);
		RepatIE = eventCall(new eventA(sendGetMarqueeMsg), RepeatTime);
		StartCoroutine(RepatIE);
	}

	private void sendGetMarqueeMsg()
	{
		Debug.LogWarning("計時開始");
		// An index equal to the last position means every message has already started, so new
		// messages are requested now. Otherwise the request is deferred through the flag, which
		// moveMarquee reads when it runs off the end of the list.
		if (PlayingIndex == PlayingText.Count - 1)
		{
			FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetMarqueeMsg, null, false);
		}
		else
		{
			isReplay5minute = true;
		}
	}

	/// <summary>
	/// Waits the given number of seconds, then invokes the callback once. All timing in this class
	/// goes through this helper.
	/// </summary>
	private IEnumerator eventCall(eventA funA, float time)
	{
		yield return new WaitForSeconds(time);
		funA();
	}

	delegate void eventA();

	private void setMarqueeData(Dictionary<string, object> _data)
	{
		this.msgInfoList = new List<MarqueeData>();
		PlayingText = new List<string>();
		// Set to −1 so the first moveMarquee call increments it to 0 and shows the first entry.
		PlayingIndex = -1;
		// OfficialMList rows contribute only element 0, their text. Result rows are [time, name,
		// value, multiplier, game number, win type]. The numeric items are boxed longs, so they
		// are unboxed as long before narrowing; casting the object directly to int would throw
		// InvalidCastException.
		List<System.Object> OfficialList = (List<System.Object>)_data["OfficialMList"];
		for (int i = 0; i < OfficialList.Count; i++)
		{
			List<System.Object> dataSource = (List<System.Object>)OfficialList[i];
			PlayingText.Add(dataSource[0].ToString());
		}
		List<System.Object> list = (List<System.Object>)_data["Result"];
		// In testMode, win rows are skipped entirely, so only official messages play.
		int length = (!testMode) ? list.Count : 0;
		for (int i = 0; i < length; i++)
		{
			List<System.Object> dataSource = (List<System.Object>)list[i];
			MarqueeData data = new MarqueeData();
			data.Servertime = dataSource[0].ToString();
			data.PlayerName = dataSource[1].ToString();
			data.Value = (long)dataSource[2];
			data.WinTimes = (int)(long)dataSource[3];
			data.GameNo = (int)(long)dataSource[4];
			data.WinType = (int)(long)dataSource[5];
			msgInfoList.Add(data);

			string resultString = string.Empty;
			// Language serials 0, 1 and 2 pick a template. Any other value leaves resultString
			// empty, and string.Format then produces "", which is still added as an empty entry.
			if (Fantasy.instance.languageSerialByString() == 0)
			{
				resultString = "恭喜 {0} 在 {1} 贏得{2} 倍 {3} 獎金 {4} !";
			}
			else if (Fantasy.instance.languageSerialByString() == 1)
			{
				// The placeholder order differs from the Chinese templates. For example, WinTimes
				// 50 and WinType 3 read "won 50 X Megawin with {value} in {game}".
				resultString = "Congratulations! {0} have won {2} X {3} with {4} in  {1}";
			}
			else if (Fantasy.instance.languageSerialByString() == 2)
			{
				resultString = "恭喜 {0} 在 {1} 赢得 {2} 倍 {3} 奖金 {4}！";
			}
			string tempString = string.Format(resultString, data.PlayerName, Tables.instance.stringTable.getString(data.GameNo.ToString()), data.WinTimes, MqureeWinTypeText(data.WinType), data.Value);
			PlayingText.Add(tempString);
		}
		// Cancels the pending advance from any earlier list, so the new list starts at index 0
		// immediately instead of waiting for the old timer.
		StopCoroutine(AIE);
		moveMarquee();
	}

	private void moveMarquee()
	{
		// With three texts, calls move the index −1→0→1→2. The next call takes the else branch: it
		// either requests new messages or hides the background.
		if (PlayingIndex < PlayingText.Count - 1)
		{
			PlayingIndex++;
			AIE = eventCall(new eventA(moveMarquee), (MarqueeTime - 3f));
			StartCoroutine(AIE);
		}
		else
		{
			if (isReplay5minute)
			{
				FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetMarqueeMsg, null, false);
				isReplay5minute = false;
				return;
			}
			else
			{
				marqueeBG.SetActive(false);
				return;
			}
		}

		GameObject Mar = Instantiate(MarqueeText);
		Mar.transform.SetParent(gameObject.transform);
		// Each clone starts at local x 690. Because the next message is scheduled MarqueeTime − 3
		// seconds later while this clone moves for MarqueeTime seconds, consecutive clones are on
		// screen together for about 3 seconds.
		Mar.transform.localPosition = new Vector3(690f, -22.5f, 0);
		Mar.transform.localScale = new Vector3(1, 1, 1);

		Mar.GetComponent<Text>().text = PlayingText[PlayingIndex];

		// The text width is read 0.1 seconds after the text is assigned, not in the same frame.
		// The target x is −(width + 690); for example, a width of 400 gives −1090, reached
		// linearly over MarqueeTime.
		StartCoroutine(eventCall(new eventA(
			delegate
			{
				float TextLength = Mar.GetComponent<Text>().rectTransform.sizeDelta.x;
				TextLength += 690f;

				Hashtable ht = new Hashtable();
				ht.Add("easeType", iTween.EaseType.linear);
				ht.Add("x", -TextLength);
				ht.Add("Time", MarqueeTime);
				ht.Add("islocal", true);
				// iTween calls ENDMquree on this object with the clone as its argument, so each
				// clone destroys itself when its scroll finishes.
				ht.Add("oncomplete", "ENDMquree");
				ht.Add("onCompletetarget", this.gameObject);
				ht.Add("oncompleteparams", Mar);
				iTween.MoveTo(Mar, ht);

			}
			)
		, 0.1f));
	}

	private void ENDMquree(GameObject A)
	{
		Destroy(A);
	}

	private void ClearAlltext()
	{
		foreach (Transform item in transform)
		{
			// Matches the default name Instantiate gives clones of MarqueeText, so a clone that
			// has been renamed would not be removed.
			if (item.name == "MarqueeText(Clone)")
			{
				Destroy(item.gameObject);
			}
		}
	}

	/// <summary>
	/// Maps win types 1 to 5 to labels. Any other value produces a placeholder label that appears
	/// in the marquee text as is.
	/// </summary>
	private string MqureeWinTypeText(int WinType)
	{
		switch (WinType)
		{
			case 1:
				return "JPwin";
			case 2:
				return "Ultrawin";
			case 3:
				return "Megawin";
			case 4:
				return "Superwin";
			case 5:
				return "bigwin";
		}
		return "ErrorMqureeWinTypeText";
	}


}
