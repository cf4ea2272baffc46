/// <summary>
/// One winning line of a grid, keyed by its line index in the spin's line dictionaries.
/// </summary>
public struct G14LineInfo
{
	public int WinSymbol   ;
	public int WinCount    ;
	public long WinMoney   ;
}
