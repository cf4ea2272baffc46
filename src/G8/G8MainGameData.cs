using System.Collections.Generic;
using UnityEngine;

namespace G8
{
    /// <summary>
    /// the data infomation for G8MainGameManager which are used or been used in this manager(主遊戲所需的資料)
    /// </summary>
    public class G8MainGameData
    {
        /// <summary>
        /// the <string , object> mapping which are transformed from json from server(主遊戲資料)
        /// </summary>
        public Dictionary<string, object> spinResult = null;

        // Contain START and END count of free(免費遊戲次數)
        public Dictionary<int, G8LineInfo> spinLineInfo = null;

        // Total jack pot information(JP資料結構)
        public G8JackPotInfo jackPotInfo = new G8JackPotInfo();

        // Total win of current round (本輪累積得分)
        public long mainGameWinCoin = 0;

        // Total win(累積得分)
        public long totalWin = 0;

        // Total bet(投注額)
        public long totalBet = 0;

        //線號表
        public int[][] LineIndexList = null;

        //機台線數
        public int machineLine = 0;

        //最大變色數量
        public int maximumSymbol = 0;

        /// <summary>
        /// These point fields take the server's result values as they are; no arithmetic on them
        /// happens here.
        /// </summary>
        public long BetResultTotalPoint = 0;
        public long LastPoint = 0;
        public long BonusGame_WinPoint = 0;
        public long BonusGame_NowPoint = 0;
        public long WinPoint = 0;
        public long MyJP_WinPoint = 0;
        public long RealLinkBonus = 0;

        /// <summary>
        /// Held as int while the other win amounts are long, so large contest wins can overflow it.
        /// </summary>
        public int contestWinCoin = 0;

        // 中獎符號列表
        public List<Dictionary<string, object>> WinSymbolDict;

        /// <summary>
        /// Array of per-position symbol lists; each sub-game entry in SubGameNewSymbolList holds
        /// one array of this same shape.
        /// </summary>
        public List<int>[] NewSymbolList;

        // 取結果封包資訊轉成遊戲中會有的變數列表(排除主遊戲的資料，留給子遊戲用，因為要保留主遊戲金額只好拆開)
        public Dictionary<string, object> SubGameSpinResult = null;

        //子遊戲所需資料
        public List<List<Dictionary<string, object>>> SubGameWinSymbolDict;
        public List<List<int>[]> SubGameNewSymbolList;

        //子遊戲Symbol資料
        public List<object> LastBonusList = null;
    }

    /// <summary>
    /// JackPot資料結構
    /// </summary>
    public struct G8JackPotInfo
    {
        /// <summary>
        /// Kept apart from mainGameWinCoin so the jackpot amount can be shown through its own
        /// effect.
        /// </summary>
        public long JackPotTotalWin;  // 本輪累積得分(JP) 

        //JP SHOWTIME!
         public bool isShowJackPotWin;

        /// <summary>
        /// Both parameters are ignored: the total always starts at 0 and the effect flag at false,
        /// whatever is passed in.
        /// </summary>
        public G8JackPotInfo(long coin = 0, bool isShowEffect = false)
        {
            JackPotTotalWin = 0;

            // 是否顯示JP動畫效果
            isShowJackPotWin = false;			
		}

    }//	public struct G8JackPotInfo

    /// <summary>
    /// ElectricPhoenix_mg_s_Till UI/Animation 元素管理(電鳳凰TILL版面元素調整)
    /// </summary>
    public class G8MainGameUI : MonoBehaviour
    {
        /// <summary>
        /// 配置特殊UI(unity new UI的button直接抓取按鈕UI)
        /// </summary>
        [Header("配置特殊UI")]
        public UnityEngine.UI.Button spinBtn;
        public UnityEngine.UI.Button stopBtn;
        public UnityEngine.UI.Button autoBtn;
        public UnityEngine.UI.Button betPlusBtn;
        public UnityEngine.UI.Button betMinusBtn;
        public UnityEngine.UI.Button maxBetBtn;
        public UnityEngine.UI.Text winTxt;
        public UnityEngine.UI.Text autoTxt;

		//投注額
		public UnityEngine.UI.Text totalBet;

        //自動旋轉選單集合
        public UnityEngine.GameObject autoPanelObj;

        //賠率表上面遮罩用
        public GameObject showWinLineMask;

        //賠率表中央中獎文字用
        public GameObject WinLineMoney;

        public GameObject infoucsGameObject;

        public Sprite contestWinSprite;

        public GameObject payTable;

        //最後一次Bonuswin
        public UnityEngine.UI.Text LastBonusText;

        // Bonus game action UI bar
        public GameObject BonusGameStart;              // 免費模式開始
        /// <summary>
        /// Each bonus UI object is switched on and off by the manager; here it is only a reference.
        /// </summary>
        public GameObject BonusGameAct;                // 免費模式開始完成
        public GameObject BonusGameTimes;             // 免費模式獲得點剩下幾次

        public GameObject BonusSymbol;             // 免費模式三連線和四連線的連線
        public GameObject BonusCombo;              // 免費模式總次數撥動

        public GameObject NormalCombo;              // 一般模式combo撥動

        // Win jackPot UI
        public GameObject JackPotWinAnim;
        public GameObject MegaWinAnim;
        public GameObject BigWinAnim;

        // 贏錢跳動的數字
        public G8WinLineCount WinMoneyTextAnim;

        // win coin text(執行贏分計數)
        public UnityEngine.UI.Text WinMoneyText;

        // 全畫面mask(全滿的mask)
        public GameObject FullScreenMask;

        //自動旋轉數字
        public UnityEngine.UI.Text AutoSpinCountTxt;

        //賠率表
        public UnityEngine.UI.Text[] OddsTableText;

        //線號集合圖
        public GameObject[] LineList;

        //歷史獎金
        public UnityEngine.UI.Text[] HistoryTextList;

        //Symbol集合圖
        public GameObject[] SymbolPrefabList;

        //切換rate和Wild顯示
        [Header("切換一般模式的UI顯示設定")]
        public GameObject[] normalModeUIList;
        /// <summary>
        /// Objects in this list and in normalModeUIList are toggled as a pair when the game
        /// switches between normal and free mode.
        /// </summary>
        [Header("切換免費模式的UI顯示設定")]
        public GameObject[] bonusModeUIList;

        //切換變色賠率發光
        public GameObject[] oddGlowBoxList;

        //SymbolController外層的Object
        public GameObject slotContainer;
    }	
}
