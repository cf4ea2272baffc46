using UnityEngine;

/// <summary>
/// The "+win" of a round over the board, counted up on its Text; when it ends, the win goes into the
/// game's win total (G9MainGame.addWinMoney).
/// </summary>
public class G9WinLineCount : MonoBehaviour {

	private long nowWinMoney;

	public void startAnim(long winMoney) {
		nowWinMoney = winMoney;
		gameObject.SetActive(true);
		TweenTxt.valueTo(gameObject, 0, winMoney, 0.3f, true, true);
		CancelInvoke("animEnd");
		Invoke("animEnd", 1f);
	}

	public void animEnd() {
		gameObject.SetActive(false);
		G9MainGame.instance.addWinMoney(nowWinMoney);
	}
}
