using System.Collections.Generic;

/// <summary>
/// 免費遊戲:訊息列表
/// </summary>
public struct G1FreeGameInfo
{
	/// <summary>
	/// 總贏獎金
	/// </summary>
	public long							  TotalWin			;
	/// <summary>
	/// 符號列表
	/// </summary>
	public List<List<List<int>>>			  SymbolList		;
	/// <summary>
	/// 每縮轉線訊息列表
	/// </summary>
	public List<Dictionary<int,G1LineInfo>>     SpinLineInfo	    ;
}

/// <summary>
/// 每縮轉線訊息表
/// </summary>
public struct G1LineInfo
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
