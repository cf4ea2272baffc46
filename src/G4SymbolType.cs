/// <summary>
/// Eight symbol ids numbered zero to seven in declared order.
/// </summary>
public enum G4SymbolType
{	
	 SYMBOL_RED_7   ,      
	 SYMBOL_PURPLE_7,      
	 SYMBOL_WATERMELON,    
	 SYMBOL_LEMON   ,      
	 SYMBOL_CHERRY  ,      
	 SYMBOL_BONUS   ,      
	 SYMBOL_WILD    ,      
	 SYMBOL_JP      ,      
}
