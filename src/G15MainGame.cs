using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;
using System;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using Firebase.Messaging;

/// <summary>
/// Sits on the root object whose children Awake finds by path. Most methods run either from button
/// listeners registered in Start or from server replies routed through webResultIDChange, and all
/// of them share the fields declared in the regions further down.
/// </summary>
public class G15MainGame : MonoBehaviour
{
    [HeaderAttribute("自動狀態")]
    public string autoString = "NoAuto";
    //Auto狀態判斷
    private State state = new State();

    void Awake()
    {
        // Every lookup here uses a fixed hierarchy path or child index, so renaming or reordering
        // scene children makes Awake fail with a null reference before Start runs and before any
        // listener is registered.
        fiveBetCS = transform.Find("GameArea/FiveBetArea").GetComponent<G15FiveBetArea>();
        alert = transform.Find("Alert").GetComponent<G15Alert>();
        step1Timer = transform.Find("LOBBY/Timer").GetComponent<G15Timer>();
        MirrorCS = transform.Find("LOBBY/mingleChoose").GetComponent<G15MirrorInfoPage>();
        netG15Service = GetComponent<G15WebService>();
        disConnect = alert.transform.Find("DisconnectSever").GetComponent<G15DisconnectSever>();

        record = transform.Find("LOBBY/RecordTable/RecordTable_big/RecordTable_UI").GetComponent<G15ControlRecord>();
        cardAnim = transform.Find("LOBBY/PokerAnim").GetComponent<G15CardAnim>();
        fixAutoCS = transform.Find("LOBBY/FixAutoPage").GetComponent<G15FixAutoPage>();

        // These collections must exist before the seat loop below fills them; every index 0-6 in
        // them is a seat number, and the same numbers are used across the whole class.
        playerWager = new Dictionary<int, PosInfo>();
        playerSeat = new List<G15PlayerSeat>();
        playerAreaCS = new List<ChipsAreaCS>();
        playerTransform = new List<Transform>();


        // Builds the card-index-to-point table before any deal can read it; noTimeStep1 and
        // startDealStep1 index it with card numbers from the server.
        cardNumGenerRate();

        // Child 14 of PlayerChipsArea is where losing chips fly in showMoveLose; children 0-6 are
        // the seats' bet-area holders and children 7-13 their chip launch points.
        dealerPos = transform.Find("PlayerChipsArea").GetChild(14);
        oldPlayerCoin = new long[7];
        // For each of the seven seats this adds an empty PosInfo, a G15PlayerSeat on the seat
        // object and a ChipsAreaCS on the seat's area holder. Adding a component to an active
        // object runs its Awake at once, so AreaObject, Tran and vec3 already hold that holder's
        // area children before anything reads them.
        for (int i = 0; i < 7; i++)
        {
            playerWager.Add(i, new PosInfo());
            playerSeat.Add(transform.Find("GameArea/PlayerSeat").GetChild(i).GetChild(0).gameObject.AddComponent<G15PlayerSeat>());
            playerAreaCS.Add(transform.Find("PlayerChipsArea").GetChild(i).gameObject.AddComponent<ChipsAreaCS>());
        }
        // playerTransform[seat] is PlayerChipsArea child seat + 7; justShoot and
        // shootDecisionChips start flying chips from it, and winShowMove sends winnings back to
        // it.
        for (int i = 7; i < 14; i++)
        {
            playerTransform.Add(transform.Find("PlayerChipsArea").GetChild(i).transform);
        }

        g15UI.waitMask = transform.Find("waitMask").gameObject;
        g15UI.clearBtn = transform.Find("LOBBY/GameButton/ClearButton").GetComponent<Button>();
        g15UI.mirrorBtn = transform.Find("LOBBY/GameButton/MirrorButton").GetComponent<Button>();
        g15UI.autoBtn = transform.Find("LOBBY/GameButton/AUTOBet").GetComponent<Button>();
        g15UI.reBetBtn = transform.Find("LOBBY/GameButton/RebetBet").GetComponent<Button>();
        g15UI.autoText = transform.Find("LOBBY/GameButton/AUTOBet/AutoText").GetComponent<Text>();
        g15UI.mirrorText = transform.Find("LOBBY/GameButton/MirrorButton/MirrorText").GetComponent<Text>();
        g15UI.clearText = transform.Find("LOBBY/GameButton/ClearButton/ClearText").GetComponent<Text>();
        g15UI.resetText = transform.Find("LOBBY/GameButton/RebetBet/Rebet").GetComponent<Text>();
        g15UI.betMaxMinText = transform.Find("LOBBY/Tip/Min_Max/Text").GetComponent<Text>();
        g15UI.croupierText = transform.Find("LOBBY/Croupier/talk/Text").GetComponent<Text>();
        g15UI.cardsText = transform.Find("LOBBY/DealingDevice").GetChild(2).GetComponent<Text>();
        g15UI.autoRoundPage = transform.Find("LOBBY/AutoRoundpage").gameObject;
        g15UI.autoModePage = transform.Find("LOBBY/AutoModePage").gameObject;
        g15UI.payTable = transform.Find("Info").gameObject;
        g15UI.tableUIObj = transform.Find("LOBBY/GameButton/TableUI").gameObject;
        g15UI.switchTableBtn = transform.Find("LOBBY/GameButton/ChangTableBtn").GetComponent<Button>();
        g15UI.PokerArea = transform.Find("LOBBY/PokerAnim").gameObject;
        // Children 1-4 become autoRoundPageBtn 0-3, and Start binds them in that order to back,
        // always player, always banker and start; child 0 is skipped.
        for (int i = 1; i < 5; i++)
        {
            g15UI.autoRoundPageBtn.Add(g15UI.autoRoundPage.transform.GetChild(i).GetComponent<Button>());
        }
        // Children 1-6 become autoModeChoose 0-5: the fixed-bet page, the four progression modes
        // and cancel, matching the listeners Start adds by index.
        for (int i = 1; i < 7; i++)
        {
            g15UI.autoModeChoose.Add(g15UI.autoModePage.transform.GetChild(i).GetComponent<Button>());
        }

        // winnerLight[0] lights when the local player won on an area they bet in; winnerLight[area
        // + 1] marks each winning area in winShowResult, so five areas need six lights.
        for (int i = 0; i < 6; i++)
        {
            winnerLight.Add(transform.Find("GameArea/WinLight").GetChild(i).gameObject);
        }
        winAnimal.Add(transform.Find("GameArea/WinLight/win_animal/Dragon").gameObject);
        winAnimal.Add(transform.Find("GameArea/WinLight/win_animal/tiger").gameObject);
        // myTotal and allTotal are indexed by bet area 0-4: myTotal shows the local player's
        // amount and allTotal the table's total over that area.
        for (int i = 0; i < 5; i++)
        {
            GameObject areaObj = transform.Find("GameArea/BetAmountPanel").GetChild(i).gameObject;
            Text playerPotSum = areaObj.transform.Find("PlayerMe/PlayerText").GetComponent<Text>(); ;
            myTotal.Add(playerPotSum);
            allTotal.Add(areaObj.transform.GetChild(1).GetComponent<Text>());
        }
        // One button per table level 0-2; Start turns each into a changeTableStart call for its
        // level.
        for (int i = 0; i < 3; i++)
        {
            g15UI.TableUI3Btn.Add(g15UI.tableUIObj.transform.GetChild(i + 1).GetComponent<Button>());
        }

        // Four chip values: chipsObjectList holds the chip templates copied for flights and
        // stacks, chipsButton the selectors, both indexed like serverChipsList.
        for (int i = 0; i < 4; i++)
        {
            g15UI.chipsObjectList.Add(transform.Find("LOBBY/Chips/ChipSmall").GetChild(i).gameObject);
            g15UI.chipsButton.Add(transform.Find("LOBBY/Chips").GetChild(i).GetComponent<Button>());
        }
        // Started last so that a missing enter reply ends the session; baccaratEnter stops it
        // through the copyTimeOut handle.
        copyTimeOut = TimeOut();
        StartCoroutine(copyTimeOut);
    }

    /// <summary>
    /// Fires only if nothing stops it within 9 s, and then runs the disconnect routine. Keeping the
    /// IEnumerator in copyTimeOut is what lets baccaratEnter cancel this exact instance.
    /// </summary>
    public IEnumerator TimeOut()
    {
        yield return new WaitForSeconds(9.0f);
        StartCoroutine(disConnect.disconnectLeave());
        Debug.LogWarning("我做的!!不要懷疑");
    }

    /// <summary>
    /// 0 means off, 1-4 are the progressions listed in autoType and 5 is the fixed-page mode;
    /// RoundEndNextAuto and nextAutoMode branch on this value.
    /// </summary>
    internal int autoMode;

    /// <summary>
    /// Maps the dropdown index to a round count: index 0 gives -1, shown as endless, and index 3
    /// gives 50. The list order must stay in step with the option labels Start adds to the same
    /// dropdown.
    /// </summary>
    public void getAutoMultiple()
    {
        List<int> autoRoundList = new List<int> { -1, 10, 25, 50, 100 };
        autoRound = autoRoundList[autoUIDropDown.value];
        Debug.Log("自動局數變更=" + autoRound);
    }

    /// <summary>
    /// Called when the next auto bet can't be paid: the auto label is reset, the coin-lack alert
    /// shown, the auto and mirror buttons re-enabled and auto mode cancelled through
    /// AutoChooseCancel. Its callers do not read the return value.
    /// </summary>
    private bool autoLacking(int CancelReason = -1)
    {
        g15UI.autoText.text = idGetString("2300002");
        messageCoinLacking(idGetString("2300023"));
        g15UI.autoBtn.interactable = true;
        g15UI.mirrorBtn.interactable = true;

        AutoChooseCancel();
        if (!isBet())
        {
        }
        return false;
    }

    public void stopAuto()
    {
    }
    /// <summary>
    /// Area index for progression bets. It stays -5 until a side is picked; the start button only
    /// becomes clickable through autoAlwaysPlayer or autoAlwaysBanker, and both of them set this
    /// first.
    /// </summary>
    internal int autoClientArea = -5;
    [HeaderAttribute("自動回合")]
    [SerializeField]
    internal int autoRound = -1;
    /// <summary>
    /// Opening state of the round page: both side buttons on and start off, so a side must be
    /// chosen before startAuto can be reached.
    /// </summary>
    void initialAutoPage()
    {
        g15UI.autoRoundPageBtn[1].interactable = true;
        g15UI.autoRoundPageBtn[2].interactable = true;
        g15UI.autoRoundPageBtn[3].interactable = false;
    }

    internal bool FixAutoFlag;
    /// <summary>
    /// Starts fixed-page auto betting as mode 5. Inside the betting window the page total is placed
    /// at once; otherwise only the state flips to isAuto, and RoundEndNextAuto places the bet at
    /// the next schedule step.
    /// </summary>
    void startFixAuto()
    {
        FixAutoFlag = true;
        autoMode = 5;
        if (isStep1())
        {
            fixShoot(fixAutoCS.TotalBet());

        }
        else
        {
            autoTextProcess();
            autoString = state.isAuto;
        }
    }
    /// <summary>
    /// True only between startAuto and the first placed progression bet; startAuto's summary gives
    /// the reason.
    /// </summary>
    internal bool autoFirstFlag;
    /// <summary>
    /// Set to the local stake when auto is stopped while a bet is on the table.
    /// </summary>
    internal long AutoBet;
    /// <summary>
    /// The first progression bet is one smallest chip. autoFirstFlag makes nextAutoMode skip the
    /// win/loss step on the first round, because there is no previous result yet; autoShoot clears
    /// it once that round's bet goes down.
    /// </summary>
    void startAuto()
    {
        g15UI.autoRoundPage.SetActive(false);
        autoFirstFlag = true;
        if (isStep1())
        {
            // The opening bet is one smallest chip in every mode. Outside the betting window
            // nothing is placed now; RoundEndNextAuto later calls nextAutoMode, which still sees
            // autoFirstFlag true and so starts from the table's first multiplier without moving
            // it.
            autoShoot(serverChipsList[0]);
        }
        else
        {
            autoTextProcess();
            autoString = state.isAuto;
            g15UI.autoBtn.interactable = true;
        }
    }
    /// <summary>
    /// Refuses the bet when myGameMoney is below Coin, which cancels auto mode through autoLacking;
    /// otherwise places it, starts the 0.8 s round countdown in AutoWait and clears the first-round
    /// flag.
    /// </summary>
    void autoShoot(long Coin)
    {
        if (myGameMoney < Coin)
        {
            autoLacking();
            return;
        }
        checkAutoIsEnble(Coin);
        AutoWait();
        autoFirstFlag = false;
    }
    /// <summary>
    /// Places every nonzero area of the fixed page at once. The whole total comes off the local
    /// balance first; then each area flies its chips and, 0.5 s later, spawnMyStack draws the stack
    /// and sends BetInfo, so one request goes out per nonzero area.
    /// </summary>
    void fixShoot(long Autobet)
    {
        if (myGameMoney < Autobet)
        {
            autoLacking();
            return;
        }

        playerWager[selfPos].BetInfo = fixAutoCS.BetInfo;
        myGameMoney -= Autobet;
        playerSeat[selfPos].seatCoinText.text = transFormKMBChips(myGameMoney, 0);
        for (int i = 0; i < 5; i++)
        {
            if (fixAutoCS.BetInfo[i] > 0)
            {
                // Copies the loop index so each delayed callback uses its own area rather than the
                // last value of i.
                int area = i;
                StartCoroutine(justShoot(fixAutoCS.BetInfo[area], selfPos, area));
                StartCoroutine(eventTimeCallBack(() =>
                {
                    spawnMyStack(area, selfPos);
                }
                , 0.5f));
            }
        }
        AutoWait();

    }
    /// <summary>
    /// Sets the progression stake on autoClientArea, replacing any amount there rather than adding
    /// to it, takes it from the local balance and, after the 0.5 s flight, lets spawnMyStack draw
    /// the stack and send BetInfo.
    /// </summary>
    void checkAutoIsEnble(long Autobet)
    {
        playerWager[selfPos].BetInfo[autoClientArea] = Autobet;
        myGameMoney -= Autobet;
        playerSeat[selfPos].seatCoinText.text = transFormKMBChips(myGameMoney, 0);
        StartCoroutine(justShoot(Autobet, selfPos, autoClientArea));
        StartCoroutine(eventTimeCallBack(() =>
        {
            spawnMyStack(autoClientArea, selfPos);
        }
        , 0.5f));
    }
    /// <summary>
    /// Keeps the auto button disabled for 0.8 s, then counts one round off autoRound and refreshes
    /// the label. In an endless run autoRound goes -1, -2, -3 and the label still shows the endless
    /// mark, because autoTextProcess treats every value at or below -1 that way.
    /// </summary>
    public void AutoWait()
    {
        Debug.Log("目前玩家金錢剩餘" + myGameMoney);
        g15UI.autoBtn.interactable = false;
        StartCoroutine(eventTimeCallBack(() =>
        {
            g15UI.autoBtn.interactable = true;
            autoRound--;
            autoTextProcess();
            autoString = state.isAuto;
        }
        , 0.8f));
    }

    /// <summary>
    /// The next stake is the smallest chip times the table's current multiplier. Except on the
    /// first round, the table first moves on previousWin, which winShowResult sets only for a win
    /// on an area the player bet in. Example with a smallest chip of 100 in mode 3: after two
    /// losses currentIndex is 2, so the stake is 100 * 2 = 200. previousWin is cleared afterwards,
    /// so a round with no win counts as a loss next time.
    /// </summary>
    public void nextAutoMode()
    {
        long BetMoney = 0;
        long CurrentBet = serverChipsList[0];
        if (autoMode == 1)
        {
            if (!autoFirstFlag)
            {
                auto1248.winEvolution(previousWin);
            }
            BetMoney = CurrentBet * auto1248.PayTable[auto1248.currentIndex];
            Debug.Log("auto1248賭注金額" + BetMoney + "目前倍率" + auto1248.PayTable[auto1248.currentIndex]);
        }
        else if (autoMode == 2)
        {
            if (!autoFirstFlag)
            {
                auto11235.winEvolution(previousWin);
            }
            BetMoney = CurrentBet * auto11235.PayTable[auto11235.currentIndex];
            Debug.Log("auto11235賭注金額" + BetMoney + "目前倍率" + auto11235.PayTable[auto11235.currentIndex]);
        }
        else if (autoMode == 3)
        {
            if (!autoFirstFlag)
            {
                auto1_3_2_6.winEvolution(previousWin);
            }
            BetMoney = CurrentBet * auto1_3_2_6.PayTable[auto1_3_2_6.currentIndex];
            Debug.Log("auto1_3_2_6賭注金額" + BetMoney + "目前倍率" + auto1_3_2_6.PayTable[auto1_3_2_6.currentIndex]);
        }
        else if (autoMode == 4)
        {
            if (!autoFirstFlag)
            {
                auto1_2_4_8.winEvolution(previousWin);

            }
            BetMoney = CurrentBet * auto1_2_4_8.PayTable[auto1_2_4_8.currentIndex];
            Debug.Log("auto1_2_4_8賭注金額" + BetMoney + "目前倍率" + auto1_2_4_8.PayTable[auto1_2_4_8.currentIndex]);
        }
        // autoShoot cancels auto mode when this stake can't be paid, so a long losing run that
        // reaches a high multiplier can end the run.
        autoShoot(BetMoney);
        previousWin = false;
    }
    void AutoRoundBack()
    {
        g15UI.autoRoundPage.gameObject.SetActive(false);
        g15UI.autoUIAnim.Play("AutoBTNInput");
    }
    /// <summary>
    /// Leaves auto mode entirely: mode 0, state NoAuto, clear and rebet locked, mirror unlocked and
    /// the auto button enabled. The bet areas reopen only when the betting window is still open.
    /// </summary>
    void AutoChooseCancel()
    {
        g15UI.autoUIAnim.Play("AutoBTNOutPut");
        string methodName = MethodBase.GetCurrentMethod().Name;
        Debug.LogWarning(methodName + " serverStep:" + serverStep + " cDealStep:" + hasDeal);
        autoMode = 0;
        autoString = state.NoAuto;

        //一律鎖
        lockMainGameBtn(false, true, true, false);

        g15UI.autoBtn.interactable = true;
        if (!isStep1()) { return; }
        fiveBetCS.LockAllArea(true);
    }
    /// <summary>
    /// Reads the round count first, resets the side buttons and opens the round page, then stores
    /// the mode. The labels don't map to autoType names one to one: "1248cable" selects auto1_2_4_8
    /// and "1248" selects auto1248, each with its own table instance.
    /// </summary>
    void autoModeSwitch(string Mode)
    {
        getAutoMultiple();//在切換狀態前先賦值局數
        initialAutoPage();
        g15UI.autoRoundPage.SetActive(true);
        g15UI.autoUIAnim.Play("AutoBTNOutPut");

        switch (Mode)
        {
            case "1248cable":
                autoMode = (int)autoType.auto1_2_4_8; break;
            case "11235cable":
                autoMode = (int)autoType.auto11235; break;
            case "1326":
                autoMode = (int)autoType.auto1_3_2_6; break;
            case "1248":
                autoMode = (int)autoType.auto1248; break;

        }
    }
    /// <summary>
    /// Opens the fixed-bet page and resets it; the run itself begins only when fixAutoCS.StartBtn
    /// calls startFixAuto.
    /// </summary>
    void autoFixMode()
    {
        getAutoMultiple();//在切換狀態前先賦值局數
        g15UI.autoUIAnim.Play("AutoBTNOutPut");
        fixAutoCS.open(true);
        fixAutoCS.ReSet();
    }
    /// <summary>
    /// Records banker as the progression area, leaves the player button as the only side choice and
    /// enables start.
    /// </summary>
    void autoAlwaysBanker()
    {
        autoClientArea = (int)GameBetArea.banker;
        g15UI.autoRoundPageBtn[1].interactable = true;
        g15UI.autoRoundPageBtn[2].interactable = false;
        g15UI.autoRoundPageBtn[3].interactable = true;
    }
    /// <summary>
    /// Records player as the progression area and enables start; unlike autoAlwaysBanker it plays
    /// the click sound itself as well.
    /// </summary>
    void autoAlwaysPlayer()
    {
        G15GameAudio.SE_Standard_Click();

        autoClientArea = (int)GameBetArea.player;
        g15UI.autoRoundPageBtn[1].interactable = false;
        g15UI.autoRoundPageBtn[2].interactable = true;
        g15UI.autoRoundPageBtn[3].interactable = true;
    }

    /// <summary>
    /// The auto button toggles. When off, it opens the picker in the choose state and locks table
    /// switching, bet areas, chips and the other buttons. When on, it keeps the current stake in
    /// AutoBet and stops: inside the betting window reSetSystem clears the bets and Step1CheckBet
    /// unlocks the UI when the reply comes; otherwise the state returns to NoAuto after 0.8 s.
    /// </summary>
    void autoSwitchUI()
    {
        Debug.LogWarning("autoSwitchUI-----isAuto=" + isAuto());
        if (!isAuto())
        {
            autoString = state.choose;
            G15GameAudio.SE_Standard_Click();
            g15UI.switchTableBtn.interactable = false;
            lock_Area_Btn_Chips(false);
            g15UI.autoBtn.interactable = false;
            g15UI.autoUIAnim.Play("AutoBTNInput");
        }
        else if (isAuto())
        {

            if (longAddTotal(playerWager[selfPos].BetInfo) > 0)
            {
                AutoBet = longAddTotal(playerWager[selfPos].BetInfo);
            }
            autoFirstFlag = false;
            FixAutoFlag = false;
            g15UI.autoBtn.interactable = false;
            g15UI.autoText.text = idGetString("2300002");
            if (isStep1())
            {
                reSetSystem();
            }
            else
            {
                StartCoroutine(eventTimeCallBack(() =>
                {
                    g15UI.autoBtn.interactable = true;
                    changTableIsLock();
                    autoString = state.NoAuto;
                    autoMode = 0;
                }
                , 0.8f));

            }
        }
    }

    /// <summary>
    /// True only for the isAuto state; choose, NoAuto and the empty string all count as not auto.
    /// </summary>
    public bool isAuto()
    {
        if (autoString == state.isAuto)
            return true;
        return false;
    }

    /// <summary>
    /// Appends the remaining round count to the localized label, e.g. autoRound 10 gives label(10),
    /// while any negative value shows (∞).
    /// </summary>
    void autoTextProcess()
    {
        int showString = autoRound;
        if (showString >= 0)
        {
            g15UI.autoText.text = string.Format(idGetString("2300018") + "({0})", showString);
        }
        else if (showString <= -1)
        {
            g15UI.autoText.text = idGetString("2300018") + "(∞)";
        }

    }
    /// <summary>
    /// Called once per round from the schedule-step cleanup in timerCountDown: mode 5 repeats the
    /// fixed page total, every other mode goes through nextAutoMode.
    /// </summary>
    void RoundEndNextAuto()
    {
        if (isAuto())
        {
            if (autoMode == 5)
            {
                UnityEngine.Debug.LogWarning("fixShoot");
                fixShoot(fixAutoCS.TotalBet());
            }
            else
            {
                UnityEngine.Debug.LogWarning("nextAutoMode");
                nextAutoMode();
            }

        }
    }
    /// <summary>
    /// Runs when the chip flight from shootDecisionChips ends. The flying chip is destroyed and one
    /// frame passes; then every chip in the area is removed, the stack height reset and the whole
    /// stack redrawn from BetInfo, so the pile shows the running total in the fewest chips, and
    /// spawnMyStack sends the bet.
    /// </summary>
    IEnumerator destroyShootChips(int Area, GameObject showShootChips, int pos)
    {
        Destroy(showShootChips);
        yield return null;
        for (int i = 0; i < playerAreaCS[selfPos].AreaObject[Area].transform.childCount; i++)
        {
            Destroy(playerAreaCS[selfPos].AreaObject[Area].transform.GetChild(i).gameObject);
        }
        playerWager[pos].coinStackY[Area] = 0;
        spawnMyStack(Area, pos);
    }
    /// <summary>
    /// Repeats the last recorded bets in one step, only in the betting window and only when the
    /// balance is strictly larger than their sum: with 1,000 left and a 1,000 record it is refused.
    /// Stacks are drawn without a flight, the full list is sent as command 12002, and the chip
    /// choice resets in both cases.
    /// </summary>
    void reBetSystem()
    {
        G15GameAudio.SE_Chips();
        if (isStep1() && myGameMoney > longAddTotal(RebetRecord))
        {
            Debug.LogWarning("再次下注 coin" + step1Coin);
            playerWager[selfPos].BetInfo = new List<long>(RebetRecord);
            myGameMoney -= longAddTotal(RebetRecord);
            playerSeat[selfPos].seatCoinText.text = transFormKMBChips(myGameMoney, 0);
            for (int i = 0; i < 5; i++)
            {
                if (RebetRecord[i] > 0)
                {
                    generateSpecifyStack(RebetRecord[i], i, selfPos);
                }
            }
            string sendMsg = Json.Serialize(playerWager[selfPos].BetInfo);
            netG15Service.sendAreaBet(sendMsg, 12002);
            lockMainGameBtn(true, false, false, false);
        }
        else
        {
            messageCoinLacking(idGetString("2300055"));
        }
        reSetChipsAndMark();
    }
    /// <summary>
    /// Clears the local player's bets: every area is emptied through destroyConditionArea, which
    /// also zeroes BetInfo, and the emptied list is sent as command 12002. isWaitReset tells
    /// Step1CheckBet that the coming reply confirms a clear rather than a bet.
    /// </summary>
    void reSetSystem()
    {
        G15GameAudio.SE_Chips();
        Debug.Log("目前階段" + hasDeal);
        reSetChipsAndMark();

        g15UI.clearBtn.interactable = false;
        for (int i = 0; i < 5; i++)
        {
            destroyConditionArea(selfPos, i);
        }
        fiveBetCS.LockAllArea(false);

        string sendMsg = Json.Serialize(playerWager[selfPos].BetInfo);
        netG15Service.sendAreaBet(sendMsg, 12002);
        isWaitReset = "ReSet";
    }
    /// <summary>
    /// "All" only hides the per-area labels; a single area also has both its labels reset to 0K.
    /// </summary>
    void clearAssignText(string Target, int Area = -1)
    {
        if (Target == "All")
        {
            for (int i = 0; i < 5; i++)
            {
                myTotal[i].transform.parent.gameObject.SetActive(false);
                allTotal[i].gameObject.SetActive(false);
            }
        }
        else
        {
            allTotal[Area].gameObject.SetActive(false);
            myTotal[Area].text = "0K";
            allTotal[Area].text = "0K";
            myTotal[Area].transform.parent.gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Gives every seat a fresh PosInfo, dropping all bet amounts and stack heights at the end of a
    /// round.
    /// </summary>
    void clearAllPlayerInfo()
    {
        for (int i = 0; i < 7; i++)
        {
            playerWager[i] = new PosInfo();
        }
    }
    /// <summary>
    /// "All" resets every seat's display; "single" hides one seat, its mirror card and its chips,
    /// and is used when the server lists that seat as empty.
    /// </summary>
    void resetAssignPlayer(string Mode, int num)
    {
        switch (Mode)
        {
            case "All":
                for (int i = 0; i < playerSeat.Count; i++)
                {
                    playerSeat[i].Reset_Player();
                }
                break;
            case "single":
                playerSeat[num].gameObject.SetActive(false);
                MirrorCS.Player[num].closeAllObject();
                for (int area = 0; area < 5; area++)
                {
                    destroyConditionArea(num, area);
                }
                break;

        }
    }
    /// <summary>
    /// Replaces the seat's whole PosInfo with a new one, so all five areas' amounts and stack
    /// heights for that seat return to zero, not only Area. Totals are then recomputed, and the
    /// area's labels are cleared only when no seat has anything left there.
    /// </summary>
    void destroyConditionArea(int player, int Area)
    {
        if (player == selfPos)
        {
            myTotal[Area].transform.parent.gameObject.SetActive(false);
        }
        playerWager[player] = new PosInfo();
        playerAreaCS[player].DestroyChildObj(Area);
        playerWager[player].BetInfo[Area] = 0;
        playerWager[player].coinStackY[Area] = 0;
        allPlayerTotalInfo();
        if (areaTotal(Area) == 0)
        {
            clearAssignText(string.Empty, Area);
        }
    }
    /// <summary>
    /// Destroys only chip objects; playerWager keeps its amounts, so callers that need the data
    /// cleared must do that separately.
    /// </summary>
    void destroyPlayerArea(string Target, int AssignPlayer = -1)
    {
        if (Target == "All")
        {
            for (int player = 0; player < playerSeat.Count; player++)
            {
                for (int area = 0; area < 5; area++)
                {
                    playerAreaCS[player].DestroyChildObj(area);
                }
            }

        }
        else
        {
            for (int area = 0; area < 5; area++)
            {
                playerAreaCS[AssignPlayer].DestroyChildObj(area);
            }
        }
    }

    #region 畫面物件 OBJ
    public G15AudioPool G15GameAudio;
    public G15RayCast rayCast;
    public G15WebService netG15Service;
    public G15MirrorInfoPage MirrorCS;
    public G15DisconnectSever disConnect;
    public G15FixAutoPage fixAutoCS;
    [SerializeField]
    private G15ControlRecord record;
    [SerializeField]
    private G15CardAnim cardAnim;
    [SerializeField]
    private G15Alert alert;

    [SerializeField]
    private G15Timer step1Timer;
    [SerializeField]
    private G15FiveBetArea fiveBetCS;
    [SerializeField]
    List<G15PlayerSeat> playerSeat;
    [SerializeField]
    List<ChipsAreaCS> playerAreaCS;

    public G15MainGame.G15UI g15UI;
    public bool heveBetFlag;
    //本局下了幾注
    public int haveBetCount;
    [SerializeField]
    private int selfPos;

    [SerializeField]
    private long myGameMoney;
    [SerializeField]
    private int tableCardsNum;
    [SerializeField]
    private int tableLevel;
    [HeaderAttribute("目前已跑幾手了")]
    public long RoundRecord;
    [SerializeField]
    public int chooseChipsID = 0;//目前玩家面前的籌碼
    [SerializeField]
    private bool waitServerClean;
    [SerializeField]
    private bool previousWin;

    #endregion


    #region 重要資訊
    [SerializeField]
    private long maxBet;
    [SerializeField]
    private long isResetCoin;
    [SerializeField]
    private long serverNowGameTime;
    [SerializeField]
    private long serverStep;
    [SerializeField]
    private bool isGamble;
    [SerializeField]
    private bool hasUIVisibleNotBet;
    [SerializeField]
    private bool circleLoading;
    [SerializeField]
    private Transform dealerPos;
    /// <summary>
    /// Seat number to bet record; drawing, totals, bet sends and settlement all read from this
    /// dictionary.
    /// </summary>
    Dictionary<int, PosInfo> playerWager;
    /// <summary>
    /// Server chip values with the smallest at index 0 and the largest at 3; the split in
    /// ruleChipsAnalysis, the chip buttons and maxBet all follow this order.
    /// </summary>
    List<long> serverChipsList;
    [SerializeField]
    private long fantasySelfGid;
    [SerializeField]
    private List<GameObject> winnerLight;
    [SerializeField]
    private List<GameObject> winAnimal;
    /// <summary>
    /// The server's seat list: entry i is the gid sitting at seat i, and 0 means the seat is empty.
    /// </summary>
    List<long> gidList;
    [SerializeField]
    List<Sprite> pokerCardSpriteList;
    [SerializeField]
    List<Sprite> chipsImageList;
    List<Transform> playerTransform;
    [HeaderAttribute("原本金錢")]
    public long myOriginalCoin;

    IEnumerator copyTimeOut;
    /// <summary>
    /// Each other seat's balance after its step-1 bets, so step 2 can show it minus that seat's
    /// raises.
    /// </summary>
    public long[] oldPlayerCoin;
    #endregion
    #region 協程
    /// <summary>
    /// Handles of the deal coroutines, kept so changeTableStart can stop them.
    /// </summary>
    IEnumerator oneStep;
    IEnumerator twoStep;
    #endregion
    #region 自動部份
    public Dropdown autoUIDropDown;
    [SerializeField]
    private long step1Coin;
    [SerializeField]
    private int step1RaiseArea;
    #endregion
    #region 結算使用
    [SerializeField]
    List<List<long>> AllPlayerWinList;
    [SerializeField]
    List<List<long>> AllPlayerExtraWinBetList;
    [SerializeField]
    List<long> playerWinTotal;
    [SerializeField]
    int playerCardNum;
    [SerializeField]
    int bankerCardNum;
    [SerializeField]
    int hasDeal;
    #endregion

    #region 牌數字
    [SerializeField]
    List<int> pokerNumber = new List<int>();
    #endregion

    [HeaderAttribute("重新-清除狀態")]
    [SerializeField]
    string isWaitReset = string.Empty;
    [SerializeField]
    List<long> RebetRecord = new List<long> { 0, 0, 0, 0, 0 };
    [SerializeField]
    List<Text> myTotal = new List<Text>();
    [SerializeField]
    List<Text> allTotal = new List<Text>();
    /// <summary>
    /// Per-area result of the last hand, set by the two showResultAnim methods: "win", or "back"
    /// for a stake returned on a tie.
    /// </summary>
    string[] winArea = new string[5];

    /// <summary>
    /// Avatar sprites by picture id, so each picture is downloaded once.
    /// </summary>
    Dictionary<string, Sprite> PreLoadFBImage = new Dictionary<string, Sprite>();
    [HeaderAttribute("仿效回合")]
    [SerializeField]
    private int mirrorRound = -1;
    [HeaderAttribute("目前仿效狀態")]
    [SerializeField]
    private string MirrorState = string.Empty;
    #region 物件狀態型態
    private class State
    {
        public string isAuto = "isAuto";
        public string NoAuto = "NoAuto";
        public string choose = "z";
        public readonly string followMirroring = "FollowMirror";
        public readonly string inMirrorUI = "isMirror";
        public readonly string cancelMirror = "cancelMirror";
    }
    /// <summary>
    /// Holds one progression's position. A win returns to the first multiplier; a loss moves one
    /// step on, and a loss past the last entry wraps to 0, so after seven straight losses here the
    /// next stake is 1 again, not 128. The three classes below follow the same rule with their own
    /// tables.
    /// </summary>
    private class Auto1248
    {
        public int currentIndex = 0;
        public readonly List<int> PayTable = new List<int> { 1, 2, 4, 8, 16, 32, 64 };
        public void winEvolution(bool win)
        {
            if (win)
            {
                currentIndex = 0;
                return;
            }
            currentIndex++;
            if (currentIndex >= PayTable.Count)
            {
                currentIndex = 0;
            }
        }
    }
    /// <summary>
    /// Same rule with a Fibonacci-like table: straight losses give 1, 1, 2, 3, 5 up to 89, and the
    /// eleventh straight loss goes back to 1.
    /// </summary>
    private class Auto11235
    {
        public int currentIndex = 0;
        public readonly List<int> PayTable = new List<int> { 1, 1, 2, 3, 5, 8, 13, 21, 34, 55, 89 };
        public void winEvolution(bool win)
        {
            if (win)
            {
                currentIndex = 0;
                return;
            }
            currentIndex++;
            if (currentIndex >= PayTable.Count)
            {
                currentIndex = 0;
            }
        }
    }
    /// <summary>
    /// Four-entry table: after losses at 1, 3, 2 and 6 the next loss wraps to index 0.
    /// </summary>
    private class Auto1_3_2_6
    {
        public int currentIndex = 0;
        public readonly List<int> PayTable = new List<int> { 1, 3, 2, 6 };
        public void winEvolution(bool win)
        {
            if (win)
            {
                currentIndex = 0;
                return;
            }
            currentIndex++;
            if (currentIndex >= PayTable.Count)
            {
                currentIndex = 0;
            }
        }
    }
    /// <summary>
    /// Same values as Auto1248 but a separate instance, so mode 4 keeps its own index apart from
    /// mode 1.
    /// </summary>
    private class Auto1_2_4_8
    {
        public int currentIndex = 0;
        public readonly List<int> PayTable = new List<int> { 1, 2, 4, 8, 16, 32, 64 };
        public void winEvolution(bool win)
        {
            if (win)
            {
                currentIndex = 0;
                return;
            }
            currentIndex++;
            if (currentIndex >= PayTable.Count)
            {
                currentIndex = 0;
            }
        }
    }
    private Auto1248 auto1248 = new Auto1248();
    private Auto11235 auto11235 = new Auto11235();
    private Auto1_2_4_8 auto1_2_4_8 = new Auto1_2_4_8();
    private Auto1_3_2_6 auto1_3_2_6 = new Auto1_3_2_6();
    /// <summary>
    /// The numeric values give the autoMode codes: noMode 0 through fixAuto 5.
    /// </summary>
    private enum autoType { noMode, auto1248, auto11235, auto1_3_2_6, auto1_2_4_8, fixAuto }
    private delegate void functionA();
    private delegate void functionCoin(long coin);
    private event functionA timeCallBackEvent;

    /// <summary>
    /// Scene references filled in Awake or the Inspector; the sprite lists hold the language
    /// variants TablesImageChang chooses between.
    /// </summary>
    [Serializable]
    public class G15UI
    {
        public GameObject payTable;
        public GameObject tableUIObj;
        public GameObject autoRoundPage;
        public GameObject autoModePage;
        public GameObject PokerArea;
        public GameObject pairAnimObject;
        public GameObject waitMask;
        public Animator autoUIAnim;
        public Text betMaxMinText;
        public Text cardsText;
        public Text resetText;
        public Text croupierText;
        public Text clearText;
        public Text mirrorText;
        public Text autoText;
        public Button clearBtn;
        public Button autoBtn;
        public Button mirrorBtn;
        public Button reBetBtn;
        public Button switchTableBtn;
        public Image croupierImage;
        [TooltipAttribute("自動UI")]
        public List<Button> autoRoundPageBtn;
        [TooltipAttribute("自動UI")]
        public List<Button> autoModeChoose;
        [HeaderAttribute("選桌按鈕")]
        public List<Button> TableUI3Btn;
        [HeaderAttribute("籌碼按鈕")]
        public List<Button> chipsButton;
        [HeaderAttribute("籌碼物件")]
        public List<GameObject> chipsObjectList;
        [HeaderAttribute("3桌多國語系所有圖片")]
        public List<Sprite> croupierSprite;
        public List<Sprite> lowerGreenEN;
        public List<Sprite> midBlueEN;
        public List<Sprite> highRedEN;
        public List<Sprite> lowerGreenCN;
        public List<Sprite> midBlueCN;
        public List<Sprite> highRedCN;
        public List<Image> WinLightImg;
        public List<Image> tableBackGround;
        public List<Sprite> winLightSpriteEN;
        public List<Sprite> winLightSpriteCN;
        public List<Sprite> TableSpriteCN;
        public List<Sprite> TableSpriteEN;
    }
    /// <summary>
    /// One seat's bets, each list indexed by area 0-4. TotalBetInfo is derived by
    /// allPlayerTotalInfo as BetInfo + RaiseBetInfo + extraBetInfo, and coinStackY is the height at
    /// which the next chip of that area's stack goes.
    /// </summary>
    public class PosInfo
    {
        public long TotalBet;
        public List<float> coinStackY = new List<float> { 0f, 0f, 0f, 0f, 0f };
        public List<bool> isMaxOver = new List<bool> { false, false, false, false, false };
        public List<long> BetInfo = new List<long> { 0, 0, 0, 0, 0 };
        public List<long> RaiseBetInfo = new List<long> { 0, 0, 0, 0, 0 };
        public List<long> TotalBetInfo = new List<long> { 0, 0, 0, 0, 0 };
        public List<long> extraBetInfo = new List<long> { 0, 0, 0, 0, 0 };
        public void moreThan0()
        {
        }
    }
    /// <summary>
    /// Added in Awake to each seat's area holder. Its own Awake records the holder's children as
    /// areas and keeps their starting local positions in vec3, so the win and lose animations can
    /// put each area back after moving it.
    /// </summary>
    public class ChipsAreaCS : MonoBehaviour
    {
        public List<GameObject> AreaObject;
        public List<Transform> Tran;
        public List<Vector3> vec3;
        void Awake()
        {
            AreaObject = new List<GameObject>();
            Tran = new List<Transform>();
            vec3 = new List<Vector3>();
            for (int i = 0; i < transform.childCount; i++)
            {
                AreaObject.Add(transform.GetChild(i).gameObject);
                Tran.Add(transform.GetChild(i).transform);
                vec3.Add(transform.GetChild(i).transform.localPosition);
            }
        }
        /// <summary>
        /// Destroys every chip under one area; callers reset coinStackY themselves when they
        /// redraw.
        /// </summary>
        public void DestroyChildObj(int area)
        {
            foreach (Transform child in Tran[area])
            {
                Destroy(child.gameObject);
            }
        }
    }
    #endregion
    #region 初始化方法區
    /// <summary>
    /// Waits the given seconds, then runs the callback; every delayed UI step in this class uses
    /// it.
    /// </summary>
    private IEnumerator eventTimeCallBack(functionA call, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        call.Invoke();
    }


    /// <summary>
    /// MiniJSON parses whole numbers as long, so each item is unboxed as long before it is narrowed
    /// to int.
    /// </summary>
    protected List<int> objToIntList(List<System.Object> objects)
    {
        var list = objects.Select(s => (int)(long)s).ToList();
        return list;
    }
    protected List<string> objToStrList(List<System.Object> objects)
    {
        var list = objects.Select(s => (string)s).ToList();
        return list;
    }
    /// <summary>
    /// Splits an amount into chip counts, largest value first. With chips 100, 500, 1,000 and
    /// 5,000, 6,700 gives 1 x 5,000 leaving 1,700, 1 x 1,000 leaving 700, 1 x 500 leaving 200 and 2
    /// x 100, so [2, 1, 1, 1]. A remainder below the smallest chip is dropped. Every caller passes
    /// serverChipsList, so division and remainder use the same values.
    /// </summary>
    public List<long> ruleChipsAnalysis(long specifyMoney, List<long> ruleList)
    {
        List<long> AnalysisSheet = new List<long>();
        for (int i = 0; i < ruleList.Count; i++)
        {
            AnalysisSheet.Add(0);
        }
        for (int i = ruleList.Count - 1; i >= 0; i--)
        {
            AnalysisSheet[i] = specifyMoney / ruleList[i];
            specifyMoney %= serverChipsList[i];
        }
        return AnalysisSheet;
    }
    protected List<long> objToLongList(List<System.Object> objects)
    {
        var list = objects.Select(s => (long)s).ToList();
        return list;
    }
    /// <summary>
    /// Converts a JSON array of arrays, such as history rows or the min/max chip range per table
    /// level.
    /// </summary>
    internal List<List<int>> doubleInt(List<System.Object> objects)
    {
        var returnList = new List<List<int>>();
        for (int i = 0; i < objects.Count; i++)
        {
            returnList.Add(new List<int>());
            returnList[i] = objToIntList((List<System.Object>)objects[i]);
        }
        return returnList;
    }
    /// <summary>
    /// Same conversion keeping long values, used for the per-seat win rows.
    /// </summary>
    internal List<List<long>> doubleLong(List<System.Object> objects)
    {
        var returnList = new List<List<long>>();
        for (int i = 0; i < objects.Count; i++)
        {
            returnList.Add(new List<long>());
            returnList[i] = objToLongList((List<System.Object>)objects[i]);
        }
        return returnList;
    }

    /// <summary>
    /// Shows the coin-lack alert with the given message and blocks bet-area clicks until
    /// alertClose.
    /// </summary>
    internal void messageCoinLacking(string message)
    {
        alert.lackText.text = message;
        alert.objCoinLack.SetActive(true);
        hasUIVisibleNotBet = true;
    }
    /// <summary>
    /// Asks every object tagged LanguageSwitchTag to reload its text.
    /// </summary>
    internal void tagLoadLanguage()
    {
        GameObject[] onj = GameObject.FindGameObjectsWithTag("LanguageSwitchTag");
        foreach (var item in onj)
        {
            item.GetComponent<LanguageSwitchObject>().ReloadLanguage();
        }
    }
    /// <summary>
    /// Formats an amount's absolute value with K, M, B or T; up to 100 it is the plain number. Type
    /// 0 keeps one truncated decimal and type 1 none: 1,234,567 gives 1.2M and 1M, and 101 gives
    /// 0.1K. The sign is dropped, so callers add + or - themselves.
    /// </summary>
    internal string transFormKMBChips(long coin, int type)
    {

        coin = Math.Abs(coin);
        if (coin > 100)
        {
            if (coin < Math.Pow(10, 6))
            {
                if (type == 1)
                {
                    return ((Math.Floor(coin / Math.Pow(10, 3) * 10) / 10).ToString("0")) + "K";
                }
                return ((Math.Floor(coin / Math.Pow(10, 3) * 10) / 10).ToString("0.0")) + "K";
            }
            else if (coin < Math.Pow(10, 9))
            {
                if (type == 1)
                {
                    return ((Math.Floor(coin / Math.Pow(10, 6) * 10) / 10).ToString("0")) + "M";
                }
                return ((Math.Floor(coin / Math.Pow(10, 6) * 10) / 10).ToString("0.0")) + "M";
            }
            else if (coin < Math.Pow(10, 12))
            {
                if (type == 1)
                {
                    return ((Math.Floor(coin / Math.Pow(10, 9) * 10) / 10).ToString("0")) + "B";
                }
                return ((Math.Floor(coin / Math.Pow(10, 9) * 10) / 10).ToString("0.0")) + "B";
            }
            else
            {
                if (type == 1)
                {
                    return ((Math.Floor(coin / Math.Pow(10, 12) * 10) / 10).ToString("0")) + "T";
                }
                return ((Math.Floor(coin / Math.Pow(10, 12) * 10) / 10).ToString("0.0")) + "T";
            }

        }
        else
        {
            return (coin).ToString();
        }
    }
    internal int intAddTotal(List<int> intList)
    {
        int total = 0;
        for (int i = 0; i < intList.Count; i++)
        {
            total += intList[i];
        }
        return total;

    }
    internal long longAddTotal(List<long> intList)
    {
        long total = 0;
        for (int i = 0; i < intList.Count; i++)
        {
            total += intList[i];
        }
        return total;

    }
    internal int objectAddInt(List<System.Object> objects)
    {
        var intList = objects.Select(s => (int)(long)s).ToList();
        int num = 0;
        for (int i = 0; i < intList.Count; i++)
        {
            num += intList[i];
        }
        return num;
    }
    /// <summary>
    /// Zeroes the list in place, keeping its length.
    /// </summary>
    internal void reSetListZero(List<long> ob)
    {
        for (int i = 0; i < ob.Count; i++)
        {
            ob[i] = 0;
        }
    }
    /// <summary>
    /// True as soon as any entry is positive; an empty list gives false.
    /// </summary>
    internal bool checkHaveBet(List<long> check)
    {
        foreach (var item in check)
        {
            if (item > 0)
            {
                Debug.Log("我有賭喔!!!!!!!!!!!");
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// EN and zhTW use the EN sprite sets, and any other language gets the CN table and light
    /// sprites. All backgrounds are hidden and only TableLevel's parent is shown. Bet-area images
    /// change only for EN, zhTW or zhCN, so other languages keep the current ones. The croupier
    /// sprite is chosen by the tableLevel field, which callers set before calling.
    /// </summary>
    public void TablesImageChang(int TableLevel)
    {
        g15UI.croupierImage.sprite = g15UI.croupierSprite[tableLevel];
        string lan = Fantasy.instance.data.language;
        
        for (int i = 0; i < g15UI.tableBackGround.Count; i++)
        {
            g15UI.tableBackGround[i].transform.parent.gameObject.SetActive(false);
        }
        if (lan == "EN" || lan == "zhTW")
        {
            g15UI.tableBackGround[TableLevel].sprite = g15UI.TableSpriteEN[TableLevel];
            for (int i = 0; i < g15UI.WinLightImg.Count; i++)
            {
                g15UI.WinLightImg[i].sprite = g15UI.winLightSpriteEN[i];
            }
        }
        else
        {
            g15UI.tableBackGround[TableLevel].sprite = g15UI.TableSpriteCN[TableLevel];
            for (int i = 0; i < g15UI.WinLightImg.Count; i++)
            {
                g15UI.WinLightImg[i].sprite = g15UI.winLightSpriteCN[i];
            }
        }

        g15UI.tableBackGround[TableLevel].transform.parent.gameObject.SetActive(true);

        switch (TableLevel)
        {
            case 0:
                if (lan == "EN" || lan == "zhTW")
                {
                    fiveBetCS.ChangButtonImageArea(g15UI.lowerGreenEN);
                }
                else if (lan == "zhCN")
                {
                    fiveBetCS.ChangButtonImageArea(g15UI.lowerGreenCN);

                }
                break;
            case 1:
                if (lan == "EN" || lan == "zhTW")
                {
                    fiveBetCS.ChangButtonImageArea(g15UI.midBlueEN);
                }
                else if (lan == "zhCN")
                {
                    fiveBetCS.ChangButtonImageArea(g15UI.midBlueCN);

                }
                break;

            case 2:
                if (lan == "EN" || lan == "zhTW")
                {

                    fiveBetCS.ChangButtonImageArea(g15UI.highRedEN);
                }
                else if (lan == "zhCN")
                {
                    fiveBetCS.ChangButtonImageArea(g15UI.highRedCN);

                }
                break;

        }

    }

    #endregion
    #region UI事件

    void Start()
    {
        // Everything in Start assumes Awake has already found the scene objects it uses.
        alert.lackBtn.transform.GetChild(0).transform.GetComponent<Text>().text = idGetString("1900010");

        // Hands openPayTable and stopAuto to the top bar as its in-game callbacks.
        Layer.instance.topInfo.g_TopInfo.OpenUiInGame(openPayTable, stopAuto);
        Layer.instance.topInfo.g_TopInfo.closeJPandCoin();
        fantasySelfGid = Fantasy.instance.playerData.GID;
        List<string> autoRoundList = new List<string> { "∞", "10", "25", "50", "100" };
        autoUIDropDown.AddOptions(autoRoundList);
        autoUIDropDown.onValueChanged.AddListener((delegate { getAutoMultiple(); }));

        // The fixed page's dropdown writes its Round value straight into autoRound, so fixed runs
        // use its count instead of autoUIDropDown's.
        fixAutoCS.FixDropDown.onValueChanged.AddListener((delegate { autoRound = fixAutoCS.Round; }));

        MirrorCS.mirrorDropDown.onValueChanged.AddListener((delegate { getMirrorMultiple(); }));

        MirrorCS.startBtn.onClick.AddListener(mirrorStart);
        MirrorCS.closeBtn.onClick.AddListener(mirrorLeave);

        g15UI.mirrorBtn.onClick.AddListener(() =>
        {
            mirrorUIOpen("Mirror");
        });
        g15UI.autoBtn.onClick.AddListener(() =>
        {
            autoSwitchUI();
        });
        // The indices used below must match the child order taken in Awake for autoModeChoose and
        // autoRoundPageBtn.
        g15UI.autoModeChoose[0].onClick.AddListener(() =>
        {
            autoFixMode();
        });
        g15UI.autoModeChoose[1].onClick.AddListener(() =>
        {
            autoModeSwitch("1248cable");
        });
        g15UI.autoModeChoose[2].onClick.AddListener(() =>
        {
            autoModeSwitch("11235cable");
        });
        g15UI.autoModeChoose[3].onClick.AddListener(() =>
        {
            autoModeSwitch("1326");
        });
        g15UI.autoModeChoose[4].onClick.AddListener(() =>
        {
            autoModeSwitch("1248");
        });
        g15UI.autoModeChoose[5].onClick.AddListener(() =>
        {
            AutoChooseCancel();
        });
        g15UI.autoRoundPageBtn[0].onClick.AddListener(() =>
        {
            AutoRoundBack();
        });
        g15UI.autoRoundPageBtn[1].onClick.AddListener(() =>
        {
            autoAlwaysPlayer();
        });
        g15UI.autoRoundPageBtn[2].onClick.AddListener(() =>
        {
            autoAlwaysBanker();
        });
        g15UI.autoRoundPageBtn[3].onClick.AddListener(() =>
        {
            startAuto();
        });
        fixAutoCS.X.onClick.AddListener(() =>
        {
            AutoRoundBack();
        });
        fixAutoCS.StartBtn.onClick.AddListener(() =>
        {
            startFixAuto();
        });

        g15UI.switchTableBtn.onClick.AddListener(() =>
        {
            switchTable();
        });


        // temp is captured per iteration so each table button passes its own level 0-2.
        for (int i = 0; i < g15UI.TableUI3Btn.Count; i++)
        {
            int temp = i;
            g15UI.TableUI3Btn[i].onClick.AddListener(() =>
            {
                StartCoroutine(changeTableStart(temp));
            }

                 );
        }

        g15UI.reBetBtn.onClick.AddListener(reBetSystem);
        g15UI.clearBtn.onClick.AddListener(reSetSystem);


        // Click sounds are added as separate listeners, after the action listeners above.
        allBtnAddSound();

        // Each area click ends in onClickAreaWager with its area index.
        for (int i = 0; i < 5; i++)
        {
            int area = i;
            fiveBetCS.BtnEvent(area, onClickAreaWager);

        }
        alert.raiseYesBtn.onClick.AddListener(() =>
        {
            raiseBet("yes");
        }
        );
        alert.raiseNoBtn.onClick.AddListener(() =>
        {
            raiseBet("no");
        }
        );
        alert.lackBtn.onClick.AddListener(() =>
        {
            alertClose();
        }
        );

        // The enter reply comes back through webResultIDChange into baccaratEnter, which seats the
        // player and starts the polling loop.
        netG15Service.enterBaccarat(baccaratEnter, 12000);
        g15UI.reBetBtn.interactable = false;
        // Placeholder coroutines, created but not started, so changeTableStart's StopCoroutine
        // calls have a reference even before the first deal.
        oneStep = startDealStep1(new Dictionary<string, System.Object>(), true);
        twoStep = startDealStep2(new Dictionary<string, System.Object>());
        resetAssignPlayer("All", -1);
    }
    void thisCheatFun() { }
    /// <summary>
    /// Adds the standard click sound to every button and list of buttons the game uses, as extra
    /// listeners.
    /// </summary>
    void allBtnAddSound()
    {
        fixAutoCS.buttonAddSound(G15GameAudio.SE_Standard_Click);

        MirrorCS.startBtn.onClick.AddListener(G15GameAudio.SE_Standard_Click);
        MirrorCS.closeBtn.onClick.AddListener(G15GameAudio.SE_Standard_Click);
        alert.lackBtn.onClick.AddListener(() =>
        {
            G15GameAudio.SE_Standard_Click();
        });
        alert.raiseNoBtn.onClick.AddListener(() =>
        {
            G15GameAudio.SE_Standard_Click();
        });
        alert.raiseYesBtn.onClick.AddListener(() =>
        {
            G15GameAudio.SE_Standard_Click();
        });
        g15UI.clearBtn.onClick.AddListener(() =>
        {
            G15GameAudio.SE_Standard_Click();
        });
        g15UI.mirrorBtn.onClick.AddListener(() =>
        {
            G15GameAudio.SE_Standard_Click();
        });
        g15UI.switchTableBtn.onClick.AddListener(() =>
        {
            G15GameAudio.SE_Standard_Click();
        });
        g15UI.reBetBtn.onClick.AddListener(G15GameAudio.SE_Standard_Click);
        listBtnAddFunction(g15UI.autoModeChoose, G15GameAudio.SE_Standard_Click);
        listBtnAddFunction(g15UI.autoRoundPageBtn, G15GameAudio.SE_Standard_Click);
        listBtnAddFunction(g15UI.TableUI3Btn, G15GameAudio.SE_Standard_Click);



    }
    /// <summary>
    /// Adds the same callback to each button in the list.
    /// </summary>
    void listBtnAddFunction(List<Button> btn, functionA CALL)
    {
        for (int i = 0; i < btn.Count; i++)
        {
            int temp = i;
            btn[i].onClick.AddListener(() =>
            {
                CALL();
            });
        }
    }
    /// <summary>
    /// Ignored with more than one touch, outside the betting window, or while the coin-lack alert
    /// is open. Player-side areas call left3 and banker-side ones right3 on fiveBetCS before the
    /// bet; the tie area calls neither.
    /// </summary>
    void onClickAreaWager(int Area)
    {
        if (Input.touchCount > 1)
        {
            return;
        }
        if (isStep1() & !hasUIVisibleNotBet)
        {
            switch (Area)
            {
                case (int)GameBetArea.player_Pair:
                    fiveBetCS.left3();
                    checkCoinIsEnble((int)GameBetArea.player_Pair);
                    break;
                case (int)GameBetArea.player:
                    fiveBetCS.left3();
                    checkCoinIsEnble((int)GameBetArea.player);
                    break;
                case (int)GameBetArea.tieWager:
                    checkCoinIsEnble((int)GameBetArea.tieWager);
                    break;
                case (int)GameBetArea.banker:
                    fiveBetCS.right3();
                    checkCoinIsEnble((int)GameBetArea.banker);
                    break;
                case (int)GameBetArea.banker_Pair:
                    fiveBetCS.right3();
                    checkCoinIsEnble((int)GameBetArea.banker_Pair);
                    break;
            }
        }

    }


    #endregion
    /// <summary>
    /// An empty picture id uses the built-in head sprite at headID. Otherwise a cached sprite is
    /// reused, or the picture is downloaded once and kept in PreLoadFBImage. Listeners are removed
    /// before the avatar button gets its info-page callback, because this runs again on every poll.
    /// </summary>
    IEnumerator setHeadImg(Image headImg, string fbID, int headID, int pos, long guid)
    {

        if (fbID != string.Empty)
        {
            if (PreLoadFBImage.ContainsKey(fbID))
            {
                headImg.sprite = PreLoadFBImage[fbID];
            }
            else
            {
                WWW img = new WWW(GoldenUtility.getFaceBookPictureURL(fbID));
                yield return img;
                headImg.sprite = Sprite.Create(img.texture, new Rect(0, 0, img.texture.width, img.texture.height), Vector2.zero);
                PreLoadFBImage[fbID] = Sprite.Create(img.texture, new Rect(0, 0, img.texture.width, img.texture.height), Vector2.zero);
            }
            playerSeat[pos].AvatarBtn.onClick.RemoveAllListeners();
            playerSeat[pos].gameObject.SetActive(true);
            playerSeat[pos].AvatarBtn.onClick.AddListener(() =>
            {
                Layer.instance.openPlayerInfoLayer(true, true, guid);
            });
        }
        else
        {
            headImg.sprite = Fantasy.instance.headImgList[headID];
            playerSeat[pos].AvatarBtn.onClick.RemoveAllListeners();
            playerSeat[pos].gameObject.SetActive(true);

            playerSeat[pos].AvatarBtn.onClick.AddListener(() =>
            {
                Layer.instance.openPlayerInfoLayer(true, true, guid);
            });
        }

    }

    public void baccaratEnter(Dictionary<string, System.Object> data)
    {
        // Sentinel seat until SeatIdx is read from the reply below.
        selfPos = 9999;
        Layer.instance.setting.switchLanguage(false);
        // The reply has arrived, so TimeOut's 9 s disconnect is cancelled.
        StopCoroutine(copyTimeOut);
        G15GameAudio.MainGame();
        #region SERVER資訊
        var OutComm = data["OuputComm"] as Dictionary<string, System.Object>;
        var Dat = OutComm["Data"] as Dictionary<string, System.Object>;
        var result = data["Result"] as Dictionary<string, System.Object>;

        // CoinPointRangeList holds a min and max per table level 0-2, shown on the table picker
        // before the result is checked.
        var chips = doubleInt((List<System.Object>)Dat["CoinPointRangeList"]);
        g15UI.tableUIObj.transform.Find("lower/Text").GetComponent<Text>().text = transFormKMBChips(chips[0][0], 1) + "~" + transFormKMBChips(chips[0][1], 1);
        g15UI.tableUIObj.transform.Find("mid/Text").GetComponent<Text>().text = transFormKMBChips(chips[1][0], 1) + "~" + transFormKMBChips(chips[1][1], 1);
        g15UI.tableUIObj.transform.Find("high/Text").GetComponent<Text>().text = transFormKMBChips(chips[2][0], 1) + "~" + transFormKMBChips(chips[2][1], 1);
        // An empty Result means the server did not seat the player, so the session is left.
        if (result.Count == 0)
        {
            StartCoroutine(disConnect.disconnectLeave());
            Debug.Log("進入賭桌失敗，請檢查連線狀態result" + result);
            return;
        }
        var tableGameResult = result["tableGameResult"] as Dictionary<string, System.Object>;
        var BaccaratPlayerInfo = result["BaccaratPlayerInfo"] as Dictionary<string, System.Object>;

        var history = doubleInt((List<System.Object>)Dat["History"]);
        var historySummary = objToIntList((List<System.Object>)Dat["HistorySummary"]);
        record.enterHistory(history, historySummary);
        changeCoinPointList(objToLongList((List<System.Object>)result["CointPointList"]));
        #endregion

        #region 遊戲初始化
        gidList = objToLongList((List<System.Object>)result["GIDList"]);
        CardsNumAdd((int)(long)result["cards"], true);

        // The local entry is found by gid; its SeatIdx becomes selfPos, which every later lookup
        // in this method depends on.
        Dictionary<string, System.Object> selfGidInfo = BaccaratPlayerInfo[fantasySelfGid.ToString()] as Dictionary<string, System.Object>;
        selfPos = (int)(long)selfGidInfo["SeatIdx"];
        playerSeat[selfPos].openPlayerImage("Self");
        coinPosTextChang();
        tableLevel = (int)(long)selfGidInfo["TableLevel"];
        // Needs serverChipsList, set by changeCoinPointList above, for the chip labels and maxBet.
        newTableChipsGet(tableLevel);
        getMyCoin(data);

        var Avatar = (string)selfGidInfo["FB"];
        var headImg = (int)(long)selfGidInfo["ProfilePic"];
        StartCoroutine(setHeadImg(MirrorCS.Player[selfPos].selfAvatar, Avatar, headImg, selfPos, fantasySelfGid));
        StartCoroutine(setHeadImg(playerSeat[selfPos].selfPicture, Avatar, headImg, selfPos, fantasySelfGid));

        List<long> BetInfo = objToLongList((List<System.Object>)selfGidInfo["BetInfo"]);
        List<long> RaiseBetInfo = objToLongList((List<System.Object>)selfGidInfo["RaiseBetInfo"]);
        List<long> extraBetInfo = objToLongList((List<System.Object>)selfGidInfo["extraBetInfo"]);

        playerWager[selfPos].TotalBet = (long)selfGidInfo["TotalBet"];
        playerWager[selfPos].BetInfo = BetInfo;
        playerWager[selfPos].RaiseBetInfo = RaiseBetInfo;
        allPlayerTotalInfo();
        mirrorRound = (int)(long)selfGidInfo["mirrorBetRound"];
        int autoBet = (int)(long)selfGidInfo["autoBet"];
        int mirrorBet = (int)(long)selfGidInfo["mirrorBet"];

        // Convert.ToInt64 accepts whatever numeric type the parser produced for these times.
        var tableFirstStepResultTime = Convert.ToInt64(result["tableFirstStepResultTime"]);
        var tableNextResultTime = Convert.ToInt64(result["tableNextResultTime"]);
        var serverTime = Convert.ToInt64(result["ServerTime"]);
        Debug.LogWarning("EnterGame ServerStep_" + serverStep + " mirrorBet狀態" + mirrorBet);
        serverStep = Convert.ToInt64(result["step"]);
        // serverStep must be set first, since stepStartLock branches on it.
        stepStartLock(tableFirstStepResultTime, tableNextResultTime, serverTime);
        // Joining during step 1 redraws existing bets, updates other seats and shows the first
        // cards at once through noTimeStep1 instead of animating them.
        if (serverStep == (int)GameStep.deal1)
        {
            if (mirrorBet > 0)
            {
                MirrorState = state.followMirroring;
            }
            MirrorTextProcess();
            changTableIsLock();
            for (int i = 0; i < 5; i++)
            {
                var shootAmount = playerWager[selfPos].TotalBetInfo[i];
                if (shootAmount > 0)
                {
                    generateSpecifyStack(shootAmount, i, selfPos);
                }
            }
            playerGidInfoProcessUpdate(data);
            #region 第一階段已開始，加下注可射擊
            step1BetInfoRecord();
            #endregion

            #region 特殊情狀收尾
            noTimeStep1(data);
            #endregion
        }
        #endregion
        // Delay 0 clears the loading circle and starts the 0.7 s polling loop; the table's loader fills and closes.
        StartCoroutine(circleConutDownClose(0.0f));
        StartCoroutine(Loading.instance.baccaratLoading.percentToFull());
    }
    public void changeCoinPointList(List<long> chips)
    {
        //從server來的籌碼表
        //全場次的籌碼點數相同
        serverChipsList = chips;
        // Also passed to the fixed-bet page so its chip amounts match the table's.
        fixAutoCS.chipsSet(chips);
    }
    /// <summary>
    /// Records the local step-1 bet for the raise prompt and rebet. The player area is checked
    /// before banker, so with bets on both the raise applies to player, and the literals 1 and 3
    /// are the area indices raiseBet later uses. In auto mode both values stay 0 and RebetRecord is
    /// left as it was.
    /// </summary>
    void step1BetInfoRecord()
    {
        //玩家只下單一區 Banker Raise 押 Raise
        step1RaiseArea = 0;
        step1Coin = 0;
        if (isAuto())
        {
            return;
        }
        if (playerWager[selfPos].BetInfo[(int)GameBetArea.player] > 0)
        {
            step1RaiseArea = 1;
            step1Coin = playerWager[selfPos].BetInfo[(int)GameBetArea.player];
            Debug.LogWarning("Raise莊=" + step1Coin);
        }
        else if (playerWager[selfPos].BetInfo[(int)GameBetArea.banker] > 0)
        {
            step1RaiseArea = 3;
            step1Coin = playerWager[selfPos].BetInfo[(int)GameBetArea.banker];
            Debug.LogWarning("Raise閒=:" + step1Coin);
        }
        RebetRecord = new List<long>(playerWager[selfPos].BetInfo);
    }
    #region APP狀態
    private void OnApplicationQuit()
    {
        // Quitting sends the leave command 12010.
        Debug.Log("已關閉遊戲 發送離桌資訊");
        netG15Service.sendLeaveGame(12010);
    }
    void OnApplicationPause(bool paused)
    {
        // Pausing marks loading so polling stops, runs the disconnect routine and sends the leave
        // command 12010.
        if (paused)
        {
            circleLoading = true;
            StartCoroutine(disConnect.disconnectLeave());
            netG15Service.sendLeaveGame(12010);

        }
        else
        {
        }
    }
    void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            Debug.Log("isFocus");
        }
        else
        {
        }
    }
    #endregion
    #region 伺服器請求階段
    /// <summary>
    /// Requests table state with command 12001; the reply arrives in timerCountDown, which
    /// schedules the next request, so the loop continues only while something keeps calling this.
    /// </summary>
    void timeUpdate()
    {
        netG15Service.updeteBaccarat(timerCountDown, 12001);
    }
    #region 時間與螢幕UI
    private void timerCountDown(Dictionary<string, System.Object> data)
    {
        #region 相同的時間自動略過

        // TimePass keeps the previous countdown value so the timer and sound refresh only when the
        // second changes.
        var TimePass = serverNowGameTime;
        // A reply without Result, or with an empty one, ends the session.
        if (!data.ContainsKey("Result"))
        {
            foreach (var item in data)
            {
                Debug.LogWarning("Key=" + item.Key + "Value=" + item.Value);
            }
            Debug.LogWarning("收不到Result重新LOAD遊戲");
            StartCoroutine(disConnect.disconnectLeave());
            return;

        }
        var result = data["Result"] as Dictionary<string, System.Object>;
        if (result.Count == 0)
        {
            Debug.LogWarning("收不到Result重新LOAD遊戲");
            StartCoroutine(disConnect.disconnectLeave());
            return;
        }

        #endregion

        var outComm = data["OuputComm"] as Dictionary<string, System.Object>;
        var tableGameResult = result["tableGameResult"] as Dictionary<string, System.Object>;
        var playerInfo = result["BaccaratPlayerInfo"] as Dictionary<string, System.Object>;
        #region 伺服器Game Result資訊
        changeCoinPointList(objToLongList((List<System.Object>)result["CointPointList"]));
        long firstStep = (long)result["tableFirstStepResultTime"];
        long nextStep = (long)result["tableNextResultTime"];
        long ServerNow = (long)result["ServerTime"];
        serverStep = (long)result["step"];

        #region STEP資訊
        // The first poll that reports deal1 while the client is still at schedule starts step 1
        // once, and hasDeal moves on so later deal1 polls don't repeat it. Returning here also
        // stops the loop until startDealStep1 calls timeUpdate at its end.
        if ((serverStep == (int)GameStep.deal1) & (hasDeal == (int)GameStep.schedule))
        {
            UnityEngine.Debug.LogWarning("第一階段我睹了" + playerWager[selfPos].TotalBet);

            stepforceClose();
            step1BetInfoRecord();//沒下單就不記錄,記錄單一下注
            step1StartUpdate(data);//更新金額與桌面對應下注籌碼
            hasDeal = (int)GameStep.deal1;
            return;
        }
        else if ((serverStep == (int)GameStep.deal2) & (hasDeal == (int)GameStep.deal1))
        {
            // Same one-time hand-off for step 2; startDealStep2 calls timeUpdate when its
            // animation ends.
            stepforceClose();
            step2StartUpdate(data);
            hasDeal = (int)GameStep.deal2;
            return;
        }
        else if ((serverStep == (int)GameStep.deal2) & (waitServerClean == true))
        {
            // Step 2 is still running on the server after the local animation ended, so the mask
            // stays up and polling continues.
            g15UI.waitMask.SetActive(true);
            UnityEngine.Debug.Log("第2階段等待");
            StartCoroutine(eventTimeCallBack(timeUpdate, 0.7f));
            return;
        }
        else if ((serverStep == (int)GameStep.schedule) & (waitServerClean == true))
        {
            // First schedule poll after a finished round: cards, marks and wagers are cleared,
            // controls reopen through step2EndUIOpen, the shoe count and points reset, and the
            // next auto bet, if any, is placed before the wait flag drops.
            cardAnim.clearAllCards();
            closeAllChipsMark();
            closeAllWinLight();
            clearAllPlayerInfo();
            step2EndUIOpen();
            step1Timer.gameObject.SetActive(true);
            changTableIsLock();
            CardsNumAdd((int)(long)result["cards"], true);
            hasDeal = (int)GameStep.schedule;
            playerCardNum = 0;
            bankerCardNum = 0;
            // Same 3 s margin as the regular schedule countdown below, so RoundEndNextAuto sees
            // the betting window open.
            serverNowGameTime = firstStep - ServerNow - 3;
            RoundEndNextAuto();

            StartCoroutine(eventTimeCallBack(timeUpdate, 0.7f));
            waitServerClean = false;
            return;
        }

        // Redraws other seats' changes on every ordinary poll.
        playerGidInfoProcessUpdate(data);

        if (serverStep == (int)GameStep.schedule)
        {
            // Three seconds come off the server's remaining time: step end 1,000,015 at server
            // time 1,000,000 leaves 12 s, and the bar fills 12/15 = 0.8.
            serverNowGameTime = firstStep - ServerNow - 3;
            UnityEngine.Debug.Log("伺服器第0階段時間" + serverNowGameTime + "秒伺服器原始時間" + ServerNow);

            if ((serverNowGameTime > 0) & (serverNowGameTime != TimePass))
            {
                step1Timer.timerTxt.text = serverNowGameTime.ToString();
                step1Timer.gameObject.SetActive(true);
                step1Timer.timerbar.fillAmount = (float)((decimal)serverNowGameTime / (new decimal(15)));
                alert.raiseTime.SetActive(false);
                g15UI.waitMask.SetActive(false);
                G15GameAudio.SE_Countdown();

            }
            else if (serverNowGameTime <= 0)
            {
                stepforceClose();

            }
        }
        else if (serverStep == (int)GameStep.deal1)
        {
            serverNowGameTime = nextStep - ServerNow - 1;
            UnityEngine.Debug.Log("伺服器第1階段時間" + serverNowGameTime + "秒 伺服器UTC Time" + ServerNow);
            // The raise countdown only shows at 1-10 s left; 11 or more leaves the display as it
            // was.
            if ((serverNowGameTime > 0) & (serverNowGameTime < 11) & (serverNowGameTime != TimePass))
            {
                G15GameAudio.SE_Countdown();
                step1Timer.gameObject.SetActive(false);
                alert.raiseTime.SetActive(true);
                alert.timeText.text = serverNowGameTime.ToString();
                g15UI.waitMask.SetActive(false);
            }
            else if (serverNowGameTime <= 0)
            {
                stepforceClose();
            }
        }
        #endregion
        // Ordinary polls keep the loop going every 0.7 s unless loading has stopped it.
        if (!(circleLoading))
        {
            StartCoroutine(eventTimeCallBack(timeUpdate, 0.7f));
        }
        #endregion
    }
    #endregion

    #region other
    /// <summary>
    /// Walks every seat in gidList. The local entry refreshes seat, balance, avatar and mirror
    /// card. For other seats the server's per-area total is compared with the stored one: if it
    /// grew from 500 to 1,500, 1,000 worth of chips fly in and the stack is redrawn; if it shrank,
    /// the area is rebuilt at the new amount. A gid of 0 resets that seat.
    /// </summary>
    void playerGidInfoProcessUpdate(Dictionary<string, System.Object> data)
    {
        Layer.instance.topInfo.updateCoin(0);
        var Result = data["Result"] as Dictionary<string, System.Object>;
        var OuputComm = data["OuputComm"] as Dictionary<string, System.Object>;
        var tableGameResult = Result["tableGameResult"] as Dictionary<string, System.Object>;
        var playerInfo = Result["BaccaratPlayerInfo"] as Dictionary<string, System.Object>;
        gidList = objToLongList((List<System.Object>)Result["GIDList"]);
        #region 設定使用者資訊

        for (int i = 0; i < gidList.Count; i++)
        {
            if (gidList[i] != 0)
            {
                if (gidList[i] == fantasySelfGid)
                {//檢查是不是自己 或是Gid!=0
                    Dictionary<string, System.Object> self = playerInfo[fantasySelfGid.ToString()] as Dictionary<string, System.Object>;
                    selfPos = (int)(long)self["SeatIdx"];
                    List<int> BetInfo = objToIntList((List<System.Object>)self["BetInfo"]);
                    List<int> RaiseBetInfo = objToIntList((List<System.Object>)self["RaiseBetInfo"]);
                    List<int> extraBetInfo = objToIntList((List<System.Object>)self["extraBetInfo"]);
                    myOriginalCoin = (long)self["Coin"];
                    #region playerWager
                    int seatPos = (int)(long)self["SeatIdx"];
                    var Name = (string)self["FB"];
                    var headImg = (int)(long)self["ProfilePic"];
                    int autoStatus = (int)(long)self["autoBet"];
                    int autoRoundStatus = (int)(long)self["autoBetRound"];
                    int autoCancel = (int)(long)self["autoBetCancelReason"];
                    playerWager[seatPos].TotalBet = (long)self["TotalBet"];
                    #endregion
                    // playerSeat is indexed by the gidList position i while playerWager uses
                    // SeatIdx; this relies on the two being the same seat.
                    playerSeat[i].playerName.text = self["PlayerName"].ToString();

                    StartCoroutine(setHeadImg(MirrorCS.Player[selfPos].selfAvatar, Name, headImg, seatPos, gidList[i]));
                    StartCoroutine(setHeadImg(playerSeat[selfPos].selfPicture, Name, headImg, seatPos, gidList[i]));
                    mingleLeaderboards(self);
                    MirrorCS.iconCreate(selfPos, "My");
                }
                else
                {
                    Dictionary<string, System.Object> otherPlayer = playerInfo[gidList[i].ToString()] as Dictionary<string, System.Object>;
                    var Name = (string)otherPlayer["FB"];
                    var headImg = (int)(long)otherPlayer["ProfilePic"];
                    int seatPos = (int)(long)otherPlayer["SeatIdx"];
                    List<long> BetInfo = objToLongList((List<System.Object>)otherPlayer["BetInfo"]);
                    List<long> RaiseBetInfo = objToLongList((List<System.Object>)otherPlayer["RaiseBetInfo"]);
                    List<long> extraBetInfo = objToLongList((List<System.Object>)otherPlayer["extraBetInfo"]);
                    long Coin = (long)otherPlayer["Coin"];
                    long TotalBet = (long)otherPlayer["TotalBet"];
                    // The shown balance is Coin minus the current bet; oldPlayerCoin keeps it so
                    // step 2 can subtract raises.
                    long TrueCoin = Coin - TotalBet;
                    oldPlayerCoin[seatPos] = TrueCoin;
                    playerWager[seatPos].TotalBet = TotalBet;
                    for (int j = 0; j < 5; j++)
                    {
                        //A2玩家加下注->射擊
                        long newBetInTheArea = BetInfo[j] + RaiseBetInfo[j] + extraBetInfo[j];
                        // sub is the change since the last poll; zero means nothing to draw for
                        // this area.
                        long sub = newBetInTheArea - playerWager[seatPos].TotalBetInfo[j];
                        if (sub > 0)
                        {
                            playerWager[seatPos].TotalBetInfo[j] = newBetInTheArea;
                            playerWager[seatPos].BetInfo[j] = BetInfo[j];
                            playerWager[seatPos].RaiseBetInfo[j] = RaiseBetInfo[j];
                            playerWager[seatPos].extraBetInfo[j] = extraBetInfo[j];
                            StartCoroutine(continuousShoot(sub, seatPos, j));
                            Debug.LogWarning("射擊area" + j + "差額" + sub);
                        }
                        //玩家BET歸0->刪除 刪除清除-> 玩家Object清除
                        else if (sub < 0)
                        {
                            playerWager[seatPos].TotalBetInfo[j] = newBetInTheArea;
                            destroyConditionArea(seatPos, j);
                            generateSpecifyStack(newBetInTheArea, j, seatPos);
                            Debug.LogWarning("刪除player玩家" + seatPos + "區域" + j);
                        }
                        else if (playerWager[seatPos].TotalBet == 0)
                        {
                            // Reached only when the area is unchanged and the seat has no bet at
                            // all, which removes any chips still shown.
                            destroyPlayerArea(string.Empty, seatPos);
                        }

                    }

                    mingleLeaderboards(otherPlayer);
                    MirrorCS.iconCreate(seatPos, "other");
                    playerSeat[i].Other.SetActive(true);
                    playerSeat[i].playerName.text = otherPlayer["PlayerName"].ToString();
                    playerSeat[i].seatCoinText.text = transFormKMBChips(TrueCoin, 0);
                    // The listener is set anew on every poll, so a click fires the follow switch once.
                    MirrorCS.Player[seatPos].mingleBtn.onClick.RemoveAllListeners();
                    MirrorCS.Player[seatPos].mingleBtn.onClick.AddListener(() =>
                    {
                        // Clicking a seat card passes its seat and gid to the mirror page.
                        MirrorCS.clickSpecifyFollowSwitch(seatPos, gidList[seatPos]);
                    });
                    StartCoroutine(setHeadImg(MirrorCS.Player[i].selfAvatar, Name, headImg, seatPos, gidList[i]));
                    StartCoroutine(setHeadImg(playerSeat[i].selfPicture, Name, headImg, seatPos, gidList[i]));
                }
                playerSeat[i].playerName.gameObject.SetActive(true);
                playerSeat[i].seatCoinText.gameObject.SetActive(true);
            }
            //假如使用者Gid == 0 ->代表玩家已離開遊戲->自面板刪除與重置
            else
            {

                resetAssignPlayer("single", i);
            }
        }
        #endregion
    }

    /// <summary>
    /// Routes server replies by command id after one frame; 12007 is the table-change reply to the
    /// request changeTableStart sends.
    /// </summary>
    public IEnumerator webResultIDChange(int commandID, Dictionary<string, System.Object> data)
    {
        yield return new WaitForSeconds(0);
        switch (commandID)
        {
            case (int)ServerCommand.baccaratEnter:
                baccaratEnter(data);
                break;
            case (int)ServerCommand.update:
                timerCountDown(data);
                break;
            case (int)ServerCommand.stepXCheckBet:
                Step1CheckBet(data);
                break;
            case (int)ServerCommand.step2CheckBet:
                Step2CheckBet(data);
                break;
            case (int)ServerCommand.mirrorSuccess:
                mirrorFailCheck(data);
                break;
            case (int)ServerCommand.mingleSuccess:
                mingleFailCheck(data);
                break;
            case 12007:
                tableCommndCheck(data);
                break;
        }
    }


    #endregion
    #endregion

    #region 下注CallBack
    /// <summary>
    /// 此版為固定加下
    /// </summary>
    private void Step1CheckBet(Dictionary<string, System.Object> data)
    {
        // Result 1 is success, 0 ends the session and -1 shows the coin-lack alert; other values
        // do nothing. A success while isWaitReset is set confirms a clear: the balance is reread,
        // chips and areas reopen and the state is left empty. A plain bet success only logs.
        var OutComm = data["OuputComm"] as Dictionary<string, System.Object>;
        var Dat = OutComm["Data"] as Dictionary<string, System.Object>;
        var result = (int)(long)Dat["Result"];
        //資料處理
        if (result == 1)
        {
            if (isWaitReset == "ReSet")
            {
                isWaitReset = string.Empty;
                autoString = string.Empty;
                Debug.LogWarning("清除成功!!!!");
                getMyCoin(data);
                checkChipsLock();
                fiveBetCS.BtnInteractable(true);
                fiveBetCS.LockAllArea(true);
                lockMainGameBtn(false, true, true, false);
                g15UI.autoBtn.interactable = true;
                g15UI.switchTableBtn.interactable = true;
            }
            else
            {
                var ResultInfo = data["Result"] as Dictionary<string, System.Object>;
                var tableGameResult = ResultInfo["tableGameResult"] as Dictionary<string, System.Object>;
                var BaccaratPlayerInfo = ResultInfo["BaccaratPlayerInfo"] as Dictionary<string, System.Object>;
                var gidKeyInfo = BaccaratPlayerInfo[fantasySelfGid.ToString()] as Dictionary<string, System.Object>;

                Debug.LogWarning("下注成功=" + myGameMoney + "server賭注=" + (long)gidKeyInfo["TotalBet"]);
            }

        }
        else if (result == 0)
        {
            Debug.Log("下注失敗，請檢查連線狀態result" + result);
            StartCoroutine(disConnect.disconnectLeave());
        }
        else if (result == -1)
        {
            messageCoinLacking(idGetString("2300055"));
        }
    }
    /// <summary>
    /// 此版為Raise加下
    /// </summary>
    private void Step2CheckBet(Dictionary<string, System.Object> data)
    {
        // Reply to raise bets sent as command 12003. Success rereads the balance from the server;
        // 0 and -1 are handled as in Step1CheckBet.
        var OutComm = data["OuputComm"] as Dictionary<string, System.Object>;
        var Dat = OutComm["Data"] as Dictionary<string, System.Object>;
        var result = (int)(long)Dat["Result"];
        //資料處理
        if (result == 1)
        {
            Debug.Log("下注成功result" + result);
            getMyCoin(data);
        }
        else if (result == 0)
        {
            Debug.Log("下注失敗，請檢查連線狀態result" + result);
            StartCoroutine(disConnect.disconnectLeave());
        }
        else if (result == -1)
        {
            messageCoinLacking(idGetString("2300055"));
        }
    }
    #endregion
    #region 射擊處理
    /// <summary>
    /// Adds one chip of the chosen value to Area. A bet past maxBet is ignored, e.g. 4,500 on the
    /// area plus a 1,000 chip against a 5,000 cap. If the chip costs more than the balance the
    /// choice steps down once, and if it still costs more the alert shows. Before any deal the chip
    /// goes into BetInfo, after the first deal into RaiseBetInfo.
    /// </summary>
    void checkCoinIsEnble(int Area)
    {
        if (playerWager[selfPos].BetInfo[Area] + serverChipsList[chooseChipsID] > maxBet)
        {
            return;
        }
        //銀兩不足檢查
        if (myGameMoney < serverChipsList[chooseChipsID] && chooseChipsID > 0)
        {
            closeAllChipsMark();
            chooseChipsID--;
            g15UI.chipsButton[chooseChipsID].transform.Find("Checkmark").gameObject.SetActive(true);
        }

        if (myGameMoney < serverChipsList[chooseChipsID])
        {
            closeAllChipsMark();
            messageCoinLacking(idGetString("2300055"));
            if (!isBet())
            {
                fiveBetCS.BtnInteractable(true);
            }
            return;
        }
        lockMainGameBtn(true, false, false, false);
        g15UI.autoBtn.interactable = false;

        //0:未發牌 1:第一階段已發牌跑時間 2:第二階段已發牌跑時間
        changTableBtnImg(false);
        g15UI.switchTableBtn.interactable = false;
        if (hasDeal == 0)
        {
            playerWager[selfPos].BetInfo[Area] += serverChipsList[chooseChipsID];
        }
        else if (hasDeal == 1)
        {
            playerWager[selfPos].RaiseBetInfo[Area] += serverChipsList[chooseChipsID];
        }
        myGameMoney -= serverChipsList[chooseChipsID];//不等server call，先扣倒下再Call Server確認
        playerSeat[selfPos].seatCoinText.text = transFormKMBChips(myGameMoney, 0);

        // Chip buttons follow the lowered balance, so values no longer affordable are disabled at
        // once.
        checkChipsLock();
        UnityEngine.Debug.Log("目前玩家金錢剩餘" + myGameMoney);
        shootDecisionChips(Area);
    }

    /// <summary>
    /// Creates one chip at the seat's launch point and flies it for 0.5 s to the top of the area's
    /// stack. iTween's completion sends StartCoroutine to this object with destroyShootChips as its
    /// argument, so the stack is rebuilt and the bet sent only once the flight ends.
    /// </summary>
    void shootDecisionChips(int Area)
    {
        G15GameAudio.SE_Chips();
        GameObject showObject = GameObject.Instantiate(g15UI.chipsObjectList[chooseChipsID]);
        showObject.SetActive(true);
        showObject.transform.SetParent(playerTransform[selfPos].transform.parent);

        float x = playerAreaCS[selfPos].AreaObject[Area].transform.localPosition.x;
        float y = playerAreaCS[selfPos].AreaObject[Area].transform.localPosition.y + (1.0f) + (playerWager[selfPos].coinStackY[Area]);

        showObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        showObject.transform.localPosition = (playerTransform[selfPos].transform.localPosition);

        iTween.MoveTo(showObject, iTween.Hash("x", x, "y", y,
        "Time", 0.5f, "islocal", true, "onComplete", "StartCoroutine", "oncompleteparams", destroyShootChips(Area, showObject, selfPos), "oncompletetarget", this.gameObject));
        iTween.ScaleTo(showObject, iTween.Hash("x", 0.6f, "y", 0.6f, "Time", 2.0f));
    }

    /// <summary>
    /// Enables each chip button whose value the balance covers: with chips 100, 500, 1,000 and
    /// 5,000 and 1,200 left, the first three are on. All checkmarks are cleared as well.
    /// </summary>
    void checkChipsLock()
    {

        long chips1 = myGameMoney;
        closeAllChipsMark();
        if (chips1 >= serverChipsList[3])
        {
            chipsBtnSwitch(true, true, true, true);
        }
        else if (chips1 >= serverChipsList[2])
        {
            chipsBtnSwitch(true, true, true, false);
        }
        else if (chips1 >= serverChipsList[1])
        {
            chipsBtnSwitch(true, true, false, false);
        }
        else if (chips1 >= serverChipsList[0])
        {
            chipsBtnSwitch(true, false, false, false);
        }
        else if (chips1 < serverChipsList[0])
        {
            chipsBtnSwitch(false, false, false, false);
        }


    }


    /// <summary>
    /// Updates both labels, draws the seat's BetInfo for Area from largest chip down with each chip
    /// 4 units above the last, then sends the bet. coinStackY keeps growing across calls, so
    /// callers clear the area first when they want a fresh pile.
    /// </summary>
    void spawnMyStack(int Area, int player)
    {
        allPlayerTotalInfo();
        allTotal[Area].text = transFormKMBChips(areaTotal(Area), 0);
        myTotal[Area].text = transFormKMBChips(playerWager[player].BetInfo[Area], 0);
        allTotal[Area].gameObject.SetActive(true);
        myTotal[Area].transform.parent.gameObject.SetActive(true);
        long AssignedNumber = playerWager[player].BetInfo[Area];
        List<long> resultObjectList = new List<long>();
        resultObjectList = ruleChipsAnalysis(AssignedNumber, serverChipsList);
        //產生區域的一個範圍；
        Transform spawnPos = playerAreaCS[player].AreaObject[Area].transform;
        //設定Scale
        float showScale = 0.5f;
        float stackY = 4.0f;//煞賭疊加高度為4.0f
        //邏輯:大分數到小分數，每個分數有幾個籌碼由資料判斷分析
        for (int startZhecksScore = resultObjectList.Count - 1; startZhecksScore >= 0; startZhecksScore--)
        {
            for (int j = 0; j < resultObjectList[startZhecksScore]; j++)
            {
                GameObject showObject = GameObject.Instantiate(g15UI.chipsObjectList[startZhecksScore]);
                showObject.SetActive(true);
                showObject.transform.SetParent(spawnPos);
                showObject.transform.localScale = new Vector3(showScale, showScale, showScale);
                playerWager[player].coinStackY[Area] += stackY;
                showObject.transform.localPosition = new Vector3(0, playerWager[player].coinStackY[Area], 0);
            }
        }
        sendBetPost();
    }


    /// <summary>
    /// Sends the whole per-area list, not just the new chip: BetInfo as 12002 before any deal,
    /// RaiseBetInfo as 12003 during step-2 time. Otherwise nothing goes out.
    /// </summary>
    public void sendBetPost()
    {
        if (hasDeal == 0)
        {
            string sendMsg = Json.Serialize(playerWager[selfPos].BetInfo);
            Debug.LogWarning(sendMsg);
            netG15Service.sendAreaBet(sendMsg, 12002);
            return;
        }
        else if (isStep2())
        {
            string sendMsg = Json.Serialize(playerWager[selfPos].RaiseBetInfo);
            Debug.LogWarning(sendMsg);
            netG15Service.sendAreaBet(sendMsg, 12003);
        }

    }

    /// <summary>
    /// Draws a stack worth specifyMoney onto a seat's area without a flight; zero draws nothing.
    /// The own-amount label shows TotalBetInfo, and only when the local player has a bet. Like
    /// spawnMyStack it piles on top of coinStackY, so callers reset that for a fresh stack.
    /// </summary>
    void generateSpecifyStack(long specifyMoney, int Area, int player)
    {
        Debug.LogWarning("產生的玩家" + player + "指定金錢籌碼" + specifyMoney);
        if (specifyMoney == 0)
        {
            return;
        }
        allPlayerTotalInfo();
        allTotal[Area].text = transFormKMBChips(areaTotal(Area), 0);
        allTotal[Area].gameObject.SetActive(true);
        if ((player == selfPos) & (playerWager[selfPos].TotalBet > 0))
        {
            myTotal[Area].transform.parent.gameObject.SetActive(true);
            myTotal[Area].text = transFormKMBChips(playerWager[selfPos].TotalBetInfo[Area], 0);
        }
        List<long> resultObjectList = new List<long>();
        resultObjectList = ruleChipsAnalysis(specifyMoney, serverChipsList);
        //產生區域的一個範圍；
        Transform spawnPos = playerAreaCS[player].AreaObject[Area].transform;
        //設定Scale
        float showScale = 0.5f;
        float stackY = 4.0f;//煞賭疊加高度為4.0f
        //邏輯:大分數到小分數，每個分數有幾個籌碼由資料判斷分析
        for (int startZhecksScore = resultObjectList.Count - 1; startZhecksScore >= 0; startZhecksScore--)
        {
            for (int j = 0; j < resultObjectList[startZhecksScore]; j++)
            {
                GameObject showObject = GameObject.Instantiate(g15UI.chipsObjectList[startZhecksScore]);
                showObject.SetActive(true);
                showObject.transform.SetParent(spawnPos);
                showObject.transform.localScale = new Vector3(showScale, showScale, showScale);

                playerWager[player].coinStackY[Area] += stackY;

                showObject.transform.localPosition = new Vector3(0, playerWager[player].coinStackY[Area], 0);

            }
        }
    }
    #endregion
    #region 籌碼轉換

    /// <summary>
    /// Checks the chosen chip, unchecks the other three and stores the index; Chipsidx indexes
    /// chipsButton, so it must be 0-3.
    /// </summary>
    void changChips(int Chipsidx)
    {
        List<int> AreaBeseChips = new List<int>() { 0, 1, 2, 3 };
        AreaBeseChips.Remove(Chipsidx);

        g15UI.chipsButton[Chipsidx].transform.Find("Checkmark").gameObject.SetActive(true);
        for (int i = 0; i < 3; i++)
        {
            g15UI.chipsButton[AreaBeseChips[i]].transform.Find("Checkmark").gameObject.SetActive(false);
        }
        chooseChipsID = Chipsidx;
    }

    #endregion





    private void Update()
    {
        // Pressing X or Z forwards to fiveBetCS.onClickInvoke.
        if (Input.GetKeyDown(KeyCode.X) || Input.GetKeyDown(KeyCode.Z))
        {
            fiveBetCS.onClickInvoke();
        }
    }

    #region 仿效驗證
    /// <summary>
    /// True only while actually following, not while the picker is open or a cancel is pending.
    /// </summary>
    public bool isMirror()
    {
        if (MirrorState == state.followMirroring)
            return true;
        return false;
    }
    /// <summary>
    /// Fills one seat's card on the mirror page from server stats. The win rate shows only when
    /// TotalRound is above zero, e.g. 3 of 4 gives 75.00%; otherwise 0%.
    /// </summary>
    void mingleLeaderboards(Dictionary<string, System.Object> PlayerInfo)
    {
        int SeatIdx = (int)(long)PlayerInfo["SeatIdx"];
        int TotalBet = (int)(long)PlayerInfo["TotalBet"];
        var FB = (string)PlayerInfo["FB"];
        var profilePic = (int)(long)PlayerInfo["ProfilePic"];
        int TotalRound = (int)(long)PlayerInfo["TotalRound"];
        int WinRound = (int)(long)PlayerInfo["WinRound"];
        int TotalProfit = (int)(long)PlayerInfo["TotalProfit"];

        MirrorCS.mingleAccountText.text = transFormKMBChips(myGameMoney, 1);
        MirrorCS.Player[SeatIdx].gameObject.SetActive(true);
        MirrorCS.Player[SeatIdx].RoundText.text = WinRound + "/" + TotalRound;
        float perCent = (float)WinRound / (float)TotalRound;
        if (TotalRound > 0)
        {
            MirrorCS.Player[SeatIdx].percentText.text = perCent.ToString("#0.00%");
        }
        else
        {
            MirrorCS.Player[SeatIdx].percentText.text = "0%";
        }

        MirrorCS.Player[SeatIdx].ProfitText.text = string.Empty + TotalProfit;
        MirrorCS.Player[SeatIdx].seatCoinText.text = transFormKMBChips(myGameMoney, 0);

    }

    #region 仿效相關的UI調整函式
    void mirrorLeave()//用來取消仿效
    {
        // Closes the picker and clears the state without sending anything to the server.
        MirrorState = string.Empty;
        MirrorCS.CancelIcon();
        MirrorCS.mingleUI.SetActive(false);

    }
    #endregion
    #region UI跳出時準備給伺服器請求
    /// <summary>
    /// If already following, this only sends a cancel (mirrorGID 0) and the state becomes
    /// cancelMirror. Otherwise the picker is opened and the state becomes inMirrorUI;
    /// mirrorFailCheck uses the state to read the server's answer.
    /// </summary>
    void mirrorUIOpen(string option)
    {
        if (isMirror())
        {
            MirrorCS.CancelIcon();
            playerSeat[MirrorCS.MirrorPos].frameMirror.SetActive(false);
            Debug.Log("取消仿效給伺服器~~~金額" + 0 + "回合" + 0);
            MirrorCS.mirrorGID = 0;
            g15UI.mirrorBtn.interactable = false;
            MirrorState = state.cancelMirror;
            netG15Service.sendMirrorMode(mirrorRound, MirrorCS.mirrorGID, 12004);
            return;
        }
        else
        {
            // The dropdown is read before the picker opens so mirrorRound matches what the picker
            // shows.
            getMirrorMultiple();//在切換狀態前先賦值局數
        }
        MirrorState = state.inMirrorUI;
        MirrorCS.mirrorDropDown.transform.parent.gameObject.SetActive(true);
        MirrorCS.mingleUI.SetActive(true);

    }
    void mirrorStart()
    {
        // Sends the follow request for the chosen seat and locks betting; mirrorFailCheck handles
        // the reply.
        playerSeat[MirrorCS.MirrorPos].frameMirror.SetActive(true);
        lock_Area_Btn_Chips(false);
        MirrorCS.mingleUI.SetActive(false);
        g15UI.switchTableBtn.interactable = false;
        netG15Service.sendMirrorMode(mirrorRound, MirrorCS.mirrorGID, 12004);
        Debug.Log("送出仿效伺服器~~~金額回合" + mirrorRound);
    }
    void getMirrorMultiple()
    {
        // Same index-to-round mapping as getAutoMultiple: index 0 gives -1, endless.
        List<int> mirrorList = new List<int> { -1, 10, 25, 50, 100 };

        mirrorRound = mirrorList[MirrorCS.mirrorDropDown.value];
        Debug.Log("目前Mirror局數" + mirrorRound);

    }
    #endregion

    #region 仿效下注結果與仿效系統訊號
    /// <summary>
    /// Reply to command 12004. On success mirrorRound comes from the server and the state says
    /// which request this answers: inMirrorUI becomes followMirroring, cancelMirror clears the
    /// state and unlocks the buttons. Result 0 ends the session; other values do nothing.
    /// </summary>
    void mirrorFailCheck(Dictionary<string, System.Object> data)
    {
        var OutComm = data["OuputComm"] as Dictionary<string, System.Object>;
        var Dat = OutComm["Data"] as Dictionary<string, System.Object>;
        var result = data["Result"] as Dictionary<string, System.Object>;//桌面結果與玩家訊號
        var tableGameResult = result["tableGameResult"] as Dictionary<string, System.Object>;//桌面結果
        var playerInfo = result["BaccaratPlayerInfo"] as Dictionary<string, System.Object>; //玩家訊號
        var ResultState = (int)(long)Dat["Result"]; //Server狀態
        var Comm = (int)(long)OutComm["Comm"]; //Server狀態
        var self = playerInfo[fantasySelfGid.ToString()] as Dictionary<string, System.Object>;
        var mirrorBet = (int)(long)self["mirrorBet"];
        var extraBet = (int)(long)self["extraBet"];
        if (ResultState == 1)
        {
            mirrorRound = (int)(long)self["mirrorBetRound"];
            if (MirrorState == state.inMirrorUI)
            {
                Debug.Log("我仿效成功了喔~~~~~~~~~~~~~~~~~~~回合" + mirrorRound);
                MirrorState = state.followMirroring;
                g15UI.mirrorBtn.interactable = true;
                MirrorTextProcess();
            }
            else if (MirrorState == state.cancelMirror)
            {
                Debug.Log("取消仿效了喔~~~~~~~~~~~~~~~~~~~回合" + mirrorRound);
                MirrorCS.mirrorGID = 0;
                lockMainGameBtn(true, true, true, true);
                g15UI.switchTableBtn.interactable = true;
                MirrorState = string.Empty;
                g15UI.mirrorText.text = idGetString("2300001");
            }

        }
        else if (ResultState == 0)
        {

            Debug.Log("仿效失敗，請檢查連線狀態result" + ResultState);
            StartCoroutine(disConnect.disconnectLeave());
        }
    }

    void mingleFailCheck(Dictionary<string, System.Object> data)
    {
    }

    void mirrorPlayerLeave()
    {
        // The followed player is gone: the alert shows and following stops.
        messageCoinLacking(idGetString("2300033"));
        MirrorState = string.Empty;
        g15UI.mirrorText.text = idGetString("2300001");
    }
    void roundEndAlert()
    {
        // Run at each round's cleanup. Auto stops when autoRound is exactly 0, emptying the rebet
        // record; following stops when mirrorRound reaches 0. Endless runs stay negative and never
        // hit either.
        if ((autoRound == 0) & isAuto())
        {
            RebetRecord.Clear();
            messageCoinLacking(idGetString("2300024"));
            g15UI.autoText.text = idGetString("2300002");
            autoString = state.NoAuto;
        }
        if ((mirrorRound == 0) & (MirrorState == state.followMirroring))
        {
            messageCoinLacking(idGetString("2300034"));
            MirrorState = string.Empty;
            playerSeat[MirrorCS.MirrorPos].frameMirror.SetActive(false);
        }
    }
    void lack_mingle_mirror(string MRE)
    {
        // MR and ME pick which localized message the coin-lack alert shows.
        if (MRE == "MR")
        {
            messageCoinLacking(idGetString("2300032"));
        }
        else if (MRE == "ME")
        {
            messageCoinLacking(idGetString("2300044"));
        }
    }
    void MirrorTextProcess(string isCancel = "")
    {
        // "Cancel" shows the idle label; otherwise a positive count shows in brackets, 0 the idle
        // label and -1 the endless mark.
        if (isCancel == "Cancel")
        {
            g15UI.mirrorText.text = string.Format(idGetString("2300001"));
        }
        else
        {

            if (mirrorRound > 0)
            {
                g15UI.mirrorText.text = string.Format(idGetString("2300049") + "({0})", mirrorRound);
                return;
            }
            switch (mirrorRound)
            {

                case 0:
                    g15UI.mirrorText.text = string.Format(idGetString("2300001"));
                    break;
                case -1:
                    g15UI.mirrorText.text = string.Format(idGetString("2300049") + "(∞)");
                    break;
            }
        }
    }
    #endregion
    #endregion

    #region 牌局判斷
    internal void cardNumGenerRate()
    {
        // Builds four runs of 13: the first nine cards of a run score 1-9 and the next four score
        // 0. So index 14 scores 2 and index 22 scores 0; card indices from the server must be
        // below 52.
        for (int i = 0; i < 4; i++)
        {
            for (int j = 1; j < 10; j++)
            {
                pokerNumber.Add(j);
            }
            for (int j = 10; j < 14; j++)
            {
                pokerNumber.Add(0);
            }
        }
    }
    #endregion
    #region
    void noTimeStep1(Dictionary<string, System.Object> data)
    {
        // Used when the player arrives during step 1: counts the round, marks hasDeal 1 and shows
        // the first player and banker cards with their points at once, then locks betting and
        // picks the raise prompt.
        RoundRecord++;
        hasDeal = 1;
        step1Timer.gameObject.SetActive(false);
        //Croupier->Shuffle ->Deal
        g15UI.croupierText.transform.parent.gameObject.SetActive(false);
        var OutComm = data["OuputComm"] as Dictionary<string, System.Object>;
        var Result = data["Result"] as Dictionary<string, System.Object>;
        var tableGameResult = Result["tableGameResult"] as Dictionary<string, System.Object>;
        int PlayerCard = (int)(long)tableGameResult["PlayerCard"];
        int BankerCard = (int)(long)tableGameResult["BankerCard"];
        bankerCardNum = pokerNumber[BankerCard];
        playerCardNum = pokerNumber[PlayerCard];
        cardAnim.player[1].Play("PokerDeal");
        cardAnim.banker[0].Play("PokerDeal");
        cardAnim.player[1].gameObject.transform.GetChild(0).GetComponent<Image>().sprite = pokerCardSpriteList[PlayerCard];
        cardAnim.banker[0].gameObject.transform.GetChild(0).GetComponent<Image>().sprite = pokerCardSpriteList[BankerCard];
        cardAnim.player[1].Play("overturn");
        cardAnim.playerCardTotal.SetActive(true);
        cardAnim.playerText.text = string.Empty + playerCardNum % 10;
        cardAnim.banker[0].Play("overturn");
        cardAnim.bankerCardTotal.SetActive(true);
        cardAnim.bankerText.text = string.Empty + bankerCardNum % 10;
        UnityEngine.Debug.LogWarning("換桌playrCard牌  " + PlayerCard + " 換桌bankerCard牌 " + BankerCard);
        UnityEngine.Debug.LogWarning("換桌playrCard點數" + pokerNumber[PlayerCard] + "換桌bankerCard點數" + pokerNumber[BankerCard]);
        lock_Area_Btn_Chips(false);
        waitDealTime();


    }
    void waitDealTime()
    {
        // waitTimeSwitch(true) is used for auto, following or no recorded stake; false, with the
        // raise text set, for a recorded player stake, checked first, or a banker stake.
        if (isAuto() || MirrorState == state.followMirroring)
        {
            alert.waitTimeSwitch(true);
            UnityEngine.Debug.LogWarning("isAuto||Mirror ");
        }
        else if (RebetRecord[(int)GameBetArea.player] > 0)
        {
            alert.waitTimeSwitch(false);
            alert.raiseText.text = idGetString("2300059");
            UnityEngine.Debug.LogWarning("RaisePlayer ");
        }
        else if (RebetRecord[(int)GameBetArea.banker] > 0)
        {
            alert.waitTimeSwitch(false);
            alert.raiseText.text = idGetString("2300058");
            UnityEngine.Debug.LogWarning("RaiseBanker ");
        }
        else
        {
            alert.waitTimeSwitch(true);
            UnityEngine.Debug.LogWarning("notRaise");

        }


    }
    IEnumerator startDealStep1(Dictionary<string, System.Object> data, bool isWait = false)
    {
        // Animates step 1. With isWait the seats are refreshed first and 3 s pass; then one card
        // per side is dealt 0.5 s apart, each lowering the shoe count, and turned over with its
        // point. It ends by locking betting, calling timeUpdate to restart the loop stopped at the
        // hand-off, and picking the raise prompt.
        RoundRecord++;
        if (isWait)
        {
            playerGidInfoProcessUpdate(data);
            yield return new WaitForSeconds(3.0f);
        }
        step1Timer.gameObject.SetActive(false);
        //Croupier->Shuffle ->Deal
        g15UI.croupierText.transform.parent.gameObject.SetActive(false);
        var OutComm = data["OuputComm"] as Dictionary<string, System.Object>;
        var result = data["Result"] as Dictionary<string, System.Object>;
        var tableGameResult = result["tableGameResult"] as Dictionary<string, System.Object>;
        int server_playerCard = (int)(long)tableGameResult["PlayerCard"];
        int server_bankerCard = (int)(long)tableGameResult["BankerCard"];
        G15GameAudio.SE_DealCard();

        cardAnim.player[1].Play("PokerDeal");
        CardsNumAdd(-1, false);
        yield return new WaitForSeconds(0.5f);
        G15GameAudio.SE_DealCard();

        cardAnim.banker[0].Play("PokerDeal");
        CardsNumAdd(-1, false);
        yield return new WaitForSeconds(0.5f);
        cardAnim.player[1].gameObject.transform.GetChild(0).GetComponent<Image>().sprite = pokerCardSpriteList[server_playerCard];
        cardAnim.banker[0].gameObject.transform.GetChild(0).GetComponent<Image>().sprite = pokerCardSpriteList[server_bankerCard];
        cardAnim.player[1].Play("overturn");
        G15GameAudio.SE_TurnoverCard();

        cardAnim.playerCardTotal.SetActive(true);
        playerCardNum = pokerNumber[server_playerCard];
        cardAnim.playerText.text = playerCardNum.ToString();

        yield return new WaitForSeconds(1.0f);
        cardAnim.banker[0].Play("overturn");
        G15GameAudio.SE_TurnoverCard();

        cardAnim.bankerCardTotal.SetActive(true);
        bankerCardNum = pokerNumber[server_bankerCard];
        cardAnim.bankerText.text = bankerCardNum.ToString();
        Debug.Log("階段0playrCard牌位為" + server_playerCard + "bankerCard牌位為" + server_bankerCard);
        Debug.Log("階段0playrCard點數為" + pokerNumber[server_playerCard] + "bankerCard點數為" + pokerNumber[server_bankerCard]);
        lock_Area_Btn_Chips(false);
        timeUpdate();
        waitDealTime();
    }


    IEnumerator startDealStep2(Dictionary<string, System.Object> data)
    {
        //Croupier->Shuffle ->Deal
        g15UI.croupierText.transform.parent.gameObject.SetActive(true);
        yield return new WaitForSeconds(4.0f);
        g15UI.croupierText.transform.parent.gameObject.SetActive(false);
        var OutComm = data["OuputComm"] as Dictionary<string, System.Object>;
        var result = data["Result"] as Dictionary<string, System.Object>;

        var tableGameResult = result["tableGameResult"] as Dictionary<string, System.Object>;
        List<int> server_playerCard = objToIntList((List<System.Object>)tableGameResult["PlayerCard"]);//[0]A[1]B
        List<int> server_bankerCard = objToIntList((List<System.Object>)tableGameResult["BankerCard"]);//[0]A[1]B
        List<int> PlayerList = objToIntList((List<System.Object>)tableGameResult["PlayerCardNumber"]);//[0]A[1]B
        List<int> BankerList = objToIntList((List<System.Object>)tableGameResult["BankerCardNumber"]);//[0]A[1]B
        int finalPlayerCardPoint = (int)(long)tableGameResult["PlayerCardPoint"];
        int finalBankerCardPoint = (int)(long)tableGameResult["BankerCardPoint"];
        int pairAreaStatus = (int)(long)tableGameResult["PairCardStatus"];
        int CardWinner = (int)(long)tableGameResult["Winner"];
        isResetCoin = (long)result["ResetCointPointList"];
        AllPlayerWinList = doubleLong((List<System.Object>)tableGameResult["WinBet"]);
        AllPlayerExtraWinBetList = doubleLong((List<System.Object>)tableGameResult["ExtraWinBet"]);
        // Each seat's net result is its WinBet row plus its ExtraWinBet row; an empty WinBet row
        // counts as 0.
        playerWinTotal = new List<long>();
        for (int i = 0; i < 7; i++)
        {
            //如果是空就add0
            if (AllPlayerWinList[i].Count == 0)
            {
                playerWinTotal.Add(0);
            }
            else
            {
                //有的話都總和起來
                long v1 = longAddTotal(AllPlayerWinList[i]) + longAddTotal(AllPlayerExtraWinBetList[i]);
                playerWinTotal.Add(v1);
            }

        }
        cardAnim.player[2].gameObject.transform.GetChild(0).GetComponent<Image>().sprite = pokerCardSpriteList[server_playerCard[1]];
        cardAnim.banker[1].gameObject.transform.GetChild(0).GetComponent<Image>().sprite = pokerCardSpriteList[server_bankerCard[1]];
        G15GameAudio.SE_DealCard();
        cardAnim.player[2].Play("PokerDeal");
        CardsNumAdd(-1, false);
        yield return new WaitForSeconds(0.5f);
        G15GameAudio.SE_DealCard();
        cardAnim.banker[1].Play("PokerDeal");
        CardsNumAdd(-1, false);
        yield return new WaitForSeconds(1.0f);
        G15GameAudio.SE_DrawCard();
        cardAnim.player[2].Play("Covershow");
        playerCardNum = PlayerList[0] + PlayerList[1];
        cardAnim.playerText.text = string.Empty + (playerCardNum % 10);

        yield return new WaitForSeconds(1.0f);
        G15GameAudio.SE_DrawCard();
        cardAnim.banker[1].Play("Covershow");
        bankerCardNum = BankerList[0] + BankerList[1];
        cardAnim.bankerText.text = string.Empty + (bankerCardNum % 10);
        yield return new WaitForSeconds(1.0f);
        if (server_playerCard.Count == 3)
        {
            Debug.Log("階段1playrCard 3牌數" + server_playerCard[0] + "," + server_playerCard[1] + "," + server_playerCard[2]);
            Debug.Log("階段1playrCard 點數為" + PlayerList[0] + "," + PlayerList[1] + "," + PlayerList[2]);
            cardAnim.player[0].gameObject.transform.GetChild(0).GetComponent<Image>().sprite = pokerCardSpriteList[server_playerCard[2]];
            cardAnim.player[0].Play("PokerDeal");
            CardsNumAdd(-1, false);
            yield return new WaitForSeconds(1.0f);
            cardAnim.player[0].Play("Covershow");
            yield return new WaitForSeconds(1.0f);
            cardAnim.player[0].Play("PokerPlayer3");
            playerCardNum = PlayerList[0] + PlayerList[1] + PlayerList[2];
            cardAnim.playerText.text = string.Empty + (playerCardNum % 10);

        }
        if (server_bankerCard.Count == 3)
        {
            Debug.Log("階段1bankerCard3牌數" + server_bankerCard[0] + "," + server_bankerCard[1] + "," + server_bankerCard[2]);
            Debug.Log("階段1playrCard 點數為" + BankerList[0] + "," + BankerList[1] + "," + BankerList[2]);
            cardAnim.banker[2].Play("PokerDeal");

            cardAnim.banker[2].gameObject.transform.GetChild(0).GetComponent<Image>().sprite = pokerCardSpriteList[server_bankerCard[2]];
            CardsNumAdd(-1, false);
            yield return new WaitForSeconds(1.0f);
            cardAnim.banker[2].Play("Covershow");
            yield return new WaitForSeconds(1.0f);
            cardAnim.banker[2].Play("PokerBanker3");
            bankerCardNum = BankerList[0] + BankerList[1] + BankerList[2];
            cardAnim.bankerText.text = string.Empty + (bankerCardNum % 10);
        }

        Debug.Log("S playr點數為" + finalPlayerCardPoint + "S banker點數為" + finalBankerCardPoint);
        Debug.Log("C playr點數為" + playerCardNum + "C banker點數為" + bankerCardNum);
        yield return new WaitForSeconds(1.0f);
        Debug.Log("card贏家   " + CardWinner);
        Debug.Log("pair贏家   " + pairAreaStatus);
        // The previous hand's marks are wiped before the pair and winner marks are set, and the
        // yield makes winShowResult start only after showResultAnimWinner has filled them.
        Array.Clear(winArea, 0, 5);
        showResultAnimPair(pairAreaStatus);
        yield return StartCoroutine(showResultAnimWinner(CardWinner));
        StartCoroutine(winShowResult());
        Debug.Log("2-End更新玩家錢=" + myGameMoney); //顯示全額
        otherStep2EndUpdateCoin(data);
        G15GameAudio.SE_Chips();
        yield return new WaitForSeconds(5.0f);
        waitServerClean = true;
        timeUpdate();
    }


    void step2EndUIOpen()
    {
        // Reopens controls for a new round: auto keeps everything locked, following opens only
        // mirror, and manual play unlocks the areas and enables rebet only when the last round had
        // a bet.
        roundEndAlert();
        checkChipsLock();
        if (isAuto())
        {
            lock_Area_Btn_Chips(false);
        }
        else if (MirrorState == state.followMirroring)
        {
            fiveBetCS.LockAllArea(false);
            lockMainGameBtn(false, true, false, false);
        }
        else
        {
            fiveBetCS.BtnInteractable(true);
            fiveBetCS.LockAllArea(true);
            if (autoString != state.choose)
            {
                g15UI.autoBtn.interactable = true;
            }
            bool BetCheck = checkHaveBet(RebetRecord);
            if (BetCheck)
            {
                lockMainGameBtn(false, true, true, true);
            }
            else
            {
                lockMainGameBtn(false, true, true, false);
            }
        }
    }


    void step1StartUpdate(Dictionary<string, System.Object> data)
    {
        // Step-1 hand-off from timerCountDown: reads the local seat, balance and bets from the
        // server and updates mirror state before startDealStep1 runs. When following and the
        // server placed a mirror bet, the copied bet flies to each area; with no mirror bet, a
        // missing target means the leader left, otherwise the MR message shows and the target is
        // cleared.
        changTableIsLock();
        var OutComm = data["OuputComm"] as Dictionary<string, System.Object>;
        var result = data["Result"] as Dictionary<string, System.Object>;

        var tableGameResult = result["tableGameResult"] as Dictionary<string, System.Object>;
        var PlayerInfo = result["BaccaratPlayerInfo"] as Dictionary<string, System.Object>;
        var gidKeyInfo = PlayerInfo[fantasySelfGid.ToString()] as Dictionary<string, System.Object>;

        selfPos = (int)(long)gidKeyInfo["SeatIdx"];
        gidList = objToLongList((List<System.Object>)result["GIDList"]);
        //我的資訊
        int seatPos = (int)(long)gidKeyInfo["SeatIdx"];

        var Avatar = (string)gidKeyInfo["FB"];
        int mirrorBet = (int)(long)gidKeyInfo["mirrorBet"];
        myOriginalCoin = (long)gidKeyInfo["Coin"];
        playerWager[seatPos].TotalBet = (long)gidKeyInfo["TotalBet"];


        mirrorRound = (int)(long)gidKeyInfo["mirrorBetRound"];
        MirrorTextProcess();
        string mirrorTarget = MirrorCS.mirrorGID.ToString();
        playerWager[selfPos].BetInfo = objToLongList((List<System.Object>)gidKeyInfo["BetInfo"]);
        playerWager[selfPos].RaiseBetInfo = objToLongList((List<System.Object>)gidKeyInfo["RaiseBetInfo"]);
        playerWager[selfPos].extraBetInfo = objToLongList((List<System.Object>)gidKeyInfo["extraBetInfo"]);


        #region 建立自身與其他Player資訊
        getMyCoin(data);
        #endregion
        #region 我有跟隨 正確劃籌碼

        if (isMirror())
        {
            if (mirrorBet > 0)
            {
                if (PlayerInfo.ContainsKey(mirrorTarget))
                {
                    for (int ggg = 0; ggg < (int)GameBetArea.all; ggg++)
                    {
                        StartCoroutine(continuousShoot(playerWager[selfPos].BetInfo[ggg], selfPos, ggg));
                    }
                }

            }
            else if (mirrorBet == 0)
            {
                if (!PlayerInfo.ContainsKey(mirrorTarget))
                {
                    mirrorPlayerLeave();
                }
                else
                {
                    lack_mingle_mirror("MR");
                    MirrorCS.mirrorGID = 0;
                    MirrorTextProcess("Cancel");
                }
            }
        }
        #endregion
        oneStep = startDealStep1(data, true);
        StartCoroutine(oneStep);
    }


    void step2StartUpdate(Dictionary<string, System.Object> data)
    {
        // Step-2 hand-off: for every other seat, each area whose raise grew flies the increase,
        // e.g. a raise from 0 to 2,000 sends 2,000, and the seat shows oldPlayerCoin minus all its
        // raises. The local entry only refreshes seat, balance and counters. Mirror handling
        // matches step1StartUpdate, then startDealStep2 runs.
        var result = data["Result"] as Dictionary<string, System.Object>;
        var OutComm = data["OuputComm"] as Dictionary<string, System.Object>;
        var tableGameResult = result["tableGameResult"] as Dictionary<string, System.Object>;
        var PlayerInfo = result["BaccaratPlayerInfo"] as Dictionary<string, System.Object>;
        gidList = objToLongList((List<System.Object>)result["GIDList"]);

        var ga = PlayerInfo[fantasySelfGid.ToString()] as Dictionary<string, System.Object>;
        int mirrorBet = (int)(long)ga["mirrorBet"];
        #region 其他人加注動畫
        for (int i = 0; i < gidList.Count; i++)
        {
            if (gidList[i] == fantasySelfGid)
            {
                List<int> BetInfo = objToIntList((List<System.Object>)ga["BetInfo"]);
                List<int> RaiseBetInfo = objToIntList((List<System.Object>)ga["RaiseBetInfo"]);

                selfPos = (int)(long)ga["SeatIdx"];
                myOriginalCoin = (long)ga["Coin"];
                playerWager[selfPos].TotalBet = (long)ga["TotalBet"];
                int autoBetRound = (int)(long)ga["autoBetRound"];
                mirrorRound = (int)(long)ga["mirrorBetRound"];
                Debug.Log("Step2仿效" + mirrorRound + "autoBetRound" + autoBetRound);
            }
            else if (gidList[i] > 0)
            {

                //特指其他玩家 從server請求

                var otherPlayer = PlayerInfo[gidList[i].ToString()] as Dictionary<string, System.Object>;


                List<long> BetInfo = objToLongList((List<System.Object>)otherPlayer["BetInfo"]);
                List<long> RaiseBetInfo = objToLongList((List<System.Object>)otherPlayer["RaiseBetInfo"]);
                for (int j = 0; j < 5; j++)
                {
                    long Sub = RaiseBetInfo[j] - playerWager[i].RaiseBetInfo[j];
                    if (RaiseBetInfo[j] > playerWager[i].RaiseBetInfo[j])
                    {

                        playerWager[i].BetInfo = BetInfo;
                        playerWager[i].RaiseBetInfo = RaiseBetInfo;
                        Debug.LogWarning("他的加產" + BetInfo[j] + "gap" + Sub);
                        StartCoroutine(continuousShoot(Sub, i, j));
                        playerSeat[i].seatCoinText.text = transFormKMBChips((oldPlayerCoin[i] - longAddTotal(RaiseBetInfo)), 0);
                    }
                }
            }
        }
        #endregion
        if (isMirror())
        {
            string mirrorTarget = MirrorCS.mirrorGID.ToString();
            #region 我有跟隨 正確劃籌碼

            if (mirrorBet > 0)
            {
                if (PlayerInfo.ContainsKey(mirrorTarget))
                {
                    List<long> RaiseBetInfo = objToLongList((List<System.Object>)ga["BetInfo"]);
                    List<long> extraBetInfo = objToLongList((List<System.Object>)ga["RaiseBetInfo"]);
                }

            }
            #endregion
            else if (mirrorBet == 0)
            {
                if (!PlayerInfo.ContainsKey(mirrorTarget))
                {
                    mirrorPlayerLeave();
                }
                else
                {
                    lack_mingle_mirror("MR");
                    MirrorCS.mirrorGID = 0;
                    MirrorTextProcess("Cancel");

                }
            }
        }
        twoStep = startDealStep2(data);
        StartCoroutine(twoStep);
    }
    //收尾
    void otherStep2EndUpdateCoin(Dictionary<string, System.Object> data)
    {
        // Round end: the balance becomes the Coin from the step-2 data, the history row is added
        // and other seats show their Coin unchanged.
        myGameMoney = myOriginalCoin;
        playerSeat[selfPos].seatCoinText.text = transFormKMBChips(myOriginalCoin, 0);
        var OutComm = data["OuputComm"] as Dictionary<string, System.Object>;
        var result = data["Result"] as Dictionary<string, System.Object>;
        var tableGameResult = result["tableGameResult"] as Dictionary<string, System.Object>;
        var PlayerInfo = result["BaccaratPlayerInfo"] as Dictionary<string, System.Object>;

        gidList = objToLongList((List<System.Object>)result["GIDList"]);
        var historyNow = objToIntList((List<System.Object>)result["lastHistory"]);
        record.finalHistory(historyNow);

        for (int i = 0; i < gidList.Count; i++)
        {
            if (gidList[i] > 0 & gidList[i] != (fantasySelfGid))
            {
                var otherPlayer = PlayerInfo[gidList[i].ToString()] as Dictionary<string, System.Object>;
                var CoinInfo = (long)otherPlayer["Coin"];
                playerSeat[i].playerName.text = otherPlayer["PlayerName"].ToString();
                playerSeat[i].seatCoinText.text = transFormKMBChips(CoinInfo, 0);
            }
        }
    }
    void shoWinAnimal(int area)
    {
        // Areas below the tie index show the first animal, those above it the second; the tie
        // itself shows neither.
        winAnimal[0].SetActive(false);
        winAnimal[1].SetActive(false);
        if (area < (int)GameBetArea.tieWager)
        {
            winAnimal[0].SetActive(true);
        }
        else if (area > (int)GameBetArea.tieWager)
        {
            winAnimal[1].SetActive(true);
        }
    }
    IEnumerator winShowResult()
    {
        // Lights winning areas, plus the own-win light when the local player bet there, which sets
        // previousWin. Then, for every seat and area with a bet, chips fly to the seat on a win or
        // return and to the dealer otherwise. Net results show for 3 s: +1.2K for a gain, and a
        // loss prints its absolute amount after the minus sign.
        for (int i = 0; i < (int)GameBetArea.all; i++)
        {
            if (winArea[i] == string.Empty)
            {
                continue; //不是贏家
            }
            if (winArea[i] == "win")
            {
                if (playerWager[selfPos].BetInfo[i] > 0)
                {
                    winnerLight[0].SetActive(true);
                    shoWinAnimal(i);
                    previousWin = true;
                }

                winnerLight[i + 1].SetActive(true);
            }
        }
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < (int)GameBetArea.all; j++)
            {
                if (playerWager[i].TotalBetInfo[j] > 0)
                {
                    myTotal[j].transform.parent.gameObject.SetActive(false);
                    allTotal[j].gameObject.SetActive(false);
                    #region Bet->分數轉換 與控制->效果與背景

                    if ((winArea[j] == "win" || winArea[j] == "back"))
                    {
                        StartCoroutine(winShowMove(j, i));
                    }
                    else
                    {
                        StartCoroutine(showMoveLose(j, i));
                    }



                    #endregion
                }
            }
            if (playerWinTotal[i] > 0)
            {
                if (i == selfPos)
                {
                    G15GameAudio.SE_Win();
                }
                else
                {
                    G15GameAudio.SE_Lose();
                }

                playerSeat[i].winObject.text = "+" + transFormKMBChips(playerWinTotal[i], 0);
                playerSeat[i].winObject.transform.parent.gameObject.SetActive(true);
                playerSeat[i].loseObject.transform.parent.gameObject.SetActive(false);

            }
            else if (playerWinTotal[i] < 0)
            {
                playerSeat[i].loseObject.text = "-" + transFormKMBChips(playerWinTotal[i], 0);
                playerSeat[i].winObject.transform.parent.gameObject.SetActive(false);
                playerSeat[i].loseObject.transform.parent.gameObject.SetActive(true);
            }

        }
        yield return new WaitForSeconds(3f);
        for (int i = 0; i < 7; i++)
        {
            playerSeat[i].clear_Winlose();
        }


    }
    IEnumerator showResultAnimWinner(int winner)
    {
        yield return null;
        var winnerAnim = g15UI.PokerArea.GetComponent<Animator>();
        // On a tie player and banker are marked back and only tie is marked as won.
        switch (winner)//牌局贏家 0:閒 1:莊 2:和
        {
            case 0:
                winArea[(int)GameBetArea.player] = "win";
                winnerAnim.Play("WINPlayer");
                break;
            case 1:
                winArea[(int)GameBetArea.banker] = "win";
                winnerAnim.Play("WINBanker");
                break;
            case 2: //和
                winArea[(int)GameBetArea.player] = "back";
                winArea[(int)GameBetArea.tieWager] = "win";
                winArea[(int)GameBetArea.banker] = "back";
                pairAnimSpawn("Wintie", 2.0f);
                break;
        }


    }
    void showResultAnimPair(int winner)
    {

        float destroyTIme = 4.0f;
        // Status 0 and 1 each mark one pair area as won; status 2 plays both animations.
        switch (winner)//对子贏家 0:閒 1:莊 2:都有
        {
            case 0:
                winArea[(int)GameBetArea.player_Pair] = "win";
                pairAnimSpawn("Winpair", destroyTIme);
                break;
            case 1:
                winArea[(int)GameBetArea.banker_Pair] = "win";
                pairAnimSpawn("Winpair2", destroyTIme);

                break;
            case 2:
                pairAnimSpawn("Winpair", destroyTIme);
                pairAnimSpawn("Winpair2", destroyTIme);
                break;
        }
    }

    void pairAnimSpawn(string animName = "", float destroyTime = 0)
    {
        // The spawned animation object is destroyed after destroyTime seconds; the default 0
        // removes it straight away.
        GameObject showAnimObj = GameObject.Instantiate(g15UI.pairAnimObject);
        showAnimObj.transform.SetParent(g15UI.PokerArea.transform);
        showAnimObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        showAnimObj.GetComponent<Animator>().Play(animName);
        Destroy(showAnimObj, destroyTime);
    }
    #endregion
    #region UI改變設定 
    void closeAllWinLight()
    {
        for (int i = 0; i < winnerLight.Count; i++)
        {
            winnerLight[i].SetActive(false);
        }
    }
    void closeAllChipsMark()
    {//關閉所有籌碼的勾勾
        for (int i = 0; i < 4; i++)
        {
            var objChipsMS = g15UI.chipsButton[i].transform.Find("Checkmark").gameObject;
            objChipsMS.SetActive(false);
        }
    }
    void reSetChipsAndMark()
    {
        closeAllChipsMark();
        g15UI.chipsButton[0].transform.Find("Checkmark").gameObject.SetActive(true);
        chooseChipsID = 0;
    }
    void CardsNumAdd(int sub, bool isReplace = false)
    {
        // isReplace sets the shoe count outright; otherwise sub is added, with -1 passed for each
        // dealt card.
        if (isReplace)
        {
            tableCardsNum = sub;
        }
        else
        {
            tableCardsNum = tableCardsNum + sub;
        }
        g15UI.cardsText.text = (tableCardsNum).ToString();
    }
    #endregion
    #region UI鎖控制器
    void coinPosTextChang()
    {
        // Moves each own-amount label half a unit below the local seat's area in world space, so
        // selfPos must already be set.
        for (int i = 0; i < 5; i++)
        {
            float posX = playerAreaCS[selfPos].AreaObject[i].transform.position.x;
            float posY = playerAreaCS[selfPos].AreaObject[i].transform.position.y - 0.5f;
            myTotal[i].transform.parent.position = new Vector2(posX, posY);
        }
    }
    void stepforceClose()
    {

        // Ends a step on the client: counters go to zero, the raise prompt and mirror picker close
        // and all betting controls lock.
        step1Timer.timerTxt.text = 0.ToString();
        alert.timeText.text = string.Empty;
        step1Timer.timerbar.fillAmount = 0;
        alert.raiseTime.SetActive(false);
        MirrorCS.CancelIcon();
        MirrorCS.mingleUI.SetActive(false);
        lock_Area_Btn_Chips(false);
        return;
    }
    void lock_Area_Btn_Chips(bool isOpen)
    {
        // false locks and true unlocks the areas and all four main buttons together.
        fiveBetCS.LockAllArea(isOpen);
        lockMainGameBtn(isOpen, isOpen, isOpen, isOpen);
    }
    void lockMainGameBtn(bool? clearBtn = null, bool? mirrorBtn = null, bool? autoBtn = null, bool? reBetBtn = null)
    {
        // null leaves a button unchanged; the arguments are clear, mirror, auto and rebet in that
        // order.
        if (clearBtn != null)
        {
            g15UI.clearBtn.interactable = (bool)clearBtn;
        }
        if (mirrorBtn != null)
        {
            g15UI.mirrorBtn.interactable = (bool)mirrorBtn;
        }
        if (autoBtn != null)
        {

        }
        if (reBetBtn != null)
        {
            g15UI.reBetBtn.interactable = (bool)reBetBtn;
        }
    }
    void alertClose()
    {
        // Closing the alert allows bets again and re-enables table switching only when no bet is
        // down.
        alert.objCoinLack.SetActive(false);
        hasUIVisibleNotBet = false;
        if (!isBet())
        {
            g15UI.switchTableBtn.interactable = true;
        }
    }
    #endregion
    #region 連線初始化
    void stepStartLock(long firstTime, long secondTime, long serverRealTime)
    {
        // Sets the UI for the server's step at entry or table change. Schedule uses a 6 s margin:
        // step end 1,000,020 at server time 1,000,000 leaves 14 s, and with none left everything
        // locks. Deal1 uses 3 s and only shows raise time under 11. Deal2 masks the table and sets
        // waitServerClean so polls wait for the next round.
        switch (serverStep)
        {
            case (int)GameStep.schedule:
                serverNowGameTime = firstTime - serverRealTime - 6;
                Debug.LogWarning("Enter Game Start Time=" + serverNowGameTime);
                if (serverNowGameTime > 0)
                {
                    step1Timer.timerTxt.text = serverNowGameTime.ToString();
                    step1Timer.gameObject.SetActive(true);
                    step1Timer.timerbar.fillAmount = (float)((decimal)serverNowGameTime / (new decimal(15)));
                    alert.raiseTime.SetActive(false);
                    g15UI.waitMask.SetActive(false);
                    fiveBetCS.LockAllArea(true);
                    lockMainGameBtn(true, true, true);
                }
                else if (serverNowGameTime <= 0)
                {
                    stepforceClose();
                    return;
                }
                break;
            case (int)GameStep.deal1:
                serverNowGameTime = secondTime - serverRealTime - 3;
                if ((serverNowGameTime > 0) & (serverNowGameTime < 11))
                {
                    step1Timer.gameObject.SetActive(false);
                    alert.timeText.text = serverNowGameTime.ToString();
                    lock_Area_Btn_Chips(false);
                }
                Debug.LogWarning("Enter Game Start Time1=" + serverNowGameTime);
                break;
            case (int)GameStep.deal2:
                g15UI.waitMask.SetActive(true);
                lock_Area_Btn_Chips(true);
                Debug.LogWarning("Enter Game Start Time2=" + serverNowGameTime);
                waitServerClean = true;
                timeUpdate();
                break;
        }

    }


    #endregion
    #region 換桌功能
    IEnumerator changeTableStart(int tableLevel)
    {
        // Stops the deal coroutines, clears chips and cards and stops polling, then after 3 s
        // resets the table state and requests the new level with command 12007; the reply goes to
        // tableCommndCheck.
        MirrorCS.mirrorGID = 0;
        g15UI.clearBtn.interactable = false;
        StopCoroutine("winShowResult");
        StopCoroutine(oneStep);
        StopCoroutine(twoStep);
        Debug.LogWarning("成功停止");
        destroyPlayerArea("All", -1);
        circleLoading = true;
        alert.Circle.SetActive(true);
        cardAnim.clearAllCards();
        yield return new WaitForSeconds(3.0f);
        newTableClean();
        StopCoroutine("winShowResult");

        StopCoroutine(oneStep);
        StopCoroutine(twoStep);
        Debug.LogWarning("成功停止");
        netG15Service.sendChangTable(tableLevel, 12007);
    }

    IEnumerator circleConutDownClose(float time)
    {
        // Closes the loading circle after time seconds, lets polling run again and restarts it
        // with timeUpdate; RoundRecord starts over from 0.
        checkChipsLock();
        yield return new WaitForSeconds(time);
        alert.Circle.SetActive(false);
        circleLoading = false;
        RoundRecord = 0;
        timeUpdate();
    }
    void tableCommndCheck(Dictionary<string, System.Object> data)
    {

        // Rebuilds the table from the change reply much as baccaratEnter does, then reopens after
        // 2 s. An empty Result leaves the session, and arriving during step 1 shows the first
        // cards at once through noTimeStep1.
        resetAssignPlayer("All", -1);

        var OutComm = data["OuputComm"] as Dictionary<string, System.Object>;
        var Dat = OutComm["Data"] as Dictionary<string, System.Object>;
        var result = data["Result"] as Dictionary<string, System.Object>;//伺服器送來的Json資料
        #region 伺服器資訊
        if (result.Count == 0)
        {
            StartCoroutine(disConnect.disconnectLeave());
            Debug.LogWarning("換桌失敗，請檢查連線狀態result" + result);
            return;
        }

        var tableGameResult = result["tableGameResult"] as Dictionary<string, System.Object>;
        var BaccaratPlayerInfo = result["BaccaratPlayerInfo"] as Dictionary<string, System.Object>;
        var history = doubleInt((List<System.Object>)Dat["History"]);
        var historySummary = objToIntList((List<System.Object>)Dat["HistorySummary"]);
        record.changTableHistory(history, historySummary);

        changeCoinPointList(objToLongList((List<System.Object>)result["CointPointList"]));
        gidList = objToLongList((List<System.Object>)result["GIDList"]);
        CardsNumAdd((int)(long)result["cards"], true);
        Dictionary<string, System.Object> selfGidInfo = BaccaratPlayerInfo[fantasySelfGid.ToString()] as Dictionary<string, System.Object>;
        selfPos = (int)(long)selfGidInfo["SeatIdx"];

        playerSeat[selfPos].openPlayerImage("Self");
        coinPosTextChang();
        myOriginalCoin = (long)selfGidInfo["Coin"];
        long nowTestCoin = myOriginalCoin - playerWager[selfPos].TotalBet;
        getMyCoin(data);//顯示真實金額 

        List<long> BetInfo = objToLongList((List<System.Object>)selfGidInfo["BetInfo"]);
        List<long> RaiseBetInfo = objToLongList((List<System.Object>)selfGidInfo["RaiseBetInfo"]);
        List<long> extraBetInfo = objToLongList((List<System.Object>)selfGidInfo["extraBetInfo"]);
        playerWager[selfPos].TotalBet = (long)selfGidInfo["TotalBet"];
        playerWager[selfPos].BetInfo = BetInfo;
        playerWager[selfPos].RaiseBetInfo = RaiseBetInfo;
        playerWager[selfPos].extraBetInfo = extraBetInfo;
        allPlayerTotalInfo();
        mirrorRound = (int)(long)selfGidInfo["mirrorBetRound"];
        var tableFirstStepResultTime = (long)result["tableFirstStepResultTime"];
        var tableNextResultTime = (long)result["tableNextResultTime"];
        var serverTime = (long)result["ServerTime"];
        serverStep = (long)result["step"];
        tableLevel = (int)(long)selfGidInfo["TableLevel"];
        #endregion
        //更改桌面或介面
        newTableChipsGet(tableLevel);
        stepStartLock(tableFirstStepResultTime, tableNextResultTime, serverTime);
        //更新桌面情狀
        if (serverStep == (int)GameStep.deal1)
        {
            stepforceClose();
            step1BetInfoRecord();//沒下單就不記錄,記錄單一下注
            noTimeStep1(data);
        }
        StartCoroutine(circleConutDownClose(2.0f));
    }
    void changTableBtnImg(bool open)
    {
        // true shows the table picker and the second icon; false hides the picker and shows the
        // first icon.
        g15UI.switchTableBtn.transform.GetChild(0).gameObject.SetActive(!open);
        g15UI.switchTableBtn.transform.GetChild(1).gameObject.SetActive(open);
        g15UI.tableUIObj.SetActive(open);
    }
    void switchTable()
    {//玩家按下下注後，台桌鎖定

        // The first click opens the picker and locks betting; the next click closes it, unlocking
        // betting again only inside the betting window.
        if (!(g15UI.tableUIObj.activeSelf))
        {
            lock_Area_Btn_Chips(false);
            changTableBtnImg(true);
        }
        else if (isStep1())
        {
            lock_Area_Btn_Chips(true);
            g15UI.reBetBtn.interactable = false;
            changTableBtnImg(false);
        }
        else
        {
            changTableBtnImg(false);
        }




    }
    bool isStep1()
    {
        UnityEngine.Debug.LogWarning("serverNowGameTime" + serverNowGameTime + " serverStep:" + serverStep + " cDealStep:" + hasDeal);
        // Betting window: the server is in schedule and time is left.
        if ((serverStep == (int)GameStep.schedule) & (serverNowGameTime > 0))
        {
            return true;
        }
        return false;
    }
    bool isStep2()
    {
        // Raise window: the first cards have been handled and time is left.
        if ((hasDeal == 1) & (serverNowGameTime > 0))
        {
            return true;
        }
        return false;

    }
    void newTableClean()
    {

        // Forgets the hand in progress so the new table starts from the schedule state.
        hasDeal = 0;
        playerCardNum = 0;
        bankerCardNum = 0;
        previousWin = false;
        changTableBtnImg(false);
        MirrorCS.closeAllPlayerObj();
        clearAssignText("All", -1);
        cardAnim.clearAllCards();
        closeAllWinLight();
        g15UI.croupierText.transform.parent.gameObject.SetActive(false);

    }

    void newTableChipsGet(int Table)
    {

        // Table levels 0-2 use chip sprites 0-3, 4-7 and 8-11. Each chip button gets a click
        // listener here, and labels, the default chip and maxBet come from serverChipsList, so
        // changeCoinPointList must run first.
        TablesImageChang(Table);
        switch (Table)
        {
            case 0:
                for (int i = 0; i < 4; i++)
                {
                    g15UI.chipsButton[i].transform.GetComponent<Image>().sprite = chipsImageList[i];
                    g15UI.chipsObjectList[i].transform.GetComponent<Image>().sprite = chipsImageList[i];
                }
                step1Timer.switchStartTxtImg(0);
                break;
            case 1:
                for (int i = 0; i < 4; i++)
                {
                    g15UI.chipsButton[i].transform.GetComponent<Image>().sprite = chipsImageList[(i + 4)];
                    g15UI.chipsObjectList[i].transform.GetComponent<Image>().sprite = chipsImageList[(i + 4)];
                }
                step1Timer.switchStartTxtImg(1);

                break;
            case 2:
                for (int i = 0; i < 4; i++)
                {
                    g15UI.chipsButton[i].transform.GetComponent<Image>().sprite = chipsImageList[(i + 8)];
                    g15UI.chipsObjectList[i].transform.GetComponent<Image>().sprite = chipsImageList[(i + 8)];
                }
                step1Timer.switchStartTxtImg(2);
                break;

        }
        for (int i = 0; i < 4; i++)
        {
            int temp = i;
            g15UI.chipsButton[temp].onClick.AddListener(() =>
            {
                changChips(temp);
            });
            g15UI.chipsButton[temp].transform.GetChild(0).GetComponent<Text>().text = string.Empty + transFormKMBChips(serverChipsList[temp], 1);
            g15UI.chipsObjectList[temp].transform.GetChild(0).GetComponent<Text>().text = string.Empty + transFormKMBChips(serverChipsList[temp], 1);

        }
        chooseChipsID = 0;
        maxBet = serverChipsList[3];
        g15UI.betMaxMinText.text = transFormKMBChips(serverChipsList[0], 1) + "~" + transFormKMBChips(serverChipsList[3], 1);
    }
    void openPayTable()
    {
        // Toggles the pay table's visibility.
        g15UI.payTable.SetActive(!g15UI.payTable.activeSelf);
    }
    #endregion
    void chipsBtnSwitch(bool? zero = null, bool? one = null, bool? two = null, bool? three = null)
    {
        // null leaves that chip button as it is.
        if (zero != null)
        {
            g15UI.chipsButton[0].interactable = (bool)zero;
        }
        if (one != null)
        {
            g15UI.chipsButton[1].interactable = (bool)one;
        }
        if (two != null)
        {
            g15UI.chipsButton[2].interactable = (bool)two;
        }
        if (three != null)
        {
            g15UI.chipsButton[3].interactable = (bool)three;

        }
    }
    bool isBet()
    {

        // True when the local player has any step-1 bet down.
        var check = playerWager[selfPos].BetInfo;
        if (checkHaveBet(check))
        {
            return true;
        }
        return false;
    }
    bool changTableIsLock()
    {
        //只要有進行點擊就會Lock
        g15UI.switchTableBtn.interactable = false;
        if (isMirror() || isAuto() || isBet())
        {
            return false;
        }
        else
        {
            g15UI.switchTableBtn.interactable = true;
            return true;
        }
    }
    void mingleLockYes(bool Cancel = false)
    {

    }

    void raiseBet(string condition)
    {
        // "yes" raises by the step-1 stake when the balance is strictly larger: that area's
        // RaiseBetInfo is set and sent as 12003, and the area is redrawn at twice the stake, e.g.
        // 500 becomes a 1,000 stack. "no" only closes the prompt.
        switch (condition)
        {
            case "yes":

                alert.waitTimeSwitch(true);
                if (myGameMoney > step1Coin)
                {
                    playerAreaCS[selfPos].DestroyChildObj(step1RaiseArea);
                    playerWager[selfPos].RaiseBetInfo[step1RaiseArea] = step1Coin;
                    playerWager[selfPos].coinStackY[step1RaiseArea] = 0;
                    string sendMsg = Json.Serialize(playerWager[selfPos].RaiseBetInfo);
                    netG15Service.sendAreaBet(sendMsg, 12003);
                    long showRaiseCoin = step1Coin * 2;
                    generateSpecifyStack(showRaiseCoin, step1RaiseArea, selfPos);

                }
                else
                {
                    messageCoinLacking(idGetString("2300055"));
                }
                break;
            case "no":

                alert.waitTimeSwitch(true);

                break;
        }
    }
    long getMyCoin(Dictionary<string, System.Object> data)
    {
        // The balance is Coin minus TotalBet from the server, e.g. 10,000 and 1,500 give 8,500;
        // selfPos is refreshed too. Always returns 0.
        var result = data["Result"] as Dictionary<string, System.Object>;
        var tableGameResult = result["tableGameResult"] as Dictionary<string, System.Object>;
        var PlayerInfo = result["BaccaratPlayerInfo"] as Dictionary<string, System.Object>;
        var gidKeyInfo = PlayerInfo[fantasySelfGid.ToString()] as Dictionary<string, System.Object>;
        selfPos = (int)(long)gidKeyInfo["SeatIdx"];
        playerWager[selfPos].TotalBet = (long)gidKeyInfo["TotalBet"];
        myOriginalCoin = (long)gidKeyInfo["Coin"];
        long totalBet = (long)gidKeyInfo["TotalBet"];
        myGameMoney = myOriginalCoin - totalBet;
        Debug.LogWarning("getMyCoin=" + myGameMoney + "目前賭注" + playerWager[selfPos].TotalBet);
        playerSeat[selfPos].seatCoinText.text = transFormKMBChips(myGameMoney, 0);
        return 0;
    }
    long areaTotal(int area)
    {
        // Sum of TotalBetInfo for one area over all seven seats; allPlayerTotalInfo must run first
        // or the figure is stale.
        long numTotal = 0;
        for (int i = 0; i < 7; i++)
        {
            numTotal += (playerWager[i].TotalBetInfo)[area];
        }
        return numTotal;
    }
    void allPlayerTotalInfo()
    {
        // Recomputes TotalBetInfo for every seat and area from its three parts.
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                long b = playerWager[i].BetInfo[j];
                long r = playerWager[i].RaiseBetInfo[j];
                long e = playerWager[i].extraBetInfo[j];
                playerWager[i].TotalBetInfo[j] = b + r + e;
            }
        }
    }
    IEnumerator winShowMove(int winArea, int pos)
    {
        // Moves the whole area object to the seat and shrinks it; after 2 real-time seconds, not
        // scaled by timeScale, the chips are destroyed and the area returns to its recorded
        // position and scale.
        float posX = playerTransform[pos].transform.localPosition.x;
        float posY = playerTransform[pos].transform.localPosition.y;
        /*   + "x|y属性:对象X和Y的坐标，表示它的目标位置
         +"Time属性:表示动画需要的时间
         + "Onstart属性:动画开始时执行。      指定要调用的目标方法和调用方法的选项。
         +"Onstarttparams属性:动画开始时调用方法传递的参数
         + "Onupdate属性:动画过程中执行。
         +"Onupdatetargetd属性:动画过程中执行的目标对象
         + "Onupdateparams属性:动画过程中调用方法传递的参数
         + "Oncomplete属性:动画结束时执行的方法的名称
         + "Oncompleteparama属性:动画结束时调用方法传递的参数
         */
        iTween.MoveTo(playerAreaCS[pos].AreaObject[winArea],
        iTween.Hash("islocal", true, "x", posX, "y", posY,
        "Time", 1.5f, "oncompletetarget", this.gameObject));
        iTween.ScaleTo(playerAreaCS[pos].AreaObject[winArea],
        iTween.Hash("islocal", true, "x", 0.5f, "y", .5f, "Time", .5f));
        yield return new WaitForSecondsRealtime(2);
        foreach (Transform child in playerAreaCS[pos].AreaObject[winArea].transform)
        {
            Destroy(child.gameObject);
        }
        playerAreaCS[pos].AreaObject[winArea].transform.localPosition = playerAreaCS[pos].vec3[winArea];
        playerAreaCS[pos].AreaObject[winArea].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

    }
    IEnumerator showMoveLose(int loseArea, int pos)
    {
        // Same as winShowMove, but the chips go to the dealer position.
        float posX = dealerPos.localPosition.x;
        float posY = dealerPos.localPosition.y;
        /*   + "x|y属性:对象X和Y的坐标，表示它的目标位置
         +"Time属性:表示动画需要的时间
         + "Onstart属性:动画开始时执行。      指定要调用的目标方法和调用方法的选项。
         +"Onstarttparams属性:动画开始时调用方法传递的参数
         + "Onupdate属性:动画过程中执行。
         +"Onupdatetargetd属性:动画过程中执行的目标对象
         + "Onupdateparams属性:动画过程中调用方法传递的参数
         + "Oncomplete属性:动画结束时执行的方法的名称
         + "Oncompleteparama属性:动画结束时调用方法传递的参数
         */
        iTween.MoveTo(playerAreaCS[pos].AreaObject[loseArea],
        iTween.Hash("islocal", true, "x", posX, "y", posY,
        "Time", 1.5f, "oncompletetarget", this.gameObject));
        iTween.ScaleTo(playerAreaCS[pos].AreaObject[loseArea],
        iTween.Hash("islocal", true, "x", 0.5f, "y", .5f, "Time", .5f));
        yield return new WaitForSecondsRealtime(2);

        foreach (Transform child in playerAreaCS[pos].AreaObject[loseArea].transform)
        {
            Destroy(child.gameObject);
        }
        playerAreaCS[pos].AreaObject[loseArea].transform.localPosition = playerAreaCS[pos].vec3[loseArea];
        playerAreaCS[pos].AreaObject[loseArea].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }
    IEnumerator continuousShoot(long specifyMoney, int player, int area)
    {
        // Flies the added amount, then recomputes totals and redraws the full stack from
        // TotalBetInfo so the pile shows the new total. Zero or negative amounts do nothing.
        if (specifyMoney <= 0)
        {
            yield break;
        }
        StartCoroutine(justShoot(specifyMoney, player, area));
        allPlayerTotalInfo();
        playerAreaCS[player].DestroyChildObj(area);
        playerWager[player].coinStackY[area] = 0;
        generateSpecifyStack(playerWager[player].TotalBetInfo[area], area, player);
    }
    IEnumerator justShoot(long specifyMoney, int player, int area)
    {
        // Spawns flying chips for an amount, smallest value first, one per frame. Each is
        // destroyed 0.3 s after the following frame, before its 0.5 s move ends, so these are only
        // an effect and the stack is drawn by the caller.
        List<long> spawnChips = new List<long>();
        spawnChips = ruleChipsAnalysis(specifyMoney, serverChipsList);
        for (int startZhecksScore = 0; startZhecksScore < spawnChips.Count; startZhecksScore++)
        {
            for (int oneZheckScore = 0; oneZheckScore < spawnChips[startZhecksScore]; oneZheckScore++)
            {
                GameObject chips = GameObject.Instantiate(g15UI.chipsObjectList[startZhecksScore]);
                chips.SetActive(true);
                chips.transform.SetParent(playerTransform[player].transform.parent);
                chips.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                chips.transform.localPosition = playerTransform[player].transform.localPosition;
                float posX = playerAreaCS[player].AreaObject[area].transform.localPosition.x;
                float posY = playerAreaCS[player].AreaObject[area].transform.localPosition.y + 1 + (playerWager[selfPos].coinStackY[area]);
                iTween.MoveTo(chips, iTween.Hash("x", posX, "y", posY, "islocal", true, "Time", 0.5f));
                iTween.ScaleTo(chips, iTween.Hash("x", 0.6f, "y", 0.6f, "Time", 2.0f));
                yield return null;

                Destroy(chips, 0.3f);

            }
        }
    }
    #region CheckRecordFunction Zone
    string idGetString(string wantGetID)
    {
        // Looks up a localized string by its id in the string table.
        var idString = Tables.instance.stringTable.getString(wantGetID);
        return idString;
    }
    #endregion

}
