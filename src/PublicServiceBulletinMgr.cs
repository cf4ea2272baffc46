/*
 * Converts a server-sent list of bulletin dictionaries into typed BulletinInfo entries. The
 * BulletinList constructor casts each numeric field to long and parses the TARGETINFO JSON string
 * into PlayerData objects with MiniJSON.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public struct BulletinInfo  {
	public long TYPE;
	public long GAMEID;
	public List<PlayerData> TARGETINFO;
	public long COIN;
	public long TitleStringTable;
	public long PicNo;	
};

[System.Serializable]
public struct BulletinList {
	public List<BulletinInfo> BulletinInfoList;	
	
	public BulletinList(List<object> BulletinList){
		this.BulletinInfoList = new List<BulletinInfo>();
		// One struct variable is reused, but Add stores a copy each pass. TARGETINFO gets a new
		// list each pass, so entries never share one.
		BulletinInfo MyBulletinInfo = new BulletinInfo();
		
		foreach (Dictionary<string, object>data in BulletinList)
		{					
			// Each value must be a boxed long. Any other numeric type throws InvalidCastException.
			MyBulletinInfo.TYPE = (long)data["TYPE"];
			MyBulletinInfo.GAMEID = (long)data["GAMEID"];	

			MyBulletinInfo.TARGETINFO = new List<PlayerData>();
			string jsonString = (string)data["TARGETINFO"];
			var serializer = MiniJSON.Json.Deserialize(jsonString);
			// The TARGETINFO string must parse to a JSON array of objects, each passed to
			// PlayerData.updateData.
			var targetList = (List<object>)serializer;
			foreach (var target in targetList){
				PlayerData temp = new PlayerData();
				temp.updateData((Dictionary<string, object>)target);
				MyBulletinInfo.TARGETINFO.Add(temp);
			}

			MyBulletinInfo.COIN = (long)data["COIN"];
			MyBulletinInfo.TitleStringTable = (long)data["TitleStringTable"];
			MyBulletinInfo.PicNo= (long)data["PicNo"];

			BulletinInfoList.Add(MyBulletinInfo);
		}
	}
}
