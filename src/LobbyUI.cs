using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's ad pop-up and friends window. The ads are asked for on entering the lobby; the
/// reply goes to advertisingUI.initAdvertisingData and then openAdvertisingUI.
/// </summary>
public class LobbyUI : MonoBehaviour {

	public static LobbyUI instance;

	public AdvertisingUI advertisingUI;
	public FriendsUI friendsUI;

	void Awake(){
		instance = this;
	}

	void Start(){
		transform.Find("Button_friends").GetComponent<Button>().onClick.AddListener(openFriendsUI);
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetAdvertisementData, null, false);
		// The first friend list only sets the friend count (FriendsUI.setFriendList).
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetFriendList, null, false);
	}

	/// <summary>
	/// 開啟廣告: triggerType is an AdvertisingUI.TriggerType value.
	/// </summary>
	public void openAdvertisingUI(int triggerType){
		advertisingUI.setAdvertisingUIAndOpen(triggerType);
	}

	public void openFriendsUI(){
		TopLayer_AudioPool.instance.PlatformStandard_Click();
		friendsUI.openUI();
	}

	void OnDestroy(){
		instance = null;
	}
}
