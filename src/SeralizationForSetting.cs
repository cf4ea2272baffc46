/*
 * Holds the data classes that the JSON tables are loaded into. Most of them keep parallel lists
 * with one list per column, so index i across all the lists forms row i. Lookups find a row with
 * IndexOf or a scan over one column and then read the same index from another column. StringTable
 * instead holds a MiniJSON dictionary that maps ids to rows and includes a ColMap that picks the
 * column for the current language.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FantasySetting
{
    public List<string> keys;
    public List<string> values;
    
    public string GetSetting(string _key)
    {
        // Returns the value of the first matching key, or an empty string when the key is absent.
        int _idx = keys.IndexOf(_key);
        if(_idx != -1)
            return values[_idx];
        else
            return string.Empty;
    }
}

[System.Serializable]
public class StringTable
{
    /// <summary>
    /// JsonUtility does not fill Dictionary fields, so initTable replaces this field with MiniJSON
    /// output.
    /// </summary>
    public Dictionary<string,object> strDict = new Dictionary<string,object>();

    public void initTable(string jsonStr)
    {
        strDict = (Dictionary<string,object>)MiniJSON.Json.Deserialize(jsonStr);
    }

    public string getString(string id){
        
        // Until a table that has ColMap is loaded, every id returns an empty string.
        if(!strDict.ContainsKey("ColMap"))
            return string.Empty;

        Dictionary<string,object> dictStr = (Dictionary<string,object>)strDict["ColMap"];

        // Throws when the current language is missing from ColMap.
        string colStr = dictStr[Fantasy.instance.data.language].ToString();

        if(!strDict.ContainsKey(id))
        {
            Debug.LogError("StringTable Key Error :" + id);
            return "Key Error:"+id;
        }

        List<object> strList = (List<object>) strDict[id];
        // For example, if the language maps to 1 and the row is ["A","B"], the result is "B".
        string retStr = (string)strList[int.Parse(colStr)];
        return retStr;
        
    }
}

//Level,TotalExp,NeedExp
[System.Serializable]
public class PlayerExpTable
{
    public List<int> Level;
    public List<long> TotalExp;
    public List<long> NeedExp;

    public long getNowLevelExp(long level,long nowExp)
    {
        // A level that is not in the table gives -1, and indexing then throws. For example, with
        // Level [1,2,3], TotalExp [0,100,250], level 2 and nowExp 160, the result is 60.
        int idx = Level.IndexOf((int)level);
        return nowExp - TotalExp[idx];
    }

   public long getNextLevelUpExp(long level)
   {
        int idx = Level.IndexOf((int)level);
        return (NeedExp[idx]);
   } 

   public long maxLevel()
   {
       // Presumes that the last row is the highest level. An empty table throws.
       return Level[Level.Count-1];
   }
}

[System.Serializable]
public class VIPOffer
{
    public List<int> Level;
    public List<string> VIPTitle;
    public List<long> TotalExp;
    public List<long> NeedExp;
    public List<float> ExtraCoins;    
    public List<int> LuckyWheelBonus;
    public List<string> LoginCoins;
    public List<string> BetRange;
    public List<int> FriendLimits;
    public List<int> TournamentRewordBonus;
    public List<string> ThreeDayRewardBonus;
    public List<string> RankingRewardBonus;

    public long getNowLevelExp(int level,long nowExp)
    {
        // Works the same way as the player table: progress within a level is nowExp minus that
        // level's TotalExp, and an unknown level throws.
        int idx = Level.IndexOf( level);
        return nowExp - TotalExp[idx];
    }
 
    public long getNextLevleUpExp(int level)
    {
        int idx = Level.IndexOf(level);
        return (NeedExp[idx]);
    }

    public string getVipTitle(int level)
    {
        // Indexes by position rather than by looking the level up in Level, so level must be a
        // zero-based row index.
        return (VIPTitle[level]);
    }
    public string getRankingVipBonus(){
        // The player's VIP level is used directly as a row index.
        return (RankingRewardBonus[(int)Fantasy.instance.playerData.VIP]);
    }
    public string getMissionThreeDayVipBonus(){
        return (ThreeDayRewardBonus[(int)Fantasy.instance.playerData.VIP]);
    }

    public string getVipTitleForLanguage(int level)
    {
        // Levels 0 to 6 map to fixed string-table ids. Any other level falls back to the raw
        // VIPTitle entry.
        switch(level)
        {
            case 0:
                return Tables.instance.stringTable.getString("1006007");
            case 1:
                return Tables.instance.stringTable.getString("1006008");
            case 2:
                return Tables.instance.stringTable.getString("1006009");
            case 3:
                return Tables.instance.stringTable.getString("1006010");
            case 4:
                return Tables.instance.stringTable.getString("1006011");
            case 5:
                return Tables.instance.stringTable.getString("1006012");
            case 6:
                return Tables.instance.stringTable.getString("1006013");
            default:
                return (getVipTitle(level));
        }
    }
}

//LuckyWheel_14
[System.Serializable]
public class IapItemTable
{
    public List<int> Platform;
    public List<int> Price;
    public List<string> Desc;
    public List<string> IAPID;
    public List<int> OriginalCoin;
    public List<int> IAPType;
    public List<System.Collections.Generic.Dictionary<string,object>> getIapItemList()
    {
        List<System.Collections.Generic.Dictionary<string,object>> iapItemList = new List<Dictionary<string, object>>();
        int platform = Fantasy.instance.data.platform;
        int iapType = Fantasy.instance.data.IAPType;

        // Keeps only rows whose Platform and IAPType both match the current data, and keeps them
        // in table order.
        for (int i = 0; i < Platform.Count; i++)
        {
            if (Platform[i]==platform&&IAPType[i]==iapType)
            {
                Dictionary<string, object>iapItem = new Dictionary<string, object>();
                iapItem["Name"]= Desc[i];
                iapItem["IAPID"]= IAPID[i];
                iapItem["Price"]= Price[i];
                iapItemList.Add(iapItem);
            }
        }
        return iapItemList;
    }
    public int getIapIdx(string iapid)
    {
        int platform = Fantasy.instance.data.platform;
        int iapType = Fantasy.instance.data.IAPType;
        List<string>iapIdList = new List<string>();
        for (int i = 0; i < Platform.Count; i++)
        {
            if (Platform[i]==platform&&IAPType[i]==iapType)
            {
                iapIdList.Add(IAPID[i]);
            }
        }
        // Returns the position within the filtered list, which has the same order as
        // getIapItemList, or -1 when the id is not found.
        return iapIdList.IndexOf(iapid);
    }
}

//LuckyWheel_15
[System.Serializable]
public class LuckyWheelMainWheelTable
{
    public List<int> No;
    public List<int> Type;
    public List<int> Group;
    public List<long> Coins;

    public List<long> getMainWheelContent(int spinType,int wheelLevel)
    {
        List<long> coinItems = new List<long>();
        // Collects the coin values of rows that match both the spin type and the group, in table
        // order.
        for (int i = 0; i < Type.Count; i++)
        {
            int wheelType = Type[i];
            if(wheelType==spinType)
            {
                int wheelGroup = Group[i];
                if (wheelGroup == wheelLevel)
                {
                    coinItems.Add(Coins[i]);
                }
            }
        }
        return coinItems;
    }
}

//LuckyWheel_16
[System.Serializable]
public class LuckyWheelFBWheelTable
{
    public List<int> No;
    public List<int> Type;
    public List<int> Group;
    public List<long> Coins;

    public List<long> getFBWheelContent(int spinType,int wheelLevel)
    {
        List<long> coinItems = new List<long>();
        // Collects the coin values of rows that match both the spin type and the group, in table
        // order.
        for (int i = 0; i < Type.Count; i++)
        {
            int wheelType = Type[i];
            if(wheelType==spinType)
            {
                int wheelGroup = Group[i];
                if (wheelGroup == wheelLevel)
                {
                    coinItems.Add(Coins[i]);
                }
            }
        }
        return coinItems;
    }
}

//LuckyWheel_17
[System.Serializable]
public class LuckyWheelVIPWheelTable
{
    public List<int> No;
    public List<int> VIPLevel;
    public List<int> Multiple;
    public List<int> getVIPWheelContent(long vipLevel)
    {
        List<int> coinItems = new List<int>();
        // VIP level 0 is treated as level 1.
        if (vipLevel==0)
            vipLevel=1;
        for (int i = 0; i < VIPLevel.Count; i++)
        {
            int wheelVIPLevel = VIPLevel[i];
            if (wheelVIPLevel==vipLevel)
            {
                coinItems.Add(Multiple[i]);
            }
        }
        return coinItems;
    }
}

//LuckyWheel_29
[System.Serializable]
public class LuckyWheelBuyInfoTable
{
    public List<int> WheelLevel;
    public List<int> TWD;
    public List<int> RMB;
    public List<string> US;
    public string getLuckyWheelBuyCoin(int wheelLevel)
    {
        string luckyWheelBuyCoin = "0";
        for (int i = 0; i < WheelLevel.Count; i++)
        {
            if (WheelLevel[i]==wheelLevel)
            {
                // Returns the TWD value of the first matching row as text, or "0" when no row
                // matches.
                return TWD[i].ToString();
            }
        }
        return luckyWheelBuyCoin;
    }
}

[System.Serializable]
public class BillBoardTable
{
    public List<int> No;
    public List<string> Key;
    public List<int> BoradType;
    public List<string> NameStrID;
    public List<string> ItemStrID;
    public List<string> DescStrID;
    public List<string> UnitStrID;
}
