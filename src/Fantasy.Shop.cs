using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Server replies of the shop, the purchases, the lucky wheel, the daily bonus and sign-in award,
/// the missions and achievements, and the billboard. Each stores what the reply brings and hands it
/// to the window that shows it.
/// </summary>
public partial class Fantasy
{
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
        AdvertisingUI.TriggerType trigger = gameID > 0 ? AdvertisingUI.TriggerType.GameReturnLobby : AdvertisingUI.TriggerType.LoggingIntoLobby;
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
            + Tables.instance.stringTable.getString(info.GAMEID.ToString()) + "  " + info.COIN.ToString("#,##0");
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
    public void s2c_GetPlayerMissionInfo(Dictionary<string, object> data, int commID)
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
}
