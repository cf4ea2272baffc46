/// <summary>
/// One past contest of the player; Status 0 means its prize is not claimed yet.
/// </summary>
public struct ContestPlayerLogStruct
{
    public int ContestEventID;
    public int Fee;
    public int EndTime;
    public int Rank;
    public int ContestGame;
    public int Status;
    public int PlayerNum;
    public int PrizeGem;
}
