using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SlotGameRun;

// The jobs of slot games 1, 2 and 3 (the same screen and rules, each game's own code), from the player's start through
// the server stand-in, whose next spins each test names.
public class SlotGamesTests
{
    const string Lose = "0,1,2|3,4,5|6,7,0|1,2,3|4,5,6";
    const string FreeGames = "0,1,2|10,3,4|5,10,6|7,1,10|2,3,4";

    static int Spins(PlayerRun run, int game) { return run.player.server.commands.received.Count(c => c == 10000 + game); }

    // The symbol a reel's cell shows: its sprite (games 1, 2) or the symbol prefab it holds (game 3).
    static int Cell(int column, int row)
    {
        Transform cell = Player.GamePlayer.Lookup("MainGame/columnCtrl/" + column + "/0/" + row).transform;
        string name = cell.Cast<Transform>().Select(t => t.name).LastOrDefault(n => n.StartsWith("symbol")) ?? cell.GetComponent<Image>().sprite.name;
        return int.Parse(name.Substring(6).Replace("(Clone)", ""));
    }

    [Theory, InlineData(1), InlineData(2), InlineData(3)]
    public void ASpinShowsTheServersSymbolsAndPaysItsLines(int game)
    {
        // Line 1 (the top row) holds three 1s: 5 × the line bet (10,000 / 25).
        using var run = Enter(game, "1,2,3|1,4,5|1,6,7|0,2,3|4,5,6").Do("click MainGame/spinBtn", "wait 10");
        Assert.Equal(new[] { 1, 1, 1, 0, 4, 2, 4, 6, 2, 5 }, new[] { 0, 1 }.SelectMany(r => Enumerable.Range(0, 5).Select(c => Cell(c, r))));
        Assert.Matches(@"MainGame/columnCtrl/4/0/2(/symbol6\(Clone\))?: symbol6", Screen(run, "MainGame/columnCtrl"));
        Assert.Contains("MainGame/winTxt: 2,000", Screen(run, "MainGame"));
        Assert.Contains("g_TopInfo/coins/Text: 93,100", Screen(run, "Fantasy/Layer/topInfo"));
    }

    [Theory, InlineData(1), InlineData(2), InlineData(3)]
    public void TheBetGoesUpAndDownTheGamesBetsAndToItsMax(int game)
    {
        using var run = Enter(game).Do("click MainGame/betPlusBtn");
        Assert.Contains("totalBet: 50,000", Screen(run, "MainGame"));
        run.Do("click MainGame/betPlusBtn");
        Assert.Contains("prompt/Text: This is the highest bet.", Screen(run, "MainGame"));
        run.Do("click MainGame/betMinusBtn", "click MainGame/betMinusBtn");
        Assert.Contains("prompt/Text: This is the lowest bet.", Screen(run, "MainGame"));
        Assert.Contains("totalBet: 10,000", Screen(run, "MainGame"));
        run.Do("click MainGame/maxBetBtn");
        Assert.Contains("totalBet: 50,000", Screen(run, "MainGame"));
    }

    [Theory, InlineData(1), InlineData(2), InlineData(3)]
    public void ABetAboveThePlayersVipLimitIsRefusedWithTheLimit(int game)
    {
        using var run = Enter(game);
        // As when the player's VIP changed since the game set came: a limit below the game's top bet.
        GameSet.GameData limits = Tables.instance.gameSet.DictionaryGameData[game];
        limits.maxBet = 10000;
        Tables.instance.gameSet.DictionaryGameData[game] = limits;
        run.Do("click MainGame/maxBetBtn", "click MainGame/spinBtn", "wait 1");
        Assert.Contains(Tables.instance.vipTable.BetRange[0], Screen(run, "Fantasy/Layer/messageBox"));
        Assert.Equal(0, Spins(run, game));
    }

    [Theory, InlineData(1), InlineData(2), InlineData(3)]
    public void AutoSpinsForTheCountPickedUntilStopped(int game)
    {
        using var run = Enter(game, Enumerable.Repeat(Lose, 10).ToArray()).Do("click MainGame/autoBtn", "click MainGame/autoPanelObj/10", "click MainGame/spinBtn", "wait 10");
        int spins = Spins(run, game);
        Assert.InRange(spins, 2, 9);
        Assert.Contains("autoTxt: " + (10 - spins), Screen(run, "MainGame"));
        run.Do("click MainGame/stopBtn", "wait 10");
        Assert.Contains("autoTxt: 0", Screen(run, "MainGame"));
        Assert.Equal(spins, Spins(run, game));
        Assert.True(Player.GamePlayer.Lookup("MainGame/spinBtn").GetComponent<Button>().interactable);
    }

    [Theory, InlineData(1), InlineData(2), InlineData(3)]
    public void ThePayTableOpensFromTheTopBarAndTurnsItsPages(int game)
    {
        using var run = Enter(game).Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable", "wait 1");
        Assert.True(Active("MainGame/payTable/Page/0"));
        run.Do("click MainGame/payTable/UI/Info_BTN_PageNext");
        Assert.True(Active("MainGame/payTable/Page/1") && Active("MainGame/payTable/UI/Point/1/point"));
        Assert.False(Active("MainGame/payTable/Page/0"));
        run.Do("click MainGame/payTable/UI/Info_BTN_PagePre", "click MainGame/payTable/UI/Info_BTN_PagePre");
        Assert.True(Active("MainGame/payTable/Page/2"));
        run.Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.False(Active("MainGame/payTable"));
    }

    // Game 1 picks an egg by itself when its 10 s count-down ends, game 2 takes the box clicked, game 3 opens its doors.
    [Theory, InlineData(1, "wait 10"), InlineData(2, "click MainGame/bonusGame/FreeSpinChoose/Box1"), InlineData(3, "wait 0")]
    public void BonusSymbolsOnReels2To4StartTheFreeGamesTheServerPlayed(int game, string pick)
    {
        // Each free game pays the top row's three 2s: 2,000.
        using var run = Enter(game, new[] { FreeGames }.Concat(Enumerable.Repeat("2,1,3|2,4,5|2,6,7|0,1,3|4,5,6", 12)).ToArray());
        run.Do("click MainGame/spinBtn", "wait 5");
        // The server paid the free games at once: 2,000 each, on the 91,100 coins left after the bet.
        int count = (int)(ServerCoin(run) - 91100) / 2000;
        Assert.Contains(count, new[] { 6, 9, 12 });
        if (game != 3) Assert.Contains("countDownObject/CD_Text: ", Screen(run, "MainGame/bonusGame/FreeSpinChoose"));
        run.Do(pick, "wait 15");
        Assert.False(Active("MainGame/spinBtn"));
        Assert.InRange(int.Parse(Player.GamePlayer.Lookup("MainGame/freeSpinCountTxt").GetComponent<Text>().text), 0, count - 1);
        run.Do("wait " + (5 * count + 10));
        Assert.True(Active("MainGame/spinBtn"));
        Assert.Contains("winTxt: " + (2000 * count).ToString("#,##0"), Screen(run, "MainGame"));
        Assert.Contains("g_TopInfo/coins/Text: " + (91100 + 2000 * count).ToString("#,##0"), Screen(run, "Fantasy/Layer/topInfo"));
    }

    [Theory, InlineData(1), InlineData(2), InlineData(3)]
    public void TheJackpotSymbolOnEveryReelWinsTheJackpot(int game)
    {
        using var run = Enter(game, "9,1,2|9,3,4|9,5,6|9,7,1|9,2,3").Do("click MainGame/spinBtn", "wait 30");
        Assert.Contains("MainGame/winTxt: " + game + ",000,000", Screen(run, "MainGame"));
        Assert.Equal(91100 + game * 1000000, ServerCoin(run));
        // The pool paid starts again, and the top bar's poll shows it exactly.
        Assert.Equal(game + ",000,000", Text("Fantasy/Layer/topInfo/g_TopInfo/jacpot/Text"));
    }

    // The board of one symbol (with wilds) shows its fifteen-symbol prefab over the reels.
    [Theory, InlineData(2), InlineData(3)]
    public void AWholeBoardOfOneSymbolShowsItsFifteenSymbolDisplay(int game)
    {
        using var run = Enter(game, "3,3,3|3,8,3|3,3,3|3,3,3|3,3,3").Do("click MainGame/spinBtn");
        bool shown = false;
        for (int i = 0; i < 40 && !shown; i++)
        {
            run.Do("wait 0.25");
            shown = Active("MainGame/AnimSlot/4/2/fifteenSymbol3(Clone)");
        }
        Assert.True(shown);
    }

    [Theory, InlineData(1), InlineData(2), InlineData(3)]
    public void ASpinWithTooFewCoinsOffersTheShop(int game)
    {
        using var run = Enter(game, Lose, Lose).Do("click MainGame/maxBetBtn", "click MainGame/spinBtn", "wait 6", "click MainGame/spinBtn", "wait 6",
            "click MainGame/spinBtn", "wait 1");
        Assert.Contains("msgText: Not enough coins. Go to the shop?", Screen(run, "Fantasy/Layer/SwitchOptionUI"));
        Assert.Equal(2, Spins(run, game));
    }

    // The top bar's exit, by which every slot game but the baccarat table leaves.
    [Fact]
    public void TheTopBarsExitLeavesTheGameForTheSlotLobby()
    {
        using var run = Enter(1).Do("click Fantasy/Layer/topInfo/g_TopInfo/Top_UI/UiPanel/Button_Exit", "wait 5");
        Assert.Equal("slotlobby", SceneManager.GetActiveScene().name);
        Assert.False(Active("MainGame"));
    }

    [Fact]
    public void BonusSymbolsOnTwoOfReels2To4StartNoFreeGame()
    {
        using var run = Enter(1, "0,1,2|10,3,4|5,10,6|7,1,0|2,3,4").Do("click MainGame/spinBtn", "wait 5");
        Assert.Null(UnityEngine.Object.FindObjectOfType<G1MainGame>().gameData.freeGameInfo.SymbolList);
        Assert.False(Active("MainGame/bonusGame/FreeSpinChoose"));
        Assert.True(Player.GamePlayer.Lookup("MainGame/spinBtn").GetComponent<Button>().interactable);
    }
}
