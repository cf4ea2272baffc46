/// <summary>
/// The G13 symbols that the code names, as numbers of the reels (0-7 are the plain symbols):
/// BAR_WILDX3 is the expanded wild, the index after the symbols in G13MainGameUI's lists.
/// </summary>
public enum G13SymbolType
{
    BAR_WILD = 8,
    BAR_JACKPOT,
    BAR_BONUS,
    BAR_WILDX3,
}
