/*
 * Runs the friends screen: Start looks up its widgets under the child "F" and wires their
 * handlers, and setFriendList builds one row per friend dictionary. Buttons send commands through
 * FantasyService to gift one friend, gift all, search by GID or add Facebook friends.
 * setSearchedFriend takes a search result back and hides the spinner that the search click showed.
 * A second popup lists Facebook friends as toggles; their checked IDs collect in
 * selectedFBFriendIDList until the follow button sends them. setFriendList rebuilds
 * Button_giftAnimators and needSendGiftCount, and the gift-all coroutine reads that list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FriendsUI : MonoBehaviour {
	[SerializeField]
	public GameObject friendBtn;
	[SerializeField]
	public GameObject fbFriendBtn;
	[SerializeField]
	public GameObject emptyPanel;
	[SerializeField]
	private GameObject friendScrollContent;
	private InputField searchGIDTxt;
	private Text searchGIDPlaceholderTxt;
	private Button searchPlayerByGIDBtn;
	private GameObject searchCircle;
	private Button showOnlinePlayerBtn; //開始配對按鈕
	private Button ShowFBPlayBtn; //邀請好友按鈕
	private GameObject noFriendTxt; //沒有好友文字
	private GameObject whoPlayPanel; //邀請好友面板
	private GameObject whoPlayMainPanel; //邀請好友的好友
	private Button groupSendGiftBtn; //一鍵送禮

	[SerializeField]
	private Text friendNumberTxt; //好友數
	
	/// <summary>
	/// Index 0 is the normal search hint; index 1 is shown after a search finds nobody.
	/// </summary>
	private string[] searchGIDPlaceholderStringList;

	/// <summary>
	/// Facebook IDs checked in the popup, with no duplicates; cleared each time the popup opens.
	/// </summary>
	private List<string> selectedFBFriendIDList = new List<string> ();

	/// <summary>
	/// Gift buttons of the rows that could take a gift when the list was last built, used by the
	/// gift-all effect.
	/// </summary>
	private List<Button> Button_giftAnimators;
	/// <summary>
	/// Counts rows whose gift button was enabled; decides whether the gift-all button shows.
	/// </summary>
	private int needSendGiftCount;

	/// <summary>
	/// Makes the first setFriendList call update only the friend count, without building rows.
	/// </summary>
	private bool theFirstTime = true;

	public  GameObject F;
	/// <summary>
	/// Every lookup and listener here must be in place before setFriendList, setSearchedFriend or
	/// openUI run, since they use these fields without null checks.
	/// </summary>
	void Start () {

		F = transform.Find ("F").gameObject;

		searchGIDTxt = F.transform.Find ("searchGIDTxt").GetComponent<InputField> ();
		searchGIDPlaceholderTxt = F.transform.Find ("searchGIDTxt/Placeholder").GetComponent<Text> ();
		searchCircle = F.transform.Find ("circle").gameObject;
		searchPlayerByGIDBtn = F.transform.Find ("searchPlayerByGIDBtn").GetComponent<Button> ();
		showOnlinePlayerBtn = F.transform.Find ("Button_invite_friends").GetComponent<Button> ();
		ShowFBPlayBtn = F.transform.Find ("FriendScrollView/Viewport/Content/Button_Who'sPlay?").GetComponent<Button> ();
		whoPlayPanel = F.transform.Find ("who'splay").gameObject;
		whoPlayMainPanel = whoPlayPanel.transform.Find ("fb_f/Scroll View/Viewport/Content").gameObject;
		noFriendTxt = F.transform.Find ("NoFriendTxt").gameObject;


		searchPlayerByGIDBtn.onClick.AddListener (searchPlayerByGIDBtn_OnClick);
		searchGIDTxt.onValueChanged.AddListener (searchGIDTxt_onValueChanged);
		searchGIDTxt.onEndEdit.AddListener (searchGIDTxt_onEndEdit);
		whoPlayPanel.transform.Find ("fb_f/Button_x").GetComponent<Button> ()
			.onClick.AddListener (() => {
				TopLayer_AudioPool.instance.Exit_Click();
				whoPlayPanel.gameObject.SetActive (false);	
		});
		showOnlinePlayerBtn.onClick.AddListener (showOnlinePlayerBtn_OnClick);
		ShowFBPlayBtn.onClick.AddListener (ShowFBPlayBtn_OnClick);
		groupSendGiftBtn = F.transform.Find ("Button_groupgift").GetComponent<Button> ();
		groupSendGiftBtn.onClick.AddListener (() => {
				StartCoroutine(groupSendGiftBtn_OnClick());	
		});
		whoPlayPanel.transform.Find ("fb_f/Button_x").GetComponent<Button> ()
			.onClick.AddListener (() => {
				TopLayer_AudioPool.instance.Exit_Click();
				whoPlayPanel.SetActive (false);	
		});
		whoPlayPanel.transform.Find ("fb_f/Button_follow").GetComponent<Button> ()
			.onClick.AddListener (whoPlayPopPanel_Follow_OnClick);

		searchGIDPlaceholderStringList = new string[]{Tables.instance.stringTable.getString("1003000"),Tables.instance.stringTable.getString("1003001")};
		searchGIDPlaceholderTxt.text = searchGIDPlaceholderStringList [0];

		Button_giftAnimators = new List<Button> ();

		// Clears any rows already under the list content before the first real list arrives.
		clearFriendPanels ();
		
	}

	/// <summary>
	/// Each entry must be a Dictionary&lt;string,object&gt; with the keys read below; GID and Coin
	/// are cast straight to long, and the date fields are Unix seconds compared with the current
	/// UTC time.
	/// </summary>
	public void setFriendList(List<object> friendList){
		needSendGiftCount = 0;
		string str = string.Format (Tables.instance.stringTable.getString("1003011")+ "({0})", friendList.Count.ToString());
		friendNumberTxt.text = str;
		if (theFirstTime) {
			theFirstTime = false;
			return;
		}
		// Current UTC time in Unix seconds; both date checks below measure against it.
		double now = GoldenUtility.ConvertToUnixTimestamp (System.DateTime.UtcNow);
		// 沒好友時顯示對戰
		if (friendList.Count > 0) {
			showOnlinePlayerBtn.gameObject.SetActive (false);
		} else {
			showOnlinePlayerBtn.gameObject.SetActive (true);
		}



		// Rows from the previous call are removed and the gift list reset, so calling this again
		// replaces the list.
		clearFriendPanels ();
		Button_giftAnimators.Clear ();

		foreach (Dictionary<string,object> friend in friendList) {
			GameObject _friendBtn = Instantiate(friendBtn);
			string FB = friend["FB"].ToString();
			int head = int.Parse(friend["ProfilePic"].ToString());
			string name = GoldenUtility.getPlayerNameLength(friend["PlayerName"].ToString(),false);
			long GID = (long)friend["GID"];

			_friendBtn.transform.SetParent(friendScrollContent.transform);
			_friendBtn.transform.localPosition = new Vector3(0,0,0);
			_friendBtn.transform.localScale = new Vector3(1,1,1);
			_friendBtn.transform.Find ("friend/nameTxt").GetComponent<Text> ().text = name;
			Image vipDiamond = _friendBtn.transform.Find ("friend/vip/DiamondImg").GetComponent<Image>();
			// VIP is used directly as an index into vipDiamondImgList.
			vipDiamond.sprite = Fantasy.instance.vipDiamondImgList [int.Parse (friend ["VIP"].ToString ())];
			_friendBtn.transform.Find ("friend/flag").GetComponent<Image>().sprite = CountryFlag.instance.getCountryFlagByName (friend ["Country"].ToString ());
			StartCoroutine(setHeadImg(_friendBtn.transform.Find("friend/headmask/headImg").gameObject,FB,head));
			if(FB == string.Empty){
				_friendBtn.transform.Find("friend/fb").gameObject.SetActive(false);
			}else{
				_friendBtn.transform.Find("friend/fb").gameObject.SetActive(true);
			}
			_friendBtn.transform.Find("friend/coin/Text").GetComponent<Text>().text = GoldenUtility.getTransformCoinKMB((long)friend["Coin"]);
			
			// GID is a per-iteration local, so each row's click opens its own friend.
			_friendBtn.GetComponent<Button>().onClick.AddListener(()=>{onClickFriendItem(GID);});

			double t2 = double.Parse(friend["FriendSendGiftDate"].ToString());
			// Seconds since this friend last sent a gift. Example: 90000 s is 1.04 days, giving
			// "1" plus string 1003015; 7200 s is 0 days and 2 hours, giving "2" plus string
			// 1003013; under one hour gives "1 " plus string 1003012; 30 days or more gives "30+
			// ".
			double t3 = now-t2;
			TimeSpan t4 = TimeSpan.FromSeconds(t3);
			_friendBtn.transform.Find ("friend/gotGiftTxt").GetComponent<Text> ().text = Tables.instance.stringTable.getString("1003003") + ": " + ((int)t4.TotalDays >= 30 ? "30+ " + Tables.instance.stringTable.getString("1003015") : (int)t4.TotalDays >= 1 ? ((int)t4.TotalDays).ToString() + Tables.instance.stringTable.getString("1003015") : (int)t4.TotalDays > 0 ? ((int)t4.TotalDays).ToString() + Tables.instance.stringTable.getString("1003014") : (int)t4.TotalHours >= 1 ? ((int)t4.TotalHours).ToString() + Tables.instance.stringTable.getString("1003013") : "1 " + Tables.instance.stringTable.getString("1003012"));

			Button giftBtn = _friendBtn.transform.Find("friend/Button_gift").GetComponent<Button>();
			// The button is enabled only when our last gift to this friend is more than 86400 s
			// (24 hours) old. Example: now 100000 and SendGiftDate 10000 gives 10000 < 13600, so
			// it is enabled.
			if(double.Parse(friend["SendGiftDate"].ToString()) < ( now - 86400 ) ){
				needSendGiftCount +=1;
				giftBtn.interactable = true;
				giftBtn.onClick.AddListener(()=>{StartCoroutine(giftBtn_onClick(GID,giftBtn));});
				Button_giftAnimators.Add(_friendBtn.transform.Find("friend/Button_gift").GetComponent<Button>());
			}else{
				giftBtn.interactable = false;
			}
		}
		// Three rows or fewer turn scrolling off. An empty list shows the no-friend text and the
		// match button and hides gift-all.
		if (friendList.Count <= 3) {
			F.transform.Find ("FriendScrollView").GetComponent<ScrollRect> ().enabled = false;
			if (friendList.Count < 1) {
				noFriendTxt.SetActive (true);
				showOnlinePlayerBtn.gameObject.SetActive (true);
				groupSendGiftBtn.gameObject.SetActive (false);
			} else {
				noFriendTxt.SetActive (false);
				groupSendGiftBtn.gameObject.SetActive (needSendGiftCount >= 1);
			}
		} else {
			F.transform.Find ("FriendScrollView").GetComponent<ScrollRect> ().enabled = true;
			noFriendTxt.SetActive (false);
			showOnlinePlayerBtn.gameObject.SetActive (false);
			// The check just below sets the final state: gift-all stays visible only if some row
			// can take a gift.
			groupSendGiftBtn.gameObject.SetActive (true);
			if (needSendGiftCount >= 1) {
				groupSendGiftBtn.gameObject.SetActive (true);
			} else {
				groupSendGiftBtn.gameObject.SetActive (false);
			}
		}
	}


	/// <summary>
	/// Reply to searchPlayerByGIDBtn_OnClick. An empty list means no match; otherwise the first
	/// entry's GID opens the player info layer.
	/// </summary>
	public  void  setSearchedFriend(List<object> data){
		searchGIDTxt.text = string.Empty;
		if (data.Count == 0) {
			Lobby_AudioPool.instance.SurchFail();
			searchGIDPlaceholderTxt.text = searchGIDPlaceholderStringList[1];
		} else {
			Lobby_AudioPool.instance.SurchSuccess();
			searchGIDPlaceholderTxt.text = searchGIDPlaceholderStringList[0];
			Layer.instance.openPlayerInfoLayer(true,true,(long)((Dictionary<string,object>)data[0])["GID"]);
		}
		// Hidden in both cases so the spinner shown by the search click never stays on.
		searchCircle.SetActive(false);
	}


	
	/// <summary>
	/// With a Facebook ID, the picture is downloaded and made into a sprite with its pivot at the
	/// bottom-left corner. Otherwise headID indexes the built-in head list.
	/// </summary>
	IEnumerator setHeadImg(GameObject headObj,string fbID,int headID){
		Image headImg = headObj.GetComponent<Image>();
		if(fbID != string.Empty){
			WWW img = new WWW(GoldenUtility.getFaceBookPictureURL(fbID));
			yield return img;
			headImg.sprite = Sprite.Create(img.texture,new Rect(0, 0, img.texture.width, img.texture.height), Vector2.zero);
		}else{
			headImg.sprite = Fantasy.instance.headImgList[headID];
		}
	}
	
	/// <summary>
	/// Starts at index 1, so the child at index 0 is kept. Destroy only takes effect at the end of
	/// the frame, so childCount stays the same while this loop runs.
	/// </summary>
	void clearFriendPanels(){
		for(int i=1; i < friendScrollContent.transform.childCount; i++){
			GameObject bag =  friendScrollContent.transform.GetChild(i).gameObject;
			Destroy(bag);
		}
	}
	
	void onClickFriendItem(long GID){
		TopLayer_AudioPool.instance.PlatformStandard_Click ();
		Layer.instance.openPlayerInfoLayer (true, true, GID);
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// Asks the server for the friend list, then shows the panel and reloads the text of every
	/// object tagged for language switching.
	/// </summary>
	public void openUI(){
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetFriendList,null,true);
		F.SetActive (true);
		GameObject[] objArr = GameObject.FindGameObjectsWithTag ("LanguageSwitchTag");
		foreach (GameObject obj in objArr) {
			obj.GetComponent<LanguageSwitchObject> ().ReloadLanguage ();
		}
	}
	
	/// <summary>
	/// Reports this component's own object, not the "F" panel that openUI turns on.
	/// </summary>
	public bool isOpenUI(){
		return this.gameObject.activeSelf;
	}

	public  void showOnlinePlayerBtn_OnClick(){
		// Runs whatever handlers are on the online title button, as if it had been clicked.
		Online.instance.onlineTitle.onClick.Invoke ();
		TopLayer_AudioPool.instance.PlatformStandard_Click ();
	}

	/// <summary>
	/// The selection is cleared before the list is rebuilt, because every new toggle starts with
	/// its check mark hidden.
	/// </summary>
	public  void   ShowFBPlayBtn_OnClick(){
		TopLayer_AudioPool.instance.PlatformStandard_Click ();
		whoPlayPopPanel_OpenUI (true);
		selectedFBFriendIDList.Clear ();

		List<FBFriendData> fbFriendList = FB_Manager.inst.getFBFriendList();
		setFBFriendList (fbFriendList);
	}

	/// <summary>
	/// Unlike clearFriendPanels, this removes every child, including index 0.
	/// </summary>
	public void setFBFriendList(List<FBFriendData> FBFriendList){
		for(int i=0; i < whoPlayMainPanel.transform.childCount; i++){
			GameObject bag =  whoPlayMainPanel.transform.GetChild(i).gameObject;
			Destroy(bag);
		}
		Transform thisTransform = whoPlayMainPanel.transform;
		foreach (FBFriendData fbFriend in FBFriendList) {
			// Only the part of the id before the first '@' is used, both for the picture and as
			// the ID that is sent.
			string fbid = fbFriend.id.Split ('@') [0];
			GameObject item = Instantiate (fbFriendBtn);
			item.transform.Find ("NameTxt").GetComponent<Text> ().text = fbFriend.name;
			StartCoroutine(setHeadImg(item.transform.Find("mask/photo").gameObject,fbid,0));
			item.transform.Find ("check_light/check").gameObject.SetActive (false);
			item.transform.GetComponent<Toggle> ().onValueChanged.AddListener (
				(bool isOn) => {
					whoPlayPopPanel_fbFriendBtn_Onclick (isOn, item.transform.Find ("check_light/check").gameObject, fbid);
				}
			);
			item.transform.SetParent (thisTransform);
			item.transform.localPosition = new Vector3 (0, 0, 0);
			item.transform.localScale = new Vector3 (1, 1, 1);
		}
	}

	/// <summary>
	/// The effect plays on each remembered button that is still enabled. Buttons already used one
	/// by one are disabled, so they are skipped. One SendGiftAll command covers everyone.
	/// </summary>
	IEnumerator groupSendGiftBtn_OnClick(){
		Lobby_AudioPool.instance.SendGift_Click ();
		foreach (Button item in Button_giftAnimators) {
			if (item.interactable) {
				item.transform.Find ("FX_Explosion").gameObject.SetActive (true);
			}
		}
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.SendGiftAll,null,false);
		yield return new WaitForSeconds (1.5f);
		foreach (Button item in Button_giftAnimators) {
			if (item.interactable) {
				item.transform.Find ("FX_Explosion").gameObject.SetActive (false);
			}
		}
	}
	/// <summary>
	/// The interactable check stops a second send if the coroutine starts again before the button
	/// is disabled.
	/// </summary>
	IEnumerator giftBtn_onClick(long GID,Button giftBtn){
		if (!giftBtn.interactable) {
			yield break;
		}
		Lobby_AudioPool.instance.SendGift_Click ();
		Dictionary<string,string> data = new Dictionary<string, string>();
		data["TARGETGID"] = GID.ToString();
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.SendGift,data,false);
		// Disabled straight after sending, so this row cannot send again until the list is
		// rebuilt.
		giftBtn.interactable = false;
		giftBtn.transform.Find ("FX_Explosion").gameObject.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		giftBtn.transform.Find ("FX_Explosion").gameObject.SetActive (false);
	}

	/// <summary>
	/// Keeps the field numeric. It is cut to 30 characters, and if the text then fails to parse as
	/// a long the last typed character is dropped. Example: "12a" becomes "12". A 20th digit goes
	/// past the range of long, fails to parse, and is dropped as well.
	/// </summary>
	public void searchGIDTxt_onValueChanged(string str){
		if (str.Length > 30) {
			searchGIDTxt.text = str.Substring(0,30);
		}

		if (str == string.Empty) {
			return;
		}

		long result;
		if (!long.TryParse (searchGIDTxt.text, out result)) {
			searchGIDTxt.text = (str.Substring (0, str.Length - 1));
		}
	}
	/// <summary>
	/// Puts back the normal hint, replacing the not-found hint from a failed search.
	/// </summary>
	public  void  searchGIDTxt_onEndEdit(string str){
		searchGIDPlaceholderTxt.text = searchGIDPlaceholderStringList [0];
	}
	/// <summary>
	/// Empty or non-numeric text sends nothing. Otherwise the spinner shows until setSearchedFriend
	/// hides it.
	/// </summary>
	public  void  searchPlayerByGIDBtn_OnClick(){
		Debug.Log ("searchPlayerByGIDBtn_OnClick ");
		TopLayer_AudioPool.instance.PlatformStandard_Click ();
		if (searchGIDTxt.text == string.Empty) {
			return;
		}
		long result;
		if (!long.TryParse (searchGIDTxt.text,out result)) {
			return;
		}
		searchCircle.SetActive(true);
		Dictionary<string,string> data = new Dictionary<string, string>();
		data["PlayerGID"] = searchGIDTxt.text;
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.SearchPlayerByGID,data,false);
	}

	/// <summary>
	/// With nothing selected no command is sent. The IDs go as one JSON array string under
	/// FBFriendUIDList.
	/// </summary>
	private void  whoPlayPopPanel_Follow_OnClick(){
		TopLayer_AudioPool.instance.PlatformStandard_Click ();
		if (selectedFBFriendIDList.Count <= 0) {
			return;
		}
		Dictionary<string,string> data = new Dictionary<string, string> ();
		data ["FBFriendUIDList"] = MiniJSON.Json.Serialize (selectedFBFriendIDList);
		FantasyService.intstance.sendCommand (FantasyEnum.eC2S.AddFBFriends, data, true);
	}

	public void whoPlayPopPanel_OpenUI(bool _isOpen){
		whoPlayPanel.SetActive (_isOpen);
		GameObject[] langSwitchArr = GameObject.FindGameObjectsWithTag ("LanguageSwitchTag");
		foreach (GameObject obj in langSwitchArr) {
			obj.GetComponent<LanguageSwitchObject> ().ReloadLanguage ();
		}
	}
	/// <summary>
	/// The Contains checks keep the list free of duplicates, and unchecking an ID that was never
	/// added does nothing.
	/// </summary>
	private void whoPlayPopPanel_fbFriendBtn_Onclick(bool isOn, GameObject check,string fbID){
		check.SetActive (isOn);
		TopLayer_AudioPool.instance.PlatformStandard_Click ();
		if (isOn) {
			if (!selectedFBFriendIDList.Contains (fbID)) {
				selectedFBFriendIDList.Add (fbID);
			}
		} else {
			if (selectedFBFriendIDList.Contains (fbID)) {
				selectedFBFriendIDList.Remove (fbID);
			}
		}
	}
}
