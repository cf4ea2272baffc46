using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using BestHTTP;
using LitJson;

/// <summary>
/// A default value has all counts zero and null strings.
/// </summary>
public struct PlayerMsgListData {
	public string PlayerName	; //玩家昵称
	public string FbID			; //FbID
	public long GID             ; //玩家GID
	public int HeadImgID		; //玩家头像
	public int NewMsgCount		; //玩家如有未读讯息显示数量
}

/// <summary>
/// Values start at 1, so a default MailUI of 0 names no page.
/// </summary>
public enum MailUI {  //  GiftPage FollowPlayerPage  MessagePage
	GiftPage = 1,
	FollowPlayerPage = 2,
	MessagePage = 3 ,
}

/// <summary>
/// Copies are independent, so editing a copied GiftInfo leaves the original unchanged.
/// </summary>
public struct GiftInfo {  
	public int	EndTime				; //结束时间
	public long	GID					; //操作者GID
	public int  GiftNO				; //礼物编号
	public string	 FbID				;	//FbID 操作者FBID
	public int		HeadImgID			; //操作者头像
	public string	PlayerName			; //操作者名字
	public long	   Coin					; //Coin
	public string	Description			; //礼物描述
	public long    TakenTime			; //礼物取得时间
}
