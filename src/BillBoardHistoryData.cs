/*
 * Parses a history reply into one HistoryData per row of Result, in server order. Each row must be
 * a list of at least 16 items. Numbers must be boxed as long, except item 12, which must be a
 * boxed double, because unboxing to any other type throws.
 */
using UnityEngine;
using System.Collections.Generic;

public class BillBoardHistoryData
{
    public struct HistoryData 
	{
        public int RankID;
        public int RankDate;
        public long Value;
        public long GID;
        public int ProfilePic;
        public int NO;
        public int VIP;
        public int IsEvent;
        public string FB;
        public string PlayerName;
        public string Country;
        public int RewardCurrency; //1:倍數 2.樂幣 
        public long RewardValue; //倍數獎 or 樂幣獎 
        public long TotalWin;
        public double RewardRuleValue;

        public double RuleRewardValue;
    }

    #region 變數宣告
    private List<HistoryData> historyData;
    #endregion

    public BillBoardHistoryData(Dictionary<string, object> _data)
    {
        List<object> data = (List<object>)_data["Result"];
        this.historyData = new List<HistoryData>();
        for(int i = 0 ; i < data.Count ; i++)
        {
            List<object> history = (List<object>)data[i];
            HistoryData historyData = new HistoryData();
            // The row starts with RankDate and then RankID, the reverse of the struct's field
            // order.
            historyData.RankDate = (int)(long)history[0];
            historyData.RankID = (int)(long)history[1];
            historyData.NO = (int)(long)history[2];
            historyData.Value = (long)history[3];
            historyData.GID = (long)history[4];
            historyData.ProfilePic = (int)(long)history[5];
            historyData.FB = history[6].ToString();
            historyData.PlayerName = history[7].ToString();
            historyData.VIP = (int)(long)history[8];
            historyData.Country = history[9].ToString();
            historyData.RewardCurrency = (int)(long)history[10];
            historyData.RewardValue = (long)history[11];
            historyData.RewardRuleValue = (double) history[12];
            historyData.IsEvent = (int)(long)history[13];
            historyData.TotalWin = (long)history[14];

            // Item 15 is unboxed as long and then widened to double.
            historyData.RuleRewardValue = (long)history[15];

            this.historyData.Add(historyData);
        }
    }

    /// <summary>
    /// Returns the stored list itself, so callers share it.
    /// </summary>
    public List<HistoryData> getHistoryData()
    {
        return this.historyData;
    }
}
