/// <summary>
/// G15's five bet areas, in the order of the table's area buttons and of every per-area list the
/// server sends (as G15FixAutoPage.G15AreaType); all is their count.
/// </summary>
public enum GameBetArea
{
    player_Pair,
    player,
    tieWager,
    banker,
    banker_Pair,
    all
}
