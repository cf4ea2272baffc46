/*
 * Runs one slot-machine cabinet. A spin request goes to the web service, and the reply becomes
 * per-column queues of symbol types plus per-round lists of winning lines. Update steps a
 * frame-driven state machine held in _slotStep: columns start falling one after another, the
 * result symbols land, and each win round shows its lines, clears the winning symbols and refills
 * from the queues until the rounds run out. A free-game mode with locked cells, or a jackpot, can
 * follow the last round. Coroutines and the _waitingMoneyChange counter hold back the round end
 * until win animations and money tweens finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace G8
{
    /// <summary>
    /// Reachable through the static instance set in Awake. The spin callbacks start getBet through
    /// that field, and the pool manager's sprites report landings to notifySymbolDone.
    /// </summary>
    public class G8MainGame : MonoBehaviour
    {

        /// <summary>
        /// Cleared in OnDestroy only while it still points at this object, so destroying an older
        /// copy does not wipe a newer one.
        /// </summary>
        public static G8MainGame instance;                           // 自己
        /// <summary>
        /// Holds the parsed server reply (symbol queues, win lists, jackpot and free-game data),
        /// which the spin callbacks fill before getBet starts the animation.
        /// </summary>
        public G8MainGameData gameRunData;                           // 執行資料
        public G8MainGameUI mainGameUI;                              // UIObject管理
        public G8MainGameDefine mainGameDefine;
        public G8ExpEffect expEffect;

        [SerializeField]
        public SymbolSlotCtrl symbolSlotCtrl;
        public VisibleFade prompt;

        /// <summary>
        /// Supplies betList, which is indexed by betData.nowBetIndex to get the stake of a spin.
        /// </summary>
        public GameSet.GameData gameInfo;
        //投注相關
        public BetData betData;
        /// <summary>
        /// Index of the next WinSymbolDict entry to show. It runs from 0 up to _maxRound, and
        /// reaching _maxRound in onSymbolDropStop ends the main-game rounds.
        /// </summary>
        private int _round;                                          // 目前這回合的輪
        /// <summary>
        /// Number of win rounds in the reply (WinSymbolDict.Count). Zero sends the first landing
        /// straight to checkGameEndType.
        /// </summary>
        private int _maxRound;                                       // 這回合中總共要撥幾輪  
        /// <summary>
        /// Win rounds in the current free game, read from
        /// BonusWinSymbolDicts[_bonusGameTimes].Count by startBonusGame.
        /// </summary>
        private int _maxBonusRound;
        /// <summary>
        /// Index into the free-game lists. getBet resets it to 0, and onSymbolDropStop raises it
        /// after each free game's rounds are done.
        /// </summary>
        private int _bonusGameTimes;                                 // 目前BONUS的次數
        private int _maxBonusGameTimes;                              // BONUS總共幾次

        //轉輪資料
        private List<int>[] NewSymbolList;                           // 本局轉盤所有新產生的圖騰
        /// <summary>
        /// One entry per win round, built by createWinSymbolDict: "Line" holds a List&lt;int&gt; of
        /// won line numbers and "Point" holds the round's long payout.
        /// </summary>
        private List<Dictionary<string, object>> WinSymbolDict;      // 本局轉輪中獎的資訊
        /// <summary>
        /// Symbol queues for each free game, in the same per-column layout as NewSymbolList.
        /// </summary>
        private List<List<int>[]> BonusNewSymbolLists;
        /// <summary>
        /// Win rounds for each free game, in the same layout as WinSymbolDict.
        /// </summary>
        private List<List<Dictionary<string, object>>> BonusWinSymbolDicts;
        /// <summary>
        /// True from the end of the free-game intro animation until roundEnd. It selects the faster
        /// column speeds, the shorter link delay and the shorter money wait, and it suppresses
        /// odds-table highlights.
        /// </summary>
        private bool bonusFlag = false;
        /// <summary>
        /// These values match the maxStep that the spin callbacks pass to getBet as Mode: 1 when
        /// the reply has FreeGameTotalWin and 2 when it has JPTotalWin.
        /// </summary>
        private const int GAME_MODE_NORMAL = 0;                      // 一般模式
        private const int GAME_MODE_BONUS = 1;                       // BONUS模式
        private const int GAME_MODE_JP = 2;                          // JP模式
        /// <summary>
        /// Index of the next win round inside the current free game. startBonusGame resets it to 0.
        /// </summary>
        private int _bonusRound;                                     // 目前BONUS 轉輪次數
        public G8UserInterfaceCtrl userInterfaceCtrl;
        /// <summary>
        /// Set as soon as enterBonusGame starts, before bonusFlag. It makes onLineLinkAction and
        /// onSymbolDropStop use the free-game lists and counters instead of the main-game ones.
        /// </summary>
        private bool isInBonusGame = false;
        /// <summary>
        /// Amount shown in WinMoneyText. addWinMoney raises it, and the next spin tweens it back to
        /// 0 outside contests.
        /// </summary>
        private long winMoneyCount = 0;                              // 本局獲得直
        /// <summary>
        /// Total win of the current spin. showRunBarWaiting zeroes it, setBonusGameInfo and getBet
        /// add to it, checkGameEndType compares it with six times the bet, and roundEnd zeroes it
        /// again.
        /// </summary>
        private long winAllMoneyPoint = 0;
        private bool _isGamePlayine = false;                         // 目前是否正在玩此機台
        private bool isInitHistory = false;

        /// <summary>
        /// Current phase. Update only acts on NONE, WAITING_BET_RESULT and LINE_LINK_ACTION; the
        /// other phases are advanced by coroutines and by notifySymbolDone.
        /// </summary>
        private SlotStep _slotStep;                               // 目前遊戲運算情況
        /// <summary>
        /// Counted in frames, not seconds: showWinLine sets it and onLineLinkAction decrements it
        /// once per Update.
        /// </summary>
        private int _linkDelay;                                      // 連線互動後延遲執行時間
        /// <summary>
        /// Number of columns already started by onWaitingBetResult. showRunBarResult waits until it
        /// reaches 4.
        /// </summary>
        private int _finishedStartRunBar;                            // 目前一鍵轉盤已完成的列數
        /// <summary>
        /// Frame counter that staggers the start of each column in onWaitingBetResult. It is not
        /// reset between columns.
        /// </summary>
        private int _runBarDelay;                                    // 一鍵轉盤延遲
        /// <summary>
        /// Idle frame counter for random symbol movement. It is reset after each trigger, after win
        /// animations and at round end.
        /// </summary>
        private int _randomRockTimer;                                // 隨機移動圖騰的計時器
        private int _gameMode;                                       // 目前遊戲模式
        /// <summary>
        /// Lines shown so far. showComboAnim adds one per line, and only a new spin or the
        /// free-game intro resets it, so the count carries across the win rounds of a spin.
        /// </summary>
        private int _bombCount = 0;                                  // 連線次數

        /// <summary>
        /// Marks that the spin's animations are done. nextTurn needs it together with
        /// _waitingMoneyChange == 0 and clears it, so roundEnd starts once.
        /// </summary>
        private bool _isGameEnd;
        /// <summary>
        /// Number of win-money animations started by showWinLine that have not yet been matched by
        /// an addWinMoney call.
        /// </summary>
        private int _waitingMoneyChange;                             // 等待本局獲利變動
        /// <summary>
        /// Set by showWinAnim so that roundEnd restarts the main-game music once.
        /// </summary>
        private bool _isStopBGM;

        private GameObject _lineFrameBox;
        /// <summary>
        /// Number of symbols at rest; 16 means the 4×4 grid is settled. Static symbols are counted
        /// directly by dropSymbolColumn because they are not set dropping.
        /// </summary>
        private int _stopCount;                                      // 目前圖騰已停止的個數
        private float _lastSpinTime;                                 // 上次旋轉轉輪的時間

        public Audio gameAudio;

        /// <summary>
        /// Plays the big-win and jackpot animation through showG8Anim. showWinAnim waits for it to
        /// finish.
        /// </summary>
        public G8WinAnim winCS; 				
		/// <summary>
		/// Only a real change refreshes the buttons. For that reason init calls updateButtonState
		/// itself, since setting false while the value is already false does nothing.
		/// </summary>
		public bool isGamePlayine {
            get
            {
                return _isGamePlayine;
            }
            set
            {
                if (_isGamePlayine != value)
                {
                    _isGamePlayine = value;
                    updateButtonState();
                }
            }
        }

        /// <summary>
        /// True while userInterfaceCtrl.autoCount is non-zero.
        /// </summary>
        private bool isUsingAuto
        {
            get
            {
                return isAutoSpin();
            }
        }

        //初始化對象
        void Awake()
        {
            instance = this;
            // The web service component on this same GameObject. onClickSpin sends spin requests
            // through it.
            _net = this.transform.GetComponent<G8WebService>();
            betData = new BetData();
            gameRunData = new G8MainGameData();
            // The table entry for the current game ID, whose betList gives the selectable stakes.
            gameInfo = Tables.instance.gameSet.DictionaryGameData[Fantasy.instance.gameID];
            // Ten lines, matching the ten line objects that clearAllLine hides.
            gameRunData.machineLine = 10;
            // Reads mainGameUI here, so it must already be assigned before Awake runs.
            gameRunData.maximumSymbol = mainGameUI.SymbolPrefabList.Length; 
            //各線條的圖騰index
            gameRunData.LineIndexList = G8MonsterConst.LINE_SYMBOL_LIST;
            View.inst.mainGameUI = mainGameUI;
        }

        void Start()
        {
            // The pool must be ready before init, which clears it and lays the 16 starting
            // symbols.
            G8PoolManager.inst.init();
            init();
            Audio.inst.playBGM(Audio.BGM_Type.MainGame);
            // Registers openPayTable and stopAuto as the handlers of the in-game top bar.
            Layer.instance.topInfo.g_TopInfo.OpenUiInGame(openPayTable, stopAuto);
            // When the free-game intro animation ends, onBonusStartAnimEnd starts the first free
            // game.
            mainGameUI.BonusGameStart.GetComponent<AnimationEventCB>().setAnimationEndCB(onBonusStartAnimEnd);
        }

        void Update()
        {
            switch (_slotStep)
            {
                case SlotStep.NONE:
                    // While idle, every 200 frames there is one chance in three (Random.Range(0,
                    // 3) returns 0, 1 or 2) that the pool moves some symbols at random.
                    _randomRockTimer++;
                    if (_randomRockTimer > 200)
                    {
                        _randomRockTimer = 0;
                        if (Random.Range(0, 3) == 1)
                            G8PoolManager.inst.randomRock();
                    }
                    break;
                // Every frame of this phase starts columns, keeps them stocked and tries to place
                // the result.
                case SlotStep.WAITING_BET_RESULT:
                    onWaitingBetResult();
                    break;
                // Counts down _linkDelay and then clears and refills the grid.
                case SlotStep.LINE_LINK_ACTION:
                    onLineLinkAction();
                    break;
            }
            // The pool's per-frame step runs in every phase, including the phases that the switch
            // above ignores.
            G8PoolManager.inst.run();
        }

        void OnDestroy()
        {
            // Only the current instance clears the shared pool on destroy.
            if (instance == this)
            {
                instance = null;
                G8PoolManager.inst.clearAllSymbol();
            }
        }

        // 更新遊戲面板按鈕狀態
        public void updateButtonState()
        {
            // Buttons are set to their playing state while a spin runs and back to idle otherwise.
            if (_isGamePlayine)
                userInterfaceCtrl.setButontStatus(true);
            else
                userInterfaceCtrl.setButontStatus(false);
        }

        /// <summary>
        /// 零讚轉圖騰，等待下一個階段
        /// </summary>
        public void showRunBarWaiting()
        {
            // Prepares a new spin before the server reply arrives. The phase becomes
            // WAITING_BET_RESULT so that Update starts the columns, and the result lists are
            // cleared so that showRunBarResult waits for getBet to set NewSymbolList again.
            _slotStep = SlotStep.WAITING_BET_RESULT;
            _finishedStartRunBar = 0;
            _runBarDelay = 0;
            _gameMode = GAME_MODE_NORMAL;
            _round = 0;
            _bombCount = 0;
            winAllMoneyPoint = 0;
            NewSymbolList = null;
            WinSymbolDict = null;
            BonusNewSymbolLists = null;
            BonusWinSymbolDicts = null;
            _maxBonusRound = 0;
            _isGameEnd = false;
            isGamePlayine = true;
            // Outside contests, the previous spin's shown win is tweened down to 0 over 0.3 s.
            if (!Fantasy.instance.isContest && winMoneyCount > 0)
            {
                TweenTxt.valueTo(mainGameUI.WinMoneyText.gameObject, winMoneyCount, 0, 0.3f, true);
                winMoneyCount = 0;
            }

            _lastSpinTime = Time.time;
            Audio.inst.playSound(Audio.Sound_Type.Btn_Play);
        }

        /// <summary>
        /// 轉圖騰結果
        /// </summary>
        private void showRunBarResult()
        {
            // Called from getBet and from every WAITING_BET_RESULT frame. It goes on only once all
            // four columns are falling, the reply has been stored and the phase is unchanged, so
            // whichever comes last places the result exactly once.
            if (_finishedStartRunBar < 4)
                return;

            if (NewSymbolList == null)
                return;
            if (_slotStep != SlotStep.WAITING_BET_RESULT)
                return;

            _slotStep = SlotStep.WAITING_DROP_STOP;
            _stopCount = 0;
            //零讚
            for (int r = 0; r < 4; r++)
            {
                // Column r gets r × 8 random filler symbols (0, 8, 16 and 24) ahead of its four
                // result symbols. All of them are types 0 to 5, with collision checking off.
                for (int i = 0; i < r * 8; i++)
                {
                    G8MonsterSprite monster = G8PoolManager.inst.getSymbolSprite(Random.Range(0, 6), true);
                    addToSlotColumn(monster, r, false, 0);
                }
            }
            // 減速下來
            for (int column = 0; column < 4; column++)
            {
                for (int row = 0; row < 4; row++)
                {
                    // Pops the column queue from the front. The first type of a column gets index
                    // column + 12 and the fourth gets index column; for column 2 that is 14, 10,
                    // 6, 2. This matches createNewSymbolList, which queued column c as cells c+12,
                    // c+8, c+4, c of the server's 16-value row.
                    int type = NewSymbolList[column][0];
                    NewSymbolList[column].RemoveAt(0);
                    G8MonsterSprite monster = G8PoolManager.inst.getSymbolSprite(type, true);
                    monster.index = column + (4 - row - 1) * 4;
                    addToSlotColumnAndIndex(monster, column, monster.index, 0);
                }
            }
        }

        /// <summary>
        /// 讓指定的直行圖騰，開始隨機向下轉
        /// </summary>
        /// <param name="column">目標直行</param>
        /// <param name="isClear">
        /// true:不管直行內容是什麼都清空，並向下轉動
        /// false:只有在直行卡住的圖騰才向下轉動
        /// </param>
        private void dropSymbolColumn(int column, bool isClear = true)
        {
            // Free-game columns use 15 and 45, main-game columns 10 and 50. init sets all columns
            // to 15 and 45.
            G8PoolManager.inst.setColumnSpeed(column, bonusFlag ? 15f : 10f,
                                                      bonusFlag ? 45f : 50f);
            List<G8MonsterSprite> list = G8PoolManager.inst.getColumnList(column);
            //步驟一: 讓圖騰開始掉落
            for (int i = 0; i < list.Count; i++)
            {
                G8MonsterSprite monster = list[i];
                // A full spin: every sprite loses its grid index and collision, and falls.
                if (isClear)
                {
                    monster.useCollisionChecked = false;
                    monster.useIndexChecked = false;
                    monster.index = -1;
                    monster.setDropChecked(true);
                }
                else if (!monster.isStatic)
                {
                    monster.useCollisionChecked = true;
                    monster.setDropToSlotIndex(monster.index);
                    monster.setDropChecked(true);
                }
                else
                {
                    // A static sprite does not drop, so it is counted toward the 16 stops right
                    // away.
                    _stopCount++;
                }
            }
        }

        /// <summary>
        /// 當實際產生php中獎結果的動畫
        /// </summary>
        private void onLineLinkAction()
        {
            // _linkDelay stays 0 until showWinLine sets it after its line effects, so this returns
            // every frame until then. Once set, it counts down one per frame (70 frames for a
            // manual main-game round, for example), and the rest runs on the frame it reaches 0.
            if (_linkDelay > 0)
            {
                _linkDelay--;
                if (_linkDelay > 0)
                    return;
            }
            else
            {
                return;
            }
            if (!isInBonusGame)
            {
                mainGameUI.NormalCombo.SetActive(false);
                // When this returns true, _slotStep has already left LINE_LINK_ACTION
                // (BONUS_START, or JumpAnim set at once by showWinAnim), so this method is not
                // called again.
                if (checkGamePlusEvent())   //此處判別是否進入夾帶玩法
                    return;
            }
            // The phase changes before patchSymbol's 0.1 s wait so that Update stops calling this
            // method. patchSymbol sets WAITING_DROP_STOP once refilling is done.
            _slotStep = SlotStep.PATCH_SYMBOL;
            if (!isInBonusGame)
            {
                // The win just shown is cleared and _round advances before refilling, so the next
                // onSymbolDropStop shows WinSymbolDict[_round] for the following round.
                clearLineLinkResult(WinSymbolDict[_round]);
                _round++;
                StartCoroutine(patchSymbol(NewSymbolList, SlotStep.WAITING_DROP_STOP));
            }
            else
            {
                // Same clear, advance and refill for the current free game, using its own lists.
                clearLineLinkResult(BonusWinSymbolDicts[_bonusGameTimes][_bonusRound]);
                _bonusRound++;
                StartCoroutine(patchSymbol(BonusNewSymbolLists[_bonusGameTimes], SlotStep.WAITING_DROP_STOP));
            }
        }

        /// <summary>
        /// 檢測夾帶玩法內容
        /// </summary>
        /// <returns></returns>
        private bool checkGamePlusEvent()
        {
            // Acts only in free-game or jackpot spins, and only when the round just shown is the
            // last one (_round is still that round's index, so _maxRound == _round + 1). In that
            // case the usual clear-and-refill is replaced: free-game spins enter the free game,
            // and jackpot spins settle every symbol and play the jackpot animation. Returns true
            // in those cases.
            if (_gameMode != GAME_MODE_NORMAL)
            {
                if (_maxRound == _round + 1)
                {
                    clearAllLine();
                    if (_gameMode == GAME_MODE_BONUS)
                    {
                        _slotStep = SlotStep.BONUS_START;
                        StartCoroutine(enterBonusGame());
                    }
                    else if (_gameMode == GAME_MODE_JP)//顯示jackport
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            List<G8MonsterSprite> items = G8PoolManager.inst.getColumnList(i);
                            for (int j = 0; j < items.Count; j++)
                            {
                                G8MonsterSprite monster = items[j];
                                // Exploded symbols of type 5 hide their electric effect; all other
                                // symbols go back to idle.
                                if (monster.type == 5 && monster.isBoom)
                                {
                                    monster.hideElectric();
                                }
                                else
                                {
                                    monster.idle();
                                }
                            }
                        }
                        StartCoroutine(showWinAnim(gameRunData.jackPotInfo.JackPotTotalWin, true));
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Refills each column after a clear. Sprites at the front of the column list whose index
        /// is -1 are removed, then types are popped from symbolList until the column holds four,
        /// the indices are renumbered and the column drops without clearing. The removal loop ends
        /// only because removeMonster takes the sprite out of this list.
        /// </summary>
        private IEnumerator patchSymbol(List<int>[] symbolList, SlotStep nextStep)
        {
            yield return new WaitForSeconds(0.1f);
            for (int c = 0; c < 4; c++)
            {
                List<G8MonsterSprite> items = G8PoolManager.inst.getColumnList(c);
                while (items.Count > 0)
                {
                    if (items[0].index == -1)
                        items[0].removeMonster();
                    else
                        break;
                }

                //部分補圖
                for (int i = items.Count; i < 4; i++)
                {
                    // If two of a column's cells were removed, two sprites remain and two types
                    // are popped here. createNewSymbolList queued exactly that many for this
                    // round.
                    int type = symbolList[c][0];
                    symbolList[c].RemoveAt(0);
                    G8MonsterSprite monster = G8PoolManager.inst.getSymbolSprite(type, true);
                    addToSlotColumn(monster, c, true, 0);
                    monster.setDropChecked(false);
                }
                G8PoolManager.inst.resetColumnIndex(c, false);
                dropSymbolColumn(c, false);
            }

            Audio.inst.playSound(Audio.Sound_Type.PatchSymbol);
            // Only now may notifySymbolDone count landings again.
            _slotStep = nextStep;
        }

        /// <summary>
        /// With one won line, only that line's cells are checked. With several lines, every sprite
        /// of every column is checked, walking each list backwards because removal shrinks it.
        /// </summary>
        private void clearLineLinkResult(Dictionary<string, object> symbolResultDict)    //清除已顯示的結果
        {
            // Relies on "Line" being the List<int> built by createWinSymbolDict.
            List<int> lineList = (List<int>)symbolResultDict["Line"];
            if (lineList.Count == 1)
            {
                int[] items = G8MonsterConst.LINE_SYMBOL_LIST[lineList[0]];
                for (int i = 0; i < items.Length; i++)
                {
                    removeBoomMonster(getMonsterByIndex(items[i]));
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    List<G8MonsterSprite> items = G8PoolManager.inst.getColumnList(i);
                    for (int j = items.Count - 1; j >= 0; j--)
                    {
                        removeBoomMonster(items[j]);
                    }
                }
            }
            clearAllLine();
        }

        /// <summary>
        /// Only symbols flagged as exploded are touched. Static ones are reset in place, and
        /// movable ones are removed so the refill replaces them.
        /// </summary>
        private void removeBoomMonster(G8MonsterSprite monster)
        {
            if (monster == null || !monster.isBoom)
                return;

            if (monster.isStatic)
                monster.reset();
            else
                monster.removeMonster();
        }

        /// <summary>
        /// Starts one column at a time: _runBarDelay grows by one each frame and must exceed
        /// _finishedStartRunBar × 6. Columns 0, 1, 2 and 3 therefore start on frames 1, 7, 13 and
        /// 19 of this phase, so the stagger depends on frame rate.
        /// </summary>
        private void onWaitingBetResult()    //連線等待
        {
            //零讚轉盤正在運行
            if (_finishedStartRunBar < 4)
            {
                _runBarDelay++;
                if (_runBarDelay > _finishedStartRunBar * 6)
                {
                    //一鍵轉圖騰直行下落
                    dropSymbolColumn(_finishedStartRunBar, true);
                    _finishedStartRunBar++;
                }
            }
            int itemCount;
            // Each started column is topped up with random types 0 to 5 until it holds at least
            // seven sprites, so it never runs dry while waiting for the reply.
            for (int i = 0; i < _finishedStartRunBar; i++)
            {
                while ((itemCount = G8PoolManager.inst.getColumnCount(i)) <= 6)
                {
                    G8MonsterSprite monster = G8PoolManager.inst.getSymbolSprite(Random.Range(0, 6), true);
                    addToSlotColumn(monster, i, false, 0);
                    // A new sprite copies the collision flag of the one in front, so filler behind
                    // cleared sprites falls the same way.
                    if (itemCount > 0)
                        monster.useCollisionChecked = monster.getFrontMonster().useCollisionChecked;
                }
            }
            // Also tries the result every frame, in case the reply came before the last column
            // started.
            showRunBarResult();
        }

        private void init()
        {
            // Resets to idle. It stops every coroutine of this component, zeroes the counters,
            // leaves free-game mode, hides lines and combos, switches the UI to normal mode, lays
            // the starting symbols and sets every column to speeds 15 and 45.
            StopAllCoroutines();
            _slotStep = SlotStep.NONE;
            _randomRockTimer = 0;
            _linkDelay = 0;
            _round = 0;
            _bonusRound = 0;
            _maxRound = 0;
            _maxBonusRound = 0;
            _bombCount = 0;
            _stopCount = 0;
            _lastSpinTime = Time.time;
            gameRunData.contestWinCoin = 0;
            Fantasy.instance.contestWinCoin = 0;
            isInBonusGame = false;
            bonusFlag = false;
            isGamePlayine = false;
            updateButtonState();
            clearAllLine();
            mainGameUI.NormalCombo.SetActive(false);
            mainGameUI.BonusCombo.SetActive(false);
            View.inst.changeGameModeUIView(false);
            resetInitToRandomSymbol();
            G8PoolManager.inst.setAllSpeed(15f, 45f);
            mainGameUI.WinMoneyText.gameObject.GetComponent<Text>().text = "0";

        }

        /// <summary>
        /// Lays 16 symbols of types (i + 1) % 6, giving 1, 2, 3, 4, 5, 0, 1 and so on, into column
        /// i % 4.
        /// </summary>
        private void resetInitToRandomSymbol(bool addAtTop = true)
        {


            G8PoolManager.inst.clearAllSymbol();
            int count = 16;
            for (int i = 0; i < count; i++)
            {
                G8MonsterSprite monster = G8PoolManager.inst.getSymbolSprite((i + 1) % 6, true);
                addToSlotColumn(monster, i % 4, true, i % 4);
                // With addAtTop false, each symbol is placed straight on its row (row 3 - i / 4)
                // instead of falling in from the top; showWinAnim uses this after a free game or
                // jackpot.
                if (!addAtTop)
                {
                    monster.setPostionXY(monster.posX, G8MonsterConst.getRowPositionY(3 - i / 4));
                }

            }
        }

        /// <summary>
        /// 圖騰停止時呼叫
        /// </summary>
        /// <param name="monster"></param> 
        internal void notifySymbolDone(G8MonsterSprite monster)
        {
            // Ignored outside WAITING_DROP_STOP. The 16th counted stop resets the count and runs
            // onSymbolDropStop once for that landing.
            if (_slotStep != SlotStep.WAITING_DROP_STOP)
                return;
            _stopCount++;
            if (checkAllSymboStop())
            {
                _stopCount = 0;
                onSymbolDropStop();
            }
        }

        /// <summary>
        /// Plays the big-win or jackpot animation and then ends the spin. For free-game and jackpot
        /// spins it clears the grid behind the full-screen mask and lays the starting symbols
        /// again. The waits outside the animation add up to 4.5 s.
        /// </summary>
        private IEnumerator showWinAnim(long winCoin = 0, bool isJackPot = false)
        {
            _slotStep = SlotStep.JumpAnim;
            yield return new WaitForSeconds(0.5f);
            yield return new WaitForSeconds(0.5f);
            mainGameUI.NormalCombo.SetActive(false);
            mainGameUI.BonusCombo.SetActive(false);
            if (isJackPot)
            {
                yield return StartCoroutine(winCS.showG8Anim(winCoin, gameRunData.totalBet, true, false));
            }
            else
            {
                yield return StartCoroutine(winCS.showG8Anim(winCoin, gameRunData.totalBet, false, false));
            }
            _randomRockTimer = 0;
            yield return new WaitForSeconds(0.5f);
            if (bonusFlag)
                mainGameUI.BonusGameTimes.GetComponent<Animator>().Play("hide");
            mainGameUI.FullScreenMask.SetActive(true);
            yield return new WaitForSeconds(1f);
            if (bonusFlag)
            {
                mainGameUI.BonusGameAct.SetActive(false);
                View.inst.changeGameModeUIView(false);
            }
            // Only free-game and jackpot spins replace the grid; a normal big win keeps its
            // symbols.
            if (_gameMode != GAME_MODE_NORMAL)
                G8PoolManager.inst.clearAllSymbol();
            yield return new WaitForSeconds(2f);
            if (bonusFlag)
                mainGameUI.BonusGameTimes.SetActive(false);
            mainGameUI.FullScreenMask.SetActive(false);
            isInBonusGame = false;
            if (_gameMode != GAME_MODE_NORMAL)
                resetInitToRandomSymbol(false);
            _isGameEnd = true;
            _isStopBGM = true;
            // Marks the spin done; roundEnd still waits for any pending money animations.
            nextTurn();

        }

        /// <summary>
        /// 所有圖騰停止動作後觸發
        /// </summary>
        private void onSymbolDropStop()
        {
            // On the final landing of the main game or of a free game, every movable symbol on the
            // 16 cells starts a lazy rock after a random delay of 2 to 49 (the integer
            // Random.Range excludes its upper bound).
            if (!isInBonusGame && _round == _maxRound || isInBonusGame && _bonusRound == _maxBonusRound)
            {
                for (int i = 0, maxLen = 16; i < maxLen; i++)
                {
                    G8MonsterSprite monster = getMonsterByIndex(i);
                    if (monster == null || monster.isStatic)
                        continue;

                    monster.delayLazyRock(Random.Range(2, 50));
                }
            }
            if (isInBonusGame)
            {
                if (_bonusRound < _maxBonusRound)
                {
                    _slotStep = SlotStep.LINE_LINK_ACTION;
                    StartCoroutine(showWinLine(BonusWinSymbolDicts[_bonusGameTimes][_bonusRound]));
                }
                else
                {
                    // The free game's rounds are done. The next free game starts, or after the
                    // last one the count shows 0 and the total-win animation plays, so free-game
                    // spins always end through showWinAnim.
                    _bonusGameTimes++;
                    if (_bonusGameTimes < _maxBonusGameTimes)
                    {
                        StartCoroutine(startBonusGame());
                    }
                    else
                    {
                        StartCoroutine(flashBonusTimesTxt("0"));
                        StartCoroutine(showWinAnim(winAllMoneyPoint));
                    }
                }
            }
            else
            {
                // Main game: show the next round's lines, or decide how the spin ends.
                if (_round < _maxRound)
                {
                    _slotStep = SlotStep.LINE_LINK_ACTION;
                    StartCoroutine(showWinLine(WinSymbolDict[_round]));
                }
                else
                {
                    checkGameEndType();
                }
            }
        }

        private void checkGameEndType()
        {
            // With totalBet 100, a total of 600 or more plays the big-win animation; 599 ends the
            // spin directly through nextTurn.
            if (winAllMoneyPoint >= gameRunData.totalBet * 6)
            {
                StartCoroutine(showWinAnim(winAllMoneyPoint));
            }
            else
            {
                _isGameEnd = true;
                nextTurn();
            }
        }

        private void setLineLinkShow(int lineNum, bool show)
        {
            // lineNum indexes mainGameUI.LineList, which must hold at least the ten lines cleared
            // by clearAllLine.
            GameObject lineObj = mainGameUI.LineList[lineNum].gameObject;
            lineObj.SetActive(show);
        }

        private G8MonsterSprite getMonsterByIndex(int index)
        {
            // Returns whatever sprite the pool holds at that grid index, or null; callers check
            // for null.
            return G8PoolManager.inst.getSymbolByIndex(index);
        }

        private bool checkAllSymboStop()
        {
            // 16 is the full 4×4 grid.
            return _stopCount >= 16;
        }

        private IEnumerator autoSpin(float dTime = 1.5f)
        {
            // A spin that won nothing waits 0 s instead of dTime before the next automatic spin.
            if (gameRunData.totalWin <= 0)
                dTime = 0;
            yield return new WaitForSeconds(dTime);
            onClickSpin();
        }

        /// <summary>
        /// 零讚Bet結果回傳後呼叫，開始圖騰動畫
        /// </summary>
        /// <param name="NewSymbol"></param>
        /// <param name="WinSymbol"></param>
        /// <param name="WinPoint"></param>
        /// <param name="NowPoint"></param>
        /// <param name="Mode"></param>
        /// <param name="LastBonus"></param>
        public IEnumerator getBet(List<int>[] NewSymbol, List<Dictionary<string, object>> WinSymbol, double WinPoint = 0, double NowPoint = 0, int Mode = 0, int LastBonus = 0)
        {
            // Called from the spin callbacks after the reply is parsed. After 0.5 s it stores the
            // queues and win rounds; Mode becomes _gameMode (0 normal, 1 free game, 2 jackpot).
            yield return new WaitForSeconds(0.5f);
            // The callbacks pass the main-game total here. The free-game total was already added
            // by setBonusGameInfo during the same callback.
            winAllMoneyPoint += (long)WinPoint;
            _gameMode = Mode;
            _round = 0;
            _bonusGameTimes = 0;

            NewSymbolList = NewSymbol;
            WinSymbolDict = WinSymbol;
						
            // One round per win entry. Each round consumes that round's refill types from
            // NewSymbolList.
            _maxRound = WinSymbolDict.Count;
            // Places the result now if all four columns are already falling; otherwise
            // onWaitingBetResult does it later.
            showRunBarResult();
        }

        /// <summary>
        /// 顯示中獎線條
        /// </summary>
        /// <param name="symbolResult"></param>
        private IEnumerator showWinLine(Dictionary<string, object> symbolResult)
        {
            // Shows one win round: it lights the prize frame, explodes and highlights each line in
            // turn, sets _linkDelay so onLineLinkAction can clear them, and starts a money
            // animation for a positive payout.
            yield return new WaitForSeconds(0.1f);
            // Turns off the previous frame's effects before a new frame is picked.
            showLineFrameBoxLink(false);
            if (isInBonusGame)
            {
                // The frame box is the first UI object whose name contains "Prize" in the current
                // mode's list.
                foreach (GameObject v in mainGameUI.bonusModeUIList)
                {
                    if (v.name.IndexOf("Prize") != -1)
                    {
                        _lineFrameBox = v;
                        break;
                    }
                }
            }
            else
            {
                foreach (GameObject v in mainGameUI.normalModeUIList)
                {
                    if (v.name.IndexOf("Prize") != -1)
                    {
                        _lineFrameBox = v;
                        break;
                    }
                }
            }
            showLineFrameBoxLink(true);
            List<int> lineList = (List<int>)symbolResult["Line"];
            long winMoney = (long)symbolResult["Point"];
            GameObject comboObj = isInBonusGame ? mainGameUI.BonusCombo : mainGameUI.NormalCombo;
            // The counter shows the combo count so far, or nothing before the first line of a
            // spin.
            comboObj.transform.Find("RoundNum").GetComponent<Text>().text = _bombCount > 0 ? _bombCount.ToString() : "";
            iTween.PunchScale(comboObj, new Vector3(1.05f, 1.05f), 0.2f);
            for (int index = 0; index < lineList.Count; index++)
            {
                if (index != 0)
                {
                    // Lines after the first appear 0.1 s apart.
                    yield return new WaitForSeconds(0.1f);
                }
                int lineNum = lineList[index];
                int[] symbolList = G8MonsterConst.LINE_SYMBOL_LIST[lineNum];
                // Ends as the type of the last non-zero symbol on the line, or 0 if all are 0. It
                // picks which odds-table row to highlight.
                int symbolType = 0;
                for (int i = 0; i < symbolList.Length; i++)
                {
                    G8MonsterSprite monster = getMonsterByIndex(symbolList[i]);
                    if (monster != null)
                    {
                        monster.lineBoom();
                        if (monster.type != 0)
                        {
                            symbolType = monster.type;
                        }
                    }
                }

                // Odds rows are only highlighted in the main game, and only when the type has a
                // row.
                if (!bonusFlag && symbolType < mainGameUI.OddsTableText.Length)
                {
                    mainGameUI.OddsTableText[symbolType].color = new Color(1f, 1f, 0.2f);
                    mainGameUI.OddsTableText[symbolType].transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                    mainGameUI.oddGlowBoxList[symbolType].SetActive(true);
                }

                setLineLinkShow(lineNum, true);
                Audio.inst.playSound(Audio.Sound_Type.LineBomb);
                StartCoroutine(showComboAnim(1, comboObj));
            }
            // Frames before onLineLinkAction clears the lines: 40 in free games, 60 on auto, 70
            // otherwise.
            _linkDelay = bonusFlag ? 40 : (isUsingAuto ? 60 : 70);

            if (winMoney > 0)
            {
                yield return new WaitForSeconds(bonusFlag ? 0.1f : 0.5f);
                // Each increment must be matched by an addWinMoney call before nextTurn lets
                // roundEnd run.
                _waitingMoneyChange++;
                // A fresh copy of the template animation is placed under the same parent for each
                // payout.
                G8WinLineCount winMoneyAnim = Instantiate(mainGameUI.WinMoneyTextAnim);
                winMoneyAnim.transform.SetParent(mainGameUI.WinMoneyTextAnim.transform.parent);
                winMoneyAnim.startAnim(winMoney, true);
            }
        }

        private void clearAllLine()
        {
            // Hides all ten lines, the frame effects and every odds highlight.
            for (int i = 0; i < 10; i++)
                setLineLinkShow(i, false);
            showLineFrameBoxLink(false);
            // oddGlowBoxList is indexed alongside OddsTableText, so it must be at least as long.
            for (int i = 0; i < mainGameUI.OddsTableText.Length; i++)
            {
                mainGameUI.OddsTableText[i].color = Color.white;
                mainGameUI.OddsTableText[i].transform.localScale = Vector3.one;
                mainGameUI.oddGlowBoxList[i].SetActive(false);
            }
        }

        private void showLineFrameBoxLink(bool isShow)
        {
            // Does nothing without a frame box. When hiding, it zeroes the "On" CanvasGroup and
            // forgets the box, so a second hide is a no-op.
            if (_lineFrameBox != null)
            {
                Transform normalLink = _lineFrameBox.transform.Find("Normal_FX");
                if (normalLink != null)
                {
                    // Normal_FX and Win_FX are switched opposite to each other, and Win_FX only
                    // when Normal_FX exists.
                    normalLink.gameObject.SetActive(!isShow);
                    Transform winLink = _lineFrameBox.transform.Find("Win_FX");
                    if (winLink != null)
                        winLink.gameObject.SetActive(isShow);
                }
                Animator anim = _lineFrameBox.GetComponent<Animator>();
                anim.enabled = isShow;
                if (!isShow)
                {
                    _lineFrameBox.transform.Find("On").gameObject.GetComponent<CanvasGroup>().alpha = 0;
                    _lineFrameBox = null;
                }
            }
        }

        /// <summary>
        /// Adds count to the shared _bombCount and pops a temporary copy of the counter showing the
        /// new total. Every tenth combo (10, 20, …) also punches the title, tints the number (1,
        /// 0.3, 0.3), shakes BonusSymbol and scales harder. After 0.3 s the real counter is updated
        /// and the copy destroyed.
        /// </summary>
        private IEnumerator showComboAnim(int count, GameObject comboObj)
        {
            comboObj.SetActive(true);
            GameObject roundNum = comboObj.transform.Find("RoundNum").gameObject;
            Text txtRoundNum = roundNum.GetComponent<Text>();
            _bombCount += count;
            count = _bombCount;
            GameObject numObj = Instantiate(roundNum);
            numObj.transform.SetParent(comboObj.transform);
            numObj.transform.localPosition = Vector3.zero;
            numObj.transform.localScale = Vector3.one;
            float scale = 1.1f;
            GameObject roundTitle = null;
            if (count % 10 == 0)
            {
                roundTitle = comboObj.transform.Find("RoundTitle").gameObject;
                iTween.PunchScale(roundTitle, new Vector3(1.1f, 1.1f), 0.5f);
                numObj.GetComponent<Text>().color = new Color(1f, 0.3f, 0.3f);
                iTween.ShakeScale(mainGameUI.BonusSymbol, new Vector3(0.2f, 0.2f), 0.5f);
                scale = 1.2f;
            }
            numObj.GetComponent<Text>().text = count.ToString();
            numObj.SetActive(true);
            iTween.PunchScale(numObj, new Vector3(1f, scale), 0.3f);
            yield return new WaitForSeconds(0.3f);
            txtRoundNum.text = count.ToString();
            Destroy(numObj);
        }

        private IEnumerator roundEnd()
        {
            // Closes the spin: it leaves free-game mode, credits the win, refreshes the history,
            // restores the music and either starts the next auto spin or re-enables manual play.
            _slotStep = SlotStep.ROUND_END;
            _randomRockTimer = 0;
            bonusFlag = false;
            isInBonusGame = false;

            yield return new WaitForSeconds(0.1f);
            //更新玩家金幣
            if (winAllMoneyPoint > 0)      //此處要讓winMoneyCount完全走完後在開始
            {

                // Waits 1 s on auto or 0.3 s otherwise before refreshing the shown coins.
                yield return new WaitForSeconds(isUsingAuto?1f:0.3f);
                updatePlayerNowCoins();
            }
            // Jackpot spins also push the jackpot total to the win texts and refresh the coins.
            if (_gameMode == GAME_MODE_JP)
            {
                TweenTxt.valueTo(mainGameUI.WinMoneyText.gameObject, gameRunData.jackPotInfo.JackPotTotalWin, 0, 0.3f, true);
                userInterfaceCtrl.addWinMoneyTxt(gameRunData.jackPotInfo.JackPotTotalWin);
                updatePlayerNowCoins();
            }

            winAllMoneyPoint = 0;
            // Back to idle, so Update resumes random symbol movement.
            _slotStep = SlotStep.NONE;
            setBonusHistory();
            if (_isStopBGM)
            {
                _isStopBGM = false;
                Audio.inst.playBGM(Audio.BGM_Type.MainGame);
            }
            // Auto-spin starts the next spin after 0.1 s, or at once if it won nothing; otherwise
            // the buttons return to idle.
            if (isUsingAuto)
            {
                StartCoroutine(autoSpin(0.1f));
            }
            else
            {
                isGamePlayine = false;
            }
            // In a contest, running out of contest coins shows the result panel.
            if (Fantasy.instance.isContest)
            {
                Layer.instance.contestGameUI.getContestState();
                if (Fantasy.instance.playerData.ContestCoin <= 0)
                {
                    showContestResult();
                }
            }
        }

        private void addToSlotColumn(G8MonsterSprite monster, int column, bool useCollisionChecked, int offset)
        {
            // The sprite is parented to the slot container before the pool adds it to the column
            // list.
            monster.addToSlot(mainGameUI.slotContainer);
            G8PoolManager.inst.addToSlotColumn(monster, column, useCollisionChecked, offset);
        }

        private void addToSlotColumnAndIndex(G8MonsterSprite monster, int column, int index, int offset)
        {
            monster.addToSlot(mainGameUI.slotContainer);
            G8PoolManager.inst.addToSlotColumnAndIndex(monster, column, index, offset);
            // Static sprites do not fall, so they are snapped straight onto their grid cell.
            if (monster.isStatic)
            {
                Vector3 positonV3 = G8MonsterConst.getIndexGridPosition(index);
                monster.setPostionXY(positonV3.x, positonV3.y);
            }
        }

        /// <summary>
        /// 保留值
        /// </summary>
        /// <param name="pNewSymbolLists"></param>
        /// <param name="pWinSymbolDicts"></param>
        /// <param name="WinPoint"></param>
        /// <param name="NowPoint"></param>
        public void setBonusGameInfo(List<List<int>[]> pNewSymbolLists, List<List<Dictionary<string, object>>> pWinSymbolDicts, double WinPoint = 0, double NowPoint = 0)
        {
            // Called from processSubGameData during the spin callback. The free-game total is
            // added here before getBet adds the main-game total.
            winAllMoneyPoint += (long)WinPoint;
            BonusNewSymbolLists = pNewSymbolLists;
            BonusWinSymbolDicts = pWinSymbolDicts;
            // One free game per entry of the win lists.
            _maxBonusGameTimes = BonusWinSymbolDicts.Count;
        }

        private void showBonusAnim()
        {
            // Deactivating and reactivating restarts the intro animation; its end callback is
            // onBonusStartAnimEnd.
            mainGameUI.BonusGameStart.SetActive(false);
            mainGameUI.BonusGameStart.SetActive(true);
        }

        /// <summary>
        /// Runs when the intro animation ends. It empties the grid, switches the UI to free-game
        /// mode, shows the remaining-games panel, resets the combo count and starts the free-game
        /// music before the first free game.
        /// </summary>
        internal void onBonusStartAnimEnd()
        {
            G8PoolManager.inst.clearAllSymbol();
            View.inst.changeGameModeUIView(true);
            mainGameUI.BonusGameStart.SetActive(false);
            mainGameUI.BonusGameAct.SetActive(true);
            mainGameUI.BonusGameTimes.SetActive(true);
            mainGameUI.BonusGameTimes.GetComponent<Animator>().Play("show");
            bonusFlag = true;
            _bombCount = 0;
            Audio.inst.pauseBGM(true);
            Audio.inst.playBGM(Audio.BGM_Type.BonusGame);
            StartCoroutine(startBonusGame());
        }

        private IEnumerator enterBonusGame()
        {
            // Set before the 1.5 s wait, so later steps already read the free-game lists.
            isInBonusGame = true;
            Audio.inst.playSound(Audio.Sound_Type.EnterBonus);
            yield return new WaitForSeconds(1.5f);
            mainGameUI.NormalCombo.SetActive(false);
            // Shows the games remaining (_maxBonusGameTimes - _bonusGameTimes), which is the full
            // count here because getBet reset _bonusGameTimes.
            mainGameUI.BonusGameTimes.transform.Find("BonusTimes_Text").GetComponent<Text>().text = (_maxBonusGameTimes - _bonusGameTimes).ToString();
            showBonusAnim();
        }

        /// <summary>
        /// Flashes the remaining-games text six times, 0.2 s apart (1.2 s in all). The first pass
        /// toggles four times and then writes val; the second toggles twice. flag alternates -1 and
        /// +1, so green and blue swing between 0.2 and 1.0, and both end at 1.
        /// </summary>
        private IEnumerator flashBonusTimesTxt(string val)
        {
            GameObject objTimes = mainGameUI.BonusGameTimes.transform.Find("BonusTimes_Text").gameObject;
            Text txtTimes = objTimes.GetComponent<Text>();
            Color color = txtTimes.color;
            int flag = 1;
            Audio.inst.playSound(Audio.Sound_Type.ConsumeBonusTimes);
            for (int j = 0; j < 2; j++)
            {
                for (int i = j * 2; i < 4; i++)
                {
                    flag *= -1;
                    color.g = 0.6f + flag * 0.4f;
                    color.b = 0.6f + flag * 0.4f;
                    txtTimes.color = color;
                    yield return new WaitForSeconds(0.2f);
                }
                if (j == 0)
                    txtTimes.text = val;
            }
            color.g = 1;
            color.b = 1;
            txtTimes.color = color;
        }

        /// <summary>
        /// Lays out one free game. From the second game on, it first waits, flashes the new
        /// remaining count and waits again. It then empties the grid, places the 16 symbols column
        /// by column with locked cells made static, and drops each column 0.1 s apart.
        /// </summary>
        private IEnumerator startBonusGame()
        {
            if (_bonusGameTimes > 0)
            {
                yield return new WaitForSeconds(1.0f);
                StartCoroutine(flashBonusTimesTxt((_maxBonusGameTimes - _bonusGameTimes).ToString()));
                yield return new WaitForSeconds(1.0f);
            }
            yield return new WaitForSeconds(0.2f);
            iTween.ShakeScale(mainGameUI.BonusGameAct, new Vector3(0.1f, 0.1f), 0.5f);
            G8PoolManager.inst.clearAllSymbol();
            yield return new WaitForSeconds(0.3f);
            // The phase is set before the drops so that landings are counted.
            _slotStep = SlotStep.WAITING_DROP_STOP;
            _bonusRound = 0;
            _maxBonusRound = BonusWinSymbolDicts[_bonusGameTimes].Count;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    int type = BonusNewSymbolLists[_bonusGameTimes][i][0];
                    BonusNewSymbolLists[_bonusGameTimes][i].RemoveAt(0);
                    // Same mapping as showRunBarResult: the first type of column i gets index i +
                    // 12 and the fourth gets index i.
                    int index = (i + ((4 - j) - 1) * 4);
                    // A cell listed in BONUS_LOCK_INDEX_LIST is locked. Its position in that list
                    // selects the "Wild" image the sprite is bound to, and it stays static while
                    // the other cells drop.
                    int wildIndex = System.Array.IndexOf(G8MonsterConst.BONUS_LOCK_INDEX_LIST, index);
                    bool isLock = wildIndex != -1;
                    G8MonsterSprite monster = G8PoolManager.inst.getSymbolSprite(type, true);
                    if (isLock)
                        monster.bindAnim(mainGameUI.BonusGameAct.transform.Find("Wild" + wildIndex).Find("Image").gameObject);
                    monster.isStatic = isLock;
                    monster.index = index;
                    // index % 4 equals i, and i / 4 is 0 for every column here.
                    addToSlotColumnAndIndex(monster, monster.index % 4, monster.index, i / 4);
                    monster.setDropChecked(false);
                }
                dropSymbolColumn(i, false);
                yield return new WaitForSeconds(0.1f);
            }
        }

        public void addWinMoney(long money)
        {
            // Tweens the shown win from the old to the new total over 0.2 s and credits the amount
            // to the game panel.
            TweenTxt.valueTo(mainGameUI.WinMoneyText.gameObject, winMoneyCount, winMoneyCount + money, 0.2f, true);
            winMoneyCount += money;
            userInterfaceCtrl.addWinMoneyTxt(money);
            // Pairs with the increment in showWinLine; when the last pending payout arrives and
            // the spin is marked done, roundEnd starts.
            _waitingMoneyChange--;
            nextTurn();
        }

        private void nextTurn()
        {
            // Both conditions are needed: the spin's animations are done and no money animation is
            // pending. _isGameEnd is cleared so roundEnd runs only once.
            if (_isGameEnd && _waitingMoneyChange == 0)
            {
                _isGameEnd = false;
                StartCoroutine(roundEnd());
            }
        }

        /// <summary>
       /// 處裡LastBonus
       /// </summary>
        public void setBonusHistory()
        {
            // LastBonusList from the reply must have at least 7 entries: index 6 goes to
            // LastBonusText and indices 0 to 5 go to the six history texts.
            int[] historySlots = new int[6];
            mainGameUI.LastBonusText.text = gameRunData.LastBonusList[6].ToString();
            if (historySlots == null)
            {
                return;
            }
            for (int i = 0; i < historySlots.Length; i++)
            {
                mainGameUI.HistoryTextList[i].text = gameRunData.LastBonusList[i].ToString();
            }
        }

        /// <summary>
        ///  賠率表
        /// </summary>
        public void changeInfoLanguage()
        {
            // Only an open pay table is told to refresh its language.
            if (mainGameUI.payTable.activeSelf)
            {
                mainGameUI.payTable.SendMessage("changeInfoLanguage");
            }
        }

        private G8WebService _net;
        #region  投注動作

        void openPayTable()
        {
            // Toggles the pay table and refreshes its language when it opens.
            mainGameUI.payTable.SetActive(!mainGameUI.payTable.activeSelf);
            if (mainGameUI.payTable.activeSelf)
            {
                changeInfoLanguage();
            }
        }

        internal void onClickSpin()
        {
            // Ignored while the spin button is disabled unless auto-spin is on, so automatic spins
            // pass even with the button locked.
            if (!mainGameUI.spinBtn.interactable && !isAutoSpin())
                return;
            betData.lastSpinTime = Time.time;
            mainGameUI.showWinLineMask.SetActive(false);

            //檢查是否是游戏幣
            long betMoney = this.gameInfo.betList[betData.nowBetIndex];
            // Outside contests, a stake that fails the VIP check opens the VIP message and stops
            // the spin.
            if (!Tables.instance.gameSet.chcekVipBet(betMoney) & !Fantasy.instance.isContest)
            {
                Layer.instance.messageBox.vipLacKing();
                return;
            }
            // Not enough coins stops auto-spin. A contest then shows its result, and otherwise the
            // top-up panel opens.
            if (!spinCoinChk())
            {
                stopAuto(false);
                Layer.instance.contestGameUI.getContestState();
                if (Fantasy.instance.isContest)
                {
                    showContestResult();
                }
                else
                {
                    //补充货币数据
                    SwitchOptionUI.instance.openUI(false, false, true, true, Tables.instance.stringTable.getString("1800001"));
                }
                return;
            }

            //将值扣除投注金额
            if (!Fantasy.instance.isContest)
            {
                // Outside contests the stake is deducted locally before the request; spinCallBack
                // later overwrites the coins with the server's PlayerCoin.
                Fantasy.instance.playerData.Coin -= gameInfo.betList[betData.nowBetIndex];
            }
            View.inst.setBetNowMoney();
            if (userInterfaceCtrl.autoCount > 0)
            {
                // Each spin uses up one auto count while any remain.
                userInterfaceCtrl.autoCount--;
            }
            userInterfaceCtrl.setButontStatus(true);
            // Columns start falling while the request is out; the result is placed when getBet
            // stores the reply.
            showRunBarWaiting();


            if (!Fantasy.instance.isContest)
            {
                //使遊戲面板內贏分歸零
                StartCoroutine(userInterfaceCtrl.setWinTextToZero());

                // totalBet is the stake used for the 6× big-win threshold and the win animation.
                gameRunData.totalBet = gameInfo.betList[betData.nowBetIndex];
                long _betValue = gameInfo.betList[betData.nowBetIndex];
                _net.sendSpin(_betValue, spinCallBack);
            }
            else
            {
                // Contest spins use the contest's fixed per-spin bet.
                gameRunData.totalBet = Fantasy.instance.contestData.signUpInfo.OneTimeBet;
                userInterfaceCtrl.gameWin = gameRunData.contestWinCoin;
                _net.sendContestSpin(contestSpinCallBack);
            }
        }

        /// <summary>
        /// Parses the reply in a fixed order: totals and main-game lines, player data, free-game
        /// data and then the jackpot. A null reply only logs, leaving the columns spinning in
        /// WAITING_BET_RESULT.
        /// </summary>
        internal void spinCallBack(Dictionary<string, object> data)
        {
            if (data == null)
            {
                Debug.Log("投注失敗~~~~~~~~~~~~~~~~~~~~");
                return;
            }
            int maxStep = 0;
            //Step 2 保留主遊戲遊戲數據
            gameRunData.totalWin = (long)data["TotalWin"];
            gameRunData.BetResultTotalPoint = (long)data["MainGameTotalWin"];
            // Must run before processSubGameData, which reads the free-game lists from the stored
            // reply.
            processLineData(data);

            Fantasy.instance.playerData.Coin = (long)data["PlayerCoin"];
            Fantasy.instance.playerData.LV = (long)data["PlayerLV"];
            Fantasy.instance.playerData.EXP = (long)data["PlayerEXP"];

            expEffect.openExpEffect();
            //Step 4 保留子遊戲數據

            gameRunData.jackPotInfo = new G8JackPotInfo();

            if (data.ContainsKey("FreeGameTotalWin"))
            {
                // maxStep becomes the game mode: 1 for a free game, overwritten by 2 when jackpot
                // data is present.
                maxStep = 1;
                processSubGameData(data);
            }

            //JackPot模式
            if (data.ContainsKey("JPTotalWin"))
            {
                maxStep = 2;
                gameRunData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
                // Any non-zero JPFlag counts as true.
                gameRunData.jackPotInfo.isShowJackPotWin = System.Convert.ToBoolean((long)data["JPFlag"]);
            }

            gameRunData.LastBonusList = (List<object>)data["LastBonusList"];

            // Started through the static instance; the main-game total is passed as WinPoint.
            instance.StartCoroutine(instance.getBet(
                gameRunData.NewSymbolList,
                gameRunData.WinSymbolDict,
                gameRunData.BetResultTotalPoint,
                Fantasy.instance.playerData.Coin,
                maxStep,
                0
            ));
        }

        /// <summary>
        /// Same parsing as spinCallBack, except that contest coins and the contest win are stored
        /// and the top bar is refreshed, instead of coins, level and experience.
        /// </summary>
        private void contestSpinCallBack(Dictionary<string, object> data)
        {
            if (data == null)
            {
                Debug.Log("投注失敗~~~~~~~~~~~~~~~~~~~~");
                return;
            }
            int maxStep = 0;
            //Step 2 保留主遊戲遊戲數據
            gameRunData.totalWin = (long)data["TotalWin"];
            gameRunData.BetResultTotalPoint = (long)data["MainGameTotalWin"];
            processLineData(data);

            Fantasy.instance.playerData.ContestCoin = (long)data["ContestCoin"];
            gameRunData.contestWinCoin = (int)(long)data["WinCoin"];

            Layer.instance.topInfo.updateCoin(0);

            //Step 4 保留子遊戲數據

            gameRunData.jackPotInfo = new G8JackPotInfo();

            if (data.ContainsKey("FreeGameTotalWin"))
            {
                maxStep = 1;
                processSubGameData(data);
            }

            //JackPot模式
            if (data.ContainsKey("JPTotalWin"))
            {
                maxStep = 2;
                gameRunData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
                gameRunData.jackPotInfo.isShowJackPotWin = System.Convert.ToBoolean((long)data["JPFlag"]);
            }

            gameRunData.LastBonusList = (List<object>)data["LastBonusList"];

            instance.StartCoroutine(instance.getBet(
                gameRunData.NewSymbolList,
                gameRunData.WinSymbolDict,
                gameRunData.BetResultTotalPoint,
                Fantasy.instance.playerData.Coin,
                maxStep,
                0
            ));
        }

        /// <summary>
        /// Stores the whole reply in spinResult first, because processSubGameData later reads the
        /// free-game line lists from it. The win rounds are built before the symbol queues, which
        /// need them.
        /// </summary>
        private void processLineData(Dictionary<string, object> data)
        {
            gameRunData.spinResult = data;

            List<object> tempSymbolList = (List<object>)data["MainGameSymbolList"];

            gameRunData.WinSymbolDict = createWinSymbolDict((List<object>)gameRunData.spinResult["LineWinList"], (List<object>)gameRunData.spinResult["LineWinSymbolList"]);
            gameRunData.NewSymbolList = createNewSymbolList(tempSymbolList, gameRunData.WinSymbolDict);
        }

        private void processSubGameData(Dictionary<string, object> data)
        {
            gameRunData.SubGameSpinResult = data;
            gameRunData.BonusGame_WinPoint = (long)data["FreeGameTotalWin"];

            List<object> symbolList = (List<object>)data["FreeGameSymbolList"];
            List<object> lineWinList = (List<object>)gameRunData.spinResult["FreeGameLineWinList"];
            List<object> lineWinSymbolList = (List<object>)gameRunData.spinResult["FreeGameLineWinSymbolList"];
            List<List<Dictionary<string, object>>> winSymbolDicts = new List<List<Dictionary<string, object>>>();
            List<List<int>[]> newSymbolLists = new List<List<int>[]>();
            // Each free game i gets its own win rounds and symbol queues. The lock list keeps
            // locked cells out of the refill counts.
            for (int i = 0; i < lineWinList.Count; i++)
            {
                List<Dictionary<string, object>> winSymbolDict = createWinSymbolDict((List<object>)lineWinList[i], (List<object>)lineWinSymbolList[i]);
                winSymbolDicts.Add(winSymbolDict);
                newSymbolLists.Add(createNewSymbolList((List<object>)symbolList[i], winSymbolDict, G8MonsterConst.BONUS_LOCK_INDEX_LIST));
            }
            gameRunData.SubGameWinSymbolDict = winSymbolDicts;
            gameRunData.SubGameNewSymbolList = newSymbolLists;

            instance.setBonusGameInfo(
                gameRunData.SubGameNewSymbolList,
                gameRunData.SubGameWinSymbolDict,
                gameRunData.BonusGame_WinPoint,
                0);
        }

        /// <summary>
        /// Turns the raw per-round lists into {"Line", "Point"} entries. A line counts as won when
        /// its entry in lineWinSymbolList is not -1; for example, symbols [-1, 3, -1] with payouts
        /// [0, 50, 0] give Line [1] and Point 50.
        /// </summary>
        private List<Dictionary<string, object>> createWinSymbolDict(List<object> lineWinList, List<object> lineWinSymbolList)
        {
            List<Dictionary<string, object>> winSymbolDict = new List<Dictionary<string, object>>();
            for (int j = 0; j < lineWinList.Count; j++)
            {
                List<object> rawPayTableList = (List<object>)lineWinList[j];
                List<object> lineSymbolList = (List<object>)lineWinSymbolList[j];

                Dictionary<string, object> payTableDict = new Dictionary<string, object>();
                List<int> linePayTableIndex = new List<int>();

                long linePayTableMoney = 0;

                for (int i = 0; i < rawPayTableList.Count; i++)
                {
                    if ((long)lineSymbolList[i] != -1)
                    {
                        linePayTableMoney += (int)(long)rawPayTableList[i];
                        linePayTableIndex.Add(i);
                    }
                }

                payTableDict["Line"] = linePayTableIndex;
                payTableDict["Point"] = linePayTableMoney;
                winSymbolDict.Add(payTableDict);
            }
            return winSymbolDict;
        }

        /// <summary>
        /// Builds the four column queues that the animation pops from. Row 0 of symbolList (the
        /// first board) queues all 16 cells; each later row queues only the cells that the previous
        /// round's won lines emptied, column by column, in the order patchSymbol pops them.
        /// </summary>
        private List<int>[] createNewSymbolList(List<object> symbolList, List<Dictionary<string, object>> __WinSymbolDict, int[] lockList = null)
        {
            List<int>[] newSymbolList = new List<int>[4];
            for (int i = 0; i < newSymbolList.Length; i++)
            {
                newSymbolList[i] = new List<int>();
            }

            int[] symbolRecordCount = new int[16];
            int[] symbolColumnCount = new int[4];
            for (int j = 0; j < symbolList.Count; j++)
            {
                List<object> row = (List<object>)symbolList[j];
                int[] symbolArray = new int[row.Count];
                for (int i = 0; i < row.Count; i++)
                {
                    symbolArray[i] = (int)(long)row[i];
                }
                // Row j is refilled after round j - 1, so it reads that round's won lines; row 0
                // has none.
                List<int> payTableIndex = j - 1 >= 0 ? (List<int>)__WinSymbolDict[j - 1]["Line"] : null;
                for (int i = 0; i < symbolRecordCount.Length; i++)
                {
                    symbolRecordCount[i] = 0;
                }
                for (int i = 0; i < symbolColumnCount.Length; i++)
                {
                    symbolColumnCount[i] = 0;
                }
                if (payTableIndex == null)
                {
                    // Walking i from 15 down to 0 queues column c as cells c+12, c+8, c+4, c, the
                    // order in which showRunBarResult assigns indices.
                    for (int i = symbolArray.Length - 1; i >= 0; i--)
                    {
                        newSymbolList[i % 4].Add(symbolArray[i]);
                    }
                }
                else
                {
                    // Marks every cell on each won line; cells shared by several lines are still
                    // counted once below.
                    for (int i = payTableIndex.Count - 1; i >= 0; i--)
                    {
                        int payLine = payTableIndex[i];
                        int[] symbolIndexArray = G8MonsterConst.LINE_SYMBOL_LIST[payLine];

                        for (int k = 0; k < symbolIndexArray.Length; k++)
                        {
                            symbolRecordCount[symbolIndexArray[k]]++;
                        }
                    }

                    // Each marked cell adds one to its column's refill count, unless it is a
                    // locked cell.
                    for (int k = 0; k < symbolRecordCount.Length; k++)
                    {
                        if (symbolRecordCount[k] > 0)
                        {
                            if (lockList == null || (System.Array.IndexOf(lockList, k) == -1))
                                symbolColumnCount[k % 4]++;
                        }
                    }

                    if (lockList == null)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            // With two cleared cells in column 1, k runs 2 and 3 and queues cells
                            // 5 and 1, the lowest indices of that column.
                            for (int k = 4 - symbolColumnCount[i]; k < 4; k++)
                                newSymbolList[i].Add(symbolArray[4 * ((4 - k - 1)) + i]);
                        }
                    }
                    else
                    {
                        // Locked cells are skipped when reading the new row. addUpCount[r] is the
                        // number of locked cells of this column in rows 0 to r, and it shifts the
                        // source row past them; if a column's only locked cell were in row 0, a
                        // single refill would read row 1 instead of row 0.
                        int[] addUpCount = new int[4];
                        for (int i = 0; i < 4; i++)
                        {
                            for (int j2 = 0; j2 < 4; j2++)
                            {
                                addUpCount[j2] = 0;

                                int index = i + (j2 * 4);
                                if (System.Array.IndexOf(lockList, index) != -1)
                                    addUpCount[j2]++;
                                if (j2 > 0) addUpCount[j2] += addUpCount[j2 - 1];
                            }
                            for (int j2 = 4 - symbolColumnCount[i]; j2 < 4; j2++)
                            {
                                int _row = (4 - j2 - 1);
                                newSymbolList[i].Add(symbolArray[(4 * (_row + addUpCount[_row])) + i]);
                            }
                        }
                    }
                }
            }

            return newSymbolList;
        }

        #endregion
        #region auto
        public bool isAutoSpin()
        {
            // Any non-zero autoCount counts as auto-spin.
            return userInterfaceCtrl.autoCount != 0;
        }
        public void stopAuto()
        {
            // The handler registered with the top bar plays the click sound.
            stopAuto(true);
        }
        public void stopAuto(bool isClick)
        {
            if (isClick)
            {
                gameAudio.playSound(Audio.Sound_Type.Btn_Click);
            }
            // Auto-spin stops by setting the remaining count to 0.
            userInterfaceCtrl.setAutoCount(0);
        }
        /// <summary>
        /// Continues auto-spin if counts remain; otherwise it stops and hides the win-line mask. In
        /// a contest with no coins left, the result panel is shown instead.
        /// </summary>
        public void tryAutoSpin()
        {
            if (Fantasy.instance.isContest)
            {
                Layer.instance.contestGameUI.getContestState();
                if (Fantasy.instance.playerData.ContestCoin <= 0)
                {   
                    showContestResult();
                    return;
                }
            }
            if (isAutoSpin())
                onClickSpin();
            else
            {
                stopAuto(false);
                mainGameUI.showWinLineMask.SetActive(false);
            }
        }

        public void showContestResult()
        {
            Layer.instance.contestGameUI.openResultMsg(gameRunData.contestWinCoin);
        }

        private bool spinCoinChk()
        {
            if (Fantasy.instance.isContest)
            {
                // In a contest, the spin needs at least the fixed per-spin bet in contest coins;
                // otherwise it needs coins at least equal to the chosen stake.
                if (Fantasy.instance.playerData.ContestCoin < Fantasy.instance.contestData.signUpInfo.OneTimeBet)
                {
                    return false;
                }
                return true;
            }
            long betMoney = this.gameInfo.betList[betData.nowBetIndex];
            return Fantasy.instance.playerData.Coin >= betMoney;
        }

        #endregion
        #region for_UI
        internal void updatePlayerNowCoins()
        {
            // Refreshes the shown coins through the view.
            View.inst.setRoundMoney();
        }
        #endregion

        private bool _isOBMode = false;

        public void showWinLineMoney(long winMoney)   
        {
                // Forwards a line payout to the game panel.
                userInterfaceCtrl.showWinLineMoney(winMoney);
        }

        public void showTotalWinMoney()
        {
            // Contests do not show the total here; otherwise the panel tweens to totalWin over 0.3
            // s.
            if (Fantasy.instance.isContest)
                return;

                userInterfaceCtrl.setWinMoneyTxt(gameRunData.totalWin, 0.3f);
        }
    }
}
