/*
 * Serializable group of scene references for the main slot screen, assigned in the Unity inspector
 * and used by G2MainGame: buttons, texts, backgrounds, prefabs and symbol lists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class G2MainGameUI {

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
    public GameObject mainGameBG;
    public GameObject freeGameRollBG;
    public GameObject freeGameLogo;
    public GameObject mainGameLogo;

    public GameObject showWinLineMask;
    /// <summary>
    /// Its child Buttons must be named with the auto-spin count they set, or "Auto" for unlimited.
    /// </summary>
    public GameObject autoPanelObj;
    public GameObject scatterPref;
    public GameObject rollTinPref;
    public GameObject WinLineMoney;
    public GameObject bigWild;
    public GameObject bigWildAnim;

    public GameObject infoucsGameObject;

    public GameObject payTable;

    public List<Sprite> symbolList;
    public List<GameObject> symbolAnimList;
    /// <summary>
    /// Its Count limits which symbol indices FifteenSymbol marks.
    /// </summary>
    public List<GameObject> FifteenSymbolList;
    public Sprite contestWinSprite;
}
