/*
 * Plays the G9 board from the guest login onward and checks the bears, texts and coins the client
 * draws against boards queued on the server. Board builds those boards from the line-free Base
 * colours with chosen positions changed, written column by column. InGame enters the game with the
 * boards queued. Find reaches only active objects, so Held is used for objects that may be hidden.
 * Asserting a found object as a bool relies on Unity's conversion, which is false for a missing
 * object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SlotGameRun;

// G9, the 6×6 bear board with cascades, from the player's start: log in, the slot lobby, the game.
public class G9Tests
{
    // The boards of the named spins: colours (2 * row + column) % 5, which hold no line, with some positions changed.
    static int Base(int pos) { return (2 * (pos / 6) + pos % 6) % 5; }

    static string Board(params (int pos, int colour)[] changes)
    {
        // A position is row × 6 + column, and the string lists each column top to bottom, with
        // columns joined by |. Position 7, row 1 column 1, gets (2 + 1) % 5 = 3 and is the second
        // entry of the second column.
        int[] b = Enumerable.Range(0, 36).Select(Base).ToArray();
        foreach (var (pos, colour) in changes) b[pos] = colour;
        return string.Join("|", Enumerable.Range(0, 6).Select(c => string.Join(",", Enumerable.Range(0, 6).Select(r => b[r * 6 + c]))));
    }

    static PlayerRun InGame(params string[] spins) { return SlotGameRun.Enter(9, spins); }

    static GameObject Find(string path) { return Player.GamePlayer.Lookup(path); }
    // An object of the game, active or not.
    static GameObject Held(string path) { return Find("MainGame").transform.Find(path).gameObject; }
    // The colour of the bear in a slot of the board, as its picture's placeholder shows it.
    static string Bear(int pos) { return Find("MainGame/slotList/" + pos).GetComponentsInChildren<Text>().Single().text; }

    [Fact]
    public void ASpinDrawsTheServersBoardClearsItsLineForNewBearsAndPaysTheWin()
    {
        // A line of 1 on the top row; the bears that come in put the row back to 0, 1, 2.
        using var run = InGame(Board((0, 1), (1, 1), (2, 1)) + "|0,1,2");
        GameServer.Account player = Me(run);
        long coins = player.Coin;
        run.Do("click MainGame/SpinBtn", "wait 15");
        // Every slot is back at its Base colour once the cascade has refilled the cleared line.
        Assert.Equal(Enumerable.Range(0, 36).Select(p => Base(p).ToString()), Enumerable.Range(0, 36).Select(Bear));
        Assert.Equal("50,000", Text("MainGame/WinMoneyText"));
        // The 10,000 bet comes off, the 50,000 win goes on, and the client's copy follows the
        // server.
        Assert.Equal(coins - 10000 + 50000, player.Coin);
        Assert.Equal(player.Coin, Fantasy.instance.playerData.Coin);
        // Held reads BoomNum even while it is hidden, and it shows 1 after the one cleared line.
        Assert.Equal("1", Held("Offset/Panel/Infocus/ComboEN/BoomNum").GetComponent<Text>().text);
    }

    [Fact]
    public void EachLineIsDrawnWithThePieceOfItsDirectionAndAnEndPiece()
    {
        // A column at 2, 8, 14 (steps of 6) and a down-left diagonal at 23, 28, 33 (steps of 5).
        using var run = InGame(Board((2, 0), (8, 0), (14, 0), (23, 4), (28, 4), (33, 4)));
        run.Do("click MainGame/SpinBtn");
        Transform lines = Find("MainGame/LineContainer").transform;
        // Polls up to 100 times at 0.05 s, 5 s in all, and stops at the first piece, so the check
        // expects all six pieces to be there together.
        for (int i = 0; i < 100 && lines.childCount == 0; i++) run.Do("wait 0.05");
        // Sorting by name makes the check independent of drawing order.
        var pieces = Enumerable.Range(0, lines.childCount).Select(i => lines.GetChild(i).name).OrderBy(n => n);
        Assert.Equal(new[] { "Line1(Clone)", "Line1(Clone)", "Line3(Clone)", "Line3(Clone)", "Line4(Clone)", "Line4(Clone)" }, pieces);
    }

    [Fact]
    public void TheBetButtonsStepThroughTheVipBetsAndSayWhenNoneIsLeft()
    {
        using var run = InGame();
        run.Do("click MainGame/BetsMinusBtn");
        // 10,000 is the lowest bet, so minus changes nothing and shows the prompt.
        Assert.Equal("10,000", Text("MainGame/TotalBetsText"));
        Assert.Equal("This is the lowest bet.", Text("MainGame/prompt/Text"));
        run.Do("click MainGame/BetsPlusBtn");
        Assert.Equal("50,000", Text("MainGame/TotalBetsText"));
        // The first pay-table entry follows the bet and reads 250k at 50,000.
        Assert.Equal("250k", Text("MainGame/OddsTableText/0"));
        run.Do("click MainGame/BetsPlusBtn");
        Assert.Equal("This is the highest bet.", Text("MainGame/prompt/Text"));
        run.Do("click MainGame/BetsMinusBtn", "click MainGame/MaxBetBtn");
        Assert.Equal("50,000", Text("MainGame/TotalBetsText"));
    }

    [Fact]
    public void ABetAboveThePlayersVipLimitOpensTheVipMessageAndSpinsNot()
    {
        using var run = InGame();
        var game = Tables.instance.gameSet.DictionaryGameData[9];
        // The entry is read, lowered to 10,000 and stored back in the dictionary, which puts the
        // game's limit below the 50,000 max bet.
        game.maxBet = 10000;
        Tables.instance.gameSet.DictionaryGameData[9] = game;
        run.Do("click MainGame/MaxBetBtn", "click MainGame/SpinBtn", "wait 1");
        Assert.True(Layer.instance.messageBox.gameObject.activeSelf);
        // No spin request, code 10009, reaches the server.
        Assert.DoesNotContain(10009, run.player.server.commands.received);
    }

    [Fact]
    public void AutoSpinsTheCountPickedUntilStopped()
    {
        using var run = InGame(Enumerable.Repeat(Board(), 10).ToArray());
        run.Do("click MainGame/AutoSpinBtn", "click MainGame/MainGameAutoTable/10", "click MainGame/SpinBtn", "wait 1");
        // 10 were picked and the first spin is already under way, which leaves 9.
        Assert.Equal("9", Text("MainGame/AutoSpinCountTxt"));
        Assert.False(Find("MainGame/MainGameAutoTable"));
        run.Do("wait 3");
        Assert.True(int.Parse(Text("MainGame/AutoSpinCountTxt")) < 9);
        run.Do("click MainGame/StopBtn", "wait 5");
        // The spin count taken after the stop must not grow over the next 5 s, and it stays below
        // the 10 picked.
        int spins = run.player.server.commands.received.Count(c => c == 10009);
        run.Do("wait 5");
        Assert.Equal("0", Text("MainGame/AutoSpinCountTxt"));
        Assert.Equal(spins, run.player.server.commands.received.Count(c => c == 10009));
        Assert.True(spins < 10);
        Assert.True(Find("MainGame/SpinBtn"));
    }

    [Fact]
    public void StopPressedWhileAutoWaitsAfterAWinStartsNoFurtherSpin()
    {
        // Each round wins (a line of 1 on the top row) and auto waits 2 s after it; 5.5 s in, the first round's wait is on.
        using var run = InGame(Enumerable.Repeat(Board((0, 1), (1, 1), (2, 1)) + "|0,1,2", 10).ToArray());
        run.Do("click MainGame/AutoSpinBtn", "click MainGame/MainGameAutoTable/10", "click MainGame/SpinBtn", "wait 5.5",
            "click MainGame/StopBtn", "wait 10");
        // Only the first round's spin was sent: Stop during the wait prevents the second, and the
        // spin button is usable again.
        Assert.Equal(1, run.player.server.commands.received.Count(c => c == 10009));
        Assert.True(Find("MainGame/SpinBtn").GetComponent<Button>().interactable);
    }

    [Fact]
    public void OpeningTheTopBarsMenuStopsAuto()
    {
        using var run = InGame(Enumerable.Repeat(Board(), 10).ToArray());
        run.Do("click MainGame/AutoSpinBtn", "click MainGame/MainGameAutoTable/10", "click MainGame/SpinBtn", "wait 3",
            "click Fantasy/Layer/topInfo/g_TopInfo/Top_UI/Button_menu", "wait 5");
        // Counted after the menu has been open for 5 s; no spin follows in the next 10 s.
        int spins = run.player.server.commands.received.Count(c => c == 10009);
        run.Do("wait 10");
        Assert.Equal("0", Text("MainGame/AutoSpinCountTxt"));
        Assert.Equal(spins, run.player.server.commands.received.Count(c => c == 10009));
    }

    [Fact]
    public void TheAutoTableClosesByItself()
    {
        using var run = InGame();
        run.Do("click MainGame/AutoSpinBtn");
        Assert.True(Find("MainGame/MainGameAutoTable"));
        // Left alone for 2 s, the auto table hides again.
        run.Do("wait 2");
        Assert.False(Find("MainGame/MainGameAutoTable"));
    }

    [Fact]
    public void ThePayTableOpensFromTheTopBarAndTurnsItsPages()
    {
        using var run = InGame();
        run.Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.Equal("page 1", Text("MainGame/payTable/Page/0"));
        run.Do("click MainGame/payTable/UI/Info_BTN_PageNext");
        Assert.Equal("page 2", Text("MainGame/payTable/Page/1"));
        // Turning the page hides page 1, and the top bar's button then closes the table.
        Assert.False(Find("MainGame/payTable/Page/0"));
        run.Do("click Fantasy/Layer/topInfo/g_TopInfo/Button_playtable");
        Assert.False(Find("MainGame/payTable"));
    }

    // A bonus bear at 35 grows through four winning rounds of the top row and pops: the bonus starts at round 4.
    static string BonusSpin()
    {
        // The refills 2,2,2, then 1,1,1, then 2,2,2 each rebuild a top-row line, so the round wins
        // four times, and 0,1,2 then restores the base row. The last 33 values are the Base
        // colours of positions 3 to 35 in position order, not column order.
        return Board((0, 1), (1, 1), (2, 1), (35, 6)) + "|2,2,2|1,1,1|2,2,2|0,1,2|" + string.Join(",", Enumerable.Range(3, 33).Select(Base));
    }

    [Fact]
    public void APoppedBonusBearStartsTheBonusWhoseFiveColoursWinTheJackpot()
    {
        // Five bonus boards, each with a top-row line of one colour from 0 to 4, followed by a
        // line-free board.
        string[] bonus = Enumerable.Range(0, 5).Select(k => Board((0, k), (1, k), (2, k))).Append(Board()).ToArray();
        using var run = InGame(new[] { BonusSpin() }.Concat(bonus).ToArray());
        run.Do("click MainGame/SpinBtn");
        Transform bonusBoard = Held("BonusSlotList").transform;
        // Polls up to 200 times at 0.2 s, 40 s in all, until all 36 bonus slots show their text.
        for (int i = 0; i < 200 && bonusBoard.GetComponentsInChildren<Text>().Length < 36; i++) run.Do("wait 0.2");
        Assert.True(Find("MainGame/Bonuslogo"));
        Assert.Equal(36, bonusBoard.GetComponentsInChildren<Text>().Length);
        run.Do("wait 50");
        Assert.False(Find("MainGame/Bonuslogo"));
        Assert.Equal("9000000", Layer.instance.winEffectUI.transform.Find("JackPot/BG/CoinTxt").GetComponent<Text>().text);
        // Four main rounds of 50,000, bonus boards of 50,000 (100,000 for the line of four 3s) and the jackpot.
        Assert.Equal("9,500,000", Text("MainGame/WinMoneyText"));
        // 9,300,000 is the jackpot's 9,000,000 plus the bonus boards' 300,000, without the main
        // rounds' 200,000.
        Assert.Equal("9300000", Text("MainGame/LastBonus/0"));
    }

    [Fact]
    public void TheJackpotWantsFiveDifferentColoursAndShowsItsHintAtFourOfThem()
    {
        // Colour 2 appears twice and 4 not at all, so only four colours win. Colour 3's row joins
        // position 3, whose Base is also 3, which makes the line of four.
        string[] bonus = new[] { 0, 1, 2, 2, 3 }.Select(k => Board((0, k), (1, k), (2, k))).Append(Board()).ToArray();
        using var run = InGame(new[] { BonusSpin() }.Concat(bonus).ToArray());
        run.Do("click MainGame/SpinBtn", "wait 50");
        // The hint shows at four colours and goes at the fifth.
        Assert.True(Find("MainGame/JackPotDraw"));
        // The total is the same 200,000 from the main rounds plus 300,000 from the bonus boards,
        // with no jackpot.
        Assert.Equal("500,000", Text("MainGame/WinMoneyText"));
    }

    [Fact]
    public void ASpinWithTooFewCoinsShowsTheShopQuestion()
    {
        using var run = InGame(Board(), Board());
        // Two line-free spins at the 50,000 max bet leave fewer coins than one more spin needs.
        run.Do("click MainGame/MaxBetBtn", "click MainGame/SpinBtn", "wait 8", "click MainGame/SpinBtn", "wait 8");
        Assert.True(Fantasy.instance.playerData.Coin < 50000);
        run.Do("click MainGame/SpinBtn", "wait 1");
        Assert.Equal("Not enough coins. Go to the shop?", Text("Fantasy/Layer/SwitchOptionUI/msgText"));
        // Only the two spins that could be paid were sent.
        Assert.Equal(2, run.player.server.commands.received.Count(c => c == 10009));
    }

    [Fact]
    public void TheGameShowsThePlayersLastBonusesAndExitLeavesForTheSlotLobby()
    {
        var run = new PlayerRun().Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 3");
        using (run)
        {
            // The bonuses are added after login but before the game is entered, so the game reads
            // them on entry.
            Me(run).G9LastBonus.AddRange(new long[] { 7000, 8000 });
            run.Do("click FantasyLobby/Gamelobby/SlotBtn", "wait 3", "click SlotLobby/Scroll_View/Viewport/Content/8", "wait 5");
            // The bonuses are shown last-added first, and the third slot is empty.
            Assert.Equal(new[] { "8000", "7000", "" }, Enumerable.Range(0, 3).Select(i => Text("MainGame/LastBonus/" + i)));
            run.Do("click Fantasy/Layer/topInfo/g_TopInfo/Top_UI/UiPanel/Button_Exit", "wait 5");
            Assert.Equal("slotlobby", SceneManager.GetActiveScene().name);
            // After leaving, the time scale is back at normal speed.
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
