/*
 * Holds the sound-effect ClipSet for each game event as one inspector-serializable bundle. Every
 * event has a single set except BigSymbol, which holds a list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class  DragonGameClips  
{
	public ClipSet BetChang;
	public ClipSet Spin;
	public ClipSet Bonus;
	public ClipSet JP;
	public ClipSet Stop_wheel;
	public ClipSet JP_Win;
	/// <summary>
	/// Unlike the other fields, this holds any number of sets.
	/// </summary>
	public List<ClipSet> BigSymbol;			
	public ClipSet BonusWin;					/// Bonus 刮刮樂 贏獎						
	public ClipSet BonusStart;					/// Bonus 刮刮樂出現						
	public ClipSet Wait_Bouns;					/// Bonus等待音效
	public ClipSet Wait_Jp;					/// JP等待音效
	public ClipSet ReSpin;					
	public ClipSet ReportAll;					/// 報全部賠率
	public ClipSet ReportSingleBigSymbol;		/// 報單一中獎圖標大圖
	public ClipSet ReportSingleSmallSymbol;		/// 報單一中獎圖標小圖
}
