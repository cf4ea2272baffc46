/*
 * Keeps an 88-cell road board, laid out as 22 columns of 4 cells, and five running counters for
 * player pair, player, tie, banker and banker pair, shown in Text children 0–4. Each cell is kept
 * twice: drawn by a G15recordcs in Cs88 and stored as a [point, winner, pair] triple in
 * record88List at the same index. enterHistory draws a whole history, changTableHistory clears
 * everything first, and finalHistory adds one round. In finalHistory, the same winner fills the
 * next cell down, a changed winner starts the next column, and a full board shifts left by one
 * column. Cs88 is only filled in Awake, so every method that indexes cells needs Awake to have
 * run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G15ControlRecord : MonoBehaviour
{
    public Text TieText;
    public Text BankerText;
    public Text PlayerText;
    public Text BpairText;
    public Text PpairText;
    [SerializeField]
    [Header("目前路紙")]
    public int HistoryPos = -1;
    [SerializeField]
    [Header("目前空行位置")]
    public int SpaceRowPos = 0;         //空行的位置 下一局從下一個開始生
    [SerializeField]
    [Header("上一個路紙區")]
    public int previousWinArea = -1;

    public int PpairInt;
    public int PlayerInt;
    public int BankerInt;
    public int TieInt;
    public int BpairInt;
    [SerializeField]
    [Header("4格一組")]
    public List<G15recordcs> Cs88;
    public List<GameObject> Ob;

    /// <summary>
    /// Stored triple per cell, parallel to Cs88; null marks an empty cell, which changAllRecord
    /// uses to decide what to redraw.
    /// </summary>
    public List<int>[] record88List = new List<int>[88];

    private void Awake()
    {
        PpairText = transform.GetChild(0).GetComponent<Text>();
        PlayerText = transform.GetChild(1).GetComponent<Text>();
        TieText = transform.GetChild(2).GetComponent<Text>();
        BankerText = transform.GetChild(3).GetComponent<Text>();
        BpairText = transform.GetChild(4).GetComponent<Text>();
        PpairInt = PlayerInt = TieInt = BankerInt = BpairInt = 0;
        PpairText.text = PlayerText.text = TieText.text = BankerText.text = BpairText.text = "0";
        scoreRecord();
    }
    /// <summary>
    /// 跳轉進入到歷史紀錄
    /// </summary>
    /// <param name="History"></param>
    public void enterHistory(List<List<int>> History, List<int> historySummary)
    {
        allTextChang(historySummary);
        HistoryPos = -1;
        // Entry 0 is a placeholder. With 10 entries the last real round is 9, so HistoryPos is 9
        // and SpaceRowPos is 8, the start of column 2.
        if (History.Count > 1)
        {
            int tempt = History.Count - 1; //因為第一個是空值
            HistoryPos = tempt;
            SpaceRowPos = (tempt / 4) * 4;
            // Seeds the winner comparison so the next finalHistory call knows whether to stay in
            // this column.
            previousWinArea = History[tempt][1];
        }
        for (int i = 0; i < History.Count; i++)
        {
            // Rounds with winner -1, such as the placeholder at index 0, leave their cell and
            // record slot untouched; every other entry is drawn at the cell with its own history
            // index.
            if (History[i][1] == -1) continue;
            Cs88[i].pointHandle(History[i][0]);
            Cs88[i].winnerHandle(History[i][1]);
            Cs88[i].whoPairHandle(History[i][2]);
            record88List[i] = new List<int>(History[i]);
        }
    }

    /// <summary>
    /// 換桌時調整的路紙
    /// </summary>
    /// <param name="History"></param>
    public void changTableHistory(List<List<int>> History, List<int> historySummary)
    {
        allTextChang(historySummary);
        HistoryPos = -1;
        closeAllRecord();
        // A fresh array drops the old table's rounds, so a later column shift cannot redraw them.
        record88List = new List<int>[88];
        SpaceRowPos = 0;
        previousWinArea = -1;
        enterHistory(History, historySummary);
    }

    public void allTextChang(List<int> historySummary)
    {
        // Summary order is Ppair, Player, Tie, Banker, Bpair, matching Text children 0–4; at least
        // five entries are read.
        PpairInt = historySummary[0];
        PlayerInt = historySummary[1];
        TieInt = historySummary[2];
        BankerInt = historySummary[3];
        BpairInt = historySummary[4];
        PpairText.text = historySummary[0].ToString();
        PlayerText.text = historySummary[1].ToString();
        TieText.text = historySummary[2].ToString();
        BankerText.text = historySummary[3].ToString();
        BpairText.text = historySummary[4].ToString();
    }
    void Start()
    {

    }

    void scoreRecord()
    {
        
        GameObject SymbolSlot = transform.Find("SymbolSlot").gameObject;

        // Cells are added column by column, so a cell's index is column * 4 + row, and Cs88 ends
        // with 88 entries when it starts empty.
        for (int i = 0; i < 22; i++)
        {
            Transform go = SymbolSlot.transform.GetChild(i);
            for (int j = 0; j < 4; j++)
            {
                Cs88.Add(go.transform.GetChild(j).GetComponent<G15recordcs>());
            }
        }
    }

    /// <summary>
    /// 收到不是空時 最後一局的紀錄 會新生 一個格子 並刪除一個最遠的 
    /// </summary>
    /// <param name="lastHistory"></param>
    public void finalHistory(List<int> lastHistory)
    {
        int totalCount = 88;
        // A changed winner opens a new column, except on an empty board.
        if ((lastHistory[1] != previousWinArea) && (HistoryPos != -1))
        {

            // Only the last column overflows here: for example HistoryPos 85 gives 89, so the
            // board shifts one column left and the round goes to cell 84, the top of the freed
            // column.
            if (HistoryPos + 4 >= totalCount)
            {
                closeAllRecord();
                changAllRecord();

                HistoryPos = totalCount - 4;

                Cs88[HistoryPos].pointHandle(lastHistory[0]);
                Cs88[HistoryPos].winnerHandle(lastHistory[1]);
                Cs88[HistoryPos].whoPairHandle(lastHistory[2]);
                record88List[HistoryPos] = new List<int>(lastHistory);
            }
            else
            {
                // For example SpaceRowPos 8 and HistoryPos 10 put the round at cell 12.
                SpaceRowPos += 4;
                HistoryPos = SpaceRowPos;
                Cs88[HistoryPos].pointHandle(lastHistory[0]);
                Cs88[HistoryPos].winnerHandle(lastHistory[1]);
                Cs88[HistoryPos].whoPairHandle(lastHistory[2]);
                record88List[HistoryPos] = new List<int>(lastHistory);

            }
        }
        else
        {
            // Same winner moves one cell down; only cell 87 overflows, and the shift then also
            // puts the round at 84.
            if (HistoryPos + 1 >= totalCount)
            {
                closeAllRecord();
                changAllRecord();

                HistoryPos = totalCount - 4;

                Cs88[HistoryPos].pointHandle(lastHistory[0]);
                Cs88[HistoryPos].winnerHandle(lastHistory[1]);
                Cs88[HistoryPos].whoPairHandle(lastHistory[2]);
                record88List[HistoryPos] = new List<int>(lastHistory);
            }
            else
            {
                HistoryPos++;
                // A streak longer than four runs on into the next column: after cells 0–3, the
                // fifth round lands at 4 and that becomes the current column.
                if (HistoryPos % 4 == 0)
                {
                    SpaceRowPos = HistoryPos;
                }
                Cs88[HistoryPos].pointHandle(lastHistory[0]);
                Cs88[HistoryPos].winnerHandle(lastHistory[1]);
                Cs88[HistoryPos].whoPairHandle(lastHistory[2]);
                record88List[HistoryPos] = new List<int>(lastHistory);
            }
        }
        // The counters and the comparison winner update on every path.
        previousWinArea = lastHistory[1];
        winnerCount(lastHistory[1]);
        whoPairCount(lastHistory[2]);
    }
    /// <summary>
    /// P B TIE 計算次數
    /// </summary>
    /// <param name="winner"></param>
    public void winnerCount(int winner)
    {
        // Codes outside 0–2 change no counter.
        switch (winner)
        {
            case 0: //PLAYER
                PlayerInt++;
                PlayerText.text = PlayerInt.ToString();
                break;
            case 1: //BANKER
                BankerInt++;
                BankerText.text = BankerInt.ToString();
                break;
            case 2: //TIE
                TieInt++;
                TieText.text = TieInt.ToString();
                break;
        }
    }
    /// <summary>
    /// PPAIR BPAIR 計算次數
    /// </summary>
    /// <param name="whoPair"></param>
    public void whoPairCount(int whoPair)
    {
        // A both-pair round adds to both counters; any code outside 0–2 adds nothing.
        switch (whoPair)
        {
            case 0: //PLAYER PAIR
                PpairInt++;
                PpairText.text = PpairInt.ToString();
                break;
            case 1: //BANKER PAIR
                BpairInt++;
                BpairText.text = BpairInt.ToString();
                break;
            case 2: //BOTH PAIR
                PpairInt++;
                BpairInt++;
                PpairText.text = PpairInt.ToString();
                BpairText.text = BpairInt.ToString();
                break;
        }
    }

    /// <summary>
    /// 把所有位移四個 往左移四個格子
    /// </summary>
    public void changAllRecord()
    {
        // Copies cell i+4 into i and nulls the source, so the last column is left empty. A null
        // source empties the target cell too.
        for (int i = 0; i < 84; i++)
        {
            // Only cells with a stored triple are redrawn; both callers run closeAllRecord first,
            // so cells that receive null stay blank.
            if (record88List[i + 4] != null)
            {
                record88List[i] = new List<int>(record88List[i + 4]);
                record88List[i + 4] = null;
                Cs88[i].pointHandle(record88List[i][0]);
                Cs88[i].winnerHandle(record88List[i][1]);
                Cs88[i].whoPairHandle(record88List[i][2]);
            }
            else
            {
                record88List[i] = null;
            }

        }
    }
    /// <summary>
    /// 當沒有路子時清空路紙
    /// </summary>
    public void closeAllRecord()
    {
        // Clears only the drawn cells; record88List is kept, which the shift that follows it
        // relies on.
        for (int i = 0; i < 88; i++)
        {
            Cs88[i].closeAll();
        }
    }
    private void Update()
    {

    }
}
