/*
 * A serializable record of player values that updateData fills from a server dictionary.
 * Reflection assigns each key to the public field with the same name.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class PlayerData
{
	public long GID;
	public long Coin;
	public long Gold;
	public long LV;
	public long VIP;
	public long VIP_EXP;
	public string PlayerName;
	public long EXP;
	public string FB;
	public long ProfilePic;
	public long isMyFriend;
	public long FreeWheelTime;
	public long ContinuousDailyLoginCountForLuckyWheel; //	連續5次點擊抽幸運轉盤次數但不領獎

	//----其他--------
	public long Gemstone;
	public long ContestCoin;
	public long isCreatedWebSiteAccount;
	public long FirstSignUpDate;
	public long CurrentSignUpDate;//Server使用新增	玩家簽到日期
	public long SignUpRewardIdx;//Server使用新增	玩家連續簽到天數
	public string Country;

	public void updateData(Dictionary<string, object> data)
	{
		System.Type type = typeof(PlayerData);
		foreach (KeyValuePair<string, object> item in data)
		{
			// GetField matches public fields by exact, case-sensitive name, and unknown keys are
			// only logged. SetValue needs the value's runtime type to fit the field, so a boxed
			// long suits these long fields; a mismatched type throws ArgumentException.
			FieldInfo info = type.GetField(item.Key);
			if (info != null)
			{
				info.SetValue(this, item.Value);
			}
			else
			{
				Debug.LogWarning("PLAY DATA 沒有這個欄位 : " + item.Key);
			}
		}
	}


}
