using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reply handlers of the contests, the slot lobby, the jackpot and the marquee.
/// </summary>
public partial class Fantasy
{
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
