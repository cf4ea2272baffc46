using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby scene's main object: its buttons open the lobby windows (slot lobby, contest, lucky
/// wheel, ranking, missions, sign-in award), and on entering it asks for the player, the daily bonus, the
/// sign-in award, the ranking rewards and the mission count. The replies come back through
/// openDailyBonusUI, signInAward, billBoard, setMissionInfo and the badges below.
/// </summary>
public class FantasyLobby : MonoBehaviour {

	/// <summary>
	/// 任務GoTo開啟的系統 (a mission's ToCompleteID).
	/// </summary>
	public enum SystemType {
		None = 0,
		SlotLobby = 1,
		LuckyWheel = 2,
		CoinShop = 3,
		Friends = 4,
		Contest = 5,
		BillBoard = 6,
		PlayerInfo = 7,
		VIP = 8,
		MailBox = 9,
		OnlinePlayer = 10,
	}

	public static FantasyLobby instance;

	public ContestUI contest;
	public LuckyWheel luckyWheel;
	public BillBoard billBoard;
	public NewMission mission;
	public SignInAward signInAward;

	[SerializeField]
	private GameObject dailyBonusUI;	//每日獎勵(開啟時複製)
	[SerializeField]
	private GameObject shopEffect;		//商店按鈕特效
	[SerializeField]
	private GameObject missionCount;	//任務按鈕提示
	[SerializeField]
	private GameObject rankingCount;	//排行榜按鈕提示
	[SerializeField]
	private GameObject luckyWheelFree;	//轉盤可免費轉
	[SerializeField]
	private Text luckyWheelCDText;		//轉盤免費倒數

	private bool hasMissionData = false;
	private bool isWaitMissionUI = false;
	private int missionPage = 1;

	/// <summary>
	/// Whether the player came back from a game (the ads of that trigger show then).
	/// </summary>
	public bool isBackFromGame;

	void Awake(){
		instance = this;
	}

	void Start(){
		// Entering the lobby: no game is on, its top bar shows and the loading screen finishes.
		isBackFromGame = Fantasy.instance.gameID > 0;
		Fantasy.instance.gameID = 0;
		// The lobby shows its own bar alone: a contest's result window leaves the in-game bar open.
		if (Layer.instance.topInfo.g_TopInfo.gameObject.activeSelf) {
			Layer.instance.topInfo.g_TopInfo.closeUI();
		}
		Layer.instance.topInfo.openUI();
		Layer.instance.topInfo.n_TopInfo.setMialCount();
		StartCoroutine(Loading.instance.gameLoad.percentToFull());
		transform.Find("Gamelobby/SlotBtn").GetComponent<Button>().onClick.AddListener(() => {
			Lobby_AudioPool.instance.IntoSlot_Click();
			Loading.instance.loadSlotLobby();
		});
		transform.Find("Gamelobby/ContestBtn").GetComponent<Button>().onClick.AddListener(openContestUI);
		transform.Find("Gamelobby/LuckyWheelBtn").GetComponent<Button>().onClick.AddListener(() => {
			OnClick_LuckyWheel(false);
		});
		transform.Find("LeftMenu/RankingBtn").GetComponent<Button>().onClick.AddListener(openBillBoardUI);
		transform.Find("LeftMenu/MissionBtn").GetComponent<Button>().onClick.AddListener(() => {
			TopLayer_AudioPool.instance.PlatformStandard_Click();
			openMissionUI();
		});
		transform.Find("LeftMenu/SignInBtn").GetComponent<Button>().onClick.AddListener(() => {
			TopLayer_AudioPool.instance.PlatformStandard_Click();
			signInAward.openUI(false);
		});

		Lobby_AudioPool.instance.BGM_Lobby();
		CheckAndUpdateLuckyWheelCoundDown();

		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetSignInAwardInfo, null, false);
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetDailyBonusInfo, null, false);
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetBillBoardExclamtion, null, false);
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetPlayerMissionCompleteCount, null, false);
		// The player read back last: a game or a contest left, or the day's bonus, may have moved the coins.
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.PlayerInfo, null, false);

		// A window that the player left a game or the slot lobby for opens again here.
		if (Fantasy.instance.isShowContestUI) {
			openContestUI();
		}
		if (Fantasy.instance.isShowCoinShop) {
			Fantasy.instance.isShowCoinShop = false;
			Layer.instance.openCoinShopUI(ShopTypeEnum.GiftPackage);
		}
	}

	#region 視窗
	/// <summary>
	/// 每日獎勵: a fresh copy each time, since DailyBonus destroys itself when collected.
	/// </summary>
	public void openDailyBonusUI(){
		GameObject obj = Instantiate(dailyBonusUI, transform);
		obj.SetActive(true);
	}

	/// <summary>
	/// 開啟幸運轉盤. With isLoginFB and no Facebook account yet, the Facebook login comes first
	/// and continueOpenLuckyWheel opens the wheel after it.
	/// </summary>
	public void OnClick_LuckyWheel(bool isLoginFB){
		if (isLoginFB && Fantasy.instance.playerData.FB == string.Empty) {
			FB_Manager.inst.FB_Init(true);
			return;
		}
		continueOpenLuckyWheel();
	}

	public void continueOpenLuckyWheel(){
		Lobby_AudioPool.instance.IntoLuckWheel_Click();
		luckyWheel.openUI();
	}

	/// <summary>
	/// 簽到獎勵: opens it when today's award is still to collect. With openLuckyWheel, closing it
	/// opens the lucky wheel. Returns whether it opened.
	/// </summary>
	public bool isCanOpenSignInAward(bool openLuckyWheel){
		if (!signInAward.chkCanOpen()) {
			return false;
		}
		// Collected within the last 24 hours: nothing to collect now.
		long lastDate = Fantasy.instance.playerData.CurrentSignUpDate;
		int nowTime = (int)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
		if (lastDate != 0 && nowTime <= lastDate + 24 * 60 * 60) {
			return false;
		}
		signInAward.openUI(openLuckyWheel);
		return true;
	}

	/// <summary>
	/// 錦標賽: the contest list comes back to ContestUI.openUI.
	/// </summary>
	public void openContestUI(){
		Lobby_AudioPool.instance.IntoTournament_Click();
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetContestInfo, null, true);
	}

	public void closeContestUI(){
		contest.closeUI();
	}

	/// <summary>
	/// 排行榜: the ranking list comes back to BillBoard.openUI.
	/// </summary>
	public void openBillBoardUI(){
		TopLayer_AudioPool.instance.PlatformStandard_Click();
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetRankingData, null, true);
	}

	/// <summary>
	/// 任務/成就: asks for the missions first; setMissionInfo opens the window on page (1 missions,
	/// other achievements).
	/// </summary>
	public void openMissionUI(int page = 1){
		missionPage = page;
		isWaitMissionUI = true;
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.OpenMissioUpdateInfo, null, true);
	}

	/// <summary>
	/// Mission data from the server (all missions, or the categories refreshed).
	/// </summary>
	public void setMissionInfo(Dictionary<string, object> data){
		mission.updatMissionInfo(data);
		hasMissionData = true;
		if (isWaitMissionUI) {
			isWaitMissionUI = false;
			mission.openUI(missionPage);
		}
		StartCoroutine(setMissionCount());
	}

	/// <summary>
	/// 任務GoTo: opens the system a mission asks for.
	/// </summary>
	public void openSystemUI(SystemType type){
		switch (type) {
			case SystemType.SlotLobby:
				Loading.instance.loadSlotLobby();
				break;
			case SystemType.LuckyWheel:
				OnClick_LuckyWheel(false);
				break;
			case SystemType.CoinShop:
				Layer.instance.openCoinShopUI(ShopTypeEnum.Coin);
				break;
			case SystemType.Friends:
				LobbyUI.instance.openFriendsUI();
				break;
			case SystemType.Contest:
				openContestUI();
				break;
			case SystemType.BillBoard:
				openBillBoardUI();
				break;
			case SystemType.PlayerInfo:
				Layer.instance.openPlayerInfoLayer(true);
				break;
			case SystemType.VIP:
				Layer.instance.openVipUI((int)Fantasy.instance.playerData.VIP);
				break;
			case SystemType.MailBox:
				Layer.instance.openMailBoxUI();
				break;
			case SystemType.OnlinePlayer:
				Online.instance.openOnlineUI();
				break;
		}
	}
	#endregion

	#region 大廳提示
	/// <summary>
	/// 任務提示: waits for a pending PlayerInfo reply (it brings the achievement count), then
	/// shows the badge when a mission or an achievement is left.
	/// </summary>
	public IEnumerator setMissionCount(){
		string comm = ((int)FantasyEnum.eC2S.PlayerInfo).ToString();
		while (FantasyService.intstance.postList.Contains(comm)) {
			yield return null;
		}
		bool hasCount = hasMissionData ? mission.hasMissionOrAchievementsCount() : Fantasy.instance.data.missionCount > 0;
		missionCount.SetActive(hasCount);
	}

	/// <summary>
	/// 排行榜提示: shown while any ranking prize is unclaimed.
	/// </summary>
	public void setRannkingCount(){
		rankingCount.SetActive(billBoard.billBoardRewardDataCS != null && billBoard.billBoardRewardDataCS.isHasRankingReward());
	}

	public void setShopEffectOpen(bool isOpen){
		shopEffect.SetActive(isOpen);
	}

	/// <summary>
	/// 轉盤按鈕: "free" once FreeWheelTime has passed, otherwise a countdown to it.
	/// </summary>
	public void CheckAndUpdateLuckyWheelCoundDown(){
		int nowTime = (int)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
		long freeTime = Fantasy.instance.playerData.FreeWheelTime;
		if (freeTime > nowTime) {
			luckyWheelFree.SetActive(false);
			luckyWheelCDText.gameObject.SetActive(true);
			CoolDownTimer.instance.setCoolDownTimer("LuckyWheelFree", (int)freeTime, onLuckyWheelTimer, onLuckyWheelTimeEnd);
		} else {
			CoolDownTimer.instance.removeTimer("LuckyWheelFree");
			onLuckyWheelTimeEnd("LuckyWheelFree");
		}
	}

	private void onLuckyWheelTimer(int second, string name){
		luckyWheelCDText.text = GoldenUtility.convertToNowTime(second);
	}

	private void onLuckyWheelTimeEnd(string name){
		luckyWheelCDText.gameObject.SetActive(false);
		luckyWheelFree.SetActive(true);
	}
	#endregion

	void OnDestroy(){
		CoolDownTimer.instance.removeTimer("LuckyWheelFree");
		instance = null;
	}
}
