/*
 * Drives a fixed-bet panel made of a round-count dropdown, Start and X buttons, and five slider
 * bars (children 1–5) in Ppair, Player, Tie, Banker, Bpair order. Moving a bar turns its position
 * into a whole multiple of the first chip amount, capped at the fourth chip amount, and stores it
 * in BetInfo. It also zeroes the two bars on the opposite side. Start stays interactable only
 * while the total is above zero. Awake attaches a Bar to each row and wires its events. open
 * toggles the children, and OnEnable resets text, fills, bars and dropdown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 就是G15的定投倉 上面兩個按鈕 左下面五個滑桿
/// </summary>
public class G15FixAutoPage : MonoBehaviour
{
    public delegate void Call();

    /// <summary>
    /// Number of first-chip steps between the first and fourth chip amounts; ValueSubtraction
    /// reuses whatever ValueChang or ValueAdd last stored here.
    /// </summary>
    float LevelGapParts;
    /// <summary>
    /// Set while ValueChang zeroes the opposite bars, so the callbacks those bar changes fire
    /// return at once.
    /// </summary>
    bool clearingOtherSide;

    /// <summary>
    /// Values match the bar order and the BetInfo indexes.
    /// </summary>
    enum G15AreaType
    {
        Ppair = 0,
        Player = 1,
        Tie = 2,
        Banker = 3,
        Bpair = 4
    };
    public List<Bar> BarCS = new List<Bar>();

    public Button StartBtn;
    public Button X;
    public Dropdown FixDropDown;

    /// <summary>
    /// Dropdown labels; Round maps their indexes to -1, 10, 25, 50, 100, so the "∞" option yields
    /// -1.
    /// </summary>
    [SerializeField]
    List<string> mirrorList = new List<string>{"∞", "10", "25", "50", "100"};
    /// <summary>
    /// Only indexes 0 and 3 are read, so at least four amounts are needed.
    /// </summary>
    [SerializeField]
    List<long> serverChipsList = new List<long>{300, 1000, 5000, 20000};
    public List<long> BetInfo = new List<long>{0,0,0,0,0};
    /// <summary>
    /// 輸出鏡射的值
    /// </summary>
    [SerializeField]
    public int Round
    {
        get
        {
            // Assumes the dropdown holds only the five options added in Awake, since AddOptions
            // appends.
            List<int> numberList = new List<int>{-1,10,25,50,100};
            return numberList[FixDropDown.value];
        }
    }
    /// <summary>
    /// 一打開就自動算
    /// </summary>
    void OnEnable()
    {
        // ReSet writes the text, fill and bar value; it does not touch BetInfo directly.
        ReSet();
    }
    /// <summary>
    /// 取得
    /// </summary>
    void getMirrorMultiple()
    {

    }

    /// <summary>
    /// 將外部設定好的值放進來
    /// </summary>
    /// <param name="chips"></param>
    public void chipsSet(List<long> chips)
    {
        // Copies the list, so later changes to the caller's list do not reach the bars.
        serverChipsList = new List<long>(chips);
    }

    #region Open
    public void open(bool isopen)
    {
        // Toggles each child, not this object, so open itself never triggers OnEnable.
        foreach (Transform go in transform)
        {
            go.gameObject.SetActive(isopen);
        }

    }
    #endregion
    /// <summary>
    /// 按鈕有點聲音
    /// </summary>
    /// <param name="fun"></param>
    public void buttonAddSound(Call fun)
    {
        for (int i = 0; i < BarCS.Count; i++)
        {
            // Adds to the existing listeners and needs Awake to have filled BarCS first.
            BarCS[i].addition.onClick.AddListener(delegate { fun(); });
            BarCS[i].subtraction.onClick.AddListener(delegate { fun(); });
        }
        StartBtn.onClick.AddListener(delegate { fun(); });
        X.onClick.AddListener(delegate { fun(); });
    }

    void Awake()
    {
        // Children are shown while the Bar components are added because Unity runs an added
        // component's Awake only on an active object, and Bar's Awake must find its parts before
        // the listeners below use them.
        open(true);
        FixDropDown = transform.Find("RoundDrop").GetComponent<Dropdown>();
        FixDropDown.AddOptions(mirrorList);
        for (int i = 1; i <= 5; i++)
        {
            GameObject go = transform.GetChild(i).gameObject;
            BarCS.Add(go.AddComponent<Bar>());
            // A fresh local per pass gives each lambda its own index.
            int Area = i - 1;
            BarCS[Area].MyScrollbar.onValueChanged.AddListener((float Anynme) => { ValueChang(Area); });
            BarCS[Area].addition.onClick.AddListener(delegate { ValueAdd(Area); });
            BarCS[Area].subtraction.onClick.AddListener(delegate { ValueSubtraction(Area); });
        }
        open(false);
        StartBtn = transform.Find("Start").GetComponent<Button>();
        X = transform.Find("X").GetComponent<Button>();
        // Both buttons only hide the children here.
        X.onClick.AddListener(() => { open(false); });
        StartBtn.onClick.AddListener(() => { open(false); });
        ReSet();
    }
    /// <summary>
    /// Finds its parts by child name on its own row; TotalBet mirrors the BetInfo entry CoinBetSet
    /// writes.
    /// </summary>
    public class Bar : MonoBehaviour
    {
        public Text coinFieldText;
        public long TotalBet;
        public Image colorBar;
        public Scrollbar MyScrollbar;
        public Button addition;
        public Button subtraction;

        void Awake()
        {
            MyScrollbar = transform.GetComponent<Scrollbar>();
            colorBar = transform.Find("ColorFillBar").GetComponent<Image>();
            addition = transform.Find("Add").GetComponent<Button>();
            subtraction = transform.Find("subtract").GetComponent<Button>();
            coinFieldText = transform.Find("CoinText").GetComponent<Text>();
        }
    }
    /// <summary>
    /// 計算目前下注多少錢
    /// </summary>
    /// <returns></returns>
    public long TotalBet()
    {
        long totalBet = 0;
        for (int i = 0; i < BetInfo.Count; i++)
        {
            totalBet += BetInfo[i];
        }
        Debug.LogWarning("Total Count FixAuto Coin" + totalBet);
        return totalBet;
    }
    /// <summary>
    /// 觸發滑動條時 會觸發該事件
    /// </summary>
    /// <param name="coinBarMath"></param>
    void TestValue(float coinBarMath)
    {
        Debug.LogWarning("recive coinBarMath value" + coinBarMath);
    }
    /// <summary>
    /// 觸發滑動條時 會觸發
    /// </summary>
    /// <param name="pos"></param>
    void ValueChang(int pos = -1)
    {
        if (clearingOtherSide) return;
        float value = BarCS[pos].MyScrollbar.value;
        // With the default chips 300 and 20000, the gap is 19700, LevelGapParts is about 65.67,
        // and Ceil(66.67) is 67.
        long coinGap = serverChipsList[3] - serverChipsList[(int)G15AreaType.Ppair];//4차 減1차
                                                                                    // 10,000-300=9,7000
        LevelGapParts = (float)coinGap / serverChipsList[(int)G15AreaType.Ppair];   //玩看了 9,700/300=32.33333   大於1=2~33 分32段

        // For example value 0.5 gives (long)33.5 = 33, which is 9900 coins; value 1 gives 67,
        // above 66.67, so it is capped at 20000; value 0 gives 0.
        long coinMath = (long)((value) * Mathf.Ceil(LevelGapParts + 1));            //ceil->無條件進位 -> 33   //玩看了 33
        float oneLevel = 1.0f / LevelGapParts;                                      //1/32.33333=0.030927837       //玩看了 1/33
        float coinMathA = (coinMath / value);
        long totalCoin = 0;
        if (coinMath > LevelGapParts + 1f)                                           //33>32.3333+1     //玩看了 33>33
        {
            totalCoin = serverChipsList[3];
        }
        else
        {
            totalCoin = (long)coinMath * serverChipsList[(int)G15AreaType.Ppair];   //33*300=9900   //玩看了 9900
        }
        Debug.LogWarning("recive coinBarMath value" + value + "LevelGapParts" + Mathf.Ceil(LevelGapParts));
        
        CoinBetSet(pos, totalCoin);

        // Setting the scrollbars below fires their value-changed events back into this method, and
        // the flag makes those calls return. A Tie bar clears nothing.
        clearingOtherSide = true;
        if (pos == (int)G15AreaType.Banker || pos == (int)G15AreaType.Bpair)
        {
            CoinBetSet((int)G15AreaType.Player, 0);
            CoinBetSet((int)G15AreaType.Ppair, 0);
            BarCS[(int)G15AreaType.Ppair].MyScrollbar.value = 0;
            BarCS[(int)G15AreaType.Player].MyScrollbar.value = 0;
        }
        else if (pos == (int)G15AreaType.Player || pos == (int)G15AreaType.Ppair)
        {
            CoinBetSet((int)G15AreaType.Banker, 0);
            CoinBetSet((int)G15AreaType.Bpair, 0);
            BarCS[(int)G15AreaType.Banker].MyScrollbar.value = 0;
            BarCS[(int)G15AreaType.Bpair].MyScrollbar.value = 0;
        }
        clearingOtherSide = false;


        CheckCoin();
    }
    void ValueAdd(int pos = -1)
    {
        // One step is 1/LevelGapParts of the bar, about 0.0152 with the default chips; the value
        // change then runs ValueChang, which recomputes the amount.
        LevelGapParts = (float)(serverChipsList[3] - serverChipsList[(int)G15AreaType.Ppair]) / serverChipsList[(int)G15AreaType.Ppair];
        float oneLevel = 1.0f / LevelGapParts;
        BarCS[pos].MyScrollbar.value += oneLevel;
        CheckCoin();
    }

    public void CheckCoin()
    {
        if (TotalBet() > 0)
        {
            StartBtn.interactable = true;
        }
        else
        {
            StartBtn.interactable = false;
        }
    }
    void ValueSubtraction(int pos = -1)
    {
        float oneLevel = 1.0f / LevelGapParts;
        BarCS[pos].MyScrollbar.value -= oneLevel;
        CheckCoin();
    }

    public void CoinBetSet(int pos, long money)
    {
        // Keeps Bar.TotalBet, BetInfo and the shown text in step; the bar position is not moved.
        BarCS[pos].TotalBet = money;
        BetInfo[pos] = money;
        BarCS[pos].coinFieldText.text = money.ToString();
    }
    public void ReSet()
    {

        for (int i = 0; i < BarCS.Count; i++)
        {
            BarCS[i].coinFieldText.text = 0.ToString();
            BarCS[i].colorBar.fillAmount = 0;
            BarCS[i].MyScrollbar.value = 0;
        }
        StartBtn.interactable = false;
        // Index 0 is "∞", so Round reads -1 after a reset.
        FixDropDown.value = 0;
    }
    // Use this for initialization
    void Start()
    {

    }
}
