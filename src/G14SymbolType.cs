/// <summary>
/// Implicit values 0 to 10, as G1SymbolType: BAR_WILD is 8, BAR_JACKPOT 9 and BAR_BONUS 10 (the
/// numbers the reels and lines test). The code uses WILD_EXTRA as the wild that holds its reel
/// (where it tests 8 for the same job) and WILD_JACKPOT as the jackpot symbol of the reels' tease
/// (the jackpot cells it marks are 9), and the symbol list has only these 11 pictures, so they
/// name the same values.
/// </summary>
public enum G14SymbolType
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
	 WILD_EXTRA = BAR_WILD,
	 WILD_JACKPOT = BAR_JACKPOT,
}
