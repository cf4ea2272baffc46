/// <summary>
/// Bonus game 1 (the feature pick's plain win): only its total.
/// </summary>
public struct G14BonusGame1Info
{
	public long TotalWin	;
}
