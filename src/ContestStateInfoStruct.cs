/// <summary>
/// One player's live standing in the running contest.
/// </summary>
public struct ContestStateInfoStruct
{
    public string FB;
    public long GID;
    public int ProfilePic;
    public long WinCoin;
}
