/// <summary>
/// The bet chosen (index into the game's betList) and the total bet of the last spin.
/// </summary>
public struct BetData
{
	public int nowBetIndex ;	//當前 投注 index
	public long lastBet ;		//上回合投注
}
