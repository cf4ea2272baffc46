/*
 * Builds the daily login bonus screen as soon as the object wakes. It fills a row of day slots
 * with today highlighted, then a result panel that adds the base, level and friend rewards and
 * applies the VIP bonus. The result animation starts three seconds later, and its animation-event
 * callbacks play the show and receive sounds. Collect requests fresh player info, destroys the
 * screen and opens the lucky wheel when the sign-in award cannot be opened.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// DailyBonusを受け取る時には、このScriptは使われるの
/// </summary>
public class DailyBonus : MonoBehaviour {

	[SerializeField]
	private Animator resultAnim = null;

	[SerializeField]
	private GameObject resultUI = null;

	[SerializeField]
	private List<GameObject>  coinList = new List<GameObject> ();

	[SerializeField]
	private List<GameObject> scaleObjList = new List<GameObject> ();

	void Awake(){
		resultUI.transform.Find ("Button_collect").GetComponent<Button> ().onClick.AddListener (delegate() {
			TopLayer_AudioPool.instance.PlatformStandard_Click();
			closeUI();
		});
		setDailyBonusUI ();
		Lobby_AudioPool.instance.BGM_DailyBonus ();
		// Reloads every tagged text so the screen matches the current language.
		foreach(GameObject obj in GameObject.FindGameObjectsWithTag("LanguageSwitchTag")){
			obj.GetComponent<LanguageSwitchObject>().ReloadLanguage();
		}
		// The animator's event callbacks are routed to the two sound methods below.
		resultAnim.transform.GetComponent<AnimationEventCB>().setAnimation1CB(playShowTimeSoundEffect);
		resultAnim.transform.GetComponent<AnimationEventCB>().setAnimation2CB(playReceiveSoundEffect);
	}

	// SetとUIの初期化 /////////////////////
	private void setDailyBonusUI(){
		// At the maximum streak, slot index 6 is highlighted. Otherwise LoginCount is used as a
		// zero-based index, so LoginCount 2 highlights the slot labelled 3.
		if (Fantasy.instance.data.dailyBonusData.IsBonusMax == 1) {
			//Maxだったら６日に置く
			setScaleText (6);
		}
		else{
			//今日にけり金貨がもらえる
			setScaleText (Fantasy.instance.data.dailyBonusData.LoginCount);
		}
		setResultUI ();
		// The scale stays on screen for three seconds before showResult starts the result
		// animation.
		Invoke ("showResult", 3.0f);
	}

	/// <summary>
	/// 七日のスケール
	/// </summary>
	private void setScaleText(int day){
		var data = Fantasy.instance.data.dailyBonusData;
		int count = 0;
		foreach (GameObject obj in scaleObjList) {
			// Slots before day are greyed out, and the slot at day gets the today overlay.
			// coinList and BasicRewardList need at least as many entries as scaleObjList, or the
			// indexing below throws.
			if (count == day) {
				obj.transform.Find ("today").gameObject.SetActive (true);
				obj.transform.Find ("today/name").GetComponent<Text> ().text = Tables.instance.stringTable.getString("1102004") + " " +  (day + 1);
			} else if (count < day) {
				obj.transform.Find ("black").gameObject.SetActive (true);
			}
			obj.transform.Find ("nomal/name").GetComponent<Text> ().text = Tables.instance.stringTable.getString("1102004") + " " +  (count + 1);
			var coin = Instantiate(coinList[count]).transform;
			// Today's coin goes first inside the overlay at x -55. Every other coin is centred in
			// its coinImg holder.
			if (count == day) {
				coin.parent = obj.transform.Find ("today").transform;
				coin.SetAsFirstSibling ();
				coin.localPosition = new Vector3 (-55, 0, 0);
				coin.localScale = new Vector3 (1, 1, 1);
			}
			else{
				coin.parent = obj.transform.Find ("coinImg").transform;
				coin.localPosition = new Vector3 (0,0,0);
				coin.localScale = new Vector3 (1,1,1);
			}
			long transCoin = (long)data.BasicRewardList [count];
			// Large amounts are shortened by getTransformCoinKMB and shown in lower case.
			obj.transform.Find ("coinTxt").GetComponent<Text> ().text = GoldenUtility.getTransformCoinKMB (transCoin).ToLower ();
			count++;
		}
	}

	/// <summary>
	/// 呼ばれた時には、下のリザルトの初期化となる
	/// </summary>
	private void setResultUI(){
		var data = Fantasy.instance.data.dailyBonusData;
		resultUI.transform.Find ("Scale/coinTxt").GetComponent<Text> ().text = data.BasicReward.ToString ("#,##0");
		resultUI.transform.Find ("Level/coinTxt").GetComponent<Text> ().text = data.LevelReward.ToString ("#,##0");
		resultUI.transform.Find ("friends/coinTxt").GetComponent<Text> ().text = data.FriendReward.ToString ("#,##0");
		resultUI.transform.Find ("VIP/coinTxt").GetComponent<Text> ().text = data.VipFold.ToString ()+"%";
		// The total is (base + level + friend) × (VipFold + 100) / 100. For example, 1000 + 500 +
		// 200 with VipFold 20 gives 1700 × 1.2 = 2040, shown as "2,040". With the "#,###" format a
		// total of 0 prints as an empty string.
		resultUI.transform.Find ("Button_collect/coinTxt").GetComponent<Text> ().text = ((data.BasicReward + data.LevelReward + data.FriendReward)*((data.VipFold + 100)*0.01)).ToString ("#,###");
		resultUI.transform.Find ("friends/friendTxt").GetComponent<Text> ().text = data.FriendCount.ToString ("000");
		resultUI.transform.Find ("Level/levelTxt").GetComponent<Text> ().text = Fantasy.instance.playerData.LV.ToString ("000");
		resultUI.transform.Find ("Level/max").GetComponent<Text> ().text = string.Format("(Max{0})",Tables.instance.expTable.maxLevel());
	       
		// The VIP level is used directly as an index into vipDiamondImgList.
		resultUI.transform.Find ("VIP/Image (1)").GetComponent<Image> ().sprite = Fantasy.instance.vipDiamondImgList [(int)Fantasy.instance.playerData.VIP];
	}
	/////////////////////////////////////////////////

	/// <summary>
	/// リザルト表示
	/// </summary>
	private void showResult(){
		resultAnim.SetBool ("ShowResult", true);
	}

	public void playShowTimeSoundEffect()
	{
		Lobby_AudioPool.instance.DailyBonusShowtime ();
	}

	public void playReceiveSoundEffect()
	{
		Lobby_AudioPool.instance.DailyBonusReceive ();
	}


	private void closeUI(){
		FantasyService.intstance.sendCommand (FantasyEnum.eC2S.PlayerInfo);
		// Destroy is deferred to the end of the frame, so the lobby calls below still run.
		Destroy (this.gameObject);
		// The lucky wheel opens only when the sign-in award cannot be opened.
		if (!FantasyLobby.instance.isCanOpenSignInAward (true)) {
			FantasyLobby.instance.OnClick_LuckyWheel (false);
		}
	}
}
