using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Serialized holder for the main game's scene references, assigned in the inspector.
/// </summary>
[System.Serializable]
public class G10MainGameUI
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
    public GameObject showWinLineMask;
    public GameObject autoPanelObj;
    public GameObject WinLineMoney;
    public GameObject infoucsGameObject;
    public GameObject payTable;
    public Sprite contestWinSprite;

    /// <summary>
    /// The free game's look: its count, background and logo in place of the main game's, and its start (child 0) and
    /// end (child 1) animations.
    /// </summary>
    public Text freeSpinCountTxt;
    public GameObject freeSpinCount;
    public GameObject freeSpinBG;
    public GameObject freeGameLogo;
    public GameObject mainGameLogo;
    public GameObject mainGameBG;
    public GameObject BonusGameAnimation;

    /// <summary>
    /// A held cell's frame, a big symbol's frame, and the hint over the last reel while it may still bring a jackpot
    /// or a bonus.
    /// </summary>
    public GameObject Hold;
    public GameObject BigHold;
    public GameObject bonusJPReadyHand;

    /// <summary>
    /// Symbol prefabs and their animations, indexed by symbol number (the animations then the two hints); the big
    /// symbols of the first reel and their animations, indexed by symbol 0 to 3.
    /// </summary>
    public List<GameObject> symbolList;
    public List<GameObject> symbolAnimList;
    public List<GameObject> bigSymbolList;
    public List<GameObject> bigSymbolAnimList;
}
