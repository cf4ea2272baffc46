using System.Collections.Generic;

/// <summary>
/// Missions of the four categories (NewMission.MissionTypeEnum: Rookie, Daily, Challenge,
/// ThreeDays). A reply holds "MissionList" (the missions of the categories it sends, each category
/// replaced whole), and may hold "ChangeMissionCost" and "MissionItemStatus" (one value per
/// category: 0 no refresh, above 0 the number of rows open). The last ThreeDays mission stands for
/// the three-day extra bonus.
/// </summary>
public class MissionData
{
    public struct MissionInfo
    {
        public int MissionID;
        public int MissionType;                     //任務類型
        public int StringID;                        //任務說明
        public int MissionIcon;
        public string MissionItemColor;
        public long Coin;                           //獎勵
        public long MissionNeed;                    //需求
        public long PlayerMissionValue;             //玩家進度
        public int PlayerMissionStatus;             //1.已完成
        public long PlayerMissionRewardTakenStatus; //0.未領取 其他.已領取(三日額外獎勵為領取金額)
        public long PlayerMissionStartTime;         //開放時間
        public int ToCompleteID;                    //GoTo開啟的系統(FantasyLobby.SystemType)
    }

    private const int MISSION_TYPE_COUNT = 4;

    public long ChangeMissionCost;                  //刷新任務花費

    private List<List<KeyValuePair<int, MissionInfo>>> missionList = new List<List<KeyValuePair<int, MissionInfo>>>();
    private List<int> itemStatusList = new List<int>();

    public MissionData(Dictionary<string, object> data)
    {
        for (int i = 0; i < MISSION_TYPE_COUNT; i++)
        {
            missionList.Add(new List<KeyValuePair<int, MissionInfo>>());
            itemStatusList.Add(0);
        }
        updateMissionData(data);
    }

    public void updateMissionData(Dictionary<string, object> data)
    {
        if (data.ContainsKey("ChangeMissionCost"))
        {
            ChangeMissionCost = (long)data["ChangeMissionCost"];
        }

        if (data.ContainsKey("MissionItemStatus"))
        {
            List<object> statusList = (List<object>)data["MissionItemStatus"];
            for (int i = 0; i < statusList.Count; i++)
            {
                itemStatusList[i] = (int)(long)statusList[i];
            }
        }

        if (data.ContainsKey("MissionList"))
        {
            // Categories present in the reply are rebuilt, the others stay as they were.
            List<List<KeyValuePair<int, MissionInfo>>> newList = new List<List<KeyValuePair<int, MissionInfo>>>();
            for (int i = 0; i < MISSION_TYPE_COUNT; i++)
            {
                newList.Add(null);
            }

            foreach (Dictionary<string, object> dicItem in (List<object>)data["MissionList"])
            {
                MissionInfo info;
                info.MissionID = (int)(long)dicItem["MissionID"];
                info.MissionType = (int)(long)dicItem["MissionType"];
                info.StringID = (int)(long)dicItem["StringID"];
                info.MissionIcon = (int)(long)dicItem["MissionIcon"];
                info.MissionItemColor = dicItem["MissionItemColor"].ToString();
                info.Coin = (long)dicItem["Coin"];
                info.MissionNeed = (long)dicItem["MissionNeed"];
                info.PlayerMissionValue = (long)dicItem["PlayerMissionValue"];
                info.PlayerMissionStatus = (int)(long)dicItem["PlayerMissionStatus"];
                info.PlayerMissionRewardTakenStatus = (long)dicItem["PlayerMissionRewardTakenStatus"];
                info.PlayerMissionStartTime = (long)dicItem["PlayerMissionStartTime"];
                info.ToCompleteID = (int)(long)dicItem["ToCompleteID"];

                if (newList[info.MissionType] == null)
                {
                    newList[info.MissionType] = new List<KeyValuePair<int, MissionInfo>>();
                }
                newList[info.MissionType].Add(new KeyValuePair<int, MissionInfo>(info.MissionID, info));
            }

            for (int i = 0; i < MISSION_TYPE_COUNT; i++)
            {
                if (newList[i] != null)
                {
                    missionList[i] = newList[i];
                }
            }
        }
    }

    public List<KeyValuePair<int, MissionInfo>> getMissionInfoList(NewMission.MissionTypeEnum missionType)
    {
        return missionList[(int)missionType];
    }

    /// <summary>
    /// 任務狀態 0.不開放更換 1.開放更換 (Challenge/ThreeDays: number of open rows)
    /// </summary>
    public int missionItemStatus(NewMission.MissionTypeEnum missionType)
    {
        return itemStatusList[(int)missionType];
    }

    /// <summary>
    /// Per category, in enum order: true when every mission is done and its reward taken.
    /// </summary>
    public List<bool> isFinish()
    {
        List<bool> finishList = new List<bool>();
        for (int i = 0; i < MISSION_TYPE_COUNT; i++)
        {
            bool finish = true;
            foreach (var info in missionList[i])
            {
                if (info.Value.PlayerMissionStatus != 1 || info.Value.PlayerMissionRewardTakenStatus == 0)
                {
                    finish = false;
                    break;
                }
            }
            finishList.Add(finish);
        }
        return finishList;
    }

    /// <summary>
    /// True when every mission of the category is done, taken or not.
    /// </summary>
    public bool isMissionComplete(NewMission.MissionTypeEnum missionType)
    {
        foreach (var info in missionList[(int)missionType])
        {
            if (info.Value.PlayerMissionStatus != 1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 三日任務是否可刷新: some three-day mission is not done yet.
    /// </summary>
    public bool threeDayMissionItemStatus()
    {
        return !isMissionComplete(NewMission.MissionTypeEnum.ThreeDays);
    }

    public void updateTakenStatus(NewMission.MissionTypeEnum missionType, int missionID)
    {
        List<KeyValuePair<int, MissionInfo>> list = missionList[(int)missionType];
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Key == missionID)
            {
                MissionInfo info = list[i].Value;
                info.PlayerMissionRewardTakenStatus = 1;
                list[i] = new KeyValuePair<int, MissionInfo>(missionID, info);
            }
        }
    }

    /// <summary>
    /// 三日額外獎勵已領取, the value is the coins received.
    /// </summary>
    public void updateThreeDayTakenStatus(int rewardValue)
    {
        List<KeyValuePair<int, MissionInfo>> list = missionList[(int)NewMission.MissionTypeEnum.ThreeDays];
        MissionInfo info = list[list.Count - 1].Value;
        info.PlayerMissionRewardTakenStatus = rewardValue;
        list[list.Count - 1] = new KeyValuePair<int, MissionInfo>(info.MissionID, info);
    }

    /// <summary>
    /// 新手任務: going to the feature completes the mission.
    /// </summary>
    public void updateRookieInfo(int missionID)
    {
        List<KeyValuePair<int, MissionInfo>> list = missionList[(int)NewMission.MissionTypeEnum.Rookie];
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Key == missionID)
            {
                MissionInfo info = list[i].Value;
                info.PlayerMissionStatus = 1;
                info.PlayerMissionValue = info.MissionNeed;
                list[i] = new KeyValuePair<int, MissionInfo>(missionID, info);
            }
        }
    }
}
