/*
 * Caches leaderboard replies per board type, with one dictionary for the listed rows and another
 * for the local player's own entry. updateData parses a reply and replaces both entries for that
 * board, so the constructor is just an empty cache plus one update. The getters throw
 * KeyNotFoundException for a board never loaded, and isContainsRanking is the check for that.
 */
using UnityEngine;
using System.Collections.Generic;

public class BillBoardData
{
    /// <summary>
    /// One listed row, parsed from a RankingBoard array.
    /// </summary>
    public struct PlayerRankingBoardData
    {
        public int GID;
        public long Score;
        public int ProfilePic;
        public string FB;
        public string PlayerName;
        public int VIP;
        public string Country;
        public int IsEvent;
        public long RewardCurrency;
        public float RewardValue;
    }

    /// <summary>
    /// The local player's own entry; every field stays at its default, No included, when the
    /// reply's PlayerRanking is empty.
    /// </summary>
    public struct SelfRankingData
    {
        public int No;
        public int GID;
        public long Score;
        public int ProfilePic;
        public string FB;
        public string PlayerName;
        public int VIP;
        public string Country;
        public int IsEvent;
        public long RewardCurrency;
        public float RewardValue;
        public int Taken;
        public int PlayerHasReward;
    }

    #region 變數宣告
    private Dictionary<int, List<PlayerRankingBoardData>> playerBoardDataDict;

    private Dictionary<int, SelfRankingData> selfBoardDataDict;
    #endregion

    public BillBoardData(int boardType, Dictionary<string, object> _data)
    {
        playerBoardDataDict = new Dictionary<int, List<PlayerRankingBoardData>>();
        selfBoardDataDict = new Dictionary<int, SelfRankingData>();

        this.updateData(boardType, _data);
    }

    /// <summary>
    /// Each reply replaces the board's earlier data instead of merging with it.
    /// </summary>
    public void updateData(int boardType, Dictionary<string, object> _data)
    {
        // 排行榜玩家資料
        List<PlayerRankingBoardData> boardData = new List<PlayerRankingBoardData>();

        // 玩家自己的排名資料
        SelfRankingData playerRankingBoardData = new SelfRankingData();

        // PlayerRanking layout is [No, Score, GID, ProfilePic, FB, PlayerName, VIP, Country,
        // IsEvent, RewardCurrency, RewardValue, Taken]; Score comes before GID.
        List<object> playerRanking = (List<object>)_data["PlayerRanking"];

        int playerHasReward = (int)(long)_data["PlayerHasReward"];
        playerRankingBoardData.PlayerHasReward = playerHasReward;

        if (playerRanking.Count > 0)
        {
            playerRankingBoardData.No = (int)((long)playerRanking[0]);
            playerRankingBoardData.GID = (int)(long)playerRanking[2];
            playerRankingBoardData.Score = (long)playerRanking[1];
            playerRankingBoardData.ProfilePic = (int)(long)playerRanking[3];
            playerRankingBoardData.FB = playerRanking[4].ToString();
            playerRankingBoardData.PlayerName = playerRanking[5].ToString();
            playerRankingBoardData.VIP = (int)(long)playerRanking[6];
            playerRankingBoardData.Country = playerRanking[7].ToString();
            playerRankingBoardData.IsEvent = (int)(long)playerRanking[8];
            playerRankingBoardData.RewardCurrency = (long)playerRanking[9];
            // RewardValue goes through ToString and float.Parse, so it reads whether the server
            // boxed it as an integer or a fraction.
            playerRankingBoardData.RewardValue = float.Parse(playerRanking[10].ToString());
            playerRankingBoardData.Taken = (int)(long)playerRanking[11];
        }
        selfBoardDataDict[boardType] = playerRankingBoardData;

        // 前幾名排行榜資料
        List<object> result = (List<object>)((Dictionary<string, object>)_data["Result"])["RankingBoard"];
        for (int i = 0; i < result.Count; i++)
        {
            List<object> boardArray = (List<object>)result[i];
            PlayerRankingBoardData rankingBoardData = new PlayerRankingBoardData();
            
            rankingBoardData.GID = (int)(long)boardArray[1];
            rankingBoardData.Score = (long)boardArray[0];
            rankingBoardData.ProfilePic = (int)(long)boardArray[2];
            rankingBoardData.FB = boardArray[3].ToString();
            rankingBoardData.PlayerName = boardArray[4].ToString();
            rankingBoardData.VIP = (int)(long)boardArray[5];
            rankingBoardData.Country = boardArray[6].ToString();
            rankingBoardData.IsEvent = (int)(long)boardArray[7];
            rankingBoardData.RewardCurrency = (long)boardArray[8];
            rankingBoardData.RewardValue = float.Parse(boardArray[9].ToString());

            boardData.Add(rankingBoardData);
        }
        playerBoardDataDict[boardType] = boardData;
    }

    /// <summary>
    /// SelfRankingData is a struct, so the dictionary hands out a copy. The changed copy must be
    /// written back, or the new flags would be lost.
    /// </summary>
    public void setTakenGiftFlag(int rankType)
    {
        SelfRankingData selfRankingData = new SelfRankingData();
        selfRankingData = selfBoardDataDict[rankType];
        selfRankingData.Taken = 1;
        selfRankingData.PlayerHasReward = 0;
        selfBoardDataDict[rankType] = selfRankingData;
    }

    public List<PlayerRankingBoardData> getRankingData(int rankType)
    {
        return playerBoardDataDict[rankType];
    }

    public SelfRankingData getSelfRankingData(int rankType)
    {
        return selfBoardDataDict[rankType];
    }

    /// <summary>
    /// Checks only the listed rows, which updateData always stores together with the self entry.
    /// </summary>
    public bool isContainsRanking(int rankType)
    {
        return playerBoardDataDict.ContainsKey(rankType);
    }
}
