/*
 * Shows a win amount on a UI Text by counting it up from zero, punching its scale, pausing, then
 * shrinking it while sliding it down, and finally passing the amount to a callback and destroying
 * the object. The iTween oncomplete names chain the steps in a fixed order: startAnim, scaleEnd,
 * waitEnd, animEnd.
 */
using UnityEngine;
using UnityEngine.UI;
public class WinLineCount : MonoBehaviour {
	public delegate void WinLineMoney(long money);
	public event WinLineMoney onEvent;

	private long nowWinMoney;
	private bool isStop;
	private bool _autoDestroy;

	/// <summary>
	/// Reuses the component already on the object or adds one, so repeated calls restart a single
	/// animation.
	/// </summary>
	public static void addWinMoney(GameObject _obj,long winMoney,WinLineMoney func,bool autoDestroy = false) {
		WinLineCount obj = _obj.GetComponent<WinLineCount>();
		if(!obj) {
			obj = _obj.AddComponent<WinLineCount>();
		}
		
		// Plain assignment replaces any earlier subscribers, so only func receives the amount at
		// the end.
		obj.onEvent = func;
		obj.startAnim(winMoney,autoDestroy);
	}

	public void startAnim(long winMoney,bool autoDestroy = false) {
		_autoDestroy = autoDestroy;
		isStop = false;
		transform.gameObject.SetActive(true);
		nowWinMoney = winMoney;
		transform.GetComponent<Text>().text = string.Empty;
		TweenTxt.valueTo(gameObject, 0, winMoney, 0.3f, true, true);
		// Resetting scale and position makes a restart begin from the same pose, even if an
		// earlier run was mid-move.
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		
		iTween.PunchScale(gameObject, iTween.Hash("x", 0.8f, "y", 0.5f, "time", 0.4f, "islocal", true, "oncomplete", "scaleEnd"));
	}

	public void stopNowAnim() {
		isStop = true;
		transform.gameObject.SetActive(false);
	}
	
	public void scaleEnd() {
		iTween.MoveTo(gameObject, iTween.Hash("time", 0.3f, "oncomplete", "waitEnd"));
	}

	public void waitEnd() {
		iTween.MoveTo(gameObject, iTween.Hash("x", 0, "y", -330, "easeType", iTween.EaseType.easeInBack, "time", 0.5f, "islocal", true, "oncomplete", "animEnd"));
		// The scale runs for the same time as the move, so both finish together, and only the
		// move's completion triggers animEnd.
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.3, "y", 0.3, "easeType", iTween.EaseType.easeInBack, "time", 0.5f,"islocal",true));
	}

	public void animEnd() {
		onEvent(nowWinMoney);
		transform.gameObject.SetActive(false);
		Destroy(gameObject);
	}
}
