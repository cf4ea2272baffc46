using System.Collections.Generic;

/// <summary>
/// The last spin's result as the game reads it, and the paylines: for each line, the row it takes on each of the 5 reels.
/// </summary>
[System.Serializable]
public class G1MainGameData
{
    /// <summary>
    /// 判斷所有線的index (the stand-in's table: the row of each reel, 0 top to 2 bottom)
    /// </summary>
    public int[][] LineIndexList = new int[][]
    {
        new int[] { 1, 1, 1, 1, 1 },//0
        new int[] { 0, 0, 0, 0, 0 },//1
        new int[] { 2, 2, 2, 2, 2 },//2
        new int[] { 0, 1, 2, 1, 0 },//3
        new int[] { 2, 1, 0, 1, 2 },//4
        new int[] { 0, 0, 1, 0, 0 },//5
        new int[] { 2, 2, 1, 2, 2 },//6
        new int[] { 1, 2, 2, 2, 1 },//7
        new int[] { 1, 0, 0, 0, 1 },//8
        new int[] { 1, 0, 1, 0, 1 },//9
        new int[] { 1, 2, 1, 2, 1 },//10
        new int[] { 0, 1, 0, 1, 0 },//11
        new int[] { 2, 1, 2, 1, 2 },//12
        new int[] { 1, 1, 0, 1, 1 },//13
        new int[] { 1, 1, 2, 1, 1 },//14
        new int[] { 0, 1, 1, 1, 0 },//15
        new int[] { 2, 1, 1, 1, 2 },//16
        new int[] { 0, 2, 0, 2, 0 },//17
        new int[] { 2, 0, 2, 0, 2 },//18
        new int[] { 0, 0, 2, 0, 0 },//19
        new int[] { 2, 2, 0, 2, 2 },//20
        new int[] { 0, 2, 2, 2, 0 },//21
        new int[] { 2, 0, 0, 0, 2 },//22
        new int[] { 1, 0, 2, 0, 1 },//23
        new int[] { 1, 2, 0, 2, 1 },//24
    };
    //投住的格式
    public Dictionary<string, object> spinResult;
    //所有線獲得的資訊
    public Dictionary<int, G1LineInfo> spinLineInfo;
    //Free遊戲資訊
    public G1FreeGameInfo freeGameInfo;
    public G1JackPotInfo jackPotInfo;
    public long mainGameWinCoin;
}
