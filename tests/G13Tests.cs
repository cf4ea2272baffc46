using System.Linq;
using UnityEngine.UI;
using Xunit;
using static SlotGameRun;

// Game 13's jobs, from the player's start (log in, unlock the game with gold, enter it) through the server stand-in.
public class G13Tests
{
    const string Lose = "0,1,2,3|4,5,6,7|0,1,2,3|4,5,6,7|0,1,2,3|4,5,6,7";

    // Enters game 13; the server answers the next spins with these symbols.
    static PlayerRun Enter(params string[] spins) { return SlotGameRun.Enter(13, spins); }

    static int Spins(PlayerRun run) { return run.player.server.commands.received.Count(c => c == 10013); }

    // The symbols shown on a reel, top to bottom (an expanded wild shows as the one big wild, 11).
    static string Reel(int column)
    {
        return string.Join(",", Player.GamePlayer.Lookup("MainGame/columnCtrl/" + column + "/0").GetComponentsInChildren<Text>().Select(t => t.text));
    }

    [Fact]
    public void ASpinShowsTheServersSymbolsAndItsLineWinsOnTheGamesLines()
    {
        using var run = Enter("0,1,2,3|0,1,2,3|0,4,5,6|0,4,5,6|1,1,1,1|2,2,2,2").Do("click MainGame/spinBtn", "wait 6");
        Assert.Equal(new[] { "0,1,2,3", "0,1,2,3", "0,4,5,6", "0,4,5,6", "1,1,1,1", "2,2,2,2" }, Enumerable.Range(0, 6).Select(Reel));
        // Line 0 (the top row) holds four 0s, line 1 three: 2,000 and 1,000 at a line bet of 10,000 / 50.
        Assert.Equal("3000", Text("MainGame/winTxt"));
        Assert.Equal("94,100", Text("Fantasy/Layer/topInfo/g_TopInfo/coins/Text"));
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
        var game = Tables.instance.gameSet.DictionaryGameData[13];
        game.maxBet = 5000;
        Tables.instance.gameSet.DictionaryGameData[13] = game;
        run.Do("click MainGame/spinBtn", "wait 2");
        Assert.True(Active("Fantasy/Layer/messageBox"));
        Assert.Equal(0, Spins(run));
    }

    [Fact]
    public void AutoSpinsForTheChosenCountOrWithoutEndOnALongPressUntilStopped()
    {
        using var run = Enter(Enumerable.Repeat(Lose, 20).ToArray());
        Me(run).Coin = 1000000;
        run.Do("click MainGame/autoPanelObj/10", "click MainGame/spinBtn", "wait 5");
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

        // The auto panel's "Auto" button is the endless mode too.
        spins = Spins(run);
        run.Do("click MainGame/autoBtn", "click MainGame/autoPanelObj/Auto", "click MainGame/spinBtn", "wait 3");
        Assert.Equal("AUTO", Text("MainGame/autoTxt"));
        Assert.True(Spins(run) > spins + 1);
    }

    [Fact]
    public void ThePayTableOpensFromTheTopBarAndTurnsItsPagesBothWays()
    {
        using var run = Enter().Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.True(Active("MainGame/payTable/Page/0"));
        run.Do("click MainGame/payTable/UI/Info_BTN_PageNext");
        Assert.True(Active("MainGame/payTable/Page/1"));
        Assert.False(Active("MainGame/payTable/Page/0"));
        run.Do("click MainGame/payTable/UI/Info_BTN_PagePre", "click MainGame/payTable/UI/Info_BTN_PagePre");
        Assert.True(Active("MainGame/payTable/Page/2"));
        run.Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.False(Active("MainGame/payTable"));
    }

    [Fact]
    public void WildsOnReelsTwoAndThreeExpandOneAfterTheOtherAndMultiplyTheLineWins()
    {
        using var run = Enter("0,1,2,3|0,1,2,3|1,8,5,6|2,8,5,6|1,1,1,1|2,2,2,2").Do("click MainGame/spinBtn", "wait 8");
        Assert.Equal("11", Reel(2));
        Assert.Equal("11", Reel(3));
        // 17 lines of four alike (2,000) and 5 of five (3,000), times 2 and 3.
        run.Do("wait 60");
        Assert.Equal("294000", Text("MainGame/winTxt"));
    }

    [Fact]
    public void JackpotSymbolsOnThreeReelsWinTheJackpot()
    {
        using var run = Enter("9,1,2,3|9,1,2,3|9,4,5,6|0,4,5,6|1,1,1,1|2,2,2,2").Do("click MainGame/spinBtn", "wait 15");
        Assert.Equal("13000000", Text("MainGame/winTxt"));
        Assert.Equal("13,091,100", Text("Fantasy/Layer/topInfo/g_TopInfo/coins/Text"));
    }

    [Fact]
    public void JackpotAndBonusSymbolsOnTwoReelsTriggerNothing()
    {
        using var run = Enter("9,10,2,3|9,10,2,3|0,4,5,6|0,4,5,6|1,1,1,1|2,2,2,2").Do("click MainGame/spinBtn", "wait 15");
        Assert.Equal("0", Text("MainGame/winTxt"));
        Assert.False(Active("MainGame/bonusGame/bonusGameUI"));
        Assert.True(Player.GamePlayer.Lookup("MainGame/spinBtn").GetComponent<Button>().interactable);
    }

    [Fact]
    public void BonusSymbolsOnThreeReelsOpenTheCardPickWhichEndsByItsTimerAndPaysItsMultiplier()
    {
        using var run = Enter("10,1,2,3|10,1,2,3|10,4,5,6|0,4,5,6|1,1,1,1|2,2,2,2|0,1,1,1,0,0,1").Do("click MainGame/spinBtn", "wait 10",
            "click MainGame/bonusGame/bonusGameUI/cardPosList/0/cardSymbol(Clone)/Card_Back",
            "click MainGame/bonusGame/bonusGameUI/cardPosList/5/cardSymbol(Clone)/Card_Back", "wait 29");
        Assert.True(Active("MainGame/bonusGame/bonusGameUI/cardPosList/5/cardSymbol(Clone)/Card_1"));
        Assert.True(Active("MainGame/bonusGame/bonusGameUI/coolDwon"));
        // The timer (31 s from the last pick, set from the clock) opens the rest: four 1s (x30) and three 0s (x2).
        for (int i = 0; i < 40 && Text("MainGame/bonusGame/winEffectPanelList/3/Txt/TotalWin/TotalWin_Txt") != "600,000"; i++) run.Do("wait 0.25");
        Assert.Equal("60", Text("MainGame/bonusGame/winEffectPanelList/3/Txt/Multiplier/MultiplierTxt"));
        Assert.Equal("600,000", Text("MainGame/bonusGame/winEffectPanelList/3/Txt/TotalWin/TotalWin_Txt"));
        // The bonus win's track plays once, as the other win tracks do.
        Assert.False(TopLayer_AudioPool.instance.transform.parent.GetComponent<UnityEngine.AudioSource>().loop);
        run.Do("wait 20");
        Assert.False(Active("MainGame/bonusGame/bonusGameUI"));
        Assert.Equal("600000", Text("MainGame/winTxt"));
        Assert.Equal("691,100", Text("Fantasy/Layer/topInfo/g_TopInfo/coins/Text"));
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
