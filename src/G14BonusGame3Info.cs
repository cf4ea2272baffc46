using System.Collections.Generic;

/// <summary>
/// Bonus game 3 (the box pick): the reward ids of the picks in order (indexes of CHOOSE_TABLE, 0
/// ends the pick) and the total.
/// </summary>
public struct G14BonusGame3Info
{
	public long TotalWin	;
	public List<int> Boxes	;
}
