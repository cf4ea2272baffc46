using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen references of the G11 main game, assigned in the owning component's Inspector.
/// </summary>
[Serializable]
public class G11MainGameUI
{
    public Button spinBtn;
    public Button stopBtn;
    public Button autoBtn;
    public Button betPlusBtn;
    public Button betMinusBtn;
    public Button maxBetBtn;

    public Text winTxt;
    public Text autoTxt;
    public Text totalBet;

    public GameObject autoPanelObj;
    public GameObject WinLineMoney;
    public GameObject infoucsGameObject;
    public GameObject payTable;

    /// <summary>
    /// Dims the reels while the win lines are shown one by one.
    /// </summary>
    public GameObject LineMask;

    /// <summary>
    /// The bonus's lucky wheel (G11Luckywheel), and the game's own win effects.
    /// </summary>
    public GameObject luckyWheel;
    public WinEffectG11 winEffect;

    /// <summary>
    /// Symbol prefabs and symbol animation prefabs, indexed by symbol number; the effects of a board
    /// of one symbol, indexed by that symbol.
    /// </summary>
    public List<GameObject> symbolList;
    public List<GameObject> symbolAnimList;
    public List<GameObject> FifteenSymbolList;
}
