using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 信箱: the gift page (Fantasy.instance.data.giftList) and the friend invite page
/// (Fantasy.instance.data.friendInviteList). Opening asks the server for both lists; the replies
/// fill the pages through setGiftUI and setFriendInviteUI.
/// </summary>
public class MailBox : MonoBehaviour {

	[SerializeField]
	private GameObject giftItem;		//禮物列
	[SerializeField]
	private Transform giftContent;
	[SerializeField]
	private GameObject inviteItem;		//好友邀請列
	[SerializeField]
	private Transform inviteContent;

	private GameObject giftPage;
	private GameObject invitePage;

	void Awake(){
		giftPage = transform.Find("GiftPage").gameObject;
		invitePage = transform.Find("FollowPlayerPage").gameObject;

		transform.Find("Button_x").GetComponent<Button>().onClick.AddListener(() => {
			TopLayer_AudioPool.instance.Exit_Click();
			closeUI();
		});
		transform.Find("Tab/GiftBtn").GetComponent<Button>().onClick.AddListener(() => {
			TopLayer_AudioPool.instance.PlatformStandard_Click();
			openPage(MailUI.GiftPage);
		});
		transform.Find("Tab/FollowPlayerBtn").GetComponent<Button>().onClick.AddListener(() => {
			TopLayer_AudioPool.instance.PlatformStandard_Click();
			openPage(MailUI.FollowPlayerPage);
		});
		giftPage.transform.Find("ReceiveAllBtn").GetComponent<Button>().onClick.AddListener(onClickReceiveAll);
	}

	public void openUI(){
		gameObject.SetActive(true);
		transform.SetAsLastSibling();
		openPage(MailUI.GiftPage);

		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetGiftData, null, true);
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetFriendInviteList, null, false);

		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("LanguageSwitchTag")) {
			obj.GetComponent<LanguageSwitchObject>().ReloadLanguage();
		}
	}

	/// <summary>
	/// Closing asks again for the unread counts, so the mail badge follows what was claimed.
	/// </summary>
	public void closeUI(){
		gameObject.SetActive(false);
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetMissMessageCount, null, false);
	}

	private void openPage(MailUI page){
		giftPage.SetActive(page == MailUI.GiftPage);
		invitePage.SetActive(page == MailUI.FollowPlayerPage);
		transform.Find("Tab/GiftBtn").GetComponent<Button>().interactable = page != MailUI.GiftPage;
		transform.Find("Tab/FollowPlayerBtn").GetComponent<Button>().interactable = page != MailUI.FollowPlayerPage;
	}

	/// <summary>
	/// 設定禮物列表: a gift not taken yet (TakenTime 0) has a claim button.
	/// </summary>
	public void setGiftUI(){
		clearContent(giftContent);

		List<GiftInfo> giftInfoList = Fantasy.instance.data.giftList.giftInfoList;
		for (int i = 0; i < giftInfoList.Count; i++) {
			GiftInfo info = giftInfoList[i];
			GameObject item = newItem(giftItem, giftContent);

			item.transform.Find("head/picture").GetComponent<Image>().sprite = Fantasy.instance.headImgList[info.HeadImgID];
			item.transform.Find("nameTxt").GetComponent<Text>().text = info.PlayerName;
			item.transform.Find("descTxt").GetComponent<Text>().text = info.Description;
			item.transform.Find("coin/Text").GetComponent<Text>().text = info.Coin.ToString("#,##0");

			bool isTaken = info.TakenTime != 0;
			item.transform.Find("GetBtn").gameObject.SetActive(!isTaken);
			item.transform.Find("TakenTxt").gameObject.SetActive(isTaken);
			if (!isTaken) {
				int giftNo = info.GiftNO;
				item.transform.Find("GetBtn").GetComponent<Button>().onClick.AddListener(() => {
					onClickGetGift(giftNo);
				});
			}
		}

		giftPage.transform.Find("ReceiveAllBtn").GetComponent<Button>().interactable = Fantasy.instance.data.giftList.getGiftNotyet() > 0;
		giftPage.transform.Find("EmptyTxt").gameObject.SetActive(giftInfoList.Count == 0);
	}

	/// <summary>
	/// 設定好友邀請列表: an invite still waiting (Status 0) can be accepted or refused.
	/// </summary>
	public void setFriendInviteUI(){
		clearContent(inviteContent);

		List<FriendInviteData> inviteList = Fantasy.instance.data.friendInviteList.inviteInfoList;
		for (int i = 0; i < inviteList.Count; i++) {
			FriendInviteData info = inviteList[i];
			GameObject item = newItem(inviteItem, inviteContent);

			item.transform.Find("head/picture").GetComponent<Image>().sprite = Fantasy.instance.headImgList[info.HeadImgID];
			item.transform.Find("nameTxt").GetComponent<Text>().text = info.PlayerName;
			item.transform.Find("levelTxt").GetComponent<Text>().text = info.Level.ToString();
			item.transform.Find("vip").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[info.VIP];

			bool isWaiting = info.Status == 0;
			item.transform.Find("AcceptBtn").gameObject.SetActive(isWaiting);
			item.transform.Find("CancelBtn").gameObject.SetActive(isWaiting);

			long gid = info.GID;
			item.transform.Find("AcceptBtn").GetComponent<Button>().onClick.AddListener(() => {
				onClickInvite(FantasyEnum.eC2S.AddFriend, gid, item);
			});
			item.transform.Find("CancelBtn").GetComponent<Button>().onClick.AddListener(() => {
				onClickInvite(FantasyEnum.eC2S.CancelFriendInvite, gid, item);
			});
		}

		invitePage.transform.Find("EmptyTxt").gameObject.SetActive(inviteList.Count == 0);
	}

	private void onClickGetGift(int giftNo){
		TopLayer_AudioPool.instance.OpenGift_Click();
		Dictionary<string, string> d = new Dictionary<string, string>();
		d["NO"] = giftNo.ToString();
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetGift, d, true);
	}

	private void onClickReceiveAll(){
		TopLayer_AudioPool.instance.OpenGift_Click();
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.ReceivedAllGift, null, true);
	}

	/// <summary>
	/// Accepting adds the inviter as a friend, refusing cancels the invite; either way the row goes.
	/// </summary>
	private void onClickInvite(FantasyEnum.eC2S comm, long gid, GameObject item){
		TopLayer_AudioPool.instance.PlatformStandard_Click();
		Dictionary<string, string> d = new Dictionary<string, string>();
		d["FriendGID"] = gid.ToString();
		FantasyService.intstance.sendCommand(comm, d, true);
		Destroy(item);
	}

	private GameObject newItem(GameObject prefab, Transform content){
		GameObject item = Instantiate(prefab);
		item.transform.SetParent(content);
		item.transform.localPosition = new Vector3(0, 0, 0);
		item.transform.localScale = new Vector3(1, 1, 1);
		item.SetActive(true);
		return item;
	}

	private void clearContent(Transform content){
		for (int i = 0; i < content.childCount; i++) {
			Destroy(content.GetChild(i).gameObject);
		}
	}
}
