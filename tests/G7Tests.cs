using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SlotGameRun;

// Game 7's jobs, from the player's start (log in, slot lobby, game 7) through the server stand-in.
public class G7Tests
{
    // Logs in as a guest and enters game 7; the server's next spins are those named (6 reels of 4 rows).
    static PlayerRun Enter(params string[] spins) { return SlotGameRun.Enter(7, spins); }

    static G7MainGame Game { get { return GameObject.Find("MainGame").GetComponent<G7MainGame>(); } }
    static int Spins(PlayerRun run) { return run.player.server.commands.received.Count(c => c == 10007); }
    // Two lines win (rows 3, 2, 1 of the first reels: lines 22 and 23); the other spin wins nothing.
    const string Winning = "4,5,6,7|5,6,7,4|6,7,4,5|1,2,3,0|1,2,3,0|1,2,3,0", Losing = "4,5,6,7|4,5,6,7|1,1,2,2|1,2,3,0|1,2,3,0|1,2,3,0";

    [Fact]
    public void ASpinStopsTheReelsOnTheServersSymbolsAndPaysItsLines()
    {
        using var run = Enter(Winning).Do("click MainGame/spinBtn", "wait 12");
        Assert.Equal(new[] { 4, 5, 6, 7 }, Game.gameData.spinSymbolResultList[0]);
        Assert.Equal(new[] { 6, 7, 4, 5 }, Game.gameData.spinSymbolResultList[2]);
        Assert.True(Game.columnCtrl.chkIsFinishAll());
        Assert.Equal(new[] { 22, 23 }, Game.gameData.spinLineInfo.Keys);
        Assert.Equal("2,000", Text("MainGame/winTxt"));
        Assert.Equal(ServerCoin(run), Fantasy.instance.playerData.Coin);
    }

    [Fact]
    public void BetButtonsStepThroughTheBetsOfTheVipLevelAndABetAboveItsLimitIsRefused()
    {
        using var run = Enter().Do("click MainGame/betPlusBtn", "click MainGame/betPlusBtn");
        Assert.Equal("50,000", Text("MainGame/totalBet"));
        Assert.Equal("This is the highest bet.", Text("MainGame/prompt/Text"));
        run.Do("click MainGame/betMinusBtn", "click MainGame/betMinusBtn");
        Assert.Equal("10,000", Text("MainGame/totalBet"));
        Assert.Equal("This is the lowest bet.", Text("MainGame/prompt/Text"));
        run.Do("click MainGame/maxBetBtn");
        Assert.Equal("50,000", Text("MainGame/totalBet"));

        GameSet.GameData limits = Tables.instance.gameSet.DictionaryGameData[7];
        limits.maxBet = 10000;
        Tables.instance.gameSet.DictionaryGameData[7] = limits;
        run.Do("click MainGame/spinBtn", "wait 1");
        Assert.True(Active("Fantasy/Layer/messageBox"));
        Assert.Equal(0, Spins(run));
    }

    [Fact]
    public void AutoSpinsCountDownUntilStoppedThenTheSpinButtonIsBack()
    {
        using var run = Enter(Enumerable.Repeat(Losing, 10).ToArray()).Do("click MainGame/autoBtn", "click MainGame/autoPanelObj/10", "click MainGame/spinBtn", "wait 15");
        Assert.InRange(int.Parse(Text("MainGame/autoTxt")), 1, 8);
        run.Do("click MainGame/stopBtn");
        int spins = Spins(run);
        run.Do("wait 20");
        Assert.Equal("0", Text("MainGame/autoTxt"));
        Assert.Equal(spins, Spins(run));
        Assert.True(Game.gameUI.spinBtn.interactable);
    }

    [Fact]
    public void ThePayTableOpensFromTheGameBarAndTurnsItsPagesBothWays()
    {
        using var run = Enter().Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.True(Active("MainGame/payTable/Page/0"));
        run.Do("click MainGame/payTable/UI/Info_BTN_PageNext", "click MainGame/payTable/UI/Info_BTN_PageNext");
        Assert.True(Active("MainGame/payTable/Page/2"));
        Assert.True(Active("MainGame/payTable/UI/Point/2/point"));
        Assert.False(Active("MainGame/payTable/Page/0"));
        run.Do("click MainGame/payTable/UI/Info_BTN_PageNext");
        Assert.True(Active("MainGame/payTable/Page/0"));
        run.Do("click MainGame/payTable/UI/Info_BTN_PagePre");
        Assert.True(Active("MainGame/payTable/Page/2"));
        run.Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.False(Game.gameUI.payTable.activeSelf);
    }

    [Fact]
    public void WildsJoinOneBaseWildThenTheLinesTheyCompleteArePaid()
    {
        using var run = Enter("4,5,6,7|4,8,6,7|8,5,6,7|1,2,3,0|1,2,3,0|1,2,3,0").Do("click MainGame/spinBtn", "wait 8");
        var shown = (List<int>)Game.gameData.wildShowInfo["SymbolList"];
        int wildBase = (int)Game.gameData.wildShowInfo["WildBase"];
        Assert.Contains(wildBase, new[] { 5, 8 });
        Assert.Equal(8, shown[wildBase]);
        Assert.Equal(-1, shown[13 - wildBase]);
        run.Do("wait 30");
        Assert.Equal(15, Game.gameData.spinLineInfo.Count);
        Assert.Equal("15,000", Text("MainGame/winTxt"));
    }

    [Fact]
    public void ALoneWildNeedsNoArrowAndItsSpinEndsWithItsLinesPaid()
    {
        using var run = Enter("4,5,6,7|5,8,7,4|4,5,6,7|1,2,3,0|1,2,3,0|1,2,3,0").Do("click MainGame/spinBtn", "wait 30");
        Assert.Equal("11,000", Text("MainGame/winTxt"));
        Assert.True(Game.gameUI.spinBtn.interactable);
    }

    [Fact]
    public void BonusSymbolsOnReelsOneThreeAndFiveStartThreeFreeGamesOfThreeLockedReSpins()
    {
        using var run = Enter("4,5,6,7|10,5,6,7|4,5,6,7|10,2,3,0|1,2,3,0|10,2,3,0").Do("click MainGame/spinBtn", "wait 15");
        Assert.True(Game.isFreeGame);
        Assert.True(Game.gameUI.freeSpinCount.activeSelf);
        Assert.Equal("2", Text("MainGame/freeSpinCountTxt"));
        Assert.Equal(3, Game.gameData.freeGameInfo.SymbolList.Count);
        Assert.Equal(Game.gameData.freeGameInfo.SymbolList[0][2][0][0], Game.bonusGame.freeGame.lockType);
        run.Do("wait 75");
        Assert.False(Game.gameUI.freeSpinCount.activeSelf);
        Assert.True(Game.gameUI.spinBtn.gameObject.activeSelf);
        Assert.Equal((Game.gameData.mainGameWinCoin + Game.gameData.freeGameInfo.TotalWin).ToString("#,##0"), Text("MainGame/winTxt"));
        Assert.Equal(ServerCoin(run), Fantasy.instance.playerData.Coin);
    }

    [Fact]
    public void ThreeReelsOfJackpotSymbolsWinTheJackpotInItsFrame()
    {
        using var run = Enter("9,9,9,9|9,9,9,9|9,9,9,9|1,2,3,0|1,2,3,0|1,2,3,0").Do("click MainGame/spinBtn", "wait 10");
        Assert.True(Active("Fantasy/Layer/winEffectUI/JackPot"));
        Assert.True(Active("MainGame/AnimSlot/3/0/11(Clone)"));
        run.Do("wait 25");
        Assert.Equal("7,000,000", Text("MainGame/winTxt"));
        Assert.Equal(ServerCoin(run), Fantasy.instance.playerData.Coin);
    }

    [Fact]
    public void ASpinWithFewerCoinsThanTheBetAsksToGoToTheShop()
    {
        using var run = Enter(Losing, Losing).Do("click MainGame/maxBetBtn", "click MainGame/spinBtn", "wait 12", "click MainGame/spinBtn", "wait 12");
        run.Do("click MainGame/spinBtn");
        Assert.Equal("Not enough coins. Go to the shop?", Text("Fantasy/Layer/SwitchOptionUI/msgText"));
        Assert.Equal(2, Spins(run));
    }
}
