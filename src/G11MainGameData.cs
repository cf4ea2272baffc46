using System;
using System.Collections.Generic;

[Serializable]
public class G11MainGameData
{
    /// <summary>
    /// 25 paylines, each a row index for each of the 5 reels (G4's); the order matches the line index of
    /// the server's per-line win lists and the children of the line controller.
    /// </summary>
    public int[][] LineIndexList = new G4MainGameData().LineIndexList;

    /// <summary>
    /// The last spin's reply; MainGameSymbolList is read from it.
    /// </summary>
    public Dictionary<string, object> spinResult = new Dictionary<string, object>();

    /// <summary>
    /// The winning lines of the main game, by line index.
    /// </summary>
    public Dictionary<int, G11LineInfo> spinLineInfo = new Dictionary<int, G11LineInfo>();

    public G11FreeGameInfo freeGameInfo;

    public long mainGameWinCoin;
}
