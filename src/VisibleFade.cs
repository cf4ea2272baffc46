/*
 * Shows a short prompt of text on a blue background, then fades it out. Start hides both and
 * creates the first fade coroutine, so it must run before promptTotalbet. promptTotalbet stops any
 * running fade and any pending delay, shows both at full colour and starts T, which waits 1.5
 * seconds before starting TimerVisible. TimerVisible lowers the alpha by one step and starts a new
 * copy of itself, storing the newest copy in fade so that it can be stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Threading;
using Thread = System.Threading.Thread;
using DateTime = System.DateTime;

public class VisibleFade : MonoBehaviour {

	public Image BG;
	public Text promptText;
	public object zzz;
	public float youwantTime;
	public float subSpeed;
	public float waitFadeTime;
	System.Collections.IEnumerator fade;
	public bool flag;
	public int ZZZ=5;
	[SerializeField]Color bgc;
	[SerializeField]Color textc;

	// Use this for initialization
	public void Start () {
		promptText = transform.Find("Text").GetComponent<Text>();
		BG = transform.Find ("Image").GetComponent<Image> ();
		bgc = new Color32 (0, 0, 255, 255);
		textc = new Color32 (255, 255, 255, 255);
		promptText.color = new Color(0,0,0,0);
		BG.color = new Color (0, 0, 0, 0);
		fade = TimerVisible ();
	}
	
	// Update is called once per frame
	public void Update () {
	}

	public void insteadText(string str)
	{
		// Only "Max" and "Min" change the text; any other string keeps the current text but still
		// shows the prompt.
		if (str == "Max") {
			promptText.text = Tables.instance.stringTable.getString ("146");
		} else if (str == "Min") {
			promptText.text =Tables.instance.stringTable.getString ("147");
		}
		promptTotalbet ();
	}

	public void promptTotalbet(){
		StopCoroutine (fade);
		// T is started by name, so it has to be stopped by name as well.
		StopCoroutine ("T");
		promptText.color = textc;
		BG.color = bgc;
		// The background is made 23 units wider than the text and given the same height.
		BG.rectTransform.sizeDelta = new Vector2 (promptText.rectTransform.sizeDelta.x + 23, promptText.rectTransform.sizeDelta.y);
		StartCoroutine ("T");
	}

	public void TimerTask(object obj){
		int a = 0;
		a++;
	}

	public System.Collections.IEnumerator T(){
		yield return new WaitForSeconds (1.5f);
		fade = TimerVisible();
		StartCoroutine (fade);
	}


	public System.Collections.IEnumerator TimerVisible(){
		float cycle=0.1f;
		subSpeed = 0.2f;
		//subSpeed/cycle是每秒改變的αx,要改變的α是1,所以1/每秒改變的αx=總時間
		Debug.LogWarning ("時間="+1/(subSpeed/cycle));
		yield return new WaitForSeconds(cycle);
	
		// Setting flag ends the chain and leaves the current alpha in place; the chain also ends
		// once the text alpha reaches 0.
		if(promptText.color.a>0&&!flag)
		{
			promptText.color = new Color(textc.r,textc.g,textc.b,promptText.color.a - subSpeed);
			// Each step waits 0.1 s and removes 0.2 alpha, so starting from 1 the prompt
			// disappears after 5 steps, or 0.5 s; the background's step is scaled by its own full
			// alpha.
			BG.color = new Color (bgc.r, bgc.g, bgc.b, BG.color.a - subSpeed*bgc.a);
		}
		else
		{
			yield break;
		}
		fade = TimerVisible();
		StartCoroutine(fade);
	}

}
