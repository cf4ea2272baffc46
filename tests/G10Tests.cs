/*
 * Drives game 10 end to end: SlotGameRun.Enter queues the boards the server answers in order, then
 * the run clicks and waits by scene path. Results are read from on-screen text, the G10MainGame
 * component and the shared player data. Each sent spin is command 10010, so counting that number
 * among the server's received commands tells how many spins went out. The checks depend on the
 * waits: one placed between waits looks at a mid-animation state, so changing a wait can move it
 * to another phase. The coin checks start from 101,100, from which each spin's 10,000 bet is
 * taken.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static SlotGameRun;

// Game 10's jobs, from the player's start (log in, slot lobby, game 10) through the server stand-in.
public class G10Tests
{
    // Spins the server is to answer, each "column|column|..." of three symbols from the top.
    const string NoWin = "0,1,2|3,4,3|0,1,2|3,4,3|0,1,2";
    /// <summary>
    /// The first column is three 2s, which the hold test expects to stand as one big 2. The 2s and
    /// 8s elsewhere give that test's 12,000 win.
    /// </summary>
    const string Hold = "2,2,2|2,5,8|6,2,4|2,7,5|4,6,2";

    static PlayerRun Enter(params string[] spins) { return SlotGameRun.Enter(10, spins); }

    /// <summary>
    /// Counts every received 10010, including spins sent by auto spin.
    /// </summary>
    static int Spins(PlayerRun run) { return run.player.server.commands.received.Count(c => c == 10010); }

    /// <summary>
    /// Looks the component up by name on each call, so it returns the game object as it is at that
    /// moment.
    /// </summary>
    static G10MainGame G10Game() { return UnityEngine.GameObject.Find("MainGame").GetComponent<G10MainGame>(); }

    [Fact]
    public void ASpinStopsOnTheServersSymbolsAndAddsTheLineWins()
    {
        // The middle row holds three 0s from the left: line 0 pays 2,000 (the line bet of 400 x 5).
        using var run = Enter("4,0,5|6,0,7|5,0,4|7,6,5|6,7,4").Do("click MainGame/spinBtn", "wait 8");
        Assert.Equal(10, Fantasy.instance.gameID);
        // Reads the text under each of rows 0 to 2 of column 1, top down. They must match the
        // server's second column "6,0,7".
        Assert.Equal(new[] { "6", "0", "7" }, Enumerable.Range(0, 3).Select(r => Player.GamePlayer.Lookup("MainGame/columnCtrl/1/0/" + r).transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text));
        Assert.Equal("MainGame/winTxt: 2000\n", Screen(run, "MainGame/winTxt"));
        // 101,100 − 10,000 + 2,000 = 93,100, shown with thousands separators, while winTxt shows
        // none.
        Assert.Equal("Fantasy/Layer/topInfo/g_TopInfo/coins/Text: 93,100\n", Screen(run, "Fantasy/Layer/topInfo/g_TopInfo/coins"));
        // The spin button must be usable again once the win is paid.
        Assert.True(G10Game().gameUI.spinBtn.interactable);
    }

    [Fact]
    public void ThreeAlikeOnTheFirstReelStandAsABigSymbolWhileTheOtherReelsStopTwiceOnStagedSymbolsBeforeTheServers()
    {
        using var run = Enter(Hold).Do("click MainGame/spinBtn", "wait 3");
        Assert.Equal("MainGame/columnCtrl/0/0/1/Big2(Clone): big 2\n", Screen(run, "MainGame/columnCtrl/0/0"));
        G10MainGame game = G10Game();
        // The lock type equals the held symbol, 2.
        Assert.Equal(2, game.columnCtrl.NowLockType);
        List<List<int>> real = Hold.Split('|').Select(c => c.Split(',').Select(int.Parse).ToList()).ToList();
        // Holds three boards: two staged ones and the server's at index 2. Frame 0 keeps the real
        // first column, since that reel is held.
        Assert.Equal(3, game.FakeResult.Count);
        Assert.Equal(real, game.FakeResult[2]);
        Assert.Equal(real[0], game.FakeResult[0][0]);
        // The staged reels draw neither the held symbol nor the wild, jackpot or bonus, but where the server's result
        // holds the held symbol or a wild, which may show early.
        for (int frame = 0; frame < 2; frame++)
            for (int c = 1; c < 5; c++)
                for (int r = 0; r < 3; r++)
                {
                    int s = game.FakeResult[frame][c][r];
                    // A staged 5 passes as below 8 and not 2. A staged 2 or 8 passes only where
                    // the server's board has the same symbol, such as the 2 at column 1 row 0.
                    Assert.True(s < 8 && s != 2 || s == real[c][r] && (s == 2 || s == 8), "frame " + frame + " cell " + c + "," + r + ": " + s);
                }
        // After 11 more seconds the fourth reel shows the server's "2,7,5".
        run.Do("wait 11");
        Assert.Equal(new[] { "2", "7", "5" }, Enumerable.Range(0, 3).Select(r => Player.GamePlayer.Lookup("MainGame/columnCtrl/3/0/" + r).transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text));
        // Only one spin command went out for the three boards, so the staged stops come from the
        // client alone.
        Assert.Equal(1, Spins(run));
        run.Do("wait 10");
        // The 2s win on 5 lines (the wild standing for 2): 12,000.
        Assert.Equal("MainGame/winTxt: 12000\n", Screen(run, "MainGame/winTxt"));
        // 101,100 − 10,000 + 12,000 = 103,100.
        Assert.Equal(101100 - 10000 + 12000, Fantasy.instance.playerData.Coin);
        Assert.True(game.gameUI.spinBtn.interactable);
    }

    [Fact]
    public void TheBetStepsUpAndDownWithinTheVipLimitsAndMaxTakesTheLast()
    {
        // VIP 0 bets from 9,900 to 50,000: of the game's steps, 10,000 and 50,000.
        using var run = Enter();
        // With no queued answers the bet controls can still be checked, and the bet opens at the
        // lowest allowed step.
        Assert.Equal("MainGame/totalBet: 10,000\n", Screen(run, "MainGame/totalBet"));
        // The first click reaches 50,000; the second finds no higher step and shows the prompt.
        run.Do("click MainGame/betPlusBtn", "click MainGame/betPlusBtn");
        Assert.Equal("MainGame/totalBet: 50,000\n", Screen(run, "MainGame/totalBet"));
        Assert.Contains("This is the highest bet.", Screen(run, "MainGame/prompt"));
        run.Do("click MainGame/betMinusBtn", "click MainGame/betMinusBtn");
        Assert.Equal("MainGame/totalBet: 10,000\n", Screen(run, "MainGame/totalBet"));
        Assert.Contains("This is the lowest bet.", Screen(run, "MainGame/prompt"));
        // The max button jumps straight to the last allowed step.
        run.Do("click MainGame/maxBetBtn");
        Assert.Equal("MainGame/totalBet: 50,000\n", Screen(run, "MainGame/totalBet"));
    }

    [Fact]
    public void AutoSpinsForTheChosenCountUntilStopped()
    {
        // Eight no-win answers are queued, more than the spins expected in 12 seconds. The
        // autoPanelObj/10 button picks a count of 10.
        using var run = Enter(NoWin, NoWin, NoWin, NoWin, NoWin, NoWin, NoWin, NoWin).Do("click MainGame/autoPanelObj/10", "click MainGame/spinBtn", "wait 12");
        int spins = Spins(run);
        Assert.InRange(spins, 2, 9);
        // The counter drops by one for each spin sent: after 4 spins it reads 6.
        Assert.Equal("MainGame/autoTxt: " + (10 - spins) + "\n", Screen(run, "MainGame/autoTxt"));
        run.Do("click MainGame/stopBtn", "wait 12");
        Assert.Equal("MainGame/autoTxt: 0\n", Screen(run, "MainGame/autoTxt"));
        // A spin already under way when stop is clicked may still send one more command.
        Assert.InRange(Spins(run), spins, spins + 1);
        Assert.True(G10Game().gameUI.spinBtn.interactable);
    }

    [Fact]
    public void ThePayTableOpensFromTheTopBarAndTurnsItsPagesRound()
    {
        using var run = Enter().Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.Equal("MainGame/payTable/Page/0: page 1\n", Screen(run, "MainGame/payTable"));
        // Going back from page 1 wraps round to page 3, the last page.
        run.Do("click MainGame/payTable/UI/Info_BTN_PagePre");
        Assert.Equal("MainGame/payTable/Page/2: page 3\n", Screen(run, "MainGame/payTable"));
        // A second click on the same top-bar button closes the table and removes it from the
        // scene.
        run.Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.Null(Player.GamePlayer.Lookup("MainGame/payTable"));
    }

    [Fact]
    public void TheBonusOnTheFirstThirdAndFifthReelsStartsFiveFreeSpinsWhoseWinsAreAdded()
    {
        // The first free spin wins three 0s on the top row (2,000); the others nothing.
        using var run = Enter("10,1,2|3,4,3|10,1,2|3,4,3|10,1,2", "0,1,2|0,3,1|0,2,3|1,2,3|3,2,1", NoWin, NoWin, NoWin, NoWin)
            .Do("click MainGame/spinBtn", "wait 5");
        Assert.Equal("MainGame/freeSpinCount/freeSpinCountTxt: 5\n", Screen(run, "MainGame/freeSpinCount"));
        Assert.NotNull(Player.GamePlayer.Lookup("MainGame/freeGameLogo"));
        run.Do("wait 20");
        // After 20 seconds two of the five free spins have run.
        Assert.Equal("MainGame/freeSpinCount/freeSpinCountTxt: 3\n", Screen(run, "MainGame/freeSpinCount"));
        run.Do("wait 50");
        Assert.Null(Player.GamePlayer.Lookup("MainGame/freeSpinCount"));
        Assert.NotNull(Player.GamePlayer.Lookup("MainGame/mainGameLogo"));
        // winTxt shows the free spins' total; the spin that started them paid nothing.
        Assert.Equal("MainGame/winTxt: 2000\n", Screen(run, "MainGame/winTxt"));
        Assert.Equal(101100 - 10000 + 2000, Fantasy.instance.playerData.Coin);
        // Only one 10010 was counted, so the free spins do not send the spin command.
        Assert.Equal(1, Spins(run));
        Assert.True(G10Game().gameUI.spinBtn.interactable);
    }

    [Fact]
    public void TheJackpotSymbolOnTheFirstThirdAndFifthReelsWinsTheJackpot()
    {
        using var run = Enter("9,1,2|3,4,3|9,1,2|3,4,3|9,1,2").Do("click MainGame/spinBtn", "wait 6");
        // The jackpot effect appears under Fantasy's shared winEffectUI layer, not under MainGame.
        Assert.NotNull(Player.GamePlayer.Lookup("Fantasy/Layer/winEffectUI/JackPot"));
        run.Do("wait 10");
        Assert.Equal("MainGame/winTxt: 10000000\n", Screen(run, "MainGame/winTxt"));
        Assert.Equal(101100 - 10000 + 10000000, Fantasy.instance.playerData.Coin);
    }

    [Fact]
    public void TheBonusOrJackpotOnTwoOfThoseReelsWinsNothing()
    {
        // The 10s stand on columns 0 and 2 and the 9s on columns 2 and 4, so neither symbol covers
        // all of the first, third and fifth reels.
        using var run = Enter("10,1,2|3,4,3|10,9,2|3,4,3|9,1,2").Do("click MainGame/spinBtn", "wait 8");
        Assert.Null(Player.GamePlayer.Lookup("MainGame/freeSpinCount"));
        Assert.False(G10Game().hasJP);
        Assert.Equal(0, G10Game().isBonus);
        Assert.Equal("MainGame/winTxt: 0\n", Screen(run, "MainGame/winTxt"));
        Assert.True(G10Game().gameUI.spinBtn.interactable);
    }

    [Fact]
    public void ASpinWithTooFewCoinsAsksToGoToTheShop()
    {
        // Two spins of 50,000 leave 1,100 coins (and the level-up's 2,000 on the server).
        using var run = Enter(NoWin, NoWin).Do("click MainGame/maxBetBtn", "click MainGame/spinBtn", "wait 6", "click MainGame/spinBtn", "wait 6",
            "click MainGame/spinBtn", "wait 1");
        // 101,100 − 50,000 − 50,000 = 1,100, short of a third 50,000 bet. The prompt appears and
        // no third spin command goes out.
        Assert.Equal("Fantasy/Layer/SwitchOptionUI/msgText: Not enough coins. Go to the shop?\n", Screen(run, "Fantasy/Layer/SwitchOptionUI/msgText"));
        Assert.Equal(2, Spins(run));
    }
}
