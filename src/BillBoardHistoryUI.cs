/*
 * Shows a ranking-reward history panel with Daily and Weekly tabs. A tab press calls
 * BillBordLogSwitch, which disables that tab and sends GetBillBoardLog for the category.
 * setHistoryUI then receives the server's list, rebuilds one row per entry and shows the panel.
 * Each unclaimed row (RewardValue 0) gets its own claim handler and also adds a row update to the
 * AllGift event, so Accept All can send one TakenBillBoardAllReward command and update every
 * pending row at once. topRankType is shared between tab switching and Accept All.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class BillBoardHistoryUI : MonoBehaviour {

	[SerializeField]
	private Transform itemContentTrans = null;
	[SerializeField]
	private GameObject DetailObj = null;
	[SerializeField]
	private Button WeeklyButton = null;
	[SerializeField]
	private Button DailyButton = null;
	[SerializeField]
	private Button AcceptAllBtn = null;

	/// <summary>
	/// Current category: 0 is Daily and 1 is Weekly. It is set by BillBordLogSwitch and acceptAll,
	/// and the Accept All button passes it to acceptAll.
	/// </summary>
	public int topRankType;

	private delegate void Alltaken();

	/// <summary>
	/// Holds one delegate per unclaimed row built by setHistoryUI. acceptAll runs it once and
	/// clears it, and setHistoryUI clears it before rebuilding so deleted rows are not touched.
	/// </summary>
	private event UnityEngine.Events.UnityAction AllGift;


	void Awake(){
		// These lookups replace the serialized references by child name. A missing child makes
		// GetComponent throw here, before any listener is added.
		WeeklyButton = transform.Find ("WeeklyButton").GetComponent<Button> ();
		DailyButton = transform.Find ("DailyButton").GetComponent<Button> ();
		AcceptAllBtn = transform.Find ("Accept All").GetComponent<Button> ();
		addEventListener ();
	}

	// Use this for initialization
	void Start () {


	}

	//  "addEventListener()" means "Register event for Button"
	private void addEventListener(){

		DailyButton.onClick.AddListener (delegate () {
			BillBordLogSwitch(0);
		});
		WeeklyButton.onClick.AddListener (delegate () {
			BillBordLogSwitch(1);
		});

		// The button hides itself after one use. setHistoryUI shows it again when a later list
		// contains an unclaimed entry.
		AcceptAllBtn.onClick.AddListener (delegate () {			
			acceptAll(topRankType);
			AcceptAllBtn.gameObject.SetActive(false);
		});
		transform.Find ("Button_x").GetComponent<Button> ().onClick.AddListener (closeBillBoardHistory);
	}


	/// <summary>
	/// Daily 和 Weekly ページ切っと
	/// </summary>
	public void BillBordLogSwitch(int Type){

		// Any Type other than 0 or 1 leaves both buttons unchanged. It is still stored and, unless
		// it is -1, sent to the server.
		if(Type == 0){
			DailyButton.interactable = false;
			WeeklyButton.interactable = true;
		}
		else if(Type == 1){
			WeeklyButton.interactable = false;
			DailyButton.interactable = true;
		}

		topRankType = Type;
		// -1 is only logged, and no request is sent.
		if(topRankType == -1){
			Debug.LogWarning (topRankType);
			return;
		}

		var kv = new Dictionary<string, string> ();
		kv ["RankCategoryID"] = topRankType.ToString ();
		FantasyService.intstance.sendCommand (FantasyEnum.eC2S.GetBillBoardLog, kv);
	}

	/// <summary>
	/// Daily 或 Weekly に全部GIFTをもらう
	/// </summary>
	/// <param name="Type">Type.int 0=Daily,1=Weekly</param>
	public void acceptAll(int Type){

		// Nothing happens when no unclaimed rows are registered, so a second press sends no second
		// command.
		if(AllGift != null){
			topRankType = Type;
			var kv = new Dictionary<string, string>();
			kv["RankCategoryID"] = topRankType.ToString();
			FantasyService.intstance.sendCommand(FantasyEnum.eC2S.TakenBillBoardAllReward, kv);
			// Runs every row's switchGift, which hides its Gift button, shows the taken label and
			// sets RewardValue to 1. The event is then emptied.
			AllGift();
			AllGift = null;
		}
	}

	/// <summary>
	/// BillBoardサーバからもらったやつをUIに反映
	/// </summary>
	public void setHistoryUI(List<BillBoardHistoryData.HistoryData> historyDataList,int topRankType){

		// Drops the previous list's row delegates before the old rows are destroyed.
		AllGift = null;
		destroyAllItem ();

		// Shows Accept All as soon as one entry has RewardValue 0 and stops there. If every entry
		// is claimed, the last pass leaves it hidden. An empty list skips the loop, and the check
		// below hides the button.
		foreach (BillBoardHistoryData.HistoryData data in historyDataList) {
			if (data.RewardValue == 0) {
				AcceptAllBtn.gameObject.SetActive (true);
				break;
			} else {
				AcceptAllBtn.gameObject.SetActive (false);
			}
		}

		if(historyDataList.Count == 0) {
			AcceptAllBtn.gameObject.SetActive (false);
		}

		for (int i = 0; i < historyDataList.Count; i++) {
			var historyData = historyDataList [i];
			// Each row is a copy of the DetailObj template, placed under itemContentTrans at zero
			// position and unit scale.
			GameObject item = Instantiate (DetailObj);
			item.transform.SetParent (itemContentTrans);
			item.transform.localPosition = new Vector3 (0, 0, 0);
			item.transform.localScale = new Vector3 (1, 1, 1);
			Transform itemTrans = item.transform;
			var Gift = itemTrans.Find ("Gift_Button").gameObject.GetComponent<Button> ();
			// Shared by the row's own Gift click and by AllGift, so both claim paths update the
			// row in the same way. historyData is declared inside the loop, so each closure keeps
			// its own entry.
			UnityEngine.Events.UnityAction switchGift = delegate() {
					Gift.gameObject.SetActive(false);
					itemTrans.Find ("TakenAwardTxt").gameObject.SetActive(true);
					historyData.RewardValue = 1;
				};

			itemTrans.Find ("RankingTxt").GetComponent<Text> ().text = historyData.NO.ToString ();
			// The title comes from billBoardTable.NameStrID looked up by RankID, then passed
			// through the string table.
			itemTrans.Find ("RankCategoryID").GetComponent<Text> ().text = Tables.instance.stringTable.getString(Tables.instance.billBoardTable.NameStrID[historyData.RankID]);
			itemTrans.Find ("Date").GetComponent<Text> ().text = getHistoryDate (historyData.RankDate, topRankType);
			// The reward is shown with group separators, for example 12500 becomes "12,500". This
			// label is visible only once the gift is taken.
			itemTrans.Find ("TakenAwardTxt").GetComponent<Text> ().text = historyData.RuleRewardValue.ToString ("#,##0");

			if(historyData.RewardValue == 0){
				Gift.onClick.AddListener (delegate() {
					var kv = new Dictionary<string, string>();
					kv["RankID"] = historyData.RankID.ToString();
					FantasyService.intstance.sendCommand(FantasyEnum.eC2S.TakenBillBoardReward, kv);
					switchGift();
				});
				AllGift += delegate() {
					switchGift();
				};
				Gift.gameObject.SetActive(true);
				itemTrans.Find ("TakenAwardTxt").gameObject.SetActive(false);
			}else{
				Gift.gameObject.SetActive(false);
				itemTrans.Find ("TakenAwardTxt").gameObject.SetActive(true);
			}
			item.SetActive (true);
		}
		// Shows all panel children except Accept All, whose visibility was already decided above.
		openUi (true);
	}
	

	private void openUi(bool op){
		foreach (Transform child in transform) {
			// Accept All is skipped so that opening or closing the panel does not override its own
			// state.
			if(child.name != "Accept All")
				child.gameObject.SetActive (op);
		}
	}

	/// <summary>
	/// RankDateによって getHistory Date
	/// </summary>
	private string getHistoryDate(int unixTime,int topRankType){

		// Daily
		if(topRankType == 0){
			// Daily shows the day before RankDate by subtracting 86400 seconds, one day.
			return GoldenUtility.ConvertToDateTime (unixTime - 86400).ToString("MM/dd/yyyy");
		}
		// Weekly
		else if(topRankType == 1){
			// Weekly shows two lines covering the seven days before RankDate, from RankDate minus
			// 7 days to RankDate minus 1 day.
			return GoldenUtility.ConvertToDateTime (unixTime).AddDays (-7).ToString("MM/dd/yyyy") + "\n~" + GoldenUtility.ConvertToDateTime (unixTime).AddDays (-1).ToString("MM/dd/yyyy");
		}
		// Monthly
		else{
			DateTime now = GoldenUtility.ConvertToDateTime (unixTime);
			// For any other type, the start is RankDate one month earlier, turned back into Unix
			// seconds and converted again. The end is the day before RankDate.
			int enddate = (int)(now.AddMonths (-1).Subtract (new DateTime (1970, 1, 1))).TotalSeconds;
			return GoldenUtility.ConvertToDateTime (enddate).ToString ("MM/dd/yyyy") + "\n~" + GoldenUtility.ConvertToDateTime (unixTime).AddDays (-1).ToString ("MM/dd/yyyy");
		}
	}

	private void destroyAllItem(){
		// Destroy takes effect at the end of the frame, so childCount does not shrink during the
		// loop and every child is visited.
		for (int i = 0; i < itemContentTrans.childCount; i++) {
			Destroy (itemContentTrans.GetChild (i).gameObject);
		}
	}

	/// <summary>
	/// x　ボタン
	/// </summary>
	public void closeBillBoardHistory(){
		// Closing hides the panel's children and also Accept All, which openUi skips.
		openUi (false);
		AcceptAllBtn.gameObject.SetActive(false);
	}
}
