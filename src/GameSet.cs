/*
 * Holds per-game settings sent by the server. setGameSet parses the result, builds a GameData for
 * each game and fills in its bet tables from the betSort string. It then has vipBet work out the
 * minimum and maximum bet and the selectable bet list from the player's VIP level and coins. Each
 * entry is stored in both a list and a dictionary keyed by game ID. chcekVipBet tests a total bet
 * against the current game's range, and getGameData searches the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class GameSet {

    public object otherGameInfo;
    /// <summary>
    /// GameData is a struct, so values read from GameInfo or DictionaryGameData are copies, and
    /// changing a copy leaves the stored entry untouched.
    /// </summary>
    public struct GameData {
        /// <summary>
        /// 最小押注額(玩家剩餘額度/1000)
        /// </summary>
        public long minBet;
        /// <summary>
        /// 最大押注額(VIP等級對應)
        /// </summary>
        public long maxBet;
        public bool isOpen;
        public bool isComingSoon;
        public bool isNew;
        public string iconStr;
        public int levelLimit;
        public int gameID;
        public int gameNameID;
        public bool hotGame;
        public int pid;
        public long price;
        /// <summary>
        /// VIP等級對應押分表
        /// </summary>
        public List<long> betList;
        /// <summary>
        /// 玩家金額
        /// </summary>
        public List<long> playerCoinList;
        /// <summary>
        /// 牌桌初始押分表(單數)
        /// </summary>
        public List<long> allBetList;
    }
	public List<GameData> GameInfo;
	public Dictionary<int,GameData> DictionaryGameData;
    public int GameSetVersionInfo;
    public List<int> slotUnlockDataList;
    /// <summary>
    /// Returns 0 whatever the list holds.
    /// </summary>
    public int zeroIdx(List<long> coinList){
        return 0;
    }
    public bool chcekVipBet(long totalBet){
        
        // Throws a KeyNotFoundException when the current gameID is not in the dictionary. Both
        // limits are inclusive.
        long minBet = DictionaryGameData[Fantasy.instance.gameID].minBet;
        long maxBet = DictionaryGameData[Fantasy.instance.gameID].maxBet;
        Debug.LogWarning("chcekVipBet最小注額:"+minBet);
        Debug.LogWarning("chcekVipBet最大注額:"+maxBet);
        if (totalBet < minBet || totalBet > maxBet){
            return false;
        }else{
            return true;
        }

    }
    public List<long> vipBet(List<long> betIntervalList, ref GameData info){
        List<string> vipList = new List<string>();
        //分成兩種,最大最小值及代表可選的牌桌押分
        vipList.Add("9900|50000");
        vipList.Add("0|300000");
        vipList.Add("0|1000000");
        vipList.Add("0|10000000");
        vipList.Add("0|10000000");
        vipList.Add("0|10000000");
        vipList.Add("0|10000000");
        // The VIP level indexes the seven pairs above. A value above 6 throws.
        int vipIdx = (int)Fantasy.instance.playerData.VIP;
        //最大注額
        long maxBet = long.Parse(vipList[vipIdx].Split('|')[1]);
        //最小注額
        long minBet = long.Parse(vipList[vipIdx].Split('|')[0]);
        //玩家金額(單位轉換：1/1000)
        long playerCoin = Fantasy.instance.playerData.Coin / 1000;
        //最大押注最後一個值_ex:3000000
        long maxBetMax = betIntervalList[betIntervalList.Count-1];
        List<long> betInterval = new List<long>();

        info.maxBet = maxBet;

        if(vipIdx>0){
            // Takes the entry just before the first one at or above playerCoin. With
            // [100,500,1000,5000] and a playerCoin of 800, it stops at 1000 and picks 500. If
            // playerCoin exceeds every entry, minBet stays at 0.
            for(int i=0;i<betIntervalList.Count;i++){
                if(playerCoin<=betIntervalList[i]){
                    if(i==0){
                        info.minBet = betIntervalList[0];
                        break;
                    }else{
                        info.minBet = betIntervalList[i-1];
                        break;
                    }
                }
            }
            // The 0 left by a failed search is replaced by the VIP maximum.
            if(info.minBet==0){
                info.minBet = maxBet;
            }
            //如果最小值超過1000000,用最大值
            if(info.minBet>=1000000){
                info.minBet = maxBet;
            }
            //如果minbet比maxbet還大也用maxbet
            if(info.minBet>=maxBet)
            {
                info.minBet = maxBet;
            }
            
            //用vip表最小值取最近一個比他大的押注值當出現在牌桌上的最小押注 minBet
            for(int i=0;i<betIntervalList.Count;i++){
                if(info.minBet < betIntervalList[i])
                {
                    if(i==0){
                        info.minBet = betIntervalList[0];
                        break;
                    }else{
                        info.minBet = betIntervalList[i-1];
                        break;
                    }
                }
            }
            
            //vip表最小值用vip4以上會用特別條件配玩家金額算 比較不會被洗掉
            if(vipIdx>=3){
                //如果玩家金額比1000000小 就用玩家金額
                //如果玩家金額比1000000大 就用1000000
                if(playerCoin < 1000000)
                {
                    info.minBet = playerCoin;
                }else{
                    info.minBet = 1000000;
                }
        
                for(int i=0;i<betIntervalList.Count;i++){
                    if(info.minBet < betIntervalList[i])
                    {
                        if(i==0){
                            info.minBet = betIntervalList[0];
                            break;
                        }else{
                            info.minBet = betIntervalList[i-1];
                            break;
                        }
                    }
                }
            }
            Debug.LogWarning("" + info.gameID + "最小注額:" + info.minBet);
        }else{
            // VIP 0 uses the fixed pair from the table directly, without snapping.
            info.maxBet = maxBet;
            info.minBet = minBet;
        }
        
        //把注額大於最小值小於最大值的值包進表内 顯示在牌桌上的betList
        for(int i=0;i<betIntervalList.Count;i++){
            if(betIntervalList[i] <= maxBet && betIntervalList[i] >= info.minBet) {
                betInterval.Add(betIntervalList[i]);
            }
        }

        //彌補整個表都被洗掉 塞最大押注進去
        if (betInterval.Count == 0){
            // If no entry fits the range, the largest entry of the table is used, so the list is
            // never empty.
            betInterval.Add(maxBetMax);
        }

        return betInterval;
    }

	public void setGameSet(Dictionary<string,object> ServerGameSet) {
        // Integers must arrive boxed as long, arrays as List<object> and objects as
        // Dictionary<string,object>. Any other boxed type throws an InvalidCastException.
        List<object> gameInfo = (List<object>)ServerGameSet["Result"];
		GameSetVersionInfo=int.Parse(ServerGameSet["GameSetVersion"].ToString());

        slotUnlockDataList = ((List<object>)ServerGameSet["PlayerSlotUnlockData"]).ConvertAll<int>(delegate(object s){
              return (int)((long)s );
         });
        GameInfo = new List<GameData>();
        // Both collections are rebuilt on each call, which drops the previous games.
        DictionaryGameData = new Dictionary<int, GameData>();
        for (int i = 0; i < gameInfo.Count; i++)
		{
			GameData gameData = new GameData ();
			Dictionary<string, object> gameDetail = (Dictionary<string, object>)gameInfo[i];
			string iconStr = gameDetail["IconName"].ToString();
            string coinstr = gameDetail["betSort"].ToString();
            int isOpen = (int)((long)gameDetail["isOpen"]);
			int isComingSoon = (int)((long)gameDetail["isComingSoon"]);
            int gameID = (int)((long)gameDetail["GameID"]);
            int isNew = (int)((long)gameDetail["NewGame"]);
            int gameName = (int)((long)gameDetail["GameName"]);
            int isHot = (int)((long)gameDetail["HotGame"]);
            int pid = (int)((long)gameDetail["PID"]);
            
            long price = (long)gameDetail["Price"];
			gameData.isOpen = Convert.ToBoolean(isOpen);
			gameData.levelLimit = (int)((long)gameDetail["LevelLimit"]);
			gameData.isComingSoon = Convert.ToBoolean(isComingSoon);
            gameData.iconStr = iconStr.ToString();
            gameData.isNew =Convert.ToBoolean(isNew);
            gameData.hotGame = Convert.ToBoolean(isHot);
			gameData.gameID = gameID;
            gameData.gameNameID = gameName;
            gameData.pid = pid;
            gameData.price = price;
            
            List<long> betList = new List<long>();
            List<long> playerCoinList = new List<long>();
            List<long> allBetList = new List<long>();
            
            // Entries are split on ';' and each has the form "a|b$c". For example, "5|200$3000"
            // adds 200 to allBetList and 3000 to playerCoinList.
            string[] ary2 = coinstr.Split(';');
       

            foreach(var item in ary2){
                string betSort = item.Split('$')[0];
                int sort = int.Parse(betSort.Split('|')[1]);
                int bet = int.Parse(betSort.Split('|')[0]);
                    

                long coin = long.Parse(item.Split('$')[1]);

                allBetList.Add((long)sort);
                
                playerCoinList.Add(coin);

            }
            
            // minBet must start at 0, because vipBet treats 0 as "no entry found" for VIP levels
            // above 0.
            gameData.minBet = 0;
            gameData.maxBet = 0;
            gameData.playerCoinList = playerCoinList;
            gameData.allBetList = allBetList;
            gameData.betList = new List<long>();
            gameData.betList = vipBet(allBetList, ref gameData);

            this.GameInfo.Add (gameData);
            // A duplicate GameID makes Add throw, after the copy has already been added to
            // GameInfo.
            DictionaryGameData.Add(gameID,gameData);
			
            
		}

    }	

    public GameData getGameData (int _gameID) {
        GameData gameData;
        gameData = new GameData();
        // When nothing matches, the method returns the last entry it checked, or a default
        // GameData if the list is empty.
        for (int i = 0; i < this.GameInfo.Count; i++)
        {
            gameData = this.GameInfo[i];
            if (gameData.gameID ==_gameID)
            {
                return gameData;
            }
        }
        return gameData;
    }
}
