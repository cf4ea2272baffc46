/// <summary>
/// The sound effects of SlotGameAudioPool, each assigned its ClipSet in the Inspector.
/// </summary>
[System.Serializable]
public class SlotGameClips
{
	public ClipSet Adjust_Bet;      //增減押注
	public ClipSet Spin;            //SPIN按鈕
	public ClipSet StopSpin;        //停止轉動
	public ClipSet JP;              //JackPot
	public ClipSet Bonus;           //Bonus
	public ClipSet Tin;
	public ClipSet Line;            //贏線
	public ClipSet BonusWin;        //進入Bonus
	public ClipSet Pick;            //選擇
	public ClipSet Pick_2;          //選擇 (the multiplier's)
	public ClipSet CountDown;       //倒數計時
}
