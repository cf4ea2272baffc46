/*
 * Inspector references for the buttons, texts, backgrounds, prefabs and symbol lists of the G3
 * main screen. They are held in one Serializable class so Unity can show and store them as a
 * single nested field on G3MainGame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[Serializable]
public class G3MainGameUI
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
	public List<GameObject> symbolList;
	public List<GameObject> symbolAnimList;
	/// <summary>
	/// G3MainGame.FifteenSymbol loops up to this list's Count when it marks which symbol ids 0 to 3
	/// appear on the grid.
	/// </summary>
	public List<GameObject> FifteenSymbolList;
	/// <summary>
	/// In contest mode, initUI puts this sprite on the Panel/UI/NavBG/Win_BG image.
	/// </summary>
	public Sprite contestWinSprite;
}
