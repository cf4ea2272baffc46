/*
 * Collects the scene references for the main game screen so they can be assigned in the inspector.
 * These are the spin, stop, auto and bet buttons; labels for the win, auto count and total bet;
 * and the free-spin counter. It also holds background and logo objects for both the main and free
 * games, prefabs, symbol sprites and symbol animation objects. It has no logic; other code reads
 * and toggles these references.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

[Serializable]
public class G1MainGameUI
{
    public UnityEngine.UI.Button spinBtn;
    public UnityEngine.UI.Button stopBtn;
    public UnityEngine.UI.Button autoBtn;
    public UnityEngine.UI.Button betPlusBtn;
    public UnityEngine.UI.Button betMinusBtn;
    public UnityEngine.UI.Button maxBetBtn;

    public UnityEngine.UI.Text winTxt;
    public UnityEngine.UI.Text autoTxt;
    public UnityEngine.UI.Text totalBet;

    public GameObject freeSpinCount;
    /// <summary>
    /// Unlike the fully qualified fields above, this Text is reached through the UnityEngine.UI
    /// using directive.
    /// </summary>
    public Text freeSpinCountTxt;

    public GameObject freeSpinBG;
    public GameObject mainGameBG;
    public GameObject freeGameRollBG;
    public GameObject freeGameLogo;
    public GameObject mainGameLogo;
    public GameObject showWinLineMask;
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
    public Sprite contestWinSprite;
    

}
