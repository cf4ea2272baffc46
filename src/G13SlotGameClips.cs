using UnityEngine;

/// <summary>
/// Serializable so each sound event can be given its ClipSet in the Inspector.
/// </summary>
[System.Serializable]
public class G13SlotGameClips
{
    public ClipSet Adjust_Bet;      //增減押注
    public ClipSet Spin;            //SPIN按鈕
    public ClipSet Bonus;             //Bonus Game音效
    public ClipSet JP;                //JP Game音效
    public ClipSet Wild;             //wild 音效
    public ClipSet Tin;             //tin 音效
    public ClipSet SE_FadeIn;       //界面淡入音效
    public ClipSet SE_FadeOut;      //界面淡出音效

    public ClipSet StopSpin;            //停止轉動
    public ClipSet Line;                //贏線
    public ClipSet AddWinMoney;         //贏分金額跳動
    public ClipSet AllLine;             //全盤贏分
    public ClipSet PickCardOpen;        //翻牌開啟音效
    public ClipSet PickCardSelect;      //翻牌選牌
    /// <summary>
    /// Plays during the countdown of the card-pick bonus.
    /// </summary>
    public ClipSet PickCardCountdown;   //Bonus倒數計時音效
    public ClipSet BigWin;              //BigWin音效
    public ClipSet MegaWin;             //MegaWin音效
    public ClipSet JackpotWin;             //JackpotWin音效
}
