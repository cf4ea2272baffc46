/*
 * Scene-wide hub that holds references to the top-layer panels and forwards open, close and
 * refresh calls to them, so other code reaches each panel through Layer.instance. Awake keeps a
 * single instance, and most methods are one-line delegations.
 */
using UnityEngine;
using UnityEngine.UI;

public class Layer : MonoBehaviour {

	public static Layer instance;
	public PlayerInfoUI playerInfo;
	public MessageBox messageBox;
	public FantasyCashUI coinShop;
	public MailBox mailBox;
	public TopInfo topInfo;
	public VipMessage vipMessage;
	public WinEffectUI winEffectUI;
	public LevelUp levelUp;
	public Setting setting;
	public VIPUI vipUI;
	public ContestGameUI contestGameUI;
	public RewardUI rewardUI;

	//MOL
	public MOLWebView webViewShop;

	//CreateAccount
	public CreateAccount createAccountUI;

	//Marquee
	public Marquee marquee;
	
	void Awake(){
		
		// If another Layer already exists, this copy is destroyed before it can overwrite
		// instance, so the first one keeps serving.
		if( FindObjectsOfType(GetType()).Length > 1 )
		{
			DestroyImmediate(gameObject);
			return;
		}

		instance = this;

	}

	//開啟基本資料
	public void openPlayerInfoLayer(bool isOpen ,bool isFriend=false ,long friendGID = 0){
		
		playerInfo.isOpenPlayerInfoUI(isOpen,isFriend,friendGID);
	}
	
	public void updateProfileData(){
		
		// Refreshes only while the info panel is shown; a hidden panel is not updated.
		if(playerInfo.gameObject.activeSelf){
			playerInfo.profilePage.setPlayerInfo();
		}
	}
	
	public void updateRecordData(){
		
		if(playerInfo.gameObject.activeSelf){
			playerInfo.recodePage.setRecordInfo();
		}
	}
	
	
	public void openCoinShopUI(ShopTypeEnum type){

		coinShop.openShopUI(type);
	}
    
	public void openMissionRewardUI(long coin,string strID){
		rewardUI.openMissionRewardUI(coin,strID); 
	}

	public void openGiftRewardUI(long coin,int giftCount){
		rewardUI.openGiftRewardUI(coin,giftCount); 
	}

	public void openRewardEffectUI(long coin){
		rewardUI.openNormalRewardUI(coin);
	}

	public void openBillBoardRewardEffectUI(long rewardValue, long vipExtraBonus, string vipExtraBonusRule){
		rewardUI.openRankingRewardUI(rewardValue, vipExtraBonus, vipExtraBonusRule);
	}

	//開啟mailbox
	public void openMailBoxUI(){

		mailBox.openUI();
	}
	
	public void closeMailBoxUI(){
		mailBox.closeUI();
	}

	//開啟VIP訊息
	public void openvipMessage(int vipLevel){
		vipMessage.openUI(vipLevel);
	}

	public void setGiftUI(){
		mailBox.setGiftUI();
	}

	public void setFriendInviteUI(){
		mailBox.setFriendInviteUI();
	}
	//關閉所有開啟中得Layer
	public void closeAllTopLayer(){
		
		// Only these four panels are hidden here; the other referenced panels keep their current
		// state.
		playerInfo.gameObject.SetActive(false);

		coinShop.gameObject.SetActive(false);

		mailBox.gameObject.SetActive(false);

		topInfo.gameObject.SetActive(false);
	}
    
	public void isOpenTopInfo(bool isOpen){

		// Toggles the n_TopInfo child rather than the TopInfo object, so this does not reactivate
		// a TopInfo hidden by closeAllTopLayer.
		topInfo.n_TopInfo.gameObject.SetActive(isOpen);
	}

	public void openSettingUI(bool isOpen){		
		setting.gameObject.SetActive(true);
	}

	public void openVipUI(int vipLevel){
		vipUI.openUI(vipLevel);
	}

	public void setAccountPwd()
	{
		playerInfo.profilePage.setAccountCB();
	}

	public void opentCreateAccountUI()
	{
		createAccountUI.openCreateAccountUI();
	}
}
