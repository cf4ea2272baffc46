/*
 * Holds numeric string-table keys as named constants, grouped by bet mode, round control, leave
 * and round-limit notices, coin shortages, bet areas and raise choices.
 */
using UnityEngine;

/// 定義字串編碼
public class G15StringTable : MonoBehaviour {

	public const string NOTAUTO = "2300002";
	public const string ReSet = "2300003";
	public const string ReBet = "2300004";
	public const string MingleBet = "2300000";
	public const string MirrorBet = "2300001";

	public const string STOPAUTO = "2300018";
	public const string AlwaysPlayer = "2300019";
	public const string AlwaysBanker = "2300020";
	public const string Rounds = "2300021";
	public const string RoundStart = "2300022";
	//下注結束後不得開啟明鏡或明牌下注
	public const string StopMirror = "2300049";
	public const string StopMingle = "2300048";

    /// <summary>
    /// AUTOLeave and NotEnoughAUTO hold the same key, so both name the same text.
    /// </summary>
    public const string MINGLELeave = "2300045";
    public const string MIRRORLeave = "2300033";
	public const string AUTOLeave   = "2300023";
    public const string MIRRORRoundReach = "2300034";
    public const string MINGLERoundReach = "2300046";
    public const string AUTORoundReach = "2300024";
	
    public const string CoinLacking = "2300055";
    public const string NotEnoughAUTO = "2300023";
    public const string NotEnoughMIRROR = "2300032";
    public const string NotEnoughMINGLE = "2300044";

	public const string Player					= "2300007";
	public const string PlayerPair				= "2300008";
	public const string Tie						= "2300009";
	public const string Banker					= "2300010";
	public const string BankerPair				= "2300011";

	public const string RaiseYes				= "2300056";
	public const string RaiseNO					= "2300057";
	public const string RaiseBanker				= "2300058";
    public const string RaisePlayer				= "2300059";

}
