using System.Collections.Generic;


/// <summary>
/// 免費遊戲:訊息列表
/// </summary>
public struct G2FreeGameInfo
{
	/// <summary>
	/// 鈴鐺類型列表
	/// </summary>
	public List<int>						  FifteenList		;
	/// <summary>
	/// 總贏獎金
	/// </summary>
	public long							  TotalWin			;
	/// <summary>
	/// 般子符號列表 三維表示 第三維表示Wild獎金
	/// </summary>
	public List<List<List<int>>>			  SymbolList		;
	/// <summary>
	/// 每縮轉線訊息列表
	/// </summary>
	public List<Dictionary<int,G2LineInfo>>     SpinLineInfo	    ;
}

/// <summary>
/// 每縮轉線訊息表
/// </summary>
public struct G2LineInfo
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
