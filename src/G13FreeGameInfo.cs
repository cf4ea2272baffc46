using System.Collections.Generic;

/// <summary>
/// 免費遊戲:訊息列表
/// </summary>
public struct G13FreeGameInfo
{
	/// <summary>
	/// 總贏獎金
	/// </summary>
	public long TotalWin;
	/// <summary>
	/// The card symbols (0-3) in the order the cards are opened
	/// </summary>
	public List<int> SymbolList;
}
