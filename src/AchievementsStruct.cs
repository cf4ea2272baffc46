/// <summary>
/// One achievement: its grade and the target, progress and reward of the next grade.
/// NextGradeSubType -1 means every grade is done.
/// </summary>
public struct AchievementsStruct
{
    public int GradeLV;                 //目前等級
    public int NextGradeExplanation;    //下一級說明字串ID
    public long NextGradeNeed;          //下一級需求
    public long NextGradeNow;           //目前進度
    public long NextGradeReward;        //下一級獎勵
    public int NextGradeSubType;        //下一級類型
    public int IconID;                  //圖示
}
