/*
 * Fills and shows the VIP levels window. openUI clears the last opening's rows and builds one row
 * per entry of the table's Level list from the vipItem template. It then sets the header and
 * points bar and reloads language-tagged texts. The per-level lists are read by row index i, while
 * sprites are indexed by the level value itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The VIP levels table: one row a level from Tables.instance.vipTable, the player's level marked,
/// and the bar of VIP points toward the next level.
/// </summary>
public class VIPUI : MonoBehaviour {

	[SerializeField]
	private GameObject vipItem;		//VIP列
	[SerializeField]
	private Transform vipContent;

	void Awake(){
		transform.Find("Button_x").GetComponent<Button>().onClick.AddListener(closeUI);
	}

	public void openUI(int vipLevel){
		VIPOffer vipTable = Tables.instance.vipTable;

		// Destroy takes effect at the end of the frame, so childCount stays the same here and the
		// index loop reaches every old row.
		for (int i = 0; i < vipContent.childCount; i++) {
			Destroy(vipContent.GetChild(i).gameObject);
		}

		for (int i = 0; i < vipTable.Level.Count; i++) {
			int level = vipTable.Level[i];
			GameObject item = Instantiate(vipItem);
			item.transform.SetParent(vipContent);
			item.transform.localPosition = new Vector3(0, 0, 0);
			item.transform.localScale = new Vector3(1, 1, 1);
			item.SetActive(true);

			// vipDiamondImgList is indexed by the level number, not the row, so every level value
			// must be a valid index into it.
			item.transform.Find("diamond").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[level];
			item.transform.Find("Title").GetComponent<Text>().text = vipTable.getVipTitleForLanguage(level);
			item.transform.Find("TotalExp").GetComponent<Text>().text = vipTable.TotalExp[i].ToString("#,##0");
			item.transform.Find("ExtraCoins").GetComponent<Text>().text = "+" + vipTable.ExtraCoins[i].ToString("0") + "%";
			item.transform.Find("LuckyWheelBonus").GetComponent<Text>().text = "x" + vipTable.LuckyWheelBonus[i];
			item.transform.Find("FriendLimits").GetComponent<Text>().text = vipTable.FriendLimits[i].ToString();
			item.transform.Find("BetRange").GetComponent<Text>().text = vipTable.BetRange[i];
			item.transform.Find("Now").gameObject.SetActive(level == vipLevel);
		}

		//目前VIP點數
		int idx = vipTable.Level.IndexOf(vipLevel);
		long nowExp = Fantasy.instance.playerData.VIP_EXP;
		transform.Find("VIP/diamond").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[vipLevel];
		transform.Find("VIP/Title").GetComponent<Text>().text = vipTable.getVipTitleForLanguage(vipLevel);
		// This branch is taken when a level above exists. A vipLevel missing from the table gives
		// idx -1, which still takes this branch whenever the table has any row.
		if (idx + 1 < vipTable.Level.Count) {
			long nextExp = vipTable.getNextLevleUpExp(vipLevel);
			// E.g. 1,500 points toward 6,000 fills a quarter of the bar.
			transform.Find("VIP/bar/barImg").GetComponent<Image>().fillAmount = (float)nowExp / nextExp;
			transform.Find("VIP/bar/Text").GetComponent<Text>().text = nowExp.ToString("#,##0") + "/" + nextExp.ToString("#,##0");
		} else {
			//最高等級
			transform.Find("VIP/bar/barImg").GetComponent<Image>().fillAmount = 1;
			transform.Find("VIP/bar/Text").GetComponent<Text>().text = nowExp.ToString("#,##0");
		}

		gameObject.SetActive(true);
		transform.SetAsLastSibling();
		// The window is activated first because FindGameObjectsWithTag finds only active objects,
		// so the window's own tagged texts are included.
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("LanguageSwitchTag")) {
			obj.GetComponent<LanguageSwitchObject>().ReloadLanguage();
		}
	}

	private void closeUI(){
		TopLayer_AudioPool.instance.Exit_Click();
		gameObject.SetActive(false);
	}
}
