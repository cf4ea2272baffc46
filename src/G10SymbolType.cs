/// <summary>
/// G10's symbols as the server numbers them: 0 to 7 are the plain symbols (0 to 3 the ones a reel can show whole, as a
/// big symbol), 8 the wild, 9 the jackpot and 10 the bonus; the two hints that a reel is waiting on a jackpot or a bonus
/// are the animations after the symbols' own in the animation list.
/// </summary>
public enum G10SymbolType
{
	BONUS = 10,
	BONUS_Listen = 11,
	BAR_BONUS = BONUS,
	JP = 9,
	JP_Listen = 12,
	BAR_JACKPOT = JP,
	WILD = 8,
}
