/// <summary>
/// G11's symbols as the server numbers them: 0 to 7 are the plain symbols, 8 the wild, 9 the jackpot and 10 the bonus.
/// </summary>
public enum G11SymbolType
{
    WILD = 8,
    JP = 9,
    BONUS = 10,
}
