using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen references of the G4 main game, assigned in the owning component's Inspector.
/// </summary>
[Serializable]
public class G4MainGameUI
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

    public GameObject freeSpinCount;
    public Text freeSpinCountTxt;

    public GameObject freeSpinBG;
    public GameObject freeGameRollBG;
    public GameObject showWinLineMask;
    public GameObject autoPanelObj;
    public GameObject WinLineMoney;
    public GameObject infoucsGameObject;
    public GameObject payTable;

    /// <summary>
    /// The big wild over column 1, and the roller lights over the left, centre and right reels.
    /// </summary>
    public GameObject wildAnim;
    public GameObject rollerLight_L;
    public GameObject rollerLight_C;
    public GameObject rollerLight_R;

    /// <summary>
    /// Stop effects of the bonus, wild and jackpot symbols.
    /// </summary>
    public GameObject bonusStonAnim;
    public GameObject wildStopAnim;
    public GameObject jackpotStopAnim;

    /// <summary>
    /// The pay odds beside the reels; in free games the jackpot odds with the count of jackpot symbols.
    /// </summary>
    public GameObject oddsPanel;
    public GameObject jpOddsPanel;
    public Text jpCountTxt;

    /// <summary>
    /// Symbol prefabs and symbol animation prefabs, indexed by G4SymbolType.
    /// </summary>
    public List<GameObject> symbolList;
    public List<GameObject> symbolAnimList;
    public Sprite contestWinSprite;
}
