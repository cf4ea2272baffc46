/// <summary>
/// One contest that can be joined, as ContestData.updateData reads it.
/// </summary>
public struct ContestInfoStruct
{
    public int ContestType;
    public int ContestGame;
    public int ContestEnd;
    public int Fee;
    public int GemNum;
    public int VIPBouns;
    public int VIPNeed;
    public int GemNumMin;
}
