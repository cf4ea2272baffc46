using System.Collections.Generic;

/// <summary>
/// 免費遊戲:訊息列表
/// </summary>
public struct G7FreeGameInfo
{
	/// <summary>
	/// 總贏獎金
	/// </summary>
	public long							  TotalWin			;
	/// <summary>
	/// 符號列表: 每場免費遊戲三盤 (0、1 表演盤面, 2 server 盤面)
	/// </summary>
	public List<Dictionary<int,List<List<int>>>>	  SymbolList		;
	/// <summary>
	/// 每縮轉線訊息列表
	/// </summary>
	public List<Dictionary<int,G7LineInfo>>     SpinLineInfo	    ;
}
