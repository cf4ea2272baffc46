/*
 * Eleven symbol ids numbered zero to ten in declared order.
 */
using UnityEngine;

public enum G2SymbolType
{  
	 BAR_CO_H1  ,        
	 BAR_CO_H2  ,        
	 BAR_CO_H3  ,        
	 BAR_CO_H4  ,        
	 BAR_SYMBOL1,        
	 BAR_SYMBOL2,        
	 BAR_SYMBOL3,        
	 BAR_SYMBOL4,        
	 BAR_WILD   ,        
	 BAR_JACKPOT,        
	 BAR_BONUS	,
	 /// <summary>
	 /// This alias has value nine, the same as BAR_JACKPOT, so the two compare equal.
	 /// </summary>
	 SCATTER = BAR_JACKPOT,
}
