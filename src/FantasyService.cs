/*
 * Sends client commands to the server and routes each server reply to a handler on
 * Fantasy.instance, keeping a loading circle open while tracked commands await a reply. Awake
 * keeps one instance and hooks postResult and removeTimeOutCommand to the base class's reply and
 * timeout events. Start then fills commandFuncDict from Fantasy.instance. sendCommand records the
 * command id in commList and calls the base send; postResult later removes that id, closes the
 * circle once the list is empty outside the login scene, and calls the handler stored for the
 * reply id. getServiceURL fetches the server addresses stored in URL and Fantasy's data, and then
 * hands the version numbers to LoginMgr.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;
using System;

public class FantasyService : WebService {

    /// <summary>
    /// Set in Awake to the instance that survives; other code reaches the service through it.
    /// </summary>
    public static FantasyService intstance;

    /// <summary>
    /// 函式對應表
    /// </summary>
	public delegate void commFunc(Dictionary<string,object> data,int commID);
	/// <summary>
	/// Maps a reply id, taken as the int value of an eS2C member, to the handler that postResult
	/// calls with the decoded reply and that id.
	/// </summary>
	public Dictionary<int,commFunc> commandFuncDict = new Dictionary<int, commFunc>();
	/// <summary>
	/// Ids of commands sent with isShowLoading that still await a reply; while it holds any, the
	/// loading circle stays open.
	/// </summary>
	public List<int> commList = new List<int>();

	void Awake(){
		// FindObjectsOfType counts this object too, so a count above one means another instance is
		// loaded, and this one's GameObject is destroyed before it subscribes to anything.
		if(FindObjectsOfType(GetType()).Length >1){
			DestroyImmediate(this.gameObject);
			return;
		}
		FantasyService.intstance = this;
		// Replies from the base class arrive here as data plus a numeric id; timeouts arrive at
		// removeTimeOutCommand as the id in text form.
		onEvent += postResult;

		/// 註冊event => timeout comm
		onRemoveComm += removeTimeOutCommand;
	}

	void Start(){
		// Each handler is bound to the Fantasy.instance object present at this moment, so a later
		// replacement of that instance is not seen by commandFuncDict.
		setCommandCB();
	}

	/// <summary>
	/// 取得遊戲URL
	/// </summary>
    public void getServiceURL()
    {
        Loading.instance.isOpenCircleLoading(true);
        string url = "https://versioncheck.example/versionsCheck";
        WWWForm form = new WWWForm();
        // The app version goes out as a form field, which makes this a POST request.
        form.AddField("ver", GoldenUtility.getAppVersion().ToString());
        WWW www = new WWW(url, form);
        StartCoroutine(serviceRequest(www));
    }

    /// <summary>
    /// 接收RequestURL，並把URL設置
    /// </summary>
    /// <param name="www"></param>
    IEnumerator serviceRequest(WWW www)
    {
        // Waits until the request finishes; an empty body shows message 100 from the string table,
        // passes enterStartScene to the message box as its callback, and stops here.
        yield return www;
        if (www.text == string.Empty)
        {
            Layer.instance.messageBox.setMessageBox(Tables.instance.stringTable.getString("100"), false, Fantasy.instance.enterStartScene, true);
            yield break;
        }
	
        
        // The reply is a JSON object, and each key read below must be present or the dictionary
        // indexer throws KeyNotFoundException.
        Dictionary<string, object> dictObject = (Dictionary<string, object>)MiniJSON.Json.Deserialize(www.text);
        // NowVer and MinVer are turned to text before parsing, so both a JSON string and a JSON
        // number are accepted.
        float nowVer = float.Parse(dictObject["NowVer"].ToString());
        float minVer = float.Parse(dictObject["MinVer"].ToString());
        Fantasy.instance.data.bundleURL = dictObject["PatchURL"].ToString();
        Fantasy.instance.data.mainURL = dictObject["MainURL"].ToString();
        Fantasy.instance.data.slotURL = dictObject["SlotURL"].ToString();
        Fantasy.instance.data.contestURL = dictObject["ContestURL"].ToString();
        // MiniJSON boxes whole numbers as long, and a boxed long can only be unboxed as long, so
        // it is unboxed first and then narrowed to int.
        int _serverType = (int)(((long)(dictObject["ServerVer"])));
        // MainURL is kept twice: in Fantasy's data and in the base class's URL.
        URL = dictObject["MainURL"].ToString();
        // checkVersion is called last, after every address is stored, so anything it starts can
        // already read them.
        LoginMgr.instance.checkVersion(nowVer, minVer, _serverType);
    }

    /// <summary>
    /// C2s
    /// </summary>
    /// <param name="comm"></param>
    /// <param name="data"></param>
    public void sendCommand(FantasyEnum.eC2S comm, Dictionary<string, string> data = null, bool isShowLoading = true) {

        // A null or omitted data sends an empty field set.
        if(data == null) {
            data = new Dictionary<string, string>();
        }
        // Ids are added at most once, so two sends of one command are cleared by a single reply;
        // with isShowLoading false the id is not tracked at all.
        if(isShowLoading && !commList.Contains((int)comm)) {
            commList.Add((int)comm);
        }
        send((int)comm, data);
        // With nothing pending, the circle is set to isShowLoading unless noUIUse is on. With
        // anything pending, it is kept open.
        if(commList.Count == 0 && !Loading.instance.noUIUse)
            {
            Loading.instance.isOpenCircleLoading(isShowLoading);
        }
        else if (commList.Count > 0)
            {
            Loading.instance.isOpenCircleLoading(true);
            }
    }

	/// <summary>
	/// Handles every reply: data is taken as a string-keyed dictionary, or as null if it is
	/// anything else, and the long id is narrowed to int.
	/// </summary>
	private void postResult(object data,long comm){
		Dictionary<string,object> _data = data as Dictionary<string,object>;
		int _comm = (int)comm;

		// commList stores eC2S values while the lookup below uses eS2C values, so a reply clears
		// its command only when both enums give the same number.
		if(commList.Contains((int)comm))
			commList.Remove((int)comm);
		// In the login scene the circle is left as it is even with nothing pending.
		if(commList.Count == 0 && Fantasy.instance.getSceneName() != "login")
			{
			Loading.instance.isOpenCircleLoading(false);
			}
		// Ids with no registered handler are dropped after the bookkeeping above.
		if(commandFuncDict.ContainsKey(_comm)){
			commandFuncDict[_comm](_data,_comm);
		}
	}

	/// <summary>
	/// 刪除一筆Comm by timeOut
	/// </summary>
	/// <param name="comm">Comm.</param>
    public void removeTimeOutCommand(string comm)
    {
        // comm must be a decimal integer, or int.Parse throws FormatException; this only removes
        // the id and leaves the loading circle unchanged, so it can close with the next reply that
        // leaves the list empty.
        if (commList.Contains(int.Parse(comm)))
            commList.Remove(int.Parse(comm));
    }

	/// <summary>
	/// CallBack註冊
	/// </summary>
    private void setCommandCB(){

        // Each line assigns through the indexer, so a second entry for the same reply id replaces
        // the first instead of throwing.
        commandFuncDict[(int)FantasyEnum.eS2C.SendPlayerLevelUp] = new commFunc(Fantasy.instance.s2c_SendPlayerLevelUp);

        /// <summary>
		/// Web server 1 核心 (From1307)
		/// </summary>
        commandFuncDict[(int)FantasyEnum.eS2C.Creator] = new commFunc(Fantasy.instance.S2C_CreatorAccount);
		commandFuncDict[(int)FantasyEnum.eS2C.Login] = new commFunc(Fantasy.instance.S2C_PlayerLogin);
		commandFuncDict[(int)FantasyEnum.eS2C.PlayerInfo] = new commFunc(Fantasy.instance.S2C_PlayerInfo);
		commandFuncDict[(int)FantasyEnum.eS2C.PlayerRename] = new commFunc(Fantasy.instance.S2C_PlayerRename);
		commandFuncDict[(int)FantasyEnum.eS2C.GetPlayerInfoByGID] = new commFunc(Fantasy.instance.S2C_GetPlayerInfoByGID);
		commandFuncDict[(int)FantasyEnum.eS2C.GetPlayerRecordByGID] = new commFunc(Fantasy.instance.S2C_GetPlayerRecordByGID);
		commandFuncDict[(int)FantasyEnum.eS2C.GetOnlinePlayerList] = new commFunc(Fantasy.instance.S2C_GetOnlinePlayerList);
		commandFuncDict[(int)FantasyEnum.eS2C.GetRankingData] = new commFunc(Fantasy.instance.S2C_GetRankingData);
		commandFuncDict[(int)FantasyEnum.eS2C.AccountCheck] = new commFunc(Fantasy.instance.S2C_FacebookCheck);
		commandFuncDict[(int)FantasyEnum.eS2C.FacebookBinding] = new commFunc(Fantasy.instance.S2C_FacebookBinding);
		commandFuncDict[(int)FantasyEnum.eS2C.RegisterNotificationMessage] = new commFunc(Fantasy.instance.S2C_RegisterNotificationMessage);
		commandFuncDict[(int)FantasyEnum.eS2C.CreateWebSiteAccount] = new commFunc(Fantasy.instance.S2C_CreateWebSiteAccount);

        /// <summary>
        /// Web Server 2 核心(New From May)
        /// </summary>
        commandFuncDict[(int)FantasyEnum.eS2C.GetCashItemInfo] = new commFunc(Fantasy.instance.S2C_GetCashItemInfo);
        // The Android and lucky-wheel purchase replies share one handler.
        commandFuncDict[(int)FantasyEnum.eS2C.AndroidBuyItem] = new commFunc(Fantasy.instance.S2C_BuyItemCallBack);
        commandFuncDict[(int)FantasyEnum.eS2C.LuckyWheelBuyItem] = new commFunc(Fantasy.instance.S2C_BuyItemCallBack);
        commandFuncDict[(int)FantasyEnum.eS2C.UseGold] = new commFunc(Fantasy.instance.S2C_UseGold);
        commandFuncDict[(int)FantasyEnum.eS2C.GetAdvertisementData] = new commFunc(Fantasy.instance.S2C_GetAdvertisementData);

        commandFuncDict[(int)FantasyEnum.eS2C.GetFreeSpin] = new commFunc(Fantasy.instance.S2C_GetFreeSpinData);
        commandFuncDict[(int)FantasyEnum.eS2C.GetPaidSpin] = new commFunc(Fantasy.instance.S2C_GetPaidSpinData);

        commandFuncDict[(int)FantasyEnum.eS2C.GetFreeWheelTime] = new commFunc(Fantasy.instance.S2C_GetFreeWheelTime);

        commandFuncDict[(int)FantasyEnum.eS2C.GetPlayerDataCoin] = new commFunc(Fantasy.instance.S2C_GetPlayerDataCoin);
        commandFuncDict[(int)FantasyEnum.eS2C.GetTop1BonusAnnouncementData] = new commFunc(Fantasy.instance.S2C_GetTop1BonusAnnouncementData);
        commandFuncDict[(int)FantasyEnum.eS2C.GetDailyBonusInfo] = new commFunc(Fantasy.instance.S2C_GetDailyBonusInfo);

		/// <summary>
		/// 拉霸禮物系統
		/// </summary>
		commandFuncDict[(int)FantasyEnum.eS2C.SendGift] = new commFunc(Fantasy.instance.S2C_SendGift);
		commandFuncDict[(int)FantasyEnum.eS2C.SendGiftAll] = new commFunc(Fantasy.instance.S2C_SendGiftAll);
		commandFuncDict[(int)FantasyEnum.eS2C.GetGiftData] = new commFunc(Fantasy.instance.S2C_GetGiftData);
        commandFuncDict[(int)FantasyEnum.eS2C.Message] = new commFunc(Fantasy.instance.S2C_ShowMessage);
        commandFuncDict[(int)FantasyEnum.eS2C.ServerStatus] = new commFunc(Fantasy.instance.S2C_ServerStatus);

        commandFuncDict[(int)FantasyEnum.eS2C.GetGift] = new commFunc(Fantasy.instance.S2C_GetGiftResult);

		commandFuncDict[(int)FantasyEnum.eS2C.GetVipMessage] = new commFunc(Fantasy.instance.S2C_GetVipMessageInfo);
		commandFuncDict[(int)FantasyEnum.eS2C.GetMissMessageCount] = new commFunc(Fantasy.instance.S2C_GetMissMessageCount);

		commandFuncDict[(int)FantasyEnum.eS2C.GetFriendInviteList] = new commFunc(Fantasy.instance.S2C_GetFriendInviteList);
		commandFuncDict[(int)FantasyEnum.eS2C.AddFBFriends] = new commFunc(Fantasy.instance.S2C_AddFBFriendsResult);
		commandFuncDict[(int)FantasyEnum.eS2C.AddFriend] = new commFunc(Fantasy.instance.S2C_AddFriendResult);
		commandFuncDict[(int)FantasyEnum.eS2C.RemoveFriend] = new commFunc(Fantasy.instance.S2C_RemoveFriendResult);
		commandFuncDict[(int)FantasyEnum.eS2C.CancelFriendInvite] = new commFunc(Fantasy.instance.S2C_CancelFriendInvite);

		commandFuncDict[(int)FantasyEnum.eS2C.GetMessagePlayerList] = new commFunc(Fantasy.instance.S2C_GetMessagePlayerList);
		commandFuncDict[(int)FantasyEnum.eS2C.GetMessageContent] = new commFunc(Fantasy.instance.S2C_GetMessageContent);
		commandFuncDict[(int)FantasyEnum.eS2C.RemoveChatMsg] = new commFunc(Fantasy.instance.S2C_RemoveChatMsg);
		commandFuncDict[(int)FantasyEnum.eS2C.SendMessageToPlayer] = new commFunc(Fantasy.instance.S2C_SendMessageToPlayerResult);
		commandFuncDict[(int)FantasyEnum.eS2C.GetFriendList] = new commFunc(Fantasy.instance.S2C_GetFriendList);
		commandFuncDict[(int)FantasyEnum.eS2C.SearchPlayerByGID] = new commFunc(Fantasy.instance.S2C_SearchPlayerByGID);

		commandFuncDict[(int)FantasyEnum.eS2C.ReceivedAllGift] = new commFunc(Fantasy.instance.S2C_ReceivedAllGiftResult);

		commandFuncDict[(int)FantasyEnum.eS2C.GetJackPot] = new commFunc(Fantasy.instance.S2C_GetJackPot);


		//-------------------------------任務系統-----------------------
		commandFuncDict[(int)FantasyEnum.eS2C.GetPlayerMissionInfo] = new commFunc(Fantasy.instance.s2C_GetPlayerMissionInfo);
		commandFuncDict[(int)FantasyEnum.eS2C.SendCompleteNormalMission] = new commFunc(Fantasy.instance.s2c_SendCompleteNormalMission);

		//Contest
		commandFuncDict[(int)FantasyEnum.eS2C.GetContestInfo] = new commFunc(Fantasy.instance.S2C_GetContestInfo);
		commandFuncDict[(int)FantasyEnum.eS2C.EnterContest] = new commFunc(Fantasy.instance.S2C_EnterContest);
		commandFuncDict[(int)FantasyEnum.eS2C.GetPlayerContestLog] = new commFunc(Fantasy.instance.S2C_GetPlayerContestLog);
		commandFuncDict[(int)FantasyEnum.eS2C.GetContestRank] = new commFunc(Fantasy.instance.S2C_GetContestRank);
		commandFuncDict[(int)FantasyEnum.eS2C.GetContestState] = new commFunc(Fantasy.instance.S2C_GetContestState);
		commandFuncDict[(int)FantasyEnum.eS2C.GetContestReward] = new commFunc(Fantasy.instance.S2C_GetContestReward);
		commandFuncDict[(int)FantasyEnum.eS2C.GetSpecialJackPot] = new commFunc(Fantasy.instance.S2C_GetSpecialJackPot);
		commandFuncDict[(int)FantasyEnum.eS2C.ExchangeGemstone] = new commFunc(Fantasy.instance.S2C_ExchangeGemstone);
		commandFuncDict[(int)FantasyEnum.eS2C.GetContestInviteMsg] = new commFunc(Fantasy.instance.S2C_GetContestInviteMsg);
		commandFuncDict[(int)FantasyEnum.eS2C.SendContestInviteMsg] = new commFunc(Fantasy.instance.S2C_SendContestInviteMsg);

		//前置遊戲
		commandFuncDict[(int)FantasyEnum.eS2C.GetOtherGameInfo] = new commFunc(Fantasy.instance.s2c_GetOtherGameInfo);

		commandFuncDict[(int)FantasyEnum.eS2C.GetGameSetInfo] = new commFunc(Fantasy.instance.s2c_GetGameSetInfo);
		commandFuncDict[(int)FantasyEnum.eS2C.GetPlayerMissionCompleteCount] = new commFunc(Fantasy.instance.s2c_GetPlayerMissionCompleteCount);

		commandFuncDict[(int)FantasyEnum.eS2C.GetSignInAwardInfo] = new commFunc(Fantasy.instance.s2c_GetSignInAwardInfo);
		commandFuncDict[(int)FantasyEnum.eS2C.GetSingInAward] = new commFunc(Fantasy.instance.s2c_GetSingInAward);

		commandFuncDict[(int)FantasyEnum.eS2C.GetBillBoardInfo] = new commFunc (Fantasy.instance.s2c_GetBillBoardInfo);
		commandFuncDict[(int)FantasyEnum.eS2C.TakenBillBoardReward] = new commFunc (Fantasy.instance.s2c_TakenBillBoardReward);
		// The single-reward and all-reward replies both go to s2c_TakenBillBoardReward, which
		// receives the reply id as its second argument.
		commandFuncDict[(int)FantasyEnum.eS2C.TakenBillBoardAllReward] = new commFunc (Fantasy.instance.s2c_TakenBillBoardReward);
		commandFuncDict[(int)FantasyEnum.eS2C.GetBillBoardExclamation] = new commFunc (Fantasy.instance.s2c_BillBoardExclamation);
		commandFuncDict[(int)FantasyEnum.eS2C.GetBillBoardLog] = new commFunc (Fantasy.instance.s2c_GetBillBoardLog);
		commandFuncDict[(int)FantasyEnum.eS2C.GetAllMissionInfo] = new commFunc (Fantasy.instance.s2c_GetAllMissionInfo);
		commandFuncDict[(int)FantasyEnum.eS2C.CompleteRookieMission] = new commFunc (Fantasy.instance.s2c_CompleteRookieMission);
		commandFuncDict[(int)FantasyEnum.eS2C.CompleteMissionTakenReward] = new commFunc (Fantasy.instance.s2c_CompleteMissionTakenReward);
		commandFuncDict[(int)FantasyEnum.eS2C.RefreshMissionItem] = new commFunc (Fantasy.instance.s2c_RefreshMissionItem);
		commandFuncDict[(int)FantasyEnum.eS2C.OpenMissioUpdateInfo] = new commFunc (Fantasy.instance.s2c_OpenMissioUpdateInfo);

		commandFuncDict[(int)FantasyEnum.eS2C.TakenFreePackageGift] = new commFunc (Fantasy.instance.s2c_TakenFreePackageGift);
		commandFuncDict[(int)FantasyEnum.eS2C.TakenMonthPackageGift] = new commFunc (Fantasy.instance.s2c_TakenMonthPackageGift);

		commandFuncDict[(int)FantasyEnum.eS2C.GetTimes10_LuckyWheel] = new commFunc (Fantasy.instance.s2c_Get10FreeLuckyWheel);

		commandFuncDict[(int)FantasyEnum.eS2C.GoldUnlockGame] = new commFunc (Fantasy.instance.s2c_GoldUnlockGame);

		//minihall
		commandFuncDict[(int)FantasyEnum.eS2C.GetMarqueeMsg] = new commFunc (Fantasy.instance.s2c_GetMarqueeMsg);
    }
	/// <summary>
	/// 遊戲中使用 跑馬燈
	/// </summary>
    public void gameTransCommand(object data,long comm){
        // Feeds a reply obtained in game through postResult, so it clears commList and reaches the
        // same handler as a network reply.
        postResult(data, comm);
    }
}
