/*
 * Parses the gift package payload from a server dictionary into typed free, monthly and in-app
 * purchase package records, and serves them back as sorted lists. Each update replaces all stored
 * data. Boxed numbers arrive as long and are unboxed as long before being narrowed to int, because
 * unboxing straight to int would throw. The getters assume updateGiftPackageInfo has already run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FantasyCashData {

    public struct FreePackage{
        public int TodayHasReward;
        public int TomorrowTime;
    }

	public struct MonthPackage {
		public int value;
		public int PID;
		public int sTime;
		public int dailyCoin;
		public string URL;
        public string StringTableID;
    }

	public struct IapGiftPackage {
		public string Name;
		public int ActivityFlag;
		public int VIPPoint;
		public string Price;
		public string VIPView;
		public int TIME_END;
		public long CoinValue;
		public int PID;
		public long GemstonePoint;
		public string IAPID;
		public long DailyCoin;
		public int ShowIndex;
        public string URL;
        public string StringTableID;
    }

    public FreePackage freePackageInfo;
	List<MonthPackage> monthPackageInfo;
	List<IapGiftPackage> IapPackageInfo;

	public void updateGiftPackageInfo( Dictionary<string,object> giftPackageInfo ) {
        freePackageInfo = new FreePackage();
        monthPackageInfo = new List<MonthPackage>();
		IapPackageInfo = new List<IapGiftPackage>();
        // Missing keys or values of a different type throw here, and earlier assignments stay
        // partly applied.
        Dictionary<string, object> freeData = ((Dictionary<string, object>)giftPackageInfo["FreePackageResult"]);
        freePackageInfo.TodayHasReward = (int)(long)freeData["TodayHasReward"];
        freePackageInfo.TomorrowTime = (int)(long)freeData["TomorrowTime"];

        // Collects the monthly package PIDs so the purchase loop below can leave out packages that
        // are already listed as monthly ones.
        List<int> existIAPIDList = new List<int>();
		List<object> rawMonPacInfos = (List<object>)giftPackageInfo["PlayerMonthPackageData"];
		for( int i = 0 ; i < rawMonPacInfos.Count ; i++ ) {
			MonthPackage monthData;
            monthData = new MonthPackage();
			Dictionary<string,object> rawMonPacInfo = (Dictionary<string,object>)rawMonPacInfos[i];
			monthData.value = (int)(long)rawMonPacInfo["PackageValue"];
			monthData.PID = (int)(long)rawMonPacInfo["PID"];
			monthData.sTime = (int)(long)rawMonPacInfo["STIME"];
			monthData.dailyCoin =(int)(long)rawMonPacInfo["DailyCoin"];
			monthData.URL = rawMonPacInfo["URL"].ToString();
            monthData.StringTableID = rawMonPacInfo["StringTableID"].ToString();
            monthPackageInfo.Add( monthData );
			existIAPIDList.Add(monthData.PID);
        }

		List<object> rawIapInfos = (List<object>)giftPackageInfo["PackageIAPData"];
		for (int i = 0; i < rawIapInfos.Count; i++)
		{
			Dictionary<string, object> rawIapInfo = (Dictionary<string, object>)rawIapInfos[i];

			IapGiftPackage iapData;
            iapData = new IapGiftPackage();
			int rawPID = ((int)(long)rawIapInfo["PID"]);
			// An in-app entry whose PID matches a monthly package is skipped entirely, so the same
			// package is never listed twice.
			if (existIAPIDList.Contains(rawPID))
			{
				continue;
			}
				
			iapData.Name = rawIapInfo["Name"].ToString();
			iapData.ActivityFlag = (int)(long)rawIapInfo["ActivityFlag"];
			iapData.VIPPoint = ((int)(long)rawIapInfo["VIPPoint"]);
			iapData.Price = rawIapInfo["Price"].ToString();
			iapData.VIPView = rawIapInfo["VIPView"].ToString();
			iapData.TIME_END = ((int)(long)rawIapInfo["TIME_END"]);
			iapData.CoinValue = ((long)rawIapInfo["CoinValue"]);
			iapData.PID = ((int)(long)rawIapInfo["PID"]);
			iapData.GemstonePoint = ((long)rawIapInfo["GemstonePoint"]);
			iapData.IAPID = rawIapInfo["IAPID"].ToString();
			iapData.DailyCoin = ((long)rawIapInfo["DailyCoin"]);
			iapData.ShowIndex = ((int)(long)rawIapInfo["ShowIndex"]);
			iapData.URL = rawIapInfo["URL"].ToString();
            iapData.StringTableID = rawIapInfo["StringTableID"].ToString();
			IapPackageInfo.Add( iapData );
		}
	}

	/// <summary>
	/// Returns a new list sorted by PID, so callers can change it without touching the stored data.
	/// </summary>
	public List<MonthPackage> getMonthPackageData() {
		if (monthPackageInfo.Count > 0) {
			return monthPackageInfo.OrderBy(s => s.PID).ToList();
		} 
		return new List<MonthPackage> ();
	}

	/// <summary>
	/// Returns a new list sorted by ShowIndex, the display order; OrderBy keeps server order for
	/// equal indexes.
	/// </summary>
	public List<IapGiftPackage> getIapGiftPackageData() {
		if (IapPackageInfo.Count > 0) {
			return IapPackageInfo.OrderBy (s => s.ShowIndex).ToList();
		}
		return new List<IapGiftPackage> ();
	}
}
