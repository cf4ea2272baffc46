/// <summary>
/// One row of a finished contest's ranking.
/// </summary>
public struct ContestRankInfoStruct
{
    public long GID;
    public string FB;
    public int ProfilePic;
    public long WinCoin;
    public int Status;
    public int PrizeGem;
    public string PlayerName;
    public int VIP;
}
