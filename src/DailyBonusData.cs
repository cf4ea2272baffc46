using System.Collections.Generic;

/// <summary>
/// Today's daily bonus: the 7-day scale and the parts of today's reward. Numbers arrive boxed as
/// long, as in the other parsers.
/// </summary>
[System.Serializable]
public class DailyBonusData
{
    public int IsBonusMax;              //1: 已到第7天
    public int LoginCount;              //連續登入天數(0起算)
    public List<object> BasicRewardList;//7天的基本獎勵
    public long BasicReward;
    public long LevelReward;
    public long FriendReward;
    public int FriendCount;
    public int VipFold;                 //VIP加成%

    public DailyBonusData(Dictionary<string, object> data)
    {
        IsBonusMax = (int)(long)data["IsBonusMax"];
        LoginCount = (int)(long)data["LoginCount"];
        BasicRewardList = (List<object>)data["BasicRewardList"];
        BasicReward = (long)data["BasicReward"];
        LevelReward = (long)data["LevelReward"];
        FriendReward = (long)data["FriendReward"];
        FriendCount = (int)(long)data["FriendCount"];
        VipFold = (int)(long)data["VipFold"];
    }
}
