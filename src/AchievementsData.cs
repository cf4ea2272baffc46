/*
 * Parses achievement records from flat server dictionaries into a list of AchievementsStruct and
 * answers queries by index. setAchievementsInfo must run first, since it creates the list whose
 * entries updateAchievementsInfo replaces and the getters read.
 */
using System.Collections.Generic;

[System.Serializable]
public class AchievementsData {
    private List<AchievementsStruct> missionInfo; //成就資料
    private const int AchievementsKeyCount = 7; //7個Key 是1個成就的格式

    public int totalAchievmentsCount; //成就總數

    public void setAchievementsInfo(Dictionary<string, object> info)
    {
        // Each achievement takes seven keys, so integer division gives the count: 21 keys yield 3
        // achievements, and 23 keys also yield 3.
        totalAchievmentsCount = info.Count / AchievementsKeyCount;

        missionInfo = new List<AchievementsStruct>();

        for (int i = 0; i < this.totalAchievmentsCount; i++)
        {
            
            AchievementsStruct tmp;
            // Each value is unboxed as long before narrowing, so it must arrive as a boxed long;
            // any other boxed type throws InvalidCastException.
            tmp.GradeLV = (int)(long)info["Type" + i + "_Grade"];
            tmp.NextGradeExplanation = (int)(long)info["Type" + i + "_NextGradeExplanation"];
            tmp.NextGradeNeed = (long)info["Type" + i + "_NextGradeNeed"];
            tmp.NextGradeNow = (long)(info["Type" + i + "_NextGradeNow"]);
            tmp.NextGradeReward = (long)info["Type" + i + "_NextGradeReward"];
            tmp.NextGradeSubType = (int)(long)info["Type" + i + "_NextGradeSubType"];
            tmp.IconID = (int)(long)info["Type" + i + "_IconID"];

            this.missionInfo.Add(tmp);
        }
    }

    public void updateAchievementsInfo(Dictionary<string, object> info)
    {

        AchievementsStruct tmp = new AchievementsStruct();

        // "Type" picks the entry to replace; a value outside the list's range throws.
        int idx = (int)(long)info["Type"];
        tmp.GradeLV = (int)(long)info["Grade"];
        tmp.NextGradeExplanation = (int)(long)info["NextGradeExplanation"];
        tmp.NextGradeNeed = (long)info["NextGradeNeed"];
        tmp.NextGradeNow = (long)(info["NextGradeNow"]);
        tmp.NextGradeReward = (long)info["NextGradeReward"];
        tmp.NextGradeSubType = (int)(long)info["NextGradeSubType"];
        tmp.IconID = (int)(long)info["IconID"];

        this.missionInfo[idx] = tmp;

    }

    /// <summary>
    /// get單個成就資料
    /// </summary>
    public AchievementsStruct getAchievementsData(int idx)
    {
        return missionInfo[idx];
    }

    /// <summary>
    /// 是否完成成就
    /// </summary>
    public bool isComplete(int idx)
    {
        AchievementsStruct data = getAchievementsData(idx);

        // NextGradeNow 50 with NextGradeNeed 50 counts as complete, as does NextGradeNow 0 with
        // NextGradeNeed 0.
        if (data.NextGradeNow >= data.NextGradeNeed)
        {
            return true;
        }

        return false;
    }
}
