/// <summary>
/// Win effect tiers numbered upward from zero, with None as minus one.
/// </summary>
public enum WinEffectUiType
{
	None		= -1,
	YouWin		= 0,
	BigWin		= 1,
	SuperWin	= 2,
	MegaWin		= 3,
	UltraWin	= 4,
	JackPot		= 5,
}
