using System.Collections.Generic;

namespace G5
{
	/// <summary>
	/// 彩球訊息表
	/// </summary>
	public struct G5SubGameInfo
	{
		/// <summary>
		/// 總贏獎金
		/// </summary>
		public long              TotalWin	;
		/// <summary>
		/// 彩球訊息列表
		/// </summary>
		public List<int>			Boxes	    ;
	}

	/// <summary>
	/// 彩球遊戲上限分數訊息
	/// </summary>
	public struct G5BoxGameScore
	{
		/// <summary>
		/// A new G5BoxGameScore starts with all three counts at zero.
		/// </summary>
		public long multiplierCount	;	//贏獎倍數次數
		public long scoreCount    	;	//抽取彩球上限
		public long timesCount    	;	//中獎次數
	}
}
