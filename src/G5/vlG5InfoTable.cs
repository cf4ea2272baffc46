/*
 * Defines the symbol ids and the per-player bet state; this symbol list has no wild entry.
 */
using UnityEngine;

namespace G5
{
	public enum G5SymbolType
	{  
		 BAR_CO_H1  ,        
		 BAR_CO_H2  ,        
		 BAR_CO_H3  ,        
		 BAR_CO_H4  ,        
		 BAR_SYMBOL1,        
		 BAR_SYMBOL2,        
		 BAR_SYMBOL3,        
		 BAR_SYMBOL4,  
		 /// <summary>
		 /// Here this value is eight, not nine as in the other symbol enums, because no wild comes
		 /// before it.
		 /// </summary>
		 BAR_JACKPOT   ,
		 BAR_BONUS	,
	}

	public struct BetData
	{
		public int nowBetIndex ;	//當前 投注 index
		public long lastWinMoney ;	//上回合贏分
		public float lastSpinTime;
	}
}
