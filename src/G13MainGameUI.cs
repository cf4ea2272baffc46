/*
 * Holds the inspector-assigned buttons, texts, prefabs and symbol lists that G13MainGame reads and
 * toggles; it has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class G13MainGameUI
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
    public List<GameObject> symbolAnimList;//順序固定不能隨便改
    public Sprite contestWinSprite;
}
