/*
 * Serializable bundle of scene references for the main game screen: control buttons, win and bet
 * texts, symbol prefabs and animation prefabs, and the free-spin and logo objects, all assigned
 * through the Unity inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Serializable lets Unity show this plain class inside a component's inspector.
/// </summary>
[Serializable]
public class G7MainGameUI {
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
	public GameObject freeSpinCount;
	public Text freeSpinCountTxt;
	public GameObject freeSpinBG;
	public GameObject freeSpinBigLock;
	public GameObject freeGameLogo;
	public GameObject mainGameLogo;
	public GameObject lockFrame;
}
