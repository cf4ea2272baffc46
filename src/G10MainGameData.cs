using System.Collections.Generic;

/// <summary>
/// The last spin's result as the game reads it, and the paylines, which are G1's (the tree has no table of G10's own).
/// </summary>
[System.Serializable]
public class G10MainGameData
{
    /// <summary>
    /// 判斷所有線的index
    /// </summary>
    public int[][] LineIndexList = new G1MainGameData().LineIndexList;
    //投住的格式
    public Dictionary<string, object> spinResult;
    //所有線獲得的資訊
    public Dictionary<int, G10LineInfo> spinLineInfo;
    //Free遊戲資訊
    public G10FreeGameInfo freeGameInfo;
    public long mainGameWinCoin;
}
