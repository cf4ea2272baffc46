using System.Collections.Generic;

/// <summary>
/// Bonus game 2 (the free game): every grid of every round in order, the number of grids of each
/// round, and the winning lines of each grid. List fields are references, so copying this struct
/// shares them.
/// </summary>
public struct G14BonusGame2Info
{
	public long TotalWin					    ;
	public List<List<List<int>>> SymbolList		;
	public List<int> SymbolWildCountList		;
	public List<Dictionary<int,G14LineInfo>> SpinLineInfo	;
}
