/// <summary>
/// One row of the friend invite list, filled by FriendInviteList from the server's reply.
/// </summary>
public struct FriendInviteData {
	public long GID				; //邀請者GID
	public string FbID			; //FbID
	public int HeadImgID		; //頭像
	public string PlayerName	; //名字
	public int VIP				; //VIP等級
	public int Level			; //等級
	public int Status			; //邀請狀態
}
