/*
 * Machine setup: line count, bet choices, symbol ceiling and a jagged LineIndexList.
 */
using System.Collections.Generic;

public struct GameInfo
{
	public int				machineLine		;
	public List<int>		betList			    ;
	public int				maximumSymbol	;
	public int[][]			LineIndexList	;
}
