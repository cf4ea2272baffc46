using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shared message window: a text, an OK button and, for questions, a Cancel button. The
/// callback runs when OK is pressed.
/// </summary>
public class MessageBox : MonoBehaviour {

	public delegate void MsgEvent();

	[SerializeField]
	private Text msgText;
	[SerializeField]
	private Button okBtn;
	[SerializeField]
	private Button cancelBtn;

	private MsgEvent okEvent;

	void Awake(){
		okBtn.onClick.AddListener(onClickOK);
		cancelBtn.onClick.AddListener(onClickCancel);
	}

	/// <summary>
	/// 設定訊息視窗
	/// </summary>
	/// <param name="msg">顯示文字</param>
	/// <param name="isTwoButton">true: OK與取消, false: 只有OK</param>
	/// <param name="cb">按下OK後執行</param>
	/// <param name="isOpen">開啟或關閉視窗</param>
	public void setMessageBox(string msg, bool isTwoButton, MsgEvent cb, bool isOpen){
		msgText.text = msg;
		cancelBtn.gameObject.SetActive(isTwoButton);
		okEvent = cb;
		gameObject.SetActive(isOpen);
		transform.SetAsLastSibling();
	}

	/// <summary>
	/// The bet is outside what the player's VIP level allows: shows the level's bet range, and OK
	/// opens the VIP window.
	/// </summary>
	public void vipLacKing(){
		int vip = (int)Fantasy.instance.playerData.VIP;
		string msg = Tables.instance.vipTable.getVipTitleForLanguage(vip) + " : " + Tables.instance.vipTable.BetRange[vip];
		setMessageBox(msg, true, () => {
			Layer.instance.openVipUI(vip);
		}, true);
	}

	private void onClickOK(){
		TopLayer_AudioPool.instance.PlatformStandard_Click();
		gameObject.SetActive(false);
		// The callback is taken first, so a callback that opens a new message keeps its own.
		MsgEvent cb = okEvent;
		okEvent = null;
		if(cb != null){
			cb();
		}
	}

	private void onClickCancel(){
		TopLayer_AudioPool.instance.Exit_Click();
		okEvent = null;
		gameObject.SetActive(false);
	}
}
