/*
 * Keeps the mail window's three tab pages in step with the lists held in Fantasy.instance.data.
 * Awake wires the close button, the tabs and claim-all once. openUI shows the gift page and asks
 * for data, and later calls to the set methods rebuild one page's rows from scratch. Row buttons
 * send commands keyed by the GID or gift number that was copied when the row was built. newItem
 * and clearContent are the only ways rows are added and removed, and every set method clears its
 * content before filling it again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 信箱: the gift page (Fantasy.instance.data.giftList), the friend invite page
/// (Fantasy.instance.data.friendInviteList) and the private message page
/// (Fantasy.instance.data.messageBoardPlayerList). Opening asks the server for the three lists; the
/// replies fill the pages through setGiftUI, setFriendInviteUI and setMessagePlayerUI.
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
	[SerializeField]
	private GameObject messageItem;		//私訊玩家列
	[SerializeField]
	private Transform messageContent;
	[SerializeField]
	private GameObject chatItem;		//對話的一則訊息
	[SerializeField]
	private Transform chatContent;

	/// <summary>
	/// The three pages are found once by child name in Awake, and openPage switches between them by
	/// these references.
	/// </summary>
	private GameObject giftPage;
	private GameObject invitePage;
	private GameObject messagePage;

	void Awake(){
		giftPage = transform.Find("GiftPage").gameObject;
		invitePage = transform.Find("FollowPlayerPage").gameObject;
		messagePage = transform.Find("MessagePage").gameObject;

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
		transform.Find("Tab/MessageBtn").GetComponent<Button>().onClick.AddListener(() => {
			TopLayer_AudioPool.instance.PlatformStandard_Click();
			openPage(MailUI.MessagePage);
		});
		giftPage.transform.Find("ReceiveAllBtn").GetComponent<Button>().onClick.AddListener(onClickReceiveAll);
	}

	/// <summary>
	/// Runs before any reply arrives, so the pages first show whatever rows they held when the
	/// window was last closed, until setGiftUI and the other set methods run again.
	/// </summary>
	public void openUI(){
		gameObject.SetActive(true);
		transform.SetAsLastSibling();
		openPage(MailUI.GiftPage);

		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetGiftData, null, true);
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetFriendInviteList, null, false);
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetMessagePlayerList, null, false);

		// Every object tagged LanguageSwitchTag in the scene is reloaded, not only those under
		// this window, so the texts match the current language each time the window opens.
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

	/// <summary>
	/// Exactly one page is active at a time, and its own tab button is made non-interactable, so
	/// the open tab cannot be pressed again while the other two stay pressable.
	/// </summary>
	private void openPage(MailUI page){
		giftPage.SetActive(page == MailUI.GiftPage);
		invitePage.SetActive(page == MailUI.FollowPlayerPage);
		messagePage.SetActive(page == MailUI.MessagePage);
		transform.Find("Tab/GiftBtn").GetComponent<Button>().interactable = page != MailUI.GiftPage;
		transform.Find("Tab/FollowPlayerBtn").GetComponent<Button>().interactable = page != MailUI.FollowPlayerPage;
		transform.Find("Tab/MessageBtn").GetComponent<Button>().interactable = page != MailUI.MessagePage;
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
			// The "#,##0" format groups digits with the current culture's separator, so 1234567
			// shows as "1,234,567".
			item.transform.Find("coin/Text").GetComponent<Text>().text = info.Coin.ToString("#,##0");

			bool isTaken = info.TakenTime != 0;
			item.transform.Find("GetBtn").gameObject.SetActive(!isTaken);
			item.transform.Find("TakenTxt").gameObject.SetActive(isTaken);
			if (!isTaken) {
				// The number is copied into a local so that each row's claim button sends its own
				// gift number.
				int giftNo = info.GiftNO;
				item.transform.Find("GetBtn").GetComponent<Button>().onClick.AddListener(() => {
					onClickGetGift(giftNo);
				});
			}
		}

		// Claim-all is enabled only when getGiftNotyet() reports at least one unclaimed gift. An
		// empty list leaves it disabled and shows EmptyTxt instead.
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
			// vipDiamondImgList is indexed directly by VIP, just as headImgList is by HeadImgID,
			// so a value outside either list throws when the row is built.
			item.transform.Find("vip").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[info.VIP];

			// For an invite whose Status is not 0 both buttons are hidden, although their
			// listeners are still added below.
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

	/// <summary>
	/// 設定私訊玩家列表: one row a player who wrote or was written to, with the count of unread
	/// messages; a row is read (its conversation shows) or deleted.
	/// </summary>
	public void setMessagePlayerUI(){
		clearContent(messageContent);

		List<PlayerMsgListData> playerList = Fantasy.instance.data.messageBoardPlayerList.playerListData;
		for (int i = 0; i < playerList.Count; i++) {
			PlayerMsgListData info = playerList[i];
			GameObject item = newItem(messageItem, messageContent);

			item.transform.Find("head/picture").GetComponent<Image>().sprite = Fantasy.instance.headImgList[info.HeadImgID];
			item.transform.Find("nameTxt").GetComponent<Text>().text = info.PlayerName;
			// The badge is hidden when there are no unread messages, and its count text is still
			// written, so a count of 0 sets "0" on a hidden badge.
			item.transform.Find("newMsg").gameObject.SetActive(info.NewMsgCount > 0);
			item.transform.Find("newMsg/countTxt").GetComponent<Text>().text = info.NewMsgCount.ToString();

			long gid = info.GID;
			item.transform.Find("ReadBtn").GetComponent<Button>().onClick.AddListener(() => {
				onClickChat(FantasyEnum.eC2S.GetMessageContent, gid);
			});
			item.transform.Find("DeleteBtn").GetComponent<Button>().onClick.AddListener(() => {
				onClickChat(FantasyEnum.eC2S.RemoveChatMsg, gid);
			});
		}

		messagePage.transform.Find("EmptyTxt").gameObject.SetActive(playerList.Count == 0);
	}

	/// <summary>
	/// 設定對話內容: the messages of one conversation, oldest first, each as "name: text".
	/// </summary>
	public void setChatUI(List<object> messageList){
		clearContent(chatContent);
		// Each element is cast to Dictionary<string, object> by the foreach. An element of another
		// type, or one missing "PlayerName" or "CONTENT", throws and stops the list partway
		// through.
		foreach (Dictionary<string, object> message in messageList) {
			GameObject item = newItem(chatItem, chatContent);
			item.GetComponent<Text>().text = message["PlayerName"] + ": " + message["CONTENT"];
		}
	}

	/// <summary>
	/// Reading and deleting send the same GID parameter and differ only in the command.
	/// </summary>
	private void onClickChat(FantasyEnum.eC2S comm, long gid){
		TopLayer_AudioPool.instance.PlatformStandard_Click();
		Dictionary<string, string> d = new Dictionary<string, string>();
		d["GID"] = gid.ToString();
		FantasyService.intstance.sendCommand(comm, d, true);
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
		// The row is removed as soon as the button is pressed, without waiting for the server's
		// answer.
		Destroy(item);
	}

	/// <summary>
	/// The row is parented after it is instantiated, then its local position and scale are reset so
	/// it fits the content. It is activated so that an inactive template still gives a visible row.
	/// </summary>
	private GameObject newItem(GameObject prefab, Transform content){
		GameObject item = Instantiate(prefab);
		item.transform.SetParent(content);
		item.transform.localPosition = new Vector3(0, 0, 0);
		item.transform.localScale = new Vector3(1, 1, 1);
		item.SetActive(true);
		return item;
	}

	/// <summary>
	/// Destroy takes effect only at the end of the frame, so childCount stays the same during this
	/// loop and every old row is reached by the forward loop.
	/// </summary>
	private void clearContent(Transform content){
		for (int i = 0; i < content.childCount; i++) {
			Destroy(content.GetChild(i).gameObject);
		}
	}
}
