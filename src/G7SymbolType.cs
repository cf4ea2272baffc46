using UnityEngine;

public enum G7SymbolType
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
	 /// The two extra members follow BAR_BONUS and take values 11 and 12.
	 /// </summary>
	 BAR_JACKPOT_FRAME,
	 BAR_WILD_DOUBLE,
	 // The names the reels' code gives the same symbols: the four two-row bars, the four single ones, the
	 // column-tall one.
	 BAR_3BAR = BAR_CO_H1,
	 BAR_2BAR = BAR_CO_H2,
	 BAR_1BAR = BAR_CO_H3,
	 BAR_TOOTH = BAR_CO_H4,
	 BAR_75 = BAR_SYMBOL1,
	 BAR_50 = BAR_SYMBOL2,
	 BAR_25 = BAR_SYMBOL3,
	 BAR_10 = BAR_SYMBOL4,
	 BAR_FREE = BAR_JACKPOT,
}
