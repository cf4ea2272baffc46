/*
 * Defines the wheel spin kinds, with none as minus one, and an online player's ids, last logon
 * time and an int IsFriend flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public enum LuckyWheelType
{
	none = -1,
	FreeSpin  = 0,
	PaidSpin  = 1,
	times10_Spin = 2,
}

public struct OnlinePlayerInfo
{
	public long				GID		; //GID
	public long				LastLogonTime	;
	public int				HeadImgID		;
	public string			FbID			;
	public string			Country			;
	public int              IsFriend        ;
}
