using System.Collections.Generic;

/// <summary>
/// 免費遊戲:訊息列表
/// </summary>
public struct G10FreeGameInfo
{
	/// <summary>
	/// 總贏獎金
	/// </summary>
	public long							  TotalWin			;
	/// <summary>
	/// 每縮轉的符號列表
	/// </summary>
	public List<List<List<int>>>			  SymbolList		;
	/// <summary>
	/// 每縮轉線訊息列表
	/// </summary>
	public List<Dictionary<int,G10LineInfo>>     SpinLineInfo	    ;
}
