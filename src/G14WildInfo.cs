/*
 * Holds a total win, nested int symbol lists and per-spin line results keyed by int.
 */
using System.Collections.Generic;

public struct G14WildInfo
{
	public long TotalWin					    ;
	public List<List<List<int>>> SymbolList		;
	public List<Dictionary<int,G14LineInfo>> SpinLineInfo	;
}
