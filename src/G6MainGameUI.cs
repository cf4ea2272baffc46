/*
 * Groups the G6 main game's buttons, texts, panels, prefabs, symbol lists and a sprite in one
 * serializable class, so Unity can show and fill them as one block in the Inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class G6MainGameUI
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
	public GameObject scatterPref;
	public GameObject rollTinPref;
	public GameObject WinLineMoney;
	public GameObject infoucsGameObject;
	public GameObject payTable;
	public List<GameObject> symbolList;
	public List<GameObject> symbolAnimList;

	public Sprite contestWinSprite;
}
