/*
 * Drives game 11 the way the game 10 tests drive theirs: queued server boards, clicks and waits by
 * scene path, and checks on screen text, the G11MainGame component and the player data. A spin
 * sends command 10011, which Spins counts. The bonus board's answer can carry extra "outer,inner"
 * pairs for the lucky wheel, one pair for each wheel spin. Unlike game 10, winTxt here shows
 * thousands separators, and the jackpot effect sits under MainGame/winEffect. Coins again start at
 * 101,100 before the 10,000 bet.
 */
using System.Linq;
using Xunit;
using static SlotGameRun;

// Game 11's jobs, from the player's start (log in, slot lobby, game 11 unlocked with gold) through the server stand-in.
public class G11Tests
{
    // Spins the server is to answer, each "column|column|..." of three symbols from the top; columns past the fifth are
    // the lucky wheel's stops, "outer,inner".
    const string NoWin = "0,1,2|3,4,3|0,1,2|3,4,3|0,1,2";
    /// <summary>
    /// The 10s stand on the first three columns in different rows (top, middle, bottom). A test
    /// appends "|outer,inner" pairs to choose the wheel's stops.
    /// </summary>
    const string Bonus = "10,1,2|3,10,4|2,1,10|4,3,3|3,4,4";

    static PlayerRun Enter(params string[] spins) { return SlotGameRun.Enter(11, spins); }

    /// <summary>
    /// Counts every received 10011, including spins sent by auto spin.
    /// </summary>
    static int Spins(PlayerRun run) { return run.player.server.commands.received.Count(c => c == 10011); }

    /// <summary>
    /// Looks the component up by name on each call, so it returns the object as it is at that
    /// moment.
    /// </summary>
    static G11MainGame G11Game() { return UnityEngine.GameObject.Find("MainGame").GetComponent<G11MainGame>(); }

    [Fact]
    public void ASpinStopsOnTheServersSymbolsAndAddsTheLineWins()
    {
        // The middle row holds three 0s from the left: line 0 pays 2,000 (the line bet of 400 x 5).
        using var run = Enter("1,0,2|3,0,4|2,0,1|4,3,3|3,4,4").Do("click MainGame/spinBtn", "wait 8");
        Assert.Equal(11, Fantasy.instance.gameID);
        // Each cell holds a clone named after its symbol. Column 1 shows the server's "3,0,4" from
        // top to bottom.
        Assert.Equal("MainGame/columnCtrl/1/0/3(Clone): 3\nMainGame/columnCtrl/1/1/0(Clone): 0\nMainGame/columnCtrl/1/2/4(Clone): 4\n",
            Screen(run, "MainGame/columnCtrl/1"));
        // Here the win is written with a thousands separator, unlike game 10's winTxt.
        Assert.Equal("MainGame/winTxt: 2,000\n", Screen(run, "MainGame/winTxt"));
        Assert.Equal("Fantasy/Layer/topInfo/g_TopInfo/coins/Text: 93,100\n", Screen(run, "Fantasy/Layer/topInfo/g_TopInfo/coins"));
        Assert.True(G11Game().gameUI.spinBtn.interactable);
    }

    [Fact]
    public void ABoardOfOneSymbolWithWildsShowsItsEffectAndTheWholeWinAtOnce()
    {
        // Every one of the 25 lines pays five 1s (the wild standing for 1): 25 x 6,000.
        using var run = Enter("1,1,1|8,1,1|1,1,8|1,1,1|1,1,1").Do("click MainGame/spinBtn", "wait 6");
        // A board of only 1s and wilds sets isfifteenSymbol to the symbol 1. The effect is placed
        // in AnimSlot/2/1, the middle cell of the board.
        Assert.Equal(1, G11Game().isfifteenSymbol);
        Assert.NotNull(Player.GamePlayer.Lookup("MainGame/AnimSlot/2/1/Fifteen1(Clone)"));
        // 25 × 6,000 = 150,000, shown as one sum.
        Assert.Equal("MainGame/winTxt: 150,000\n", Screen(run, "MainGame/winTxt"));
    }

    [Fact]
    public void TheBetStepsUpAndDownWithinTheVipLimitsAndMaxTakesTheLast()
    {
        // VIP 0 bets from 9,900 to 50,000: of the game's steps, 10,000 and 50,000.
        using var run = Enter();
        Assert.Equal("MainGame/totalBet: 10,000\n", Screen(run, "MainGame/totalBet"));
        run.Do("click MainGame/betPlusBtn", "click MainGame/betPlusBtn");
        Assert.Equal("MainGame/totalBet: 50,000\n", Screen(run, "MainGame/totalBet"));
        Assert.Contains("This is the highest bet.", Screen(run, "MainGame/prompt"));
        run.Do("click MainGame/betMinusBtn", "click MainGame/betMinusBtn");
        Assert.Equal("MainGame/totalBet: 10,000\n", Screen(run, "MainGame/totalBet"));
        Assert.Contains("This is the lowest bet.", Screen(run, "MainGame/prompt"));
        run.Do("click MainGame/maxBetBtn");
        Assert.Equal("MainGame/totalBet: 50,000\n", Screen(run, "MainGame/totalBet"));
    }

    [Fact]
    public void AutoSpinsForTheChosenCountUntilStopped()
    {
        // Five no-win answers are queued for the spins expected within the 12 seconds.
        using var run = Enter(NoWin, NoWin, NoWin, NoWin, NoWin).Do("click MainGame/autoPanelObj/10", "click MainGame/spinBtn", "wait 12");
        int spins = Spins(run);
        Assert.InRange(spins, 2, 9);
        Assert.Equal("MainGame/autoTxt: " + (10 - spins) + "\n", Screen(run, "MainGame/autoTxt"));
        run.Do("click MainGame/stopBtn", "wait 12");
        Assert.Equal("MainGame/autoTxt: 0\n", Screen(run, "MainGame/autoTxt"));
        // A spin already under way when stop is clicked may still send one more command.
        Assert.InRange(Spins(run), spins, spins + 1);
        Assert.True(G11Game().gameUI.spinBtn.interactable);
    }

    [Fact]
    public void ThePayTableOpensFromTheTopBarAndTurnsItsPagesRound()
    {
        using var run = Enter().Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.Equal("MainGame/payTable/Page/0: page 1\n", Screen(run, "MainGame/payTable"));
        run.Do("click MainGame/payTable/UI/Info_BTN_PagePre");
        Assert.Equal("MainGame/payTable/Page/2: page 3\n", Screen(run, "MainGame/payTable"));
        // From page 3, two Next clicks wrap round to page 1 and then go on to page 2.
        run.Do("click MainGame/payTable/UI/Info_BTN_PageNext", "click MainGame/payTable/UI/Info_BTN_PageNext");
        Assert.Equal("MainGame/payTable/Page/1: page 2\n", Screen(run, "MainGame/payTable"));
        run.Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.Null(Player.GamePlayer.Lookup("MainGame/payTable"));
    }

    [Fact]
    public void TheBonusOnThreeReelsOpensTheLuckyWheelWhichSpinsByItselfAfterItsCountdown()
    {
        // Outer stop 5 (x3), inner stop 2 (5 times): 15 x the bet of 10,000.
        using var run = Enter(Bonus + "|5,2").Do("click MainGame/spinBtn", "wait 11");
        Assert.Equal("MainGame/luckyWheel/G11CountDown/Text: 3\n", Screen(run, "MainGame/luckyWheel/G11CountDown"));
        // No click is made, so the wheel spins on its own once the countdown ends.
        run.Do("wait 19");
        // The WinBox shows 3, 5 and 150000, the score with no separators.
        Assert.Equal("MainGame/luckyWheel/WinBox/multipiler: 3\nMainGame/luckyWheel/WinBox/times: 5\nMainGame/luckyWheel/WinBox/score: 150000\n",
            Screen(run, "MainGame/luckyWheel/WinBox/multipiler") + Screen(run, "MainGame/luckyWheel/WinBox/times") + Screen(run, "MainGame/luckyWheel/WinBox/score"));
        Assert.NotNull(Player.GamePlayer.Lookup("MainGame/winEffect/Bonus"));
        run.Do("wait 10");
        // Ten seconds after the result the wheel has been removed from the scene.
        Assert.Null(Player.GamePlayer.Lookup("MainGame/luckyWheel"));
        Assert.Equal("MainGame/winTxt: 150,000\n", Screen(run, "MainGame/winTxt"));
        Assert.Equal(101100 - 10000 + 150000, Fantasy.instance.playerData.Coin);
        Assert.True(G11Game().gameUI.spinBtn.interactable);
    }

    [Fact]
    public void AnInnerStopOfNoCountSpinsBothRingsAgainAndAddsTheirMultipliers()
    {
        // Outer 1 (x3), inner 0 (none): again, outer 6 (x6), second inner 4 (6 times): (3 + 6) x 6 x 10,000.
        using var run = Enter(Bonus + "|1,0|6,4").Do("click MainGame/spinBtn", "wait 5", "click MainGame/luckyWheel/LW_BTN_Ani", "wait 30");
        // The multiplier reads "3+6", and (3 + 6) × 6 × 10,000 = 540,000.
        Assert.Equal("MainGame/luckyWheel/WinBox/multipiler: 3+6\nMainGame/luckyWheel/WinBox/times: 6\nMainGame/luckyWheel/WinBox/score: 540000\n",
            Screen(run, "MainGame/luckyWheel/WinBox/multipiler") + Screen(run, "MainGame/luckyWheel/WinBox/times") + Screen(run, "MainGame/luckyWheel/WinBox/score"));
        run.Do("wait 10");
        Assert.Equal("MainGame/winTxt: 540,000\n", Screen(run, "MainGame/winTxt"));
        Assert.Equal(101100 - 10000 + 540000, Fantasy.instance.playerData.Coin);
    }

    [Fact]
    public void ThreeJackpotSymbolsWinTheJackpot()
    {
        // The 9s stand on the first three columns in different rows, as in the bonus board.
        using var run = Enter("9,1,2|3,9,4|2,1,9|4,3,3|3,4,4").Do("click MainGame/spinBtn", "wait 5");
        Assert.NotNull(Player.GamePlayer.Lookup("MainGame/winEffect/JackPotWin"));
        run.Do("wait 8");
        // Paid as 11,000,000, and added to the coins after the 10,000 bet.
        Assert.Equal("MainGame/winTxt: 11,000,000\n", Screen(run, "MainGame/winTxt"));
        Assert.Equal(101100 - 10000 + 11000000, Fantasy.instance.playerData.Coin);
    }

    [Fact]
    public void TwoBonusReelsOrTwoJackpotSymbolsWinNothing()
    {
        // Two 10s and two 9s: neither symbol reaches the three a feature needs.
        using var run = Enter("10,1,2|3,10,4|9,1,2|9,3,3|3,4,4").Do("click MainGame/spinBtn", "wait 8");
        Assert.Null(Player.GamePlayer.Lookup("MainGame/luckyWheel"));
        Assert.False(G11Game().isJP);
        Assert.Equal("MainGame/winTxt: 0\n", Screen(run, "MainGame/winTxt"));
        Assert.True(G11Game().gameUI.spinBtn.interactable);
    }

    [Fact]
    public void ASpinWithTooFewCoinsAsksToGoToTheShop()
    {
        // Two spins of 50,000 leave 1,100 coins (and the level-up's 2,000 on the server).
        using var run = Enter(NoWin, NoWin).Do("click MainGame/maxBetBtn", "click MainGame/spinBtn", "wait 6", "click MainGame/spinBtn", "wait 6",
            "click MainGame/spinBtn", "wait 1");
        // 101,100 − 50,000 − 50,000 = 1,100, short of a third 50,000 bet, so the prompt appears
        // instead of a spin.
        Assert.Equal("Fantasy/Layer/SwitchOptionUI/msgText: Not enough coins. Go to the shop?\n", Screen(run, "Fantasy/Layer/SwitchOptionUI/msgText"));
        // The refused third spin sends no 10011.
        Assert.Equal(2, Spins(run));
    }
}
