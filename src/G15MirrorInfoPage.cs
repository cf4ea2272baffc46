/*
 * Sets up and drives a panel of seats from which one player is picked to be mirrored. Awake caches
 * the panel's controls, attaches a minglePlayerInfo to each seat object and fills the round
 * dropdown; Start then hides the panel and locks the Start button. iconCreate shows a seat's frame
 * and stats. clickSpecifyFollowSwitch clears every seat's highlights, marks one seat and stores
 * its gid and position, while CancelIcon clears them and locks Start again. The two rank helpers
 * move a single shared badge object under whichever seat they are given.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G15MirrorInfoPage : MonoBehaviour
{
    public Text coinFieldText, mingleAccountText;
    public Scrollbar coinBar;
    public Button startBtn, closeBtn;
    public GameObject mingleUI;
    [SerializeField]
    public List<minglePlayerInfo> Player = new List<minglePlayerInfo>();
    [SerializeField]
    public GameObject rateRank1,rateRank2,profitRank1,profitRank2;
    /// <summary>
    /// Holds the last seat passed to clickSpecifyFollowSwitch and starts at -5 before any pick;
    /// CancelIcon leaves it and mirrorGID unchanged.
    /// </summary>
    public int MirrorPos = -5;
    public Dropdown mirrorDropDown;
    public G15MainGame mainGame;
    public long mirrorGID = 0;

    /// <summary>
    /// One seat's widgets, looked up by fixed child names in Awake; if a seat lacks one of those
    /// children, Find returns null and the following GetComponent or gameObject call throws.
    /// </summary>
    public class minglePlayerInfo : MonoBehaviour
    {
        public Text percentText, RoundText, playerName, seatCoinText, ProfitText = null;
        public int WinRound = 0, TotalRound = 0, TotalProfit = 0;
        public GameObject Self, Other;
        public Image selfAvatar,otherAvatar;
        public GameObject followOb;
        public GameObject mingleLightOb;
        public Button mingleBtn;

       
        void Awake()
        {
            seatCoinText = transform.Find("coin_Text").GetComponent<Text>();
            playerName = transform.Find("Name").GetComponent<Text>();
            percentText = transform.Find("WinRate_Text1").GetComponent<Text>();
            RoundText = transform.Find("WinRate_Text2").GetComponent<Text>();
            ProfitText = transform.Find("TotalProfit").GetComponent<Text>();
            Self = transform.Find("frame").gameObject;
            Other = transform.Find("frameOther").gameObject;
            selfAvatar = transform.Find("Mask/Image").GetComponent<Image>();
            followOb = transform.Find("frameMirror").gameObject;
            mingleLightOb = transform.Find("Light").gameObject;
            mingleBtn = Other.AddComponent<Button>();
        }

        /// <summary>
        /// Turns off every direct child of the seat; iconCreate later turns back on only a frame
        /// and the four stat texts, not the name, avatar mask, light or follow frame.
        /// </summary>
        public void closeAllObject()
        {
            foreach (Transform child in gameObject.transform)
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    void Awake()
    {
        // The first child is switched on during setup and switched off again in Start.
        mingleUI = transform.GetChild(0).gameObject;
        mingleUI.SetActive(true);
        closeBtn = transform.Find("MRUI/Close").GetComponent<Button>();
        startBtn = transform.Find("MRUI/Start").GetComponent<Button>();
        mingleAccountText = transform.Find("MRUI/AccountCoin").GetComponent<Text>();
        // MRUI children 1 to 7 become Player[0] to Player[6]; child 0 is skipped, so a seat index
        // used elsewhere is one less than its child index.
        for (int i = 1; i < 8; i++)
        {
            Player.Add(transform.Find("MRUI").transform.GetChild(i).gameObject.AddComponent<minglePlayerInfo>());
        }
        rateRank1 = transform.Find("WinRateRank1").gameObject;
        rateRank2 = transform.Find("WinRateRank2").gameObject;
        profitRank1 = transform.Find("RankingProfit1").gameObject;
        profitRank2 = transform.Find("RankingProfit2").gameObject;
        mirrorDropDown = transform.Find("MRUI/RoundUI/RoundMirror").GetComponent<Dropdown>();
        List<string> tempOptions = new List<string> { "∞", "10", "25", "50", "100" };
        mirrorDropDown.AddOptions(tempOptions);
    }

    void Start()
    {
        mingleUI.SetActive(false);
        startBtn.interactable = false;
    }

    /// <summary>
    /// 該位子有人時生效，其中包括自己看到的話是我自己，看到別人則看到別人的
    /// </summary>
    public void iconCreate(int seat,string target)
    {
        // Matching is exact and case-sensitive: "My" shows the own frame, "other" shows the
        // other-player frame, and any other string shows neither frame but still turns on the four
        // texts.
        if(target == "My")
        {
            Player[seat].Self.SetActive(true);
        }
        else if (target == "other")
        {
            Player[seat].Other.SetActive(true);
        }
        Player[seat].seatCoinText.gameObject.SetActive(true);
        Player[seat].RoundText.gameObject.SetActive(true);
        Player[seat].ProfitText.gameObject.SetActive(true);
        Player[seat].percentText.gameObject.SetActive(true);
    }

    /// <summary>
    /// 關閉所有跟跟隨玩家有關的物件
    /// </summary>
    public void closeAllPlayerObj()
    {
        for(int i = 0; i < Player.Count; i++)
        {
            Player[i].closeAllObject();
        }
    }

    /// <summary>
    /// 為了設定明鏡跟隨的要特別處理到除了跟隨玩家以外他的點擊物件
    /// </summary>
    public void clickSpecifyFollowSwitch(int pos,long gid)
    {
        // Clearing every seat first means at most one seat shows its follow frame.
        closeAlIcon();
        Player[pos].followOb.SetActive(true);
        mirrorGID = gid;
        MirrorPos = pos;
        startBtn.interactable = true;
    }

    public void CancelIcon()
    {
        closeAlIcon();
        startBtn.interactable = false;
    }

    /// <summary>
    /// 將指定物件關閉
    /// </summary>
    public void closeAlIcon()
    {
        for(int i = 0; i < Player.Count; i++)
        {
            Player[i].mingleLightOb.SetActive(false);
            Player[i].Self.SetActive(false);
            Player[i].Other.SetActive(false);
            Player[i].followOb.SetActive(false);
        }
    }

    /// <summary>
    /// 生成勝率榜的物件
    /// </summary>
    private void rankAppearOfSeat(int Seat,int RankID)
    {
        // Only RankID 1 or 2 does anything. Each badge is one object, so rankAppearOfSeat(3, 1)
        // followed by rankAppearOfSeat(5, 1) leaves that badge under seat 5 only.
        if (RankID == 1)
        {
            rateRank1.SetActive(true);
            rateRank1.transform.SetParent(Player[Seat].transform);
            // The badge sits 305 above the seat's origin, in the seat's local space.
            rateRank1.transform.localPosition = new Vector2(0, 305f);
        }

        if(RankID == 2)
        {
            rateRank2.SetActive(true);
            rateRank2.transform.SetParent(Player[Seat].transform);
            rateRank2.transform.localPosition = new Vector2(0, 305f);
        }
    }

    /// <summary>
    /// 生成收益榜的物件
    /// </summary>
    private void profitAppearOfSeat(int Seatnum,int RankID)
    {
        if (RankID == 1)
        {
            profitRank1.SetActive(true);
            profitRank1.transform.SetParent(Player[Seatnum].transform);
            // Profit badges sit at 149 in the seat's local space, below the win-rate badges at
            // 305; setting localPosition after SetParent places them there wherever they were
            // before.
            profitRank1.transform.localPosition = new Vector2(0, 149f);
        }

        if (RankID == 2)
        {
            profitRank2.SetActive(true);
            profitRank2.transform.SetParent(Player[Seatnum].transform);
            profitRank2.transform.localPosition = new Vector2(0, 149f);
        }
    }
}
