using UnityEngine;

/// <summary>
/// Serializable so each sound event can be given its ClipSet in the Inspector.
/// </summary>
[System.Serializable]
public class G9SlotGameClips
{
    public ClipSet Btn_Spin;        //SPIN按鈕
    public ClipSet ChangBet;        //增減押注
    public ClipSet BonusSound;      //Bonus Game音效
    public ClipSet GrowUP;          //熊長大
    public ClipSet ShowLineSound;   //贏線
    public ClipSet BearBoom;        //熊爆炸
}
