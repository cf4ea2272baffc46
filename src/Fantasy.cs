using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The persistent game manager on the object "Fantasy": it holds the player's and the game's data
/// across scenes, changes scenes, and handles the server's replies that FantasyService routes to it.
/// InitGame destroys it so that the login scene builds it afresh.
/// </summary>
public class Fantasy : MonoBehaviour
{
    public static Fantasy instance;

    public FantasyData data = new FantasyData();
    public PlayerData playerData = new PlayerData();
    /// <summary>
    /// The player last asked for with GetPlayerInfoByGID (a friend, a ranking row...).
    /// </summary>
    public PlayerData playerDataByGID = new PlayerData();
    /// <summary>
    /// The play record of GetPlayerRecordByGID: one list of values a game.
    /// </summary>
    public List<object> playerRecordByGID = new List<object>();
    public ContestData contestData = new ContestData();
    public PIAP pIAP;

    public int gameID;
    public bool isContest;
    public int contestWinCoin;
    public int contestIndex;
    public long MolLastCoin;
    public int adsindex;
    /// <summary>
    /// Symbols sent with each spin as "DebugTest" when not empty.
    /// </summary>
    public string DebugListStr = string.Empty;

    // Windows that the lobby opens when the player comes back to it.
    public bool isShowCoinShop;
    public bool isShowContestUI;
    public bool isShowLuckyWheel;
    public bool isShowMission;

    public List<Sprite> headImgList = new List<Sprite>();
    public List<Sprite> vipDiamondImgList = new List<Sprite>();
    const int HEAD_IMG_COUNT = 10;
    const int VIP_LEVEL_COUNT = 7;

    void Awake()
    {
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        // The avatar and VIP pictures are art; each one here is a blank sprite.
        while (headImgList.Count < HEAD_IMG_COUNT)
            headImgList.Add(new Sprite());
        while (vipDiamondImgList.Count < VIP_LEVEL_COUNT)
            vipDiamondImgList.Add(new Sprite());

        data.language = PlayerPrefs.GetString("Language", "EN");
        data.account = PlayerPrefs.GetString("Account", string.Empty);
        data.password = PlayerPrefs.GetString("Password", string.Empty);
        data.FBLogin = PlayerPrefs.GetInt("FBLogin", 0);
        data.isMusic = PlayerPrefs.GetInt("Music", 1);
        data.isSound = PlayerPrefs.GetInt("Sound", 1);
        data.isVibrate = PlayerPrefs.GetInt("Vibrate", 1);
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public string getSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// Loads a scene. With isAsync the scene loads in the background while the game loading bar
    /// shows its progress.
    /// </summary>
    public void ChangeScene(string sceneName, bool isAsync)
    {
        if (isAsync)
            StartCoroutine(loadSceneAsync(sceneName));
        else
            SceneManager.LoadScene(sceneName);
    }

    IEnumerator loadSceneAsync(string sceneName)
    {
        AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
        while (!op.isDone)
        {
            Loading.instance.gameLoad.setSenceAsyncPerc(op.progress);
            yield return null;
        }
        Loading.instance.gameLoad.setSenceAsyncPerc(1f);
    }

    /// <summary>
    /// Back to the start scene, which rebuilds every manager and logs in again.
    /// </summary>
    public void enterStartScene()
    {
        StopAllCoroutines();
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Forgets the logged-in player, so the next start shows the login view.
    /// </summary>
    public void playerDataReset()
    {
        data.account = string.Empty;
        data.password = string.Empty;
        data.token = string.Empty;
        data.FBLogin = 0;
        playerData = new PlayerData();
        playerDataByGID = new PlayerData();
    }

    public void chkServerType(int serverType)
    {
        data.serverType = serverType;
    }

    /// <summary>
    /// The Facebook user is known: at login it creates or finds the account bound to it, in the
    /// lobby it binds the playing account to it.
    /// </summary>
    public void chkFacebook(string id, string name)
    {
        playerData.FB = id;
        if (getSceneName() == "login")
        {
            playerData.PlayerName = name;
            LoginMgr.instance.createAccount(true);
        }
        else
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            d["FB"] = id;
            d["Name"] = name;
            FantasyService.intstance.sendCommand(FantasyEnum.eC2S.FacebookBinding, d);
        }
    }

    /// <summary>
    /// Pays gold for an item: type 0 a lucky-wheel spin, 1 coins, 2 unlocking a game.
    /// </summary>
    public void UseGold(string pid, long price, int type)
    {
        if (playerData.Gold < price)
        {
            Layer.instance.openCoinShopUI(ShopTypeEnum.Gold);
            return;
        }
        Dictionary<string, string> d = new Dictionary<string, string>();
        d["PID"] = pid;
        d["Price"] = price.ToString();
        d["Type"] = type.ToString();
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.UseGold, d);
    }

    /// <summary>
    /// The store's products come from the IapItem table, loaded just before this.
    /// </summary>
    public void setIapData()
    {
        pIAP = new PIAP(Tables.instance.iapItemTable.getIapItemList());
    }

    /// <summary>
    /// Refreshes what the lobby shows of the player (name, coins, level, head): the lobby bar even while a window
    /// hides it, the in-game bar while a game shows it.
    /// </summary>
    public void setLobbyUI()
    {
        if (!Layer.instance.topInfo.g_TopInfo.gameObject.activeSelf)
            Layer.instance.topInfo.n_TopInfo.setLobbyUI();
        else
            Layer.instance.topInfo.g_TopInfo.updateData();
    }

    public void phoneVibrate()
    {
        // The settings' switch saves "Vibrate" straight to PlayerPrefs.
        if (PlayerPrefs.GetInt("Vibrate", 1) == 1)
            Handheld.Vibrate();
    }

    /// <summary>
    /// The language as the server's tables number it: 0 Traditional Chinese, 1 English, 2
    /// Simplified Chinese.
    /// </summary>
    public int languageSerialByString()
    {
        switch (data.language)
        {
            case "zhTW": return 0;
            case "EN": return 1;
            case "zhCN": return 2;
        }
        return 1;
    }

    // ---- Server replies: Login, profile, friends, mail and messages ----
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
        // The lobby's free-spin countdown reads FreeWheelTime, which may come after the lobby opened.
        if (FantasyLobby.instance != null)
            FantasyLobby.instance.CheckAndUpdateLuckyWheelCoundDown();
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
        Layer.instance.topInfo.g_TopInfo.levelUpAddCoin((long)data["Coin"]);
        Layer.instance.topInfo.g_TopInfo.updatePlayerExp();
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
    /// The messages of one player were read: the mail box shows them, and that player has no unread
    /// message left.
    /// </summary>
    public void S2C_GetMessageContent(Dictionary<string, object> data, int commID)
    {
        Layer.instance.mailBox.setChatUI((List<object>)data["MessageList"]);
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
        if (Layer.instance.mailBox.gameObject.activeSelf)
            Layer.instance.mailBox.setMessagePlayerUI();
    }

    // ---- Server replies: Shop, purchases, lucky wheel, daily bonus, sign-in award, missions, achievements, billboard ----
    #region 商城
    /// <summary>
    /// Items of one shop page, or of the lucky wheel's paid levels. The list comes under the name of
    /// the FantasyData field it fills, and that name tells the page.
    /// </summary>
    public void S2C_GetCashItemInfo(Dictionary<string, object> data, int commID)
    {
        if (data.ContainsKey("LuckyWheelBuyInfo"))
        {
            this.data.luckyWheelBuyInfo = shop_toDictList(data["LuckyWheelBuyInfo"]);
        }
        else if (data.ContainsKey("CashItemList"))
        {
            this.data.cashItemList = shop_toDictList(data["CashItemList"]);
            Layer.instance.coinShop.openGoldPage(this.data.cashItemList);
        }
        else if (data.ContainsKey("CashSpecialItemList"))
        {
            this.data.cashSpecialItemList = shop_toDictList(data["CashSpecialItemList"]);
            Layer.instance.coinShop.openCoinPage(this.data.cashSpecialItemList);
        }
        else if (data.ContainsKey("CashActivityItemList"))
        {
            this.data.cashActivityItemList = shop_toDictList(data["CashActivityItemList"]);
            Layer.instance.coinShop.openActivityPage(this.data.cashActivityItemList);
        }
        else if (data.ContainsKey("CashGiftPackageInfo"))
        {
            this.data.cashGiftPackageInfo = (Dictionary<string, object>)data["CashGiftPackageInfo"];
            Layer.instance.coinShop.openGiftPacakgPage(this.data.cashGiftPackageInfo);
        }
    }

    private List<Dictionary<string, object>> shop_toDictList(object list)
    {
        return ((List<object>)list).ConvertAll(item => (Dictionary<string, object>)item);
    }

    /// <summary>
    /// A store purchase checked by the server (AndroidBuyItem 121, LuckyWheelBuyItem 123). A bought
    /// lucky-wheel spin turns the wheel with the result the reply carries.
    /// </summary>
    public void S2C_BuyItemCallBack(Dictionary<string, object> data, int commID)
    {
        string result = data["Result"].ToString();
        if (result == "1")
        {
            playerData.Gold = (long)data["Gold"];
            playerData.Coin = (long)data["Coin"];
            playerData.VIP = (long)data["VIP"];
            playerData.VIP_EXP = (long)data["VIP_EXP"];
            setLobbyUI();
            if (commID == (int)FantasyEnum.eS2C.LuckyWheelBuyItem)
            {
                FantasyLobby.instance.luckyWheel.spinLuckyWheel(data);
                return;
            }
        }
        Layer.instance.coinShop.buyResult(result);
    }

    /// <summary>
    /// Gold paid for an item, by the Type of the UseGold request: 0 a lucky-wheel spin (its result
    /// follows as GetPaidSpin), 1 coins, 2 unlocking a game (GoldUnlockGame follows). A refusal
    /// means too little gold, as UseGold itself checks, so it opens the gold page.
    /// </summary>
    public void S2C_UseGold(Dictionary<string, object> data, int commID)
    {
        int type = (int)(long)data["Type"];
        bool isSuccess = (long)data["Result"] == 1;
        if (isSuccess)
        {
            playerData.Gold = (long)data["Gold"];
            playerData.Coin = (long)data["Coin"];
            setLobbyUI();
        }
        if (type == 1)
        {
            Layer.instance.coinShop.buyResult(isSuccess ? "1" : "0");
        }
        else if (!isSuccess)
        {
            Layer.instance.openCoinShopUI(ShopTypeEnum.Gold);
        }
    }

    public void s2c_TakenFreePackageGift(Dictionary<string, object> data, int commID)
    {
        Layer.instance.coinShop.takenPackageGiftSucess((long)data["Coin"], true);
        Layer.instance.topInfo.updateCoin(playerData.Coin);
    }

    public void s2c_TakenMonthPackageGift(Dictionary<string, object> data, int commID)
    {
        Layer.instance.coinShop.takenPackageGiftSucess((long)data["Coin"], true);
        Layer.instance.topInfo.updateCoin(playerData.Coin);
    }
    #endregion

    #region 廣告/公告
    /// <summary>
    /// The lobby's ads: AdvertisingUI keeps one of them per visit, in turn, and the one for the
    /// lobby entry (or the return from a game) opens at once.
    /// </summary>
    public void S2C_GetAdvertisementData(Dictionary<string, object> data, int commID)
    {
        List<object> adList = (List<object>)data["AdvertisementList"];
        if (adList.Count == 0)
        {
            this.data.advertisingList = new Dictionary<int, List<AdvertiseInfo>>();
            this.data.isOpenLuckyWheelAdvertising = false;
            return;
        }
        LobbyUI.instance.advertisingUI.initAdvertisingData(adList);
        this.data.isOpenLuckyWheelAdvertising = this.data.advertisingList.ContainsKey((int)AdvertisingUI.TriggerType.LuckyWheelReturnLobby);
        AdvertisingUI.TriggerType trigger = FantasyLobby.instance.isBackFromGame ? AdvertisingUI.TriggerType.GameReturnLobby : AdvertisingUI.TriggerType.LoggingIntoLobby;
        LobbyUI.instance.openAdvertisingUI((int)trigger);
    }

    /// <summary>
    /// 頭獎公告: each announcement shows in the message box, the next one when OK is pressed.
    /// </summary>
    public void S2C_GetTop1BonusAnnouncementData(Dictionary<string, object> data, int commID)
    {
        BulletinList bulletin = new BulletinList((List<object>)data["BulletinList"]);
        shop_showBulletin(bulletin.BulletinInfoList, 0);
    }

    private void shop_showBulletin(List<BulletinInfo> list, int idx)
    {
        if (idx >= list.Count)
            return;
        BulletinInfo info = list[idx];
        string names = string.Join(", ", info.TARGETINFO.ConvertAll(p => p.PlayerName));
        string msg = Tables.instance.stringTable.getString(info.TitleStringTable.ToString()) + "\n" + names + "\n"
            + (info.GAMEID > 0 ? Tables.instance.stringTable.getString(info.GAMEID.ToString()) + "  " : "") + info.COIN.ToString("#,##0");
        Layer.instance.messageBox.setMessageBox(msg, false, () => shop_showBulletin(list, idx + 1), true);
    }
    #endregion

    #region 幸運轉盤
    public void S2C_GetFreeSpinData(Dictionary<string, object> data, int commID)
    {
        playerData.FreeWheelTime = (long)data["FreeWheelTime"];
        FantasyLobby.instance.luckyWheel.spinLuckyWheel(data);
    }

    public void S2C_GetPaidSpinData(Dictionary<string, object> data, int commID)
    {
        FantasyLobby.instance.luckyWheel.spinLuckyWheel(data);
    }

    /// <summary>
    /// The next free spin's time, pushed by the server; the lobby's wheel button counts down to it.
    /// </summary>
    public void S2C_GetFreeWheelTime(Dictionary<string, object> data, int commID)
    {
        playerData.FreeWheelTime = (long)data["FreeWheelTime"];
        if (FantasyLobby.instance != null)
            FantasyLobby.instance.CheckAndUpdateLuckyWheelCoundDown();
    }

    /// <summary>
    /// The coins after the wheel, asked for when it closes.
    /// </summary>
    public void S2C_GetPlayerDataCoin(Dictionary<string, object> data, int commID)
    {
        playerData.Coin = (long)data["Coin"];
        Layer.instance.topInfo.updateCoin(playerData.Coin);
    }

    /// <summary>
    /// 十連抽: the ten results of a bought package; the wheel opens and plays them one after another.
    /// </summary>
    public void s2c_Get10FreeLuckyWheel(Dictionary<string, object> data, int commID)
    {
        if (FantasyLobby.instance == null)
            return;
        FantasyLobby.instance.luckyWheel.record10TimesData(data);
        FantasyLobby.instance.OnClick_LuckyWheel(false);
    }
    #endregion

    #region 每日獎勵/簽到
    /// <summary>
    /// The server gives the day's bonus when the lobby asks; the window shows what it was made of.
    /// </summary>
    public void S2C_GetDailyBonusInfo(Dictionary<string, object> data, int commID)
    {
        if ((long)data["HasBonus"] == 1)
        {
            this.data.dailyBonusData = new DailyBonusData(data);
            FantasyLobby.instance.openDailyBonusUI();
        }
    }

    public void s2c_GetSignInAwardInfo(Dictionary<string, object> data, int commID)
    {
        playerData.CurrentSignUpDate = (long)data["CurrentSignUpDate"];
        playerData.SignUpRewardIdx = (long)data["SignUpRewardIdx"];
        FantasyLobby.instance.signInAward.setSignInAwardData((List<object>)data["SignInAwardList"]);
    }

    public void s2c_GetSingInAward(Dictionary<string, object> data, int commID)
    {
        playerData.CurrentSignUpDate = (long)data["CurrentSignUpDate"];
        playerData.SignUpRewardIdx = (long)data["SignUpRewardIdx"];
        playerData.Coin = (long)data["Coin"];
        playerData.Gemstone = (long)data["Gemstone"];
        setLobbyUI();
        FantasyLobby.instance.signInAward.getSingInAwardCB();
    }
    #endregion

    #region 任務/成就
    /// <summary>
    /// Achievements: seven keys an achievement ("Type{i}_Grade"...), nothing else in the reply.
    /// </summary>
    public void s2C_GetPlayerMissionInfo(Dictionary<string, object> data, int commID)
    {
        FantasyLobby.instance.mission.setaAchievementsInfo(data);
    }

    public void s2c_SendCompleteNormalMission(Dictionary<string, object> data, int commID)
    {
        playerData.Coin = (long)data["Coin"];
        FantasyLobby.instance.mission.updateAchievements(data);
    }

    /// <summary>
    /// Achievements ready to claim: the lobby's and the mission window's badges.
    /// </summary>
    public void s2c_GetPlayerMissionCompleteCount(Dictionary<string, object> data, int commID)
    {
        this.data.missionCount = (int)(long)data["MissionCount"];
        FantasyLobby lobby = FantasyLobby.instance;
        if (lobby == null)
            return;
        lobby.StartCoroutine(lobby.setMissionCount());
        if (lobby.mission.gameObject.activeSelf)
            lobby.mission.setMissionCountSymbol();
    }

    /// <summary>
    /// Every mission, pushed by the server.
    /// </summary>
    public void s2c_GetAllMissionInfo(Dictionary<string, object> data, int commID)
    {
        if (FantasyLobby.instance != null)
            FantasyLobby.instance.setMissionInfo(data);
    }

    /// <summary>
    /// The missions as the server has them when the window is asked for; the window opens with them.
    /// </summary>
    public void s2c_OpenMissioUpdateInfo(Dictionary<string, object> data, int commID)
    {
        FantasyLobby.instance.setMissionInfo(data);
    }

    /// <summary>
    /// The rookie missions after one was done by going to its feature.
    /// </summary>
    public void s2c_CompleteRookieMission(Dictionary<string, object> data, int commID)
    {
        FantasyLobby.instance.setMissionInfo(data);
    }

    public void s2c_CompleteMissionTakenReward(Dictionary<string, object> data, int commID)
    {
        playerData.Coin = (long)data["Coin"];
        playerData.Gold = (long)data["Gold"];
        NewMission mission = FantasyLobby.instance.mission;
        mission.StartCoroutine(mission.takenMissionGiftCallBack((int)(long)data["RewardType"], (long)data["RewardValue"]));
    }

    /// <summary>
    /// New missions for the refreshed category. The paid cost is taken before the reply's cost (the
    /// next refresh's) replaces it.
    /// </summary>
    public void s2c_RefreshMissionItem(Dictionary<string, object> data, int commID)
    {
        FantasyLobby.instance.mission.refreshMissionItemCallBack();
        FantasyLobby.instance.setMissionInfo(data);
    }
    #endregion

    #region 排行榜
    public void s2c_GetBillBoardInfo(Dictionary<string, object> data, int commID)
    {
        FantasyLobby.instance.billBoard.setS2CRankingData(data);
    }

    /// <summary>
    /// A ranking prize claimed (TakenBillBoardReward 116), or all of a category's (119).
    /// </summary>
    public void s2c_TakenBillBoardReward(Dictionary<string, object> data, int commID)
    {
        if ((long)data["Result"] == 1)
        {
            playerData.Coin = (long)data["PlayerCoin"];
            Layer.instance.topInfo.updateCoin(playerData.Coin);
        }
        FantasyLobby.instance.billBoard.takenGift(data);
    }

    /// <summary>
    /// The rankings with an unclaimed prize: the lobby's badge and, when open, the billboard's marks.
    /// </summary>
    public void s2c_BillBoardExclamation(Dictionary<string, object> data, int commID)
    {
        BillBoard billBoard = FantasyLobby.instance.billBoard;
        billBoard.setBillBoardRewardCountData((List<object>)data["HasRewardBoardTypeList"]);
        if (billBoard.gameObject.activeSelf)
            billBoard.setBillBoardTopExclamation();
        FantasyLobby.instance.setRannkingCount();
    }

    public void s2c_GetBillBoardLog(Dictionary<string, object> data, int commID)
    {
        FantasyLobby.instance.billBoard.setHistoryLog(data);
    }
    #endregion

    // ---- Server replies: Contests, slot lobby, jackpot, marquee ----
    // The contest windows read Tables.instance.gameSet (game names, icons, bets). When it has not
    // come yet (the player went to the contests before the slot lobby), the game set is asked for
    // first and this runs when it arrives.
    System.Action contestAfterGameSet;

    void contestWithGameSet(System.Action action)
    {
        if (Tables.instance.gameSet.GameInfo != null)
        {
            action();
            return;
        }
        contestAfterGameSet = action;
        Dictionary<string, string> d = new Dictionary<string, string>();
        d["IAPType"] = this.data.IAPType.ToString();
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetGameSetInfo, d, true);
    }

    /// <summary>
    /// 遊戲中JackPot
    /// </summary>
    public void S2C_GetJackPot(Dictionary<string, object> data, int commID)
    {
        Layer.instance.topInfo.g_TopInfo.updateJackPot((long)data["JackPot"]);
    }

    /// <summary>
    /// 錦標賽列表: the contests, the player's unclaimed records and the gem collection tiers.
    /// </summary>
    public void S2C_GetContestInfo(Dictionary<string, object> data, int commID)
    {
        contestData.updatePlayerContestLog((List<object>)data["PlayerContestLog"]);
        contestData.collectionNeedSettingList = ((List<object>)data["CollectionNeedSetting"]).ConvertAll(s => (long)s);
        contestData.collectionBonus = ((List<object>)data["CollectionBonus"]).ConvertAll(s => (long)s);
        playerData.Gemstone = (long)data["Gemstone"];
        List<object> contestList = (List<object>)data["ContestInfo"];
        contestWithGameSet(() => FantasyLobby.instance.contest.openUI(contestList));
    }

    /// <summary>
    /// 報名成功: the fee is paid, the contest game loads with the contest's own coins.
    /// </summary>
    public void S2C_EnterContest(Dictionary<string, object> data, int commID)
    {
        contestData.setSignUpInfo(data);
        playerData.Coin = (long)data["Coin"];
        playerData.ContestCoin = contestData.signUpInfo.Credits;
        isContest = true;
        contestWithGameSet(() => {
            Loading.instance.loadGame(contestData.signUpInfo.ContestGame);
            Layer.instance.contestGameUI.openContestGameUI();
        });
    }

    /// <summary>
    /// 比賽紀錄
    /// </summary>
    public void S2C_GetPlayerContestLog(Dictionary<string, object> data, int commID)
    {
        contestData.updatePlayerContestLog((List<object>)data["PlayerContestLog"]);
        FantasyLobby.instance.contest.openBoard();
    }

    /// <summary>
    /// 比賽結果排名
    /// </summary>
    public void S2C_GetContestRank(Dictionary<string, object> data, int commID)
    {
        contestData.updateContestRankList((List<object>)data["ContestRank"]);
        FantasyLobby.instance.contest.openResultUI();
    }

    /// <summary>
    /// 比賽中即時排名
    /// </summary>
    public void S2C_GetContestState(Dictionary<string, object> data, int commID)
    {
        contestData.updateContestStateInfo((List<object>)data["ContestState"]);
        Layer.instance.contestGameUI.setContestGameUI();
    }

    /// <summary>
    /// 領取比賽獎勵(寶石)
    /// </summary>
    public void S2C_GetContestReward(Dictionary<string, object> data, int commID)
    {
        playerData.Gemstone = (long)data["Gemstone"];
        FantasyLobby.instance.contest.getContestReward((int)(long)data["PrizeGem"], (int)playerData.Gemstone);
    }

    /// <summary>
    /// 錦標賽JACKPOT: polled by the contest window every 60 s, so it may come after the lobby is gone.
    /// </summary>
    public void S2C_GetSpecialJackPot(Dictionary<string, object> data, int commID)
    {
        if (FantasyLobby.instance == null)
            return;
        FantasyLobby.instance.contest.updateSpecialJackPot((long)data["SpecialJackPot"]);
    }

    /// <summary>
    /// 寶石兌換: the gems of the tier become coins out of the special jackpot.
    /// </summary>
    public void S2C_ExchangeGemstone(Dictionary<string, object> data, int commID)
    {
        long coin = (long)data["Coin"];
        long bonus = coin - playerData.Coin;
        playerData.Coin = coin;
        FantasyLobby.instance.contest.exchangeGemstoneCallBack((long)data["SpecialJackPot"], (long)data["Gemstone"]);
        Layer.instance.topInfo.updateCoin(coin);
        if (bonus > 0)
            Layer.instance.openRewardEffectUI(bonus);
    }

    /// <summary>
    /// 邀請已送出: ContestGameUI hid its invite slot when it sent the invite, so nothing is left to show.
    /// </summary>
    public void S2C_SendContestInviteMsg(Dictionary<string, object> data, int commID)
    {
        Debug.Log("Contest invite sent: " + contestData.signUpInfo.ContestType);
    }

    /// <summary>
    /// 收到錦標賽邀請: shown in the lobby only (the invite window lives there).
    /// </summary>
    public void S2C_GetContestInviteMsg(Dictionary<string, object> data, int commID)
    {
        if (FantasyLobby.instance == null)
            return;
        FantasyLobby.instance.transform.Find("ContestInviteUI").GetComponent<ContestInviteUI>().openUI((List<object>)data["InviteMsg"]);
    }

    /// <summary>
    /// 前置遊戲資訊: kept for the game (G9 reads its history from it), then the game loads.
    /// </summary>
    public void s2c_GetOtherGameInfo(Dictionary<string, object> data, int commID)
    {
        Tables.instance.gameSet.otherGameInfo = data.ContainsKey("OtherGameInfo") ? data["OtherGameInfo"] : null;
        FindObjectOfType<SlotLobby>().getGameOtherInfo((int)(long)data["GameNo"]);
    }

    /// <summary>
    /// 遊戲設定: the slot list, bets and unlocked games; GameLoading.loadSlotLobby waits for it.
    /// </summary>
    public void s2c_GetGameSetInfo(Dictionary<string, object> data, int commID)
    {
        Tables.instance.gameSet.setGameSet(data);
        Loading.instance.gameLoad.isSlotDown = true;
        if (contestAfterGameSet != null)
        {
            System.Action action = contestAfterGameSet;
            contestAfterGameSet = null;
            action();
        }
    }

    /// <summary>
    /// 金幣解鎖遊戲: the gold is paid, the game counts as unlocked and opens.
    /// </summary>
    public void s2c_GoldUnlockGame(Dictionary<string, object> data, int commID)
    {
        int gameID = (int)(long)data["GameID"];
        playerData.Gold = (long)data["Gold"];
        if (!Tables.instance.gameSet.slotUnlockDataList.Contains(gameID))
            Tables.instance.gameSet.slotUnlockDataList.Add(gameID);
        Layer.instance.topInfo.n_TopInfo.setLobbyUI();
        FindObjectOfType<SlotLobby>().unlockGameAndEnter(gameID);
    }

    /// <summary>
    /// 跑馬燈
    /// </summary>
    public void s2c_GetMarqueeMsg(Dictionary<string, object> data, int commID)
    {
        Layer.instance.marquee.getS2CMarqueeMsg(data);
    }
}
