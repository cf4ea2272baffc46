using System.Linq;
using Xunit;
using static SlotGameRun;

// Game 4's jobs, from the player's start (log in, slot lobby, game 4) through the server stand-in.
public class G4Tests
{
    // Spins the server is to answer, each "column|column|..." of three symbols from the top.
    const string NoWin = "0,1,2|3,4,3|0,1,2|3,4,3|0,1,2";
    const string Bonus = "5,0,1|2,3,4|5,1,2|0,3,4|5,2,3";

    static PlayerRun Enter(params string[] spins) { return SlotGameRun.Enter(4, spins); }

    static int Spins(PlayerRun run) { return run.player.server.commands.received.Count(c => c == 10004); }

    [Fact]
    public void ASpinStopsOnTheServersSymbolsAndAddsTheLineWins()
    {
        // Row 1 holds three red sevens from the left: line 0 pays 400 (the line bet of 10,000) x 5.
        using var run = Enter("1,0,2|3,0,4|2,0,1|4,3,3|3,4,4").Do("click MainGame/spinBtn", "wait 8");
        Assert.Equal("MainGame/columnCtrl/0/1/0/SYMBOL_PURPLE_7(Clone): SYMBOL_PURPLE_7\nMainGame/columnCtrl/0/1/1/SYMBOL_RED_7(Clone): SYMBOL_RED_7\n"
            + "MainGame/columnCtrl/0/1/2/SYMBOL_WATERMELON(Clone): SYMBOL_WATERMELON\n", Screen(run, "MainGame/columnCtrl/0/1"));
        Assert.Equal("MainGame/winTxt: 2,000\n", Screen(run, "MainGame/winTxt"));
        Assert.Equal("Fantasy/Layer/topInfo/g_TopInfo/coins/Text: 93,100\n", Screen(run, "Fantasy/Layer/topInfo/g_TopInfo/coins"));
    }

    [Fact]
    public void AWildOnReelsOneToThreeShowsOnReelTwoAndStandsForAllThree()
    {
        using var run = Enter("0,0,0|3,6,4|0,0,0|1,2,3|1,2,3").Do("click MainGame/spinBtn", "wait 32");
        // Reels 1 to 3 hide their symbols under the big wild drawn on reel 2, and each of the 25 lines pays four red sevens.
        Assert.Equal("", Screen(run, "MainGame/columnCtrl/1/1") + Screen(run, "MainGame/columnCtrl/3/1"));
        Assert.Equal("MainGame/columnCtrl/2/1/1/SYMBOL_WILD(Clone): SYMBOL_WILD\n", Screen(run, "MainGame/columnCtrl/2/1"));
        Assert.Equal("MainGame/winTxt: 100,000\n", Screen(run, "MainGame/winTxt"));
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
        using var run = Enter(NoWin, NoWin, NoWin, NoWin, NoWin).Do("click MainGame/autoBtn", "click MainGame/autoPanelObj/10", "click MainGame/spinBtn", "wait 20");
        int spins = Spins(run);
        Assert.InRange(spins, 2, 9);
        Assert.Equal("MainGame/autoTxt: " + (10 - spins) + "\n", Screen(run, "MainGame/autoTxt"));
        run.Do("click MainGame/stopBtn", "wait 20");
        Assert.Equal("MainGame/autoTxt: 0\n", Screen(run, "MainGame/autoTxt"));
        Assert.InRange(Spins(run), spins, spins + 1);
    }

    [Fact]
    public void ThePayTableOpensFromTheTopBarAndTurnsItsPagesRound()
    {
        using var run = Enter().Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.Equal("MainGame/payTable/Page/0: page 1\n", Screen(run, "MainGame/payTable"));
        run.Do("click MainGame/payTable/UI/Info_BTN_PagePre");
        Assert.Equal("MainGame/payTable/Page/2: page 3\n", Screen(run, "MainGame/payTable"));
        run.Do("click MainGame/payTable/UI/Info_BTN_PageNext", "click MainGame/payTable/UI/Info_BTN_PageNext");
        Assert.Equal("MainGame/payTable/Page/1: page 2\n", Screen(run, "MainGame/payTable"));
        run.Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.Null(Player.GamePlayer.Lookup("MainGame/payTable"));
    }

    [Fact]
    public void BonusesOnReelsOneThreeAndFiveOpenFreeSpinsWhoseJackpotSymbolsWinTheJackpot()
    {
        // The second free spin pays line 1 (row 0); the jackpot symbols of the first three make three.
        using var run = Enter(Bonus, "7,0,1|7,1,2|7,2,3|1,2,3|4,4,4", "0,1,2|0,3,4|0,2,3|1,2,3|4,4,4", NoWin, NoWin, NoWin)
            .Do("click MainGame/spinBtn", "wait 15");
        Assert.Equal("MainGame/freeSpinCount/freeSpinCountTxt: 3\n", Screen(run, "MainGame/freeSpinCount"));
        Assert.Equal("MainGame/jpOddsPanel/jpCountTxt: 3\n", Screen(run, "MainGame/jpOddsPanel"));
        run.Do("wait 20");
        string panel = Screen(run, "MainGame/bonusGame/winEffect/1/Txt");
        Assert.Contains("JP/JpCount: 3\n", panel);
        Assert.Contains("JP/JPTxt: 4,000,000\n", panel);
        Assert.Contains("BonusWin/BonusWin_Txt: 2,000\n", panel);
        Assert.Contains("TotalWin/TotalWin_Txt: 4002000\n", panel);
        run.Do("wait 13");
        Assert.Null(Player.GamePlayer.Lookup("MainGame/jpOddsPanel"));
        Assert.Null(Player.GamePlayer.Lookup("MainGame/freeSpinCount"));
        Assert.Equal("MainGame/winTxt: 4,002,000\n", Screen(run, "MainGame/winTxt"));
        Assert.Equal(101100 - 10000 + 4002000, Fantasy.instance.playerData.Coin);
    }

    [Fact]
    public void FreeSpinsNeedABonusOnReelsOneThreeAndFiveAndTheJackpotThreeOfItsSymbols()
    {
        using var run = Enter("5,0,1|2,3,4|5,1,2|0,3,4|0,2,3").Do("click MainGame/spinBtn", "wait 8");
        Assert.False(G4Game().isFreeGame);
        Assert.True(G4Game().gameUI.spinBtn.interactable);

        run.player.server.commands.namedSpins.Enqueue(Bonus);
        run.player.server.commands.namedSpins.Enqueue("7,0,1|7,1,2|0,2,3|1,2,3|4,4,4");
        run.Do("click MainGame/spinBtn", "wait 45");
        Assert.Equal(2, G4Game().freeGameJackPotCount);
        Assert.False(G4Game().isJackPot);
    }

    [Fact]
    public void ASpinWithTooFewCoinsAsksToGoToTheShop()
    {
        // Two spins of 50,000 leave 1,100 coins (and the level-up's 2,000 on the server).
        using var run = Enter(NoWin, NoWin).Do("click MainGame/maxBetBtn", "click MainGame/spinBtn", "wait 6", "click MainGame/spinBtn", "wait 6",
            "click MainGame/spinBtn", "wait 1");
        Assert.Equal("Fantasy/Layer/SwitchOptionUI/msgText: Not enough coins. Go to the shop?\n", Screen(run, "Fantasy/Layer/SwitchOptionUI/msgText"));
        Assert.Equal(2, Spins(run));
    }

    static G4MainGame G4Game() { return UnityEngine.GameObject.Find("MainGame").GetComponent<G4MainGame>(); }
}
