/// <summary>
/// 中獎線訊息
/// </summary>
public struct G10LineInfo
{
	/// <summary>
	/// 得獎符號
	/// </summary>
	public int WinSymbol   ;
	/// <summary>
	/// 得獎次數
	/// </summary>
	public int WinCount    ;
	/// <summary>
	/// 得獎獎金
	/// </summary>
	public long WinMoney      ;
}
