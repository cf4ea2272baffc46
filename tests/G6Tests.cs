using System.Linq;
using UnityEngine.UI;
using Xunit;
using static SlotGameRun;

// Game 6's jobs, from the player's start (log in, slot lobby, game 6) through the server stand-in.
public class G6Tests
{
    // Spins the server is to answer, each "column|column|..." of three symbols from the top.
    const string Lose = "0,1,2|3,4,5|6,7,0|1,2,3|4,5,6";

    static PlayerRun Enter(params string[] spins) { return SlotGameRun.Enter(6, spins); }
    static int Spins(PlayerRun run) { return run.player.server.commands.received.Count(c => c == 10006); }
    static bool SpinLocked() { return !Player.GamePlayer.Lookup("MainGame/spinBtn").GetComponent<Button>().interactable; }

    // The symbols shown on a reel, top to bottom.
    static string Reel(int column)
    {
        return string.Join(",", Player.GamePlayer.Lookup("MainGame/columnCtrl/" + column + "/0").GetComponentsInChildren<Text>().Select(t => t.text));
    }

    [Fact]
    public void ASpinShowsTheServersSymbolsAndItsLineWinsOnTheGamesLines()
    {
        using var run = Enter("0,1,2|0,1,3|0,1,4|5,1,6|7,2,3").Do("click MainGame/spinBtn", "wait 6");
        Assert.Equal(new[] { "0,1,2", "0,1,3", "0,1,4", "5,1,6", "7,2,3" }, Enumerable.Range(0, 5).Select(Reel));
        // Line 0 (the middle row) holds four 1s, line 1 (the top row) three 0s: 4,000 and 2,000 at a line bet of 10,000 / 25.
        Assert.Equal("6000", Text("MainGame/winTxt"));
        Assert.Equal("97,100", Text("Fantasy/Layer/topInfo/g_TopInfo/coins/Text"));
    }

    [Fact]
    public void TheBetStepsThroughTheVipLevelsBetsAndSaysWhenThereIsNoOtherOne()
    {
        using var run = Enter().Do("click MainGame/betPlusBtn");
        Assert.Equal("50,000", Text("MainGame/totalBet"));
        run.Do("click MainGame/betPlusBtn");
        Assert.Equal("This is the highest bet.", Text("MainGame/prompt/Text"));
        run.Do("click MainGame/betMinusBtn", "click MainGame/betMinusBtn");
        Assert.Equal("10,000", Text("MainGame/totalBet"));
        Assert.Equal("This is the lowest bet.", Text("MainGame/prompt/Text"));
        run.Do("click MainGame/maxBetBtn");
        Assert.Equal("50,000", Text("MainGame/totalBet"));
    }

    [Fact]
    public void ABetAboveTheVipLevelsMostIsRefusedWithoutASpin()
    {
        using var run = Enter();
        var game = Tables.instance.gameSet.DictionaryGameData[6];
        game.maxBet = 5000;
        Tables.instance.gameSet.DictionaryGameData[6] = game;
        run.Do("click MainGame/spinBtn", "wait 2");
        Assert.True(Active("Fantasy/Layer/messageBox"));
        Assert.Equal(0, Spins(run));
    }

    [Fact]
    public void AutoSpinsForTheChosenCountOrWithoutEndOnALongPressUntilStopped()
    {
        using var run = Enter(Enumerable.Repeat(Lose, 20).ToArray());
        run.Do("click MainGame/autoBtn", "click MainGame/autoPanelObj/10", "click MainGame/spinBtn", "wait 5");
        int spins = Spins(run);
        Assert.True(spins > 1);
        Assert.Equal((10 - spins).ToString(), Text("MainGame/autoTxt"));
        run.Do("click MainGame/stopBtn", "wait 5");
        Assert.Equal("0", Text("MainGame/autoTxt"));
        Assert.Equal(spins, Spins(run));

        run.Do("send MainGame/spinBtn OnPointerDown", "wait 1");
        Assert.Equal(spins, Spins(run));
        run.Do("wait 5");
        Assert.Equal("AUTO", Text("MainGame/autoTxt"));
        Assert.True(Spins(run) > spins + 1);
        run.Do("click MainGame/stopBtn", "wait 5");
        Assert.Equal("0", Text("MainGame/autoTxt"));
    }

    [Fact]
    public void ThePayTableOpensFromTheTopBarAndTurnsItsPagesBothWays()
    {
        using var run = Enter().Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.Equal("page 1", Text("MainGame/payTable/Page/0"));
        run.Do("click MainGame/payTable/UI/Info_BTN_PageNext");
        Assert.Equal("page 2", Text("MainGame/payTable/Page/1"));
        Assert.False(Active("MainGame/payTable/Page/0"));
        run.Do("click MainGame/payTable/UI/Info_BTN_PagePre", "click MainGame/payTable/UI/Info_BTN_PagePre");
        Assert.Equal("page 3", Text("MainGame/payTable/Page/2"));
        run.Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.False(Active("MainGame/payTable"));
    }

    [Fact]
    public void JackpotSymbolsOnThreeReelsHoldTheReelsAfterThemAndWinTheJackpot()
    {
        using var run = Enter("9,1,2|9,4,5|9,1,2|3,4,5|6,7,6").Do("click MainGame/spinBtn", "wait 2.1");
        Assert.True(SpinLocked());
        run.Do("wait 13");
        Assert.Equal("6000000", Text("MainGame/winTxt"));
        Assert.Equal("6,091,100", Text("Fantasy/Layer/topInfo/g_TopInfo/coins/Text"));
    }

    [Fact]
    public void JackpotSymbolsOnTwoReelsAndBonusSymbolsOffReelFourTriggerNothing()
    {
        using var run = Enter("9,1,2|10,9,5|10,1,2|3,4,5|10,7,6").Do("click MainGame/spinBtn", "wait 2.1");
        Assert.False(SpinLocked());
        run.Do("wait 13");
        Assert.Equal("0", Text("MainGame/winTxt"));
        Assert.False(Active("MainGame/bonusGame/bonusGameUI"));
    }

    [Fact]
    public void BonusSymbolsOnReelsTwoToFourOpenTheFlowerPickWhoseTimerPicksTheRestAndPaysTheSumDoubledByEachMcl()
    {
        using var run = Enter("0,1,2|10,4,5|10,1,2|10,4,5|6,7,6|8,9,7,10,3,6,0,1,2,4,5,11").Do("click MainGame/spinBtn", "wait 12",
            "click MainGame/bonusGame/bonusGameUI/flowerPosList/4/F_Pos/flowerPrefab(Clone)/Normal",
            "click MainGame/bonusGame/bonusGameUI/flowerPosList/7/F_Pos/flowerPrefab(Clone)/Normal");
        // The first two results: 10, then Mcl.
        Assert.Equal("Plus10", Text("MainGame/bonusGame/bonusGameUI/flowerPosList/4/scorePrefab(Clone)/Plus10"));
        Assert.Equal("20", Text("MainGame/bonusGame/bonusGameUI/totalScoreTxt"));
        Assert.Equal("3", Text("MainGame/bonusGame/bonusGameUI/flowerLeft/Text"));
        // The timer (11 s from each pick, set from the clock) opens three more from the first flower: 5, Mcl, 3.
        run.Do("wait 9");
        Assert.True(Active("MainGame/bonusGame/bonusGameUI/coolDwon"));
        for (int i = 0; i < 120 && Text("MainGame/bonusGame/winEffectPanelList/3/Txt/TotalWin/TotalWin_Txt") != "720,000"; i++) run.Do("wait 0.25");
        Assert.Equal("Plus05", Text("MainGame/bonusGame/bonusGameUI/flowerPosList/0/scorePrefab(Clone)/Plus05"));
        Assert.Equal("72", Text("MainGame/bonusGame/bonusGameUI/totalScoreTxt"));
        Assert.Equal("72", Text("MainGame/bonusGame/winEffectPanelList/3/Txt/Multiplier/MultiplierTxt"));
        Assert.Equal("720,000", Text("MainGame/bonusGame/winEffectPanelList/3/Txt/TotalWin/TotalWin_Txt"));
        run.Do("wait 20");
        Assert.False(Active("MainGame/bonusGame/bonusGameUI"));
        Assert.Equal("720000", Text("MainGame/winTxt"));
        Assert.Equal("811,100", Text("Fantasy/Layer/topInfo/g_TopInfo/coins/Text"));
        Assert.False(SpinLocked());
    }

    [Fact]
    public void ASpinWithTooFewCoinsShowsTheMessageInsteadOfSpinning()
    {
        using var run = Enter(Lose, Lose).Do("click MainGame/maxBetBtn", "click MainGame/spinBtn", "wait 6", "click MainGame/spinBtn", "wait 6",
            "click MainGame/spinBtn", "wait 1");
        Assert.Equal("Not enough coins. Go to the shop?", Text("Fantasy/Layer/SwitchOptionUI/msgText"));
        Assert.Equal(2, Spins(run));
    }
}
