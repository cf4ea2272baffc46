/*
 * Runs one slot-machine round. startSpin checks the VIP level and the balance, deducts the bet
 * outside contests, starts the reels and sends the request. The reply callback parses the server
 * data into gameRunData and starts the reels stopping on the first grid. After the stop,
 * showWinLine sends the round to a bonus game, to the extra-wild sequence or to plain line wins.
 * endExtraWild, hideBonusGame and the no-win path restore the buttons or call startAutoSpin while
 * auto spins remain. Contest mode takes its bet from the contest sign-up and uses its own request
 * and callback, which also track contest coins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static GameSet;
using System;
using System.Linq;

#region Struct
/// <summary>
/// Jackpot result of a spin, filled from the reply's JP keys.
/// </summary>
public struct G14JackPotInfo
{
    /// <summary>
    /// Set from JPTotalWin. getMainGameWinBetBase adds it to the main-game win only while
    /// isShowJackPotWin is false.
    /// </summary>
    public long JackPotTotalWin;
    /// <summary>
    /// Read from JPFlag through Convert.ToBoolean, so any nonzero value gives true.
    /// </summary>
    public bool isShowJackPotWin;

    public G14JackPotInfo(long coin = 0,bool isShowEffect = false)
    {
        JackPotTotalWin = 0;
        isShowJackPotWin = false;
    }
}

#endregion
#region Class MainGameData
/// <summary>
/// MonoBehaviour that owns a round from the button press back to idle, and calls the UI, reel,
/// line, wild and bonus controllers assigned in the Inspector.
/// </summary>
public class G14MainGame : MonoBehaviour
{
    [SerializeField]
    public G14MainGameUI gameUI;

    [SerializeField]
    public G14MainGameData gameRunData;

    [SerializeField]
    public G14ColumnCtrl columnCtrl;

    [SerializeField]
    public G14LineCtrl lineCtrl;

    [SerializeField]
    public G14ExtraWildCtrl wildCtrl;

    [SerializeField]
    public G14BonusGameCtrl bonusGameCtrl;

    [SerializeField]
    public G14WildInfo extraWild;

    [SerializeField]
    public G14BonusGame1Info bonusGame1;

    [SerializeField]
    public G14BonusGame2Info bonusGame2;

    [SerializeField]
    public G14BonusGame3Info bonusGame3;

    [SerializeField]
    public G14UserInterfaceCtrl userInterfaceCtrl;

    [SerializeField]
    public G14AudioPool gameAudio;

    /// <summary>
    /// Replaced in Awake by the table entry for the current game ID, so any serialized value is
    /// overwritten. Its betList is indexed by betData.nowBetIndex.
    /// </summary>
    [SerializeField]
    internal GameData gameData;

    [SerializeField]
    private G14WebService m_net;

    [SerializeField]
    public G14ExpEffect expEffect;

    /// <summary>
    /// nowBetIndex picks the current bet from gameData.betList. lastBet keeps the bet of the last
    /// non-contest spin for win multiples.
    /// </summary>
    public BetData betData;

    /// <summary>
    /// Backing field of gameWin; write through gameWin so the win text stays in step.
    /// </summary>
    private int _gameWin;

    /// <summary>
    /// Set to the number of grids in LineWinSymbolList. showWinLine treats a count above 1 as
    /// extra-wild respins following the main spin.
    /// </summary>
    public int extraWildCount;
    public bool isBonusGame1;
    public bool isBonusGame2;
    public bool isBonusGame3;
    public bool isJackPot;
    public long jackPotWinCoin;

    /// <summary>
    /// In a contest every spin costs the fixed sign-up bet; otherwise it is the bet-list entry at
    /// the current index.
    /// </summary>
    public long totalBet
    {
        get
        {
            if(Fantasy.instance.isContest)
            {
                return Fantasy.instance.contestData.signUpInfo.OneTimeBet;
            }
            else
            {
                return gameData.betList[betData.nowBetIndex];
            }
        }
    }

    /// <summary>
    /// Divisor for every win multiple here. betData.lastBet is written only by non-contest spins,
    /// so contests use the sign-up bet instead.
    /// </summary>
    public long lastTotalBet
    {
        get
        {
            if (Fantasy.instance.isContest)
            {
                return Fantasy.instance.contestData.signUpInfo.OneTimeBet;
            }
            else
            {
                return betData.lastBet;
            }
        }
    }

    /// <summary>
    /// Paylines per spin. startSpin divides the total bet by this to get the per-line bet it sends,
    /// e.g. a total of 400 sends 10.
    /// </summary>
    const int lineCount = 40;

    private int gameWin
    {
        get
        {
            return _gameWin;
        }
        set
        {
            // Updates the label before the field, with thousands separators, e.g. 12345 shows as
            // 12,345.
            gameUI.winTxt.text = value.ToString("#,##0");
            _gameWin = value;
        }
    }


    int m_loadMax;

    /// <summary>
    /// True while auto spins remain. In a contest it first refreshes the contest state. If contest
    /// coins are used up and nothing was won, it schedules the result screen and returns false, so
    /// a call can start a coroutine.
    /// </summary>
    public bool isAutoSpin()
    {
        if (Fantasy.instance.isContest)
        {
            Layer.instance.contestGameUI.getContestState();

            if (Fantasy.instance.playerData.ContestCoin <= 0 && gameRunData.totalWin == 0)
            {
                StartCoroutine(showContestResult());
                return false;
            }
        }

        return (userInterfaceCtrl.autoCount == 0) ? false : true;
    }

    /// <summary>
    /// Total round win as a whole multiple of the last bet, e.g. 2500 won on a 500 bet gives 5;
    /// integer division drops fractions.
    /// </summary>
    public long checkTotleWinBetBase()
    {
        return gameRunData.totalWin / lastTotalBet;
    }

    public bool isExtraWild;
    public int contestWinCoin;
    /// <summary>
    /// Index of the grid in gameRunData.symbolList that the reels stop on. startSpin resets it to
    /// 0, so each reply first shows grid 0.
    /// </summary>
    public int lineRunCount;
    private bool m_isGamePlaying;

    /// <summary>
    /// Main-game win as a multiple of the last bet. Jackpot coins are added only when
    /// isShowJackPotWin is false, e.g. main 1000 plus jackpot 4000 on a 500 bet gives 10.
    /// </summary>
    public long getMainGameWinBetBase()
    {
        long value = 0;

        if (isJackPot && !gameRunData.jackPotInfo.isShowJackPotWin)
        {
            value = (gameRunData.jackPotInfo.JackPotTotalWin + gameRunData.mainGameWinCoin) / lastTotalBet;
        }
        else
        {
            value = gameRunData.mainGameWinCoin / lastTotalBet;
        }

        return value;
    }

    #region Start Init

    /// <summary>
    /// Loads the game table entry before any Start runs, then hands this instance to the interface
    /// controller.
    /// </summary>
    private void Awake()
    {
        gameData = Tables.instance.gameSet.DictionaryGameData[Fantasy.instance.gameID];

        userInterfaceCtrl.Init(this);
    }


    private void Start()
    {
        startGame();
    }

    #endregion

    #region fuction

    /// <summary>
    /// Handles a normal spin reply; null means the request failed, and the round is left as it is.
    /// Lines and grids are parsed before processStopSpin needs them. Bonus and jackpot info are
    /// replaced with fresh objects before the optional keys refill them, so showWinLine sees only
    /// this round's features.
    /// </summary>
    void spinCallBack(Dictionary<string, object> data)
    {

        if (data == null)
        {
            Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
            return ;
        }


        userInterfaceCtrl.setBetNowMoney();

        // Cleared first so a reply without JPTotalWin counts as no jackpot.
        isJackPot = false;
        jackPotWinCoin = 0;
        setLineData(data);

        List<object> symbolList = (List<object>)data["MainGameSymbolList"];
        setSymbolList(symbolList);
        gameRunData.bonusGame1Info = new G14BonusGame1Info();
        gameRunData.bonusGame2Info = new G14BonusGame2Info();
        gameRunData.bonusGame3Info = new G14BonusGame3Info();
        gameRunData.jackPotInfo = new G14JackPotInfo();
        // Numbers arrive boxed as 64-bit integers and are unboxed as long; a different boxed type
        // would throw InvalidCastException.
        gameRunData.mainGameWinCoin = (long)data["MainGameTotalWin"];
        gameRunData.totalWin = (long)data["TotalWin"] ;
        Fantasy.instance.playerData.Coin = (long)data["PlayerCoin"];
        Fantasy.instance.playerData.LV = (long)data["PlayerLV"];
        Fantasy.instance.playerData.EXP = (long)data["PlayerEXP"];
        expEffect.openExpEffect();


        // FreeGameType 1 fills bonus game 2, 2 fills bonus game 3, and any other value fills bonus
        // game 1. The value is unboxed as Int64 before narrowing to int.
        if (data.ContainsKey("FreeGameType"))
        {
            int gameType = (int)(Int64)data["FreeGameType"];
            if (gameType == 1)
            {
                setBonusGame2Data(data);
            }
            else if (gameType == 2)
            {
                setBonusGame3Data(data);
            }
            else
            {
                setBonusGame1Data(data);
            }
        }

        if (data.ContainsKey("JPTotalWin"))
        {
            isJackPot = true;
            jackPotWinCoin = (long)data["JPTotalWin"];
            gameRunData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
            gameRunData.jackPotInfo.isShowJackPotWin = System.Convert.ToBoolean((long)data["JPFlag"]);
        }

        // lineRunCount is 0 here after startSpin, so the reels stop on the main spin's grid.
        StartCoroutine(columnCtrl.processStopSpin((List<object>)symbolList[lineRunCount]));
    }

    /// <summary>
    /// Replaces gameRunData.symbolList with int grids built from the reply's nested lists of boxed
    /// 64-bit values. The index order is grid, then column, then cell.
    /// </summary>
    void setSymbolList(List<object> symbolList)
    {
        gameRunData.symbolList = new List<List<List<int>>>();

        for (int i = 0; i < symbolList.Count; i++)
        {
            var cols = new List<List<int>>();
            var s = (List<object>)symbolList[i];
            for (int j = 0; j < s.Count; j++)
            {
                cols.Add(((List<object>)s[j]).ConvertAll(delegate (object o)
                {
                    return (int)(Int64)o;
                }));
            }
            gameRunData.symbolList.Add(cols);
        }
    }

    void setLineData(Dictionary<string, object> data)
    {
        gameRunData.spinResult = data;
        gameRunData.spinLineInfo = new List<Dictionary<int, G14LineInfo>>();
        List<object> LineWinList = (List<object>)data["LineWinList"];
        List<object> LineWinSymbolList = (List<object>)data["LineWinSymbolList"];
        List<object> LineWinCountList = (List<object>)data["LineWinCountList"];

        extraWildCount = LineWinSymbolList.Count;

        for (int i = 0; i < LineWinSymbolList.Count; i++)
        {
            var LineInfo = new Dictionary<int, G14LineInfo>();
            for (int j = 0; j < lineCtrl.getLineCount(); j++)
            {
                if ((Int64)((List<object>)LineWinSymbolList[i])[j] != -1)
                {
                    LineInfo.Add(
                        j,
                        (new G14LineInfo
                        {
                            WinCount = (int)((Int64)((List<object>)LineWinCountList[i])[j]),
                            WinMoney = (Int64)((List<object>)LineWinList[i])[j],
                            WinSymbol = (int)(Int64)((List<object>)LineWinSymbolList[i])[j]
                        }
                        )
                    );
                }
            }
            // Grids with no winning line still add an empty map, so there is one entry per grid.
            gameRunData.spinLineInfo.Add(LineInfo);
        }
    }

    /// <summary>
    /// Bonus game 1 carries only its total; showWinLine treats a total above 0 as bonus game 1 won.
    /// </summary>
    void setBonusGame1Data(Dictionary<string, object> data)
    {
        gameRunData.bonusGame1Info.TotalWin = (long)data["FreeGameTotalWin"];
    }

    /// <summary>
    /// The free-game lists are one level deeper than the main game's: outer entry, then spin, then
    /// line or column. Each spin becomes one flat entry in SpinLineInfo and SymbolList, and
    /// SymbolWildCountList records each outer entry's spin count. E.g. entries of 3 and 2 spins
    /// give [3, 2] and five flat entries.
    /// </summary>
    void setBonusGame2Data(Dictionary<string, object> data)
    {
        gameRunData.bonusGame2Info.TotalWin = (long)data["FreeGameTotalWin"];
        // A non-null SymbolList is what showWinLine takes as bonus game 2 won.
        gameRunData.bonusGame2Info.SymbolList = new List<List<List<int>>>();
        gameRunData.bonusGame2Info.SymbolWildCountList = new List<int>();
        gameRunData.bonusGame2Info.SpinLineInfo = new List<Dictionary<int, G14LineInfo>>();
        List<object> FreeGameSymbolList = (List<object>)data["FreeGameSymbolList"];
        List<object> FreeGameLineWinSymbolList = (List<object>)data["FreeGameLineWinSymbolList"];
        List<object> FreeGameLineWinList = (List<object>)data["FreeGameLineWinList"];
        List<object> FreeGameLineWinCountList = (List<object>)data["FreeGameLineWinCountList"];

        for (int i = 0; i < FreeGameSymbolList.Count; i++)
        {
            List<object> totleSymbol = (List<object>)FreeGameSymbolList[i];
            List<object> lineSymbol = (List<object>)FreeGameLineWinList[i];
            List<object> lineSymbolType = (List<object>)FreeGameLineWinSymbolList[i];
            List<object> lineSymbolCount = (List<object>)FreeGameLineWinCountList[i];
            gameRunData.bonusGame2Info.SymbolWildCountList.Add(totleSymbol.Count);
            for (int j = 0; j < totleSymbol.Count; j++)
            {
                List<object> symbolListOne = (List<object>)totleSymbol[j];
                List<object> lineSymbolOne = (List<object>)lineSymbol[j];
                List<object> lineSymbolTypeOne = (List<object>)lineSymbolType[j];
                List<object> lineSymbolCountOne = (List<object>)lineSymbolCount[j];

                var LineInfo = new Dictionary<int, G14LineInfo>();
                for (int j2 = 0; j2 < lineCtrl.getLineCount(); j2++)
                {
                    // Same -1 filter as setLineData: only winning lines get a map entry.
                    if ((Int64)lineSymbolTypeOne[j2] != -1)
                    {
                        LineInfo.Add(
                            j2,
                            (new G14LineInfo
                            {
                                WinCount = (int)((Int64)lineSymbolCountOne[j2]),
                                WinMoney = (Int64)lineSymbolOne[j2],
                                WinSymbol = (int)(Int64)lineSymbolTypeOne[j2]
                            })
                        );
                    }
                }
                gameRunData.bonusGame2Info.SpinLineInfo.Add(LineInfo);

                var cols = new List<List<int>>();
                List<object> columns = (List<object>)totleSymbol[j];
                for (int j2 = 0; j2 < columns.Count; j2++)
                {
                    cols.Add(((List<object>)columns[j2]).ConvertAll(delegate (object o)
                    {
                        return (int)(Int64)o;
                    }));
                }
                gameRunData.bonusGame2Info.SymbolList.Add(cols);
            }
        }
    }

    /// <summary>
    /// Copies PunchResultList into Boxes as ints in reply order; a non-null Boxes is what
    /// showWinLine takes as bonus game 3 won.
    /// </summary>
    void setBonusGame3Data(Dictionary<string, object> data)
    {
        gameRunData.bonusGame3Info.TotalWin = (long)data["FreeGameTotalWin"];
        List<object> PunchResultList = (List<object>)data["PunchResultList"];
        List<int> punchInt = new List<int>(PunchResultList.Count);
        for (int i = 0; i < PunchResultList.Count; i++)
        {
            punchInt.Add((int)(Int64)PunchResultList[i]);
        }
        gameRunData.bonusGame3Info.Boxes = punchInt;
    }
    #endregion

    #region Button Fuction

    /// <summary>
    /// In a contest it compares contest coins with the sign-up bet; otherwise coins with the
    /// current bet-list entry. An equal balance is enough, e.g. 500 coins allow a 500 bet.
    /// </summary>
    public bool checkSpinCoin()
    {
        var result = true;

        var totalBet = gameData.betList[betData.nowBetIndex];
        if(Fantasy.instance.isContest)
        {
            //競賽
            if (Fantasy.instance.playerData.ContestCoin < Fantasy.instance.contestData.signUpInfo.OneTimeBet)
            {
                result = false;
            }
        }
        else
        {
            //一般
            if (Fantasy.instance.playerData.Coin < totalBet)
            {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// Starts a round. It returns early when the button is disabled with no auto spins left, when
    /// the bet needs a higher VIP level outside contests, or when the balance is short. Only after
    /// these checks does it use an auto spin, start the reels and send the request.
    /// </summary>
    public void startSpin()
    {
        if (!gameUI.spinBtn.interactable && !isAutoSpin())
        {
            return;
        }

        // Resets per-round state so the stop and showWinLine start from grid 0 with no feature
        // flags.
        lineRunCount = 0;
        extraWildCount = 0;
        isExtraWild = false;
        isBonusGame1 = false;
        isBonusGame2 = false;
        isBonusGame3 = false;
        gameUI.showWinLineMask.SetActive(false);


        var totalBet = gameData.betList[betData.nowBetIndex];
        if (!Tables.instance.gameSet.chcekVipBet(totalBet) & !Fantasy.instance.isContest)
        {
            Layer.instance.messageBox.vipLacKing();
            return ;
        }

        if (!checkSpinCoin())
        {
            if (Fantasy.instance.isContest)
            {
                StartCoroutine(showContestResult());
            }
            else
            {
                SwitchOptionUI.instance.openUI(false, false, true, true, Tables.instance.stringTable.getString("1800001"));
            }
            return;
        }

        if (userInterfaceCtrl.autoCount > 0)
        {
            // Decremented after the checks, so a refused spin does not use up an auto spin. The
            // stop button then shows only if spins remain.
            userInterfaceCtrl.autoCount -= 1;
        }

        gameUI.stopBtn.gameObject.SetActive(isAutoSpin());
        gameAudio.Spin();
        userInterfaceCtrl.setButtonStatus(true);
        lineCtrl.closeShowLine();



        StartCoroutine(columnCtrl.processStartSpin());
        userInterfaceCtrl.setRoundMoney();

        // Per-line bet sent to the server; for contest spins it is not sent.
        var bet = totalBet / lineCount;

        if (!Fantasy.instance.isContest)
        {
            StartCoroutine(userInterfaceCtrl.setWinTextToZero());
            // Deducted locally so the top bar updates at once; spinCallBack then overwrites Coin
            // with the reply's PlayerCoin.
            Fantasy.instance.playerData.Coin -= totalBet;
            Layer.instance.topInfo.updateCoin(0);
            //扣玩家金額
            betData.lastBet = totalBet;

            //spin
            m_net.seendSpin(bet, spinCallBack);
        }
        else
        {
            // contestWinCoin is updated only in contestSpinCallBack, so the win text keeps the
            // previous contest reply's win while this spin runs.
            gameWin = contestWinCoin;

            //競賽
            m_net.seenContestSpin(contestSpinCallBack);
        }


    }

    /// <summary>
    /// Contest version of spinCallBack. A reply without MainGameSymbolList opens the contest result
    /// and ends there. Otherwise it stores ContestCoin and WinCoin and parses grids, lines, bonus
    /// and jackpot the same way. Unlike the normal callback it leaves Coin, level and experience
    /// unchanged.
    /// </summary>
    void contestSpinCallBack(Dictionary<string, object> data)
    {
        if (data == null)
        {
            Debug.Log("投住失敗~~~~~~~~~~~~~~~~~~~~");
            return;
        }

        if (!data.ContainsKey("MainGameSymbolList"))
        {
            StartCoroutine(showContestResult());
            return;
        }
        
        isJackPot = false;
        jackPotWinCoin = 0;
        setLineData(data);

        List<object> symbolList = (List<object>)data["MainGameSymbolList"];
        Fantasy.instance.playerData.ContestCoin = (long)data["ContestCoin"];
        // WinCoin is unboxed as Int64 and narrowed to int.
        contestWinCoin = (int)((Int64)data["WinCoin"]);
        
        Layer.instance.topInfo.updateCoin(0);
        setSymbolList(symbolList);
        gameRunData.bonusGame1Info = new G14BonusGame1Info();
        gameRunData.bonusGame2Info = new G14BonusGame2Info();
        gameRunData.bonusGame3Info = new G14BonusGame3Info();
        gameRunData.jackPotInfo = new G14JackPotInfo();
        gameRunData.mainGameWinCoin = (long)data["MainGameTotalWin"];
        gameRunData.totalWin = (long)data["TotalWin"];

        if (data.ContainsKey("FreeGameType"))
        {
            int gameType = (int)(Int64)data["FreeGameType"];
            if (gameType == 1)
            {
                setBonusGame2Data(data);
            }
            else if (gameType == 2)
            {
                setBonusGame3Data(data);
            }
            else
            {
                setBonusGame1Data(data);
            }
        }

        if (data.ContainsKey("JPTotalWin"))
        {
            isJackPot = true;
            jackPotWinCoin = (long)data["JPTotalWin"];
            gameRunData.jackPotInfo.JackPotTotalWin = (long)data["JPTotalWin"];
            gameRunData.jackPotInfo.isShowJackPotWin = System.Convert.ToBoolean((long)data["JPFlag"]);
        }

        StartCoroutine(columnCtrl.processStopSpin((List<object>)symbolList[lineRunCount]));
    }

    /// <summary>
    /// Called when a round's display ends: spins again if auto spins remain, otherwise clears the
    /// win-line display and re-enables the buttons.
    /// </summary>
    public void startAutoSpin()
    {
        if (isAutoSpin())
        {
            startSpin();
        }
        else
        {
            gameUI.showWinLineMask.SetActive(false);
            lineCtrl.closeShowLine();
            userInterfaceCtrl.setButtonStatus(false);
        }
    }

    /// <summary>
    /// Zeroes the auto count so the next isAutoSpin check ends the chain. Buttons are re-enabled
    /// here only if every reel has stopped; otherwise the end-of-round paths do it.
    /// </summary>
    public void stopAutoSpin()
    {
        userInterfaceCtrl.setAutoCount(0);
        if (columnCtrl.checkFinishAll())
        {
            userInterfaceCtrl.setButtonStatus(false);
        }
    }

    public void startExtraWild()
    {
        wildCtrl.startExtarWild();
    }

    public void coutinueExtraWild()
    {
        wildCtrl.ExtarWildSpin();
    }

    /// <summary>
    /// The auto state is read before setRoundMoney; then it either restores the buttons or starts
    /// the next auto spin.
    /// </summary>
    public void endExtraWild()
    {
        bool runAuto = isAutoSpin();
        userInterfaceCtrl.setRoundMoney();
        if (!runAuto)
        {
            userInterfaceCtrl.setButtonStatus(false);
        }
        else
        {
            startAutoSpin();
        }


    }

    public void showBonusGame()
    {
        bonusGameCtrl.showFeatureGame();
    }

    public void showFreeGameResult()
    {
        bonusGameCtrl.showFreeGameWin();
    }

    public void continueFreeGame()
    {
        bonusGameCtrl.continueFreeGame();
    }

    /// <summary>
    /// Returns from a bonus game: clears the bonus flags, shows the top bar, restores the main-game
    /// music and coin display, then re-enables the buttons or goes on with auto spin.
    /// </summary>
    public void hideBonusGame()
    {
        isBonusGame1 = false;
        isBonusGame2 = false;
        isBonusGame3 = false;

        Layer.instance.topInfo.openUI(true);

        bool runAuto = isAutoSpin();
        userInterfaceCtrl.setRoundMoney();
        gameAudio.MainGameBGM();

        Layer.instance.topInfo.updateCoin(0);

        if (!runAuto)
        {
            userInterfaceCtrl.setButtonStatus(false);
        }
        else
        {
            startAutoSpin();
        }
    }

    /// <summary>
    /// Picks what follows a reel stop, in this order: any bonus game; extra wild (more than one
    /// grid, or BAR_WILD in column 2); line or jackpot wins; otherwise the round ends. The first
    /// two lock the buttons, hide the stop button and leave the rest to the coroutine they start.
    /// </summary>
    public void showWinLine()
    {
        bool runAuto = isAutoSpin();
        isExtraWild = extraWildCount > 1;
        isBonusGame1 = gameRunData.bonusGame1Info.TotalWin > 0;
        // Bonus games 2 and 3 are detected by their lists being set, which happens only in
        // setBonusGame2Data and setBonusGame3Data.
        isBonusGame2 = !(gameRunData.bonusGame2Info.SymbolList == null);
        isBonusGame3 = !(gameRunData.bonusGame3Info.Boxes == null);



        if (isBonusGame1 || isBonusGame2 || isBonusGame3)
        {
            userInterfaceCtrl.setButtonStatus(true);
            gameUI.stopBtn.gameObject.SetActive(false);
            StartCoroutine(lineCtrl.processBonusGameWin());
            return;
        }

        //先做擴張Wild
        if (isExtraWild || columnCtrl.checkColumnCell(2, G14SymbolType.BAR_WILD))
        {
            userInterfaceCtrl.setButtonStatus(true);
            gameUI.stopBtn.gameObject.SetActive(false);
            StartCoroutine(lineCtrl.processStartExtraWildWin());
            return;
        }

        if (!runAuto)
        {
            userInterfaceCtrl.setButtonStatus(false);
            gameUI.stopBtn.gameObject.SetActive(false);
        }

        // A jackpot is shown even when no line won.
        if (gameRunData.spinLineInfo.Count > 0 || isJackPot)
        {
            lineCtrl.showWinLine(isAutoSpin());
        }
        else
        {
            // No win and no feature: the round ends here, and auto spin goes on directly.
            userInterfaceCtrl.setRoundMoney();
            if (runAuto)
            {
                startAutoSpin();
            }
        }

    }

    public void showSymbolAnim(int lineIndex, int count)
    {
        columnCtrl.showAnim(lineIndex, count);
    }

    public float showWinAnim(long coin, bool isJackPot = false, bool isFreeGame = false)
    {
        return Layer.instance.winEffectUI.switchWinAnim(coin, lastTotalBet, isJackPot, isFreeGame);
    }

    public void showWinLineMoney(long winMoney)
    {
        userInterfaceCtrl.showWinLineMoney(winMoney);
    }

    /// <summary>
    /// Pass false to clear the column animations but keep the big-wild ones.
    /// </summary>
    public void removeAllAnim(bool removeBigWild = true)
    {
        columnCtrl.removeAllAnim();
        if (removeBigWild)
        {
            wildCtrl.removeAllBigWildAnim();
        }
    }

    /// <summary>
    /// Waits one second, then opens the contest result with the last contest win.
    /// </summary>
    public IEnumerator showContestResult()
    {
        yield return new WaitForSeconds(1.0f);
        Layer.instance.contestGameUI.openResultMsg(contestWinCoin);
    }

    #endregion

    #region next game start

    public void startGame()
    {
        gameAudio.MainGameBGM();
    }

    #endregion
    public VisibleFade prompt;

    /// <summary>
    /// Forwards the language change to the pay table by SendMessage, only while it is active.
    /// </summary>
    public void changeInfoLanguage()
    {
        if (gameUI.payTable.activeSelf)
        {
            gameUI.payTable.SendMessage("changeInfoLanguage");
        }
    }
}

#endregion

#region Class G14MainGameData
/// <summary>
/// The parsed reply of the last spin: a grid is a list of columns of symbols, and a spin holds one
/// grid, or more when extra-wild respins follow, each with its winning lines.
/// </summary>
[Serializable]
public class G14MainGameData
{
    /// <summary>
    /// 40 paylines, each a row index for each of the 5 reels (G4's 25 and 15 more); the order matches the line index of
    /// the server's per-line win lists and the children of the line controller.
    /// </summary>
    public int[][] LineIndexList = new G4MainGameData().LineIndexList.Concat(new int[][] {
        new int[] {0,0,1,0,0},
        new int[] {2,2,1,2,2},
        new int[] {1,0,1,0,1},
        new int[] {1,2,1,2,1},
        new int[] {0,0,0,1,1},
        new int[] {2,2,2,1,1},
        new int[] {1,1,1,0,0},
        new int[] {1,1,1,2,2},
        new int[] {0,1,1,1,1},
        new int[] {2,1,1,1,1},
        new int[] {1,1,1,1,0},
        new int[] {1,1,1,1,2},
        new int[] {0,2,0,0,0},
        new int[] {2,0,2,2,2},
        new int[] {0,0,0,1,0}
    }).ToArray();

    /// <summary>
    /// Raw reply of the last spin, as received.
    /// </summary>
    public Dictionary<string, object> spinResult;

    public List<Dictionary<int, G14LineInfo>> spinLineInfo;

    public List<List<List<int>>> symbolList;

    public G14BonusGame1Info bonusGame1Info;

    public G14BonusGame2Info bonusGame2Info;

    public G14BonusGame3Info bonusGame3Info;

    public G14JackPotInfo jackPotInfo;

    public long mainGameWinCoin;

    /// <summary>
    /// TotalWin from the reply. isAutoSpin requires it to be 0 before ending a contest, and
    /// checkTotleWinBetBase divides it by the last bet.
    /// </summary>
    public long totalWin;
}
#endregion
