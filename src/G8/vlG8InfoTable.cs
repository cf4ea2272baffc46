using UnityEngine;

namespace G8
{
	/// <summary>
	/// NONE is 0, so a default SlotStep means no action.
	/// </summary>
	enum SlotStep
	{
		NONE,                       //無動作
		WAITING_BET_RESULT,         //等待後端回復
		PATCH_SYMBOL,               //球替換&Spin
		WAITING_DROP_STOP,          //滾球
		LINE_LINK_ACTION,           //Link 中獎
		BONUS_START,                //中Bonus 
		JumpAnim,                   //中獎 jump
		ROUND_END,                  //遊戲結束
	}

	/// <summary>
	/// A different type from G5.BetData despite identical fields; the namespace decides which
	/// applies.
	/// </summary>
	public struct BetData
	{
		public int nowBetIndex ;	//當前 投注 index
		public long lastWinMoney ;	//上回合贏分
		public float lastSpinTime;
	}

	public struct G8LineInfo
	{
		public int WinSymbol   ;
		public int WinCount    ;
		public int WinMoney    ;
	}
}
