/*
 * Turns a spin reply dictionary into the state the main game reads: per-line wins, the reel
 * symbols to show, and free-game and jackpot data. Numbers in the reply are expected boxed as
 * long, except FreeGameTotalWin as double; any other type makes the cast throw
 * InvalidCastException. G13MainGame calls processLineData, then processMainGameData, and
 * processFreeGameData only when the reply holds free-game symbols.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class G13MainGameData
{
    /// <summary>
    /// Fifty rows of six values. This file reads only the row count, to decide how many entries of
    /// the per-line reply lists to examine.
    /// </summary>
    public int[][] LineIndexList = new int[][] {
       new int[] {0,0,0,0,0,0},
       new int[] {0,0,0,1,1,1},
       new int[] {0,0,1,1,0,0},
       new int[] {0,0,1,1,2,2},
       new int[] {0,0,2,2,0,0},
       new int[] {0,0,2,0,0,2},
       new int[] {0,1,0,1,0,1},
       new int[] {0,1,0,0,1,0},
       new int[] {0,1,1,1,1,0},
       new int[] {0,1,1,0,1,1},
       new int[] {0,1,2,2,1,0},
       new int[] {0,1,2,0,1,2},
       new int[] {3,3,3,3,3,3},
       new int[] {3,3,3,2,2,2},
       new int[] {3,3,2,2,3,3},
       new int[] {3,3,2,2,1,1},
       new int[] {3,3,1,1,3,3},
       new int[] {3,3,1,3,3,1},
       new int[] {3,2,3,2,3,2},
       new int[] {3,2,3,3,2,3},
       new int[] {3,2,2,2,2,3},
       new int[] {3,2,2,3,2,2},
       new int[] {3,2,1,1,2,3},
       new int[] {3,2,1,3,2,1},
       new int[] {1,1,1,1,1,1},
       new int[] {1,1,1,2,2,2},
       new int[] {1,1,1,0,0,0},
       new int[] {1,1,0,0,1,1},
       new int[] {1,1,2,2,1,1},
       new int[] {1,0,1,0,1,0},
       new int[] {1,0,0,0,0,1},
       new int[] {1,0,1,1,0,1},
       new int[] {1,0,2,0,2,0},
       new int[] {1,2,1,2,1,2},
       new int[] {1,2,2,2,2,1},
       new int[] {1,2,1,1,2,1},
       new int[] {1,2,0,2,0,2},
       new int[] {2,2,2,2,2,2},
       new int[] {2,2,2,1,1,1},
       new int[] {2,2,2,3,3,3},
       new int[] {2,2,3,3,2,2},
       new int[] {2,2,1,1,2,2},
       new int[] {2,3,2,3,2,3},
       new int[] {2,3,3,3,3,2},
       new int[] {2,3,2,2,3,2},
       new int[] {2,3,1,3,1,3},
       new int[] {2,1,2,1,2,1},
       new int[] {2,1,1,1,1,2},
       new int[] {2,1,2,2,1,2},
       new int[] {2,1,3,1,3,1}
     };
    /// <summary>
    /// Taken from WildBase in each reply; G13MainGame compares it with 1 to choose how the win
    /// display ends.
    /// </summary>
    public int wildBase;
    public Dictionary<string, System.Object> spinResult = new Dictionary<string, object>();
    /// <summary>
    /// 中線資料
    /// </summary>
    public Dictionary<int, G13LineInfo> spinLineInfo;

    /// <summary>
    /// 免費遊戲資料
    /// </summary>
    public G13FreeGameInfo freeGameInfo;

    public G13JackPotInfo jackPotInfo;

    /// <summary>
    /// Main-game total from the latest reply; the win text is tweened toward it.
    /// </summary>
    public long mainGameWinCoin;

    public void processLineData(Dictionary<string, object> data)
    {
        spinResult = data;
        // A new dictionary is built for each spin, keyed by line index and holding only winning
        // lines.
        spinLineInfo = new Dictionary<int, G13LineInfo>();
        List<object> winLine = (List<object>)data["LineWinList"];
        List<object> winSymbol = (List<object>)data["LineWinSymbolList"];
        List<object> winSymbolCount = (List<object>)data["LineWinCountList"];
        for (int i = 0; i < LineIndexList.Length; i++)
        {
            // A symbol of -1 means the line did not win. Example: entry 3 with symbol 5, count 4
            // and win 200 becomes spinLineInfo[3] with WinCount 4, WinMoney 200 and WinSymbol 5.
            // All three lists must hold at least 50 entries.
            if ((long)winSymbol[i] != -1)//中線
            {
                G13LineInfo info;
                info.WinCount = (int)(long)winSymbolCount[i];
                info.WinMoney = (long)winLine[i];
                info.WinSymbol = (int)(long)winSymbol[i];
                spinLineInfo.Add(i, info);
            }
        }
    }
    /// <summary>
    /// freeGameInfo must already be assigned; the caller replaces it before this call.
    /// </summary>
    public void processFreeGameData(Dictionary<string, object> data)
    {
        //總贏分
        freeGameInfo.TotalWin = (long)(double)data["FreeGameTotalWin"];
        freeGameInfo.SymbolList = ((List<object>)data["FreeGameSymbolList"]).ConvertAll<int>(s => (int)(long)s);
    }

    public List<List<int>> processMainGameData(Dictionary<string, object> data)
    {
        List<List<int>> mainGameSymbol = new List<List<int>>();
        List<System.Object> columnList = (List<System.Object>)data["MainGameSymbolList"];
        for (int i = 0; i < columnList.Count; i++)
        {
            List<int> temp = ((List<System.Object>)columnList[i]).ConvertAll<int>(s => (int)(long)s);
            // A column containing BASE is replaced by four new random symbols, with BASE at one
            // random row from 0 to 3, since int Random.Range excludes the upper bound. The other
            // rows are drawn from values below TEN. Columns without BASE are shown as the server
            // sent them.
            if (temp.Contains((int)SymbolType.BASE))
            {
                List<int> baseList = new List<int>();
                int idx = UnityEngine.Random.Range(0, 4);
                for (int j = 0; j < 4; j++)
                {
                    if (j == idx)
                    {
                        baseList.Add((int)SymbolType.BASE);
                    }
                    else
                    {
                        int rn = UnityEngine.Random.Range(0, (int)SymbolType.TEN);
                        baseList.Add(rn);
                    }
                   
                }
                mainGameSymbol.Add(baseList);
            }
            else
            {
                mainGameSymbol.Add(temp);
            } 
            
        }
        return mainGameSymbol;
    }
}
/// <summary>
/// Jackpot result of one spin; G13MainGame assigns a fresh value before reading each reply.
/// </summary>
public struct G13JackPotInfo
{
    /// <summary>
    /// JACKPOT總贏分
    /// </summary>
    public long JackPotTotalWin;

    /// <summary>
    /// 顯示JackPotWin特效，隨機時機點顯示
    /// </summary>
    public bool isShowJackPotWin;
    public G13JackPotInfo(long coin = 0, bool isShowEffect = false)
    {
        JackPotTotalWin = 0;
        isShowJackPotWin = false;
    }
}
