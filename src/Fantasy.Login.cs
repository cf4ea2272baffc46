using UnityEngine;
using System.Collections.Generic;

// Reply handlers of login, profile, friends, mail and messages.
public partial class Fantasy
{
    #region 登入
    public void S2C_ServerStatus(Dictionary<string, object> data, int commID)
    {
        // 0: the server runs. Anything else: it is closing (maintenance), back to the start.
        if ((long)data["Status"] != 0)
            Layer.instance.messageBox.setMessageBox(data["Message"].ToString(), false, enterStartScene, true);
    }

    public void S2C_ShowMessage(Dictionary<string, object> data, int commID)
    {
        Layer.instance.messageBox.setMessageBox(data["Message"].ToString(), false, null, true);
    }

    /// <summary>
    /// A new account (guest or Facebook): kept for the next start, then the lobby login.
    /// </summary>
    public void S2C_CreatorAccount(Dictionary<string, object> data, int commID)
    {
        login_setAccount(data);
        LoginMgr.instance.loginLobby();
    }

    /// <summary>
    /// Account and password login: a wrong pair shows the server's message and stays on the login view.
    /// </summary>
    public void S2C_FacebookCheck(Dictionary<string, object> data, int commID)
    {
        if ((long)data["Result"] != 1)
        {
            login_showMessage(data);
            return;
        }
        login_setAccount(data);
        LoginMgr.instance.loginLobby();
    }

    public void S2C_PlayerLogin(Dictionary<string, object> data, int commID)
    {
        // The saved account is refused: forget it, so the start scene shows the login view.
        if ((long)data["Result"] != 1)
        {
            playerDataReset();
            Layer.instance.messageBox.setMessageBox(data["Message"].ToString(), false, enterStartScene, true);
            return;
        }
        this.data.token = data["Token"].ToString();
        this.data.IAPType = (int)(long)data["IAPType"];
        this.data.faceBookLinkURL = data["FaceBookLinkURL"].ToString();
        this.data.MOL_URL_Link = data["MOL_URL_Link"].ToString();
        login_setMailCount(data);
        S2C_PlayerInfo(data, commID);
    }

    public void S2C_FacebookBinding(Dictionary<string, object> data, int commID)
    {
        // chkFacebook has already put the Facebook id into playerData.
        if ((long)data["Result"] != 1)
        {
            playerData.FB = string.Empty;
            login_showMessage(data);
            return;
        }
        this.data.FBLogin = 1;
        setLobbyUI();
        Layer.instance.updateProfileData();
    }

    public void S2C_RegisterNotificationMessage(Dictionary<string, object> data, int commID)
    {
        Debug.Log("RegisterNotificationMessage Result : " + data["Result"]);
    }

    public void S2C_CreateWebSiteAccount(Dictionary<string, object> data, int commID)
    {
        if ((long)data["Result"] != 1)
        {
            login_showMessage(data);
            return;
        }
        // Saves the new account, hides the profile's lock button and, on the login view, logs in.
        Layer.instance.createAccountUI.createAccountCB();
    }
    #endregion

    #region 個人資料
    public void S2C_PlayerInfo(Dictionary<string, object> data, int commID)
    {
        playerData.updateData((Dictionary<string, object>)data["PlayerData"]);
        this.data.missionCount = (int)(long)data["MissionCount"];
        setLobbyUI();
        Layer.instance.updateProfileData();
    }

    public void S2C_PlayerRename(Dictionary<string, object> data, int commID)
    {
        if ((long)data["Result"] != 1)
        {
            login_showMessage(data);
            return;
        }
        Layer.instance.playerInfo.profilePage.renameComplete();
        setLobbyUI();
    }

    public void S2C_GetPlayerInfoByGID(Dictionary<string, object> data, int commID)
    {
        playerDataByGID = new PlayerData();
        playerDataByGID.updateData(data);
        Layer.instance.updateProfileData();
    }

    public void S2C_GetPlayerRecordByGID(Dictionary<string, object> data, int commID)
    {
        playerRecordByGID = (List<object>)data["Record"];
        Layer.instance.updateRecordData();
    }

    public void s2c_SendPlayerLevelUp(Dictionary<string, object> data, int commID)
    {
        playerData.LV = (long)data["LV"];
        Layer.instance.levelUp.setLevelUpUIandOpen((long)data["LV"], (long)data["VIPPoint"], (long)data["Coin"]);
    }

    public void S2C_GetVipMessageInfo(Dictionary<string, object> data, int commID)
    {
        playerData.updateData(data);
        Layer.instance.openvipMessage((int)playerData.VIP);
        setLobbyUI();
    }

    public void S2C_GetOnlinePlayerList(Dictionary<string, object> data, int commID)
    {
        this.data.onlinePlayerList = new OnlinePlayerList((List<object>)data["OnlinePlayerList"]);
        Online.instance.setOnlinePlayerList();
    }

    public void S2C_GetRankingData(Dictionary<string, object> data, int commID)
    {
        FantasyLobby.instance.billBoard.openUI(data);
    }
    #endregion

    #region 好友
    public void S2C_GetFriendList(Dictionary<string, object> data, int commID)
    {
        LobbyUI.instance.friendsUI.setFriendList((List<object>)data["FriendList"]);
    }

    // The gift replies bring the friend list again, with the new gift dates.
    public void S2C_SendGift(Dictionary<string, object> data, int commID)
    {
        LobbyUI.instance.friendsUI.setFriendList((List<object>)data["FriendList"]);
    }

    public void S2C_SendGiftAll(Dictionary<string, object> data, int commID)
    {
        LobbyUI.instance.friendsUI.setFriendList((List<object>)data["FriendList"]);
    }

    public void S2C_SearchPlayerByGID(Dictionary<string, object> data, int commID)
    {
        LobbyUI.instance.friendsUI.setSearchedFriend((List<object>)data["PlayerList"]);
    }

    public void S2C_AddFBFriendsResult(Dictionary<string, object> data, int commID)
    {
        LobbyUI.instance.friendsUI.whoPlayPopPanel_OpenUI(false);
        LobbyUI.instance.friendsUI.setFriendList((List<object>)data["FriendList"]);
    }

    public void S2C_AddFriendResult(Dictionary<string, object> data, int commID)
    {
        if ((long)data["Result"] != 1)
        {
            login_showMessage(data);
            return;
        }
        long gid = (long)data["FriendGID"];
        if (playerDataByGID.GID == gid)
        {
            playerDataByGID.isMyFriend = 1;
            if (Layer.instance.playerInfo.isOpenUI(PlayerUI.profilePage))
                Layer.instance.playerInfo.addFriendCallBack();
        }
        // An invite that was accepted leaves the mail box.
        login_removeFriendInvite(gid);
    }

    public void S2C_RemoveFriendResult(Dictionary<string, object> data, int commID)
    {
        if ((long)data["Result"] != 1)
        {
            login_showMessage(data);
            return;
        }
        if (playerDataByGID.GID == (long)data["FriendGID"])
        {
            playerDataByGID.isMyFriend = 0;
            if (Layer.instance.playerInfo.isOpenUI(PlayerUI.profilePage))
                Layer.instance.playerInfo.removeFriendCallBack();
        }
    }

    public void S2C_GetFriendInviteList(Dictionary<string, object> data, int commID)
    {
        this.data.friendInviteList = new FriendInviteList((List<object>)data["FriendInviteList"]);
        login_countFriendInvite();
        Layer.instance.setFriendInviteUI();
    }

    public void S2C_CancelFriendInvite(Dictionary<string, object> data, int commID)
    {
        login_removeFriendInvite((long)data["FriendGID"]);
    }
    #endregion

    #region 信箱
    public void S2C_GetMissMessageCount(Dictionary<string, object> data, int commID)
    {
        login_setMailCount(data);
    }

    public void S2C_GetGiftData(Dictionary<string, object> data, int commID)
    {
        this.data.giftList = new GiftList((List<object>)data["GiftList"]);
        login_giftChanged();
    }

    public void S2C_GetGiftResult(Dictionary<string, object> data, int commID)
    {
        if ((long)data["Result"] != 1)
        {
            login_showMessage(data);
            return;
        }
        this.data.giftList.setGiftTakenStatus((int)(long)data["NO"]);
        login_setPlayerCoin((long)data["PlayerCoin"]);
        Layer.instance.openRewardEffectUI((long)data["Coin"]);
        login_giftChanged();
    }

    public void S2C_ReceivedAllGiftResult(Dictionary<string, object> data, int commID)
    {
        if ((long)data["Result"] != 1)
        {
            login_showMessage(data);
            return;
        }
        foreach (GiftInfo gift in this.data.giftList.giftInfoList.ToArray())
        {
            if (gift.TakenTime == 0)
                this.data.giftList.setGiftTakenStatus(gift.GiftNO);
        }
        login_setPlayerCoin((long)data["PlayerCoin"]);
        Layer.instance.openGiftRewardUI((long)data["Coin"], (int)(long)data["GiftCount"]);
        login_giftChanged();
    }
    #endregion

    #region 私訊
    public void S2C_SendMessageToPlayerResult(Dictionary<string, object> data, int commID)
    {
        if ((long)data["Result"] != 1)
            login_showMessage(data);
    }

    public void S2C_GetMessagePlayerList(Dictionary<string, object> data, int commID)
    {
        this.data.messageBoardPlayerList = new MessageBoardPlayerList((List<object>)data["MessagePlayerList"]);
        login_countChatPlayer();
    }

    /// <summary>
    /// The messages of one player were read: that player has no unread message left.
    /// </summary>
    public void S2C_GetMessageContent(Dictionary<string, object> data, int commID)
    {
        List<PlayerMsgListData> list = this.data.messageBoardPlayerList.playerListData;
        long gid = (long)data["GID"];
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].GID == gid)
            {
                PlayerMsgListData player = list[i];
                player.NewMsgCount = 0;
                list[i] = player;
            }
        }
        login_countChatPlayer();
    }

    public void S2C_RemoveChatMsg(Dictionary<string, object> data, int commID)
    {
        long gid = (long)data["GID"];
        this.data.messageBoardPlayerList.playerListData.RemoveAll(p => p.GID == gid);
        login_countChatPlayer();
    }
    #endregion

    void login_setAccount(Dictionary<string, object> data)
    {
        this.data.account = data["Account"].ToString();
        this.data.password = data["Password"].ToString();
        this.data.token = data["Token"].ToString();
    }

    void login_showMessage(Dictionary<string, object> data)
    {
        Layer.instance.messageBox.setMessageBox(data["Message"].ToString(), false, null, true);
    }

    void login_setPlayerCoin(long coin)
    {
        playerData.Coin = coin;
        Layer.instance.topInfo.updateCoin(coin);
    }

    void login_setMailCount(Dictionary<string, object> data)
    {
        this.data.giftCount = (int)(long)data["GiftCount"];
        this.data.friendInvitedCount = (int)(long)data["FriendInvitedCount"];
        this.data.privateChatPlayerCount = (int)(long)data["PrivateChatPlayerCount"];
        login_updateMailBadge();
    }

    void login_updateMailBadge()
    {
        if (Layer.instance.topInfo.n_TopInfo.gameObject.activeSelf)
            Layer.instance.topInfo.n_TopInfo.setMialCount();
        if (Layer.instance.topInfo.g_TopInfo.gameObject.activeSelf)
            Layer.instance.topInfo.g_TopInfo.setMialCount();
    }

    void login_giftChanged()
    {
        data.giftCount = data.giftList.getGiftNotyet();
        if (Layer.instance.mailBox.gameObject.activeSelf)
            Layer.instance.setGiftUI();
        login_updateMailBadge();
    }

    void login_countFriendInvite()
    {
        int count = 0;
        foreach (FriendInviteData invite in data.friendInviteList.inviteInfoList)
        {
            if (invite.Status == 0)
                count++;
        }
        data.friendInvitedCount = count;
        login_updateMailBadge();
    }

    void login_removeFriendInvite(long gid)
    {
        if (data.friendInviteList.inviteInfoList == null)
            return;
        data.friendInviteList.inviteInfoList.RemoveAll(invite => invite.GID == gid);
        login_countFriendInvite();
        if (Layer.instance.mailBox.gameObject.activeSelf)
            Layer.instance.setFriendInviteUI();
    }

    void login_countChatPlayer()
    {
        int count = 0;
        foreach (PlayerMsgListData player in data.messageBoardPlayerList.playerListData)
        {
            if (player.NewMsgCount > 0)
                count++;
        }
        data.privateChatPlayerCount = count;
        login_updateMailBadge();
    }
}
