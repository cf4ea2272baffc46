/// <summary>
/// Symbol numbers by which G13MainGameData rebuilds a reel for display: BASE is the wild that the
/// server sends on every row of a reel it expanded, and the other rows are drawn below TEN (the bonus).
/// </summary>
public enum SymbolType
{
    BASE = 8,
    TEN = 10,
}
