using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Jackpot display state: the total amount won and whether the win effect may be shown.
/// </summary>
public struct G1JackPotInfo
{
    public Int64 JackPotTotalWin;
    
    /// <summary>
    /// Can show effect or not
    /// </summary>
    public bool isShowJackPotWin;

    /// <summary>
    /// 錢 特效
    /// </summary>
    /// <param name="coin"></param>
    /// <param name="isShowEffect">錢:重要性，可視特效</param>
    public G1JackPotInfo(Int64 coin = 0, bool isShowEffect = false)
    {
        this.JackPotTotalWin = coin;
        this.isShowJackPotWin = isShowEffect;
  
    }
}
