/*
 * Player profile panel with three tab buttons: profile, record and achievement. Each button's
 * Checkmark child marks the active tab, and onClickToogleBtn switches by button name, clearing the
 * other checkmarks and opening the matching page. isOpenPlayerInfoUI sets whose data is shown (the
 * player's own or a friend's GID) and activates the panel, whose OnEnable then forces the profile
 * tab. The achievement tab leaves this panel and opens the lobby's mission UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoUI : MonoBehaviour {

	private Button profileBtn;
	private Button recodeBtn;
	private Button achievementBtn;
	public ProfilePage profilePage;
	public RecodePage recodePage;
	public AchievementPage achievementPage;
	private bool isFriend;
	private long friendGID;

	/// <summary>
	/// Runs before OnEnable and Start, which both use these buttons.
	/// </summary>
	void Awake(){
		profileBtn = transform.Find("Button/ProfileBtn").GetComponent<Button>();
		recodeBtn = transform.Find("Button/RecodeBtn").GetComponent<Button>();
		achievementBtn = transform.Find("Button/AchievementBtn").GetComponent<Button>() ;
	}

	// Use this for initialization
	void Start () {
		addEventListener();
	}

	void OnEnable(){

		// Clearing the checkmark first gets past the early return in onClickToogleBtn, so the
		// profile page reopens each time the panel is enabled.
		profileBtn.transform.Find("Checkmark").gameObject.SetActive(false);
		onClickToogleBtn(profileBtn);
	}

	void addEventListener(){

		profileBtn.onClick.AddListener(()=>{TopLayer_AudioPool.instance.PlatformStandard_Click();onClickToogleBtn(profileBtn);});
		recodeBtn.onClick.AddListener(()=>{TopLayer_AudioPool.instance.PlatformStandard_Click();onClickToogleBtn(recodeBtn);});
		achievementBtn.onClick.AddListener(()=>{TopLayer_AudioPool.instance.PlatformStandard_Click();onClickToogleBtn(achievementBtn);});

		//close
		transform.Find("Button/Button_x").GetComponent<Button>().onClick.AddListener(()=>{TopLayer_AudioPool.instance.Exit_Click();isOpenPlayerInfoUI(false,false);});

	}

	/// <summary>
	/// Tabs are chosen by GameObject name; a button with any other name only gets its checkmark
	/// set.
	/// </summary>
	void onClickToogleBtn(Button obj){
		
		// Clicking the tab that is already selected does nothing.
		if(obj.transform.Find("Checkmark").gameObject.activeSelf){
			return;
		}
		
		switch (obj.name){
		case "ProfileBtn":
			recodeBtn.transform.Find("Checkmark").gameObject.SetActive(false);
			achievementBtn.transform.Find("Checkmark").gameObject.SetActive(false);

			openPlayerPage();
			break;
			
		case "RecodeBtn":
		
			profileBtn.transform.Find("Checkmark").gameObject.SetActive(false);
			achievementBtn.transform.Find("Checkmark").gameObject.SetActive(false);
			
			openRecodePage();
			break;
		case "AchievementBtn":
			profileBtn.transform.Find("Checkmark").gameObject.SetActive(false);
			recodeBtn.transform.Find("Checkmark").gameObject.SetActive(false);
			
			openAchievementPage();
			break;
		}
		
		
		obj.transform.Find("Checkmark").gameObject.SetActive(true);
	}

	void openPlayerPage(){
		profilePage.isOpenUI(true,isFriend,friendGID);
		recodePage.isOpenUI(false,0);

		//好友訊息不能看任務
		if(isFriend || Fantasy.instance.getSceneName()!="lobby" || FantasyLobby.instance.contest.gameObject.activeSelf) {
			achievementBtn.gameObject.SetActive(false);
		}else{
			achievementBtn.gameObject.SetActive(true);
		}
	}

	void openRecodePage(){
		profilePage.isOpenUI(false,isFriend,friendGID);

		// Records are fetched for the friend's GID on a friend panel, and for the player's own GID
		// otherwise.
		if(isFriend){
			recodePage.isOpenUI(true,friendGID);
		}else{
			recodePage.isOpenUI(true,Fantasy.instance.playerData.GID);
		}
	}
	
	void openAchievementPage(){

		//定位到成就、任務
		FantasyLobby.instance.openMissionUI();
		isOpenPlayerInfoUI(false,false);
	}

	/// <summary>
	/// 開啟個人訊息UI
	/// </summary>
	/// <param name="isOpen">開啟或關閉UI.</param>
	/// <param name="_isFriend">是否為好友訊息UI.</param>
	/// <param name="_friendGID">若為好友ID.</param>
	public void isOpenPlayerInfoUI(bool isOpen ,bool _isFriend,long _friendGID=0){
		// Stored before SetActive because activating the panel runs OnEnable, which opens the
		// profile page with these values.
		isFriend = _isFriend;
		friendGID = _friendGID;
		gameObject.SetActive(isOpen);
		
		if(isOpen)
		{
			// Each object with this tag must carry a LanguageSwitchObject; their texts are
			// reloaded every time the panel opens.
			foreach(GameObject obj in GameObject.FindGameObjectsWithTag("LanguageSwitchTag"))
			{				
				obj.GetComponent<LanguageSwitchObject>().ReloadLanguage();
			}
			
		}
	}

	/// <summary>
	/// 查詢播放單元是否在開啟狀態
	/// </summary>
	/// <returns><c>true</c>, if open ui was ised, <c>false</c> otherwise.</returns>
	/// <param name="type">Type.</param>
	public bool isOpenUI(PlayerUI type){

		bool isOpen = false;

		switch (type){
			case PlayerUI.profilePage:
				// A page counts as open only while both the page and this panel are active.
				isOpen = profilePage.gameObject.activeSelf && gameObject.activeSelf;
				break;
			case PlayerUI.recodePage:
				isOpen =  recodePage.gameObject.activeSelf && gameObject.activeSelf;
				break;
			case PlayerUI.achievementPage:
				isOpen = achievementPage.gameObject.activeSelf && gameObject.activeSelf;
				break;

		}

		return isOpen;

	}

	public void addFriendCallBack(){
		profilePage.addFriendCallBack();
	}
	
	public void removeFriendCallBack(){
		profilePage.removeFriendCallBack();
	}
}
