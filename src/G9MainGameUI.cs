using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// G9's UI: buttons, texts and objects of the board, set in the Inspector; G9MainGame reads them.
/// </summary>
public class G9MainGameUI : MonoBehaviour
{
    [Header("按鈕")]
    public Button SpinBtn;
    public Button StopBtn;
    public Button AutoSpinBtn;
    public Button BetsPlusBtn;
    public Button BetsMinusBtn;
    public Button MaxBetBtn;

    //投注額
    public Text TotalBetsText;
    // win coin text(執行贏分計數)
    public Text WinMoneyText;
    // 贏錢跳動的數字
    public G9WinLineCount WinMoneyTextAnim;
    //自動旋轉數字
    public Text AutoSpinCountTxt;
    //自動旋轉選單集合(子按鈕以次數命名)
    public GameObject MainGameAutoTable;

    //歷史獎金
    public Text[] HistoryTextList;
    //賠率表(5色 × 連線數)
    public Text[] OddsTableText;
    public GameObject payTable;

    //熊的圖(依BearType)
    public GameObject[] BearItemList;
    //盤面36格
    public GameObject[] slotList;
    //Bonus盤面36格
    public GameObject[] BonusSlotList;
    //連線圖: 0橫 1直 2斜 3反斜 4結尾
    public GameObject[] LineList;
    public GameObject LineContainer;

    public GameObject AwardFrame;
    public GameObject NormalFrame;
    public GameObject NormalCombo;
    public GameObject BearMask;
    public GameObject logo;
    public GameObject LastBonus;

    // Bonus game
    public GameObject Bonuslogo;
    public GameObject BonusGameAnim;
    public GameObject BonusGameJackPot;
    public GameObject JackPotDraw;
    //收集到的JP熊
    public GameObject[] BearImageList;
    public Sprite[] JackPotBearList;

    public GameObject contestWin;
    public Sprite contestScoreSprite;
}
