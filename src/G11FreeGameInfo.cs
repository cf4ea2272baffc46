using System.Collections.Generic;

/// <summary>
/// 免費遊戲:訊息列表; G11's bonus is the lucky wheel, whose win is TotalWin.
/// </summary>
public struct G11FreeGameInfo
{
	/// <summary>
	/// 總贏獎金
	/// </summary>
	public long							  TotalWin			;
	/// <summary>
	/// 每縮轉線訊息列表
	/// </summary>
	public List<Dictionary<int,G11LineInfo>>     SpinLineInfo	    ;
}
