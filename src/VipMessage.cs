/*
 * Shows the window for one VIP level and plays the VIP-up sound; the close and OK buttons both
 * hide it. The sprite is indexed by the level value, while the perks are read at the level's row
 * in the table.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// VIP訊息: shows one VIP level and what it gives (extra coins, lucky wheel bonus, friend limit,
/// bet range) from the VIP table.
/// </summary>
public class VipMessage : MonoBehaviour {

	void Awake(){
		transform.Find("Button_x").GetComponent<Button>().onClick.AddListener(closeUI);
		transform.Find("OKBtn").GetComponent<Button>().onClick.AddListener(closeUI);
	}

	public void openUI(int vipLevel){
		VIPOffer vipTable = Tables.instance.vipTable;
		// A level not in the table gives -1, and the indexed reads below then throw.
		int idx = vipTable.Level.IndexOf(vipLevel);

		transform.Find("VIP/diamond").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[vipLevel];
		transform.Find("VIP/Title").GetComponent<Text>().text = vipTable.getVipTitleForLanguage(vipLevel);
		transform.Find("Info/ExtraCoins/Text").GetComponent<Text>().text = "+" + vipTable.ExtraCoins[idx].ToString("0") + "%";
		transform.Find("Info/LuckyWheelBonus/Text").GetComponent<Text>().text = "x" + vipTable.LuckyWheelBonus[idx];
		transform.Find("Info/FriendLimits/Text").GetComponent<Text>().text = vipTable.FriendLimits[idx].ToString();
		transform.Find("Info/BetRange/Text").GetComponent<Text>().text = vipTable.BetRange[idx];

		TopLayer_AudioPool.instance.VipUp();
		gameObject.SetActive(true);
		transform.SetAsLastSibling();
	}

	private void closeUI(){
		TopLayer_AudioPool.instance.Exit_Click();
		gameObject.SetActive(false);
	}
}
