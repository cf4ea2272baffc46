using System.Linq;
using G5;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SlotGameRun;

// Game 5's jobs, from the player's start (log in, slot lobby, game 5) through the server stand-in.
public class G5Tests
{
    // Logs in as a guest and enters game 5; the server's next spins are those named (cells left to right, top to bottom).
    static PlayerRun Enter(params string[] spins) { return SlotGameRun.Enter(5, spins); }

    static G5MainGame Game { get { return G5MainGame.instance; } }
    static int[] Cells() { return GameObject.Find("MainGame/Slot/Cells").GetComponentsInChildren<G5SymbolCell>().Select(c => c.symbolId).ToArray(); }
    const string Losing = "0,1,2,3,4,5,6,7,0";

    [Fact]
    public void ASpinStopsTheCellsOnTheServersSymbolsAndPaysItsLines()
    {
        using var run = Enter("1,2,3,1,4,5,1,6,7").Do("click MainGame/spinBtn", "wait 12");
        Assert.Equal(new[] { 1, 2, 3, 1, 4, 5, 1, 6, 7 }, Cells());
        Assert.Equal(new[] { 3 }, Game.gameRunData.spinLineInfo.Keys);
        Assert.Equal("6,250", Text("MainGame/winTxt"));
        Assert.Equal(ServerCoin(run), Fantasy.instance.playerData.Coin);
        Assert.True(Game.mainGameUI.winAnimationList[0].enabled);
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

        GameSet.GameData limits = Tables.instance.gameSet.DictionaryGameData[5];
        limits.maxBet = 10000;
        Tables.instance.gameSet.DictionaryGameData[5] = limits;
        run.Do("click MainGame/spinBtn", "wait 1");
        Assert.True(Active("Fantasy/Layer/messageBox"));
        Assert.DoesNotContain(10005, run.player.server.commands.received);
    }

    [Fact]
    public void AutoSpinsCountDownUntilStopped()
    {
        using var run = Enter(Enumerable.Repeat(Losing, 10).ToArray()).Do("click MainGame/autoBtn", "click MainGame/autoPanelObj/10", "click MainGame/spinBtn", "wait 15");
        int left = int.Parse(Text("MainGame/autoTxt"));
        Assert.InRange(left, 1, 8);
        run.Do("click MainGame/stopBtn", "wait 10");
        int spins = run.player.server.commands.received.Count(c => c == 10005);
        run.Do("wait 10");
        Assert.Equal("0", Text("MainGame/autoTxt"));
        Assert.Equal(spins, run.player.server.commands.received.Count(c => c == 10005));
        Assert.True(Game.mainGameUI.spinBtn.interactable);
    }

    [Fact]
    public void ThePayTableOpensFromTheGameBarOnThePageOfTheLanguage()
    {
        using var run = Enter().Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.True(Game.mainGameUI.payTable.activeSelf);
        Assert.Equal(new[] { false, false, true }, Game.mainGameUI.payTable.GetComponent<G5InfoPage>().languageObjList.Select(p => p.activeSelf));
        run.Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.False(Game.mainGameUI.payTable.activeSelf);
    }

    [Fact]
    public void ALineOfBonusSymbolsOpensTheBoxPickWhichPaysTheMultiplierTimesTheBet()
    {
        const string choose = "MainGame/BoxGame/BSGAMEChoose/choseUI/";
        using var run = Enter("9,9,9,2,3,4,5,6,7").Do("click MainGame/spinBtn", "wait 10");
        Assert.Equal("3", Text(choose + "PickText/Text"));
        run.Do("click " + choose + "BOXPosition/0", "click " + choose + "BOXPosition/3", "click " + choose + "BOXPosition/3");
        Assert.Equal("1", Text(choose + "PickText/Text"));
        // The countdown picks the last box; the result panel counts up to the server's win.
        long win = Game.gameRunData.subGameInfo.TotalWin;
        run.Do("wait 21");
        Assert.Equal((win / 10000).ToString(), Text("MainGame/BoxGame/BSGAMEChoose/account/Text_multiplier"));
        run.Do("wait 8");
        Assert.False(Active("MainGame/BoxGame"));
        Assert.Equal(win.ToString("#,##0"), Text("MainGame/winTxt"));
        Assert.Equal(ServerCoin(run), Fantasy.instance.playerData.Coin);
    }

    [Fact]
    public void NineAlikeFirstStopTwoCellsShortThenReSpinOntoTheResult()
    {
        using var run = Enter("1,1,1,1,1,1,1,1,1").Do("click MainGame/spinBtn", "wait 1");
        var cells = GameObject.Find("MainGame/Slot/Cells").GetComponentsInChildren<G5SymbolCell>();
        for (int i = 0; i < 100 && cells.Any(c => c.isPlay); i++) run.Do("wait 0.1");
        Assert.Equal(7, Cells().Count(s => s == 1));
        Assert.False(Game.symbolSlotCtrl.chkIsFinishAll());
        run.Do("wait 40");
        Assert.Equal(Enumerable.Repeat(1, 9), Cells());
        Assert.Equal(8, Game.gameRunData.spinLineInfo.Count);
        Assert.Equal("50,000", Text("MainGame/winTxt"));
    }

    [Fact]
    public void ALineOfJackpotSymbolsWinsTheJackpot()
    {
        using var run = Enter("8,8,8,2,3,4,5,6,7").Do("click MainGame/spinBtn", "wait 8");
        Assert.True(Active("Fantasy/Layer/winEffectUI/JackPot"));
        run.Do("wait 15");
        Assert.Equal("5,000,000", Text("MainGame/winTxt"));
        Assert.Equal(ServerCoin(run), Fantasy.instance.playerData.Coin);
    }

    [Fact]
    public void ASpinWithFewerCoinsThanTheBetAsksToGoToTheShop()
    {
        using var run = Enter(Losing, Losing).Do("click MainGame/maxBetBtn", "click MainGame/spinBtn", "wait 8", "click MainGame/spinBtn", "wait 8");
        run.Do("click MainGame/spinBtn");
        Assert.Equal("Not enough coins. Go to the shop?", Text("Fantasy/Layer/SwitchOptionUI/msgText"));
        Assert.Equal(2, run.player.server.commands.received.Count(c => c == 10005));
    }
}
