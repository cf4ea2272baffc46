/// <summary>
/// The steps of a G15 round, as the server's "step" gives them: bets (schedule), the first card of
/// each side and the raise window (deal1), the rest of the cards and the payout (deal2).
/// </summary>
public enum GameStep
{
    schedule,
    deal1,
    deal2
}
