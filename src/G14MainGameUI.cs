/*
 * Holds the Inspector references of the main-game screen (buttons, texts, panels, symbol prefabs
 * and sprites) that G14MainGame reaches through its gameUI field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#region Class MainGameUI

[System.Serializable]
public class G14MainGameUI
{
    /// <summary>
    /// startSpin refuses a press while this is not interactable and no auto spins remain.
    /// </summary>
    public Button spinBtn;
    public Button stopBtn;
    public Button autoBtn;
    public GameObject autoPanel;
    public Button betPlusBtn;
    public Button betMinusBtn;
    public Button maxBetBtn;
    /// <summary>
    /// Written through G14MainGame.gameWin with thousands separators.
    /// </summary>
    public Text winTxt;
    public Text autoTxt;
    public Text totalBet;

    public GameObject freeSpinCount;
    public GameObject payTable;
    public Text freeSpinCountTxt;
    public GameObject freeSpinBG;
    public GameObject mainGameBG;

    public GameObject showWinLineMask;
    public GameObject scatterPref;
    public GameObject rollTinPref;
    public GameObject WinLineMoney;

    public GameObject bigWild;
    public GameObject bigWildAnim;

    public List<GameObject> symbolList;
    public List<Sprite> symbolThumbList;
    public Sprite contestWinSprite;
    public List<GameObject> symbolAnimList;
}
#endregion
