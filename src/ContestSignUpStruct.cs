/// <summary>
/// The contest the player has entered, as ContestData.setSignUpInfo reads it.
/// </summary>
public struct ContestSignUpStruct
{
    public int ContestEventID;
    public int ContestType;
    public int ContestGame;
    public int EndTime;
    public int Credits;
    public int OneTimeBet;
    public object PlayerExtraInfo;
    public long GemNum;
}
