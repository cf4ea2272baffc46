using System.Collections.Generic;

/// <summary>
/// The last spin's result as the game reads it, and the paylines, which are G1's.
/// </summary>
[System.Serializable]
public class G6MainGameData
{
    /// <summary>
    /// 判斷所有線的index
    /// </summary>
    public int[][] LineIndexList = new G1MainGameData().LineIndexList;
    //投住的格式
    public Dictionary<string, object> spinResult;
    //所有線獲得的資訊
    public Dictionary<int, G6LineInfo> spinLineInfo;
    //Bonus遊戲資訊
    public G6FreeGameInfo freeGameInfo;
    public G1JackPotInfo jackPotInfo;
    public long mainGameWinCoin;
}
