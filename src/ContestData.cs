/*
 * Holds contest data taken from server payloads, turning each dictionary, whose numbers arrive
 * boxed as long, into typed structs. Every update method builds a new list and replaces the old
 * one rather than merging. The player log also drives claim state: isHasContestAward looks for
 * unclaimed entries and setAwardStatus drops a claimed one. Two parallel lists,
 * collectionNeedSettingList thresholds and collectionBonus amounts, map the player's gem balance
 * to one of five tiers.
 */
using System.Collections.Generic;
using System;

[Serializable()]
public class ContestData
{
    public List<ContestInfoStruct> contestInfoList;
    public ContestSignUpStruct signUpInfo;
    public List<ContestStateInfoStruct> contestStateInfoList;
    public List<ContestPlayerLogStruct> contestPlayerLogList;
    public List<ContestRankInfoStruct> contestRankList;

    /// <summary>
    /// Tier thresholds read at indexes 0 to 4; collectionBonus holds the bonus for the tier at the
    /// same index, so both need five entries before the tier methods run.
    /// </summary>
    public List<long> collectionNeedSettingList = new List<long>();
    public List<long> collectionBonus = new List<long>();

    public void updateData(List<object> data)
    {
        contestInfoList = new List<ContestInfoStruct>();
        // Each element is cast to Dictionary<string, object> by foreach, and a missing key throws
        // KeyNotFoundException.
        foreach (Dictionary<string, object> info in data)
        {
            ContestInfoStruct contestInfo;
            // Unboxing must go through long first, since casting a boxed long straight to int
            // throws InvalidCastException; the value is then narrowed to int.
            contestInfo.ContestType = (int)(long)info["ContestType"];
            contestInfo.ContestGame = (int)(long)info["ContestGame"];
            contestInfo.ContestEnd = (int)(long)info["ContestEnd"];
            contestInfo.Fee = (int)(long)info["Fee"];
            contestInfo.GemNum = (int)(long)info["GemNum"];
            contestInfo.VIPBouns = (int)(long)info["VIPBouns"];
            contestInfo.VIPNeed = (int)(long)info["VIPNeed"];
            contestInfo.GemNumMin = (int)(long)info["GemNumMin"];
            contestInfoList.Add(contestInfo);
        }
    }

    public void setSignUpInfo(Dictionary<string, object> info)
    {
        signUpInfo = new ContestSignUpStruct();
        signUpInfo.ContestEventID = (int)(long)info["ContestEventID"];
        signUpInfo.ContestType = (int)(long)info["ContestType"];
        signUpInfo.ContestGame = (int)(long)info["ContestGame"];
        signUpInfo.EndTime = (int)(long)info["EndTime"];
        signUpInfo.Credits = (int)(long)info["Credits"];
        signUpInfo.OneTimeBet = (int)(long)info["OneTimeBet"];
        // Kept as the raw payload object, not converted.
        signUpInfo.PlayerExtraInfo = info["PlayerExtraInfo"];
        // Unlike the other fields, GemNum stays a long.
        signUpInfo.GemNum = (long)info["GemNum"];
    }

    public void updateContestStateInfo(List<object> data)
    {
        contestStateInfoList = new List<ContestStateInfoStruct>();
        foreach (Dictionary<string, object> info in data)
        {
            ContestStateInfoStruct playerInfo;
            // The UI later treats an empty FB string as having no linked picture and falls back to
            // a built-in head image.
            playerInfo.FB = info["FB"].ToString();
            playerInfo.GID = (long)info["GID"];
            playerInfo.ProfilePic = (int)(long)info["ProfilePic"];
            playerInfo.WinCoin = (long)info["WinCoin"];
            contestStateInfoList.Add(playerInfo);
        }
    }

    public void updatePlayerContestLog(List<object> data)
    {
        contestPlayerLogList = new List<ContestPlayerLogStruct>();
        foreach (Dictionary<string, object> info in data)
        {
            ContestPlayerLogStruct contestPlayerLog;
            contestPlayerLog.ContestEventID = (int)(long)info["ContestEventID"];
            contestPlayerLog.Fee = (int)(long)info["Fee"];
            contestPlayerLog.EndTime = (int)(long)info["EndTime"];
            contestPlayerLog.Rank = (int)(long)info["Rank"];
            contestPlayerLog.ContestGame = (int)(long)info["ContestGame"];
            contestPlayerLog.Status = (int)(long)info["Status"];
            contestPlayerLog.PlayerNum = (int)(long)info["PlayerNum"];
            contestPlayerLog.PrizeGem = (int)(long)info["PrizeGem"];
            contestPlayerLogList.Add(contestPlayerLog);
        }
    }

    /// <summary>
    /// Returns on the first entry with Status 0; an empty log gives false. Needs
    /// updatePlayerContestLog to have run so the list exists.
    /// </summary>
    public bool isHasContestAward()
    {
        for(int i = 0; i < contestPlayerLogList.Count; i++)
        {
            if(contestPlayerLogList[i].Status == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes only the first entry with this event id and stops; an unknown id leaves the log
    /// unchanged.
    /// </summary>
    public void setAwardStatus(int evendID)
    {
        for (int i = 0; i < contestPlayerLogList.Count; i++)
        {
            if(contestPlayerLogList[i].ContestEventID == evendID)
            {
                contestPlayerLogList.RemoveAt(i);
                break;
            }
        }
    }

    public void updateContestRankList(List<object> data)
    {
        contestRankList = new List<ContestRankInfoStruct>();
        foreach (Dictionary<string, object> info in data)
        {
            ContestRankInfoStruct contestPlayer;
            contestPlayer.GID = (long)info["GID"];
            contestPlayer.FB = info["FB"].ToString();
            contestPlayer.ProfilePic = (int)(long)info["ProfilePic"];
            contestPlayer.WinCoin = (long)info["WinCoin"];
            contestPlayer.Status = (int)(long)info["Status"];
            contestPlayer.PrizeGem = (int)(long)info["PrizeGem"];
            contestPlayer.PlayerName = info["PlayerName"].ToString();
            contestPlayer.VIP = (int)(long)info["VIP"];
            contestRankList.Add(contestPlayer);
        }
    }

    /// <summary>
    /// idx is a position in contestInfoList, which keeps the order of the server payload.
    /// </summary>
    public int getTopPrize(int idx)
    {
        return contestInfoList[idx].GemNum;
    }

    /// <summary>
    /// Returns threshold, bonus and tier label formatted with group separators. With thresholds
    /// 100, 1000, 5000, 20000, 100000 and 1500 gems, the second branch gives ["1,000", bonus[1],
    /// "BIG"]; below the first threshold the list is empty.
    /// </summary>
    public List<string> getBonusTypeStr()
    {
        long gem = Fantasy.instance.playerData.Gemstone;
        List<string> d = new List<string>();

        if (gem >= collectionNeedSettingList[0] && gem < collectionNeedSettingList[1])
        {
            d.Add(collectionNeedSettingList[0].ToString("#,##0"));
            d.Add(collectionBonus[0].ToString("#,##0"));
            d.Add("MINI");
        }
        else if(gem >= collectionNeedSettingList[1] && gem < collectionNeedSettingList[2])
        {
            d.Add(collectionNeedSettingList[1].ToString("#,##0"));
            d.Add(collectionBonus[1].ToString("#,##0"));
            d.Add("BIG");
        }
        else if(gem >= collectionNeedSettingList[2] && gem < collectionNeedSettingList[3])
        {
            d.Add(collectionNeedSettingList[2].ToString("#,##0"));
            d.Add(collectionBonus[2].ToString("#,##0"));
            d.Add("SUPER");
        }
        else if(gem >= collectionNeedSettingList[3] && gem < collectionNeedSettingList[4])
        {
            d.Add(collectionNeedSettingList[3].ToString("#,##0"));
            d.Add(collectionBonus[3].ToString("#,##0"));
            d.Add("MEGA");
        }
        else if(gem >= collectionNeedSettingList[4])
        {
            d.Add(collectionNeedSettingList[4].ToString("#,##0"));
            d.Add(collectionBonus[4].ToString("#,##0"));
            d.Add("MAXI");
        }
        return d;
    }

    /// <summary>
    /// Uses the same ranges as getBonusTypeStr and returns 0 to 4, or -1 below the first threshold;
    /// the two methods must stay in step.
    /// </summary>
    public int getCollectionType()
    {
        int type = -1;
        long gem = Fantasy.instance.playerData.Gemstone;

        // Lower bound inclusive, upper exclusive: a balance exactly equal to threshold[1] falls in
        // tier 1, not tier 0.
        if (gem >= collectionNeedSettingList[0] && gem < collectionNeedSettingList[1])
        {
            type = 0;
        }
        else if (gem >= collectionNeedSettingList[1] && gem < collectionNeedSettingList[2])
        {
            type = 1;
        }
        else if (gem >= collectionNeedSettingList[2] && gem < collectionNeedSettingList[3])
        {
            type = 2;
        }
        else if (gem >= collectionNeedSettingList[3] && gem < collectionNeedSettingList[4])
        {
            type = 3;
        }
        else if (gem >= collectionNeedSettingList[4])
        {
            type = 4;
        }

        return type;
    }
}
