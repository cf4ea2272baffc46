/*
 * Drives the whole client through the baccarat table and checks both what it prints and the
 * server's own objects. Each test builds a PlayerRun through Enter or EnterBeside. These queue one
 * card string per round on the server's commands and walk from the guest login to slot lobby entry
 * 14. The test then chains clicks, typed input and timed waits through Do. Screen and Total read
 * printed labels, while Seat finds the player's seat among every table the server's commands hold,
 * matching on the account Me returns. Waits are timed against the round's phases, so a test that
 * plays two rounds queues two strings.
 */
using System.Linq;
using GameServer;
using UnityEngine.SceneManagement;
using Xunit;
using static SlotGameRun;

// Game 15's jobs, the baccarat table, from the player's start (log in, slot lobby, item 14 unlocked with gold) through
// the server stand-in's tables. A round: bets (the countdown shows 15 s), the first cards and the raise window, then
// the other cards and the payout, about 50 s in all.
public class G15Tests
{
    // Rounds' cards in the order dealt: the player wins with a natural 9 (4 and 5 against 2 and 3); a tie at 4 with a
    // banker's pair (player 2 and 3, banker 7 and 7, then the player's third card, a 9).
    const string PlayerNine = "3,1,4,2", TieBankerPair = "1,19,2,32,8";
    /// <summary>
    /// As the asserts read them, a seat's bet and raise arrays hold one amount per area in the
    /// order PlayerPair, Player, Tie, Banker, BankerPair. Areas prefixes those area paths and
    /// Buttons prefixes the lobby's game buttons.
    /// </summary>
    const string Areas = "MainGame/GameArea/FiveBetArea/", Buttons = "MainGame/LOBBY/GameButton/";

    /// <summary>
    /// Passing null removes GAME_SERVER_TABLE_PLAYERS, so the player sits alone.
    /// </summary>
    static PlayerRun Enter(params string[] rounds) { return EnterBeside(null, rounds); }

    // Others seated at the tables, as the setting GAME_SERVER_TABLE_PLAYERS names them.
    static PlayerRun EnterBeside(string others, params string[] rounds)
    {
        var run = new PlayerRun();
        // This must follow the PlayerRun constructor, which clears this same variable; set before
        // it, the value would be wiped.
        System.Environment.SetEnvironmentVariable("GAME_SERVER_TABLE_PLAYERS", others);
        // Rounds are taken from the queue in order, one string per round dealt.
        foreach (string round in rounds) run.player.server.commands.namedSpins.Enqueue(round);
        // Content/14 is the entry SlotGameRun.Enter reaches for game 15 (game − 1), but the last
        // wait here is 4 s, not 5, so the 15 s countdown then reads 11, as the first test checks.
        return run.Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 3", "click FantasyLobby/Gamelobby/SlotBtn", "wait 3",
            "click SlotLobby/Scroll_View/Viewport/Content/14", "wait 4");
    }

    /// <summary>
    /// Returns null, with table null, when no table seats the player, as after leaving; empty seats
    /// are null entries, which s?.a passes over.
    /// </summary>
    static BaccaratTable.Seat Seat(PlayerRun run, out BaccaratTable table)
    {
        Account me = Me(run);
        table = run.player.server.commands.tables.FirstOrDefault(t => t.seats.Any(s => s?.a == me));
        return table?.seats.First(s => s?.a == me);
    }

    static BaccaratTable.Seat Seat(PlayerRun run) { return Seat(run, out _); }

    /// <summary>
    /// The /1 child of an area's BetAmountPanel entry is the label with the area's table total,
    /// such as "1.0K"; the result is the whole printed line, not just the number.
    /// </summary>
    static string Total(PlayerRun run, string area) { return Screen(run, "MainGame/GameArea/BetAmountPanel/" + area + "/1"); }

    [Fact]
    public void TheTableIsUnlockedWithGoldAndSeatsThePlayer()
    {
        using var run = Enter();
        Assert.Equal("gamescene", SceneManager.GetActiveScene().name);
        Assert.Equal(15, Fantasy.instance.gameID);
        Assert.Equal(5, Fantasy.instance.playerData.Gold);
        Assert.Null(Player.GamePlayer.Lookup("Fantasy/Loading/baccaratLoading"));
        // The server's one table seats the player at index 0.
        Assert.Equal(0, run.player.server.commands.tables.Single().seats.ToList().IndexOf(Seat(run)));
        Assert.Contains("MainGame/GameArea/PlayerSeat/0/0/Name: " + Me(run).PlayerName + "\n", Screen(run, "MainGame/GameArea/PlayerSeat"));
        Assert.Equal("MainGame/LOBBY/Tip/Min_Max/Text: 100~10K\n", Screen(run, "MainGame/LOBBY/Tip"));
        Assert.Contains("MainGame/LOBBY/Timer/Text: 11\n", Screen(run, "MainGame/LOBBY/Timer"));
    }

    [Fact]
    public void ChipsGoOnEachAreaAndAClearTakesThemBack()
    {
        // Chip 1 is the 1K chip; one click on each of three areas puts one chip on each.
        using var run = Enter().Do("click MainGame/LOBBY/Chips/1", "click " + Areas + "PlayerPair", "click " + Areas + "Player",
            "click " + Areas + "Tie", "wait 1");
        Assert.Equal(new long[] { 1000, 1000, 1000, 0, 0 }, Seat(run).bet);
        Assert.Equal("MainGame/GameArea/BetAmountPanel/Tie/1: 1.0K\n", Total(run, "Tie"));
        // Each of the three chips lies in seat 0's chip area showing 1K, so three printed lines
        // end in ": 1K".
        Assert.Equal(3, Screen(run, "MainGame/PlayerChipsArea/0").Split('\n').Count(l => l.EndsWith(": 1K")));
        run.Do("click " + Buttons + "ClearButton", "wait 1");
        Assert.Equal(new long[5], Seat(run).bet);
        Assert.Equal("", Screen(run, "MainGame/GameArea/BetAmountPanel"));
        // After a clear the smallest chip is the chosen one, and the banker's side opens.
        run.Do("click " + Areas + "Banker", "click " + Areas + "BankerPair", "wait 1");
        Assert.Equal(new long[] { 0, 0, 0, 100, 100 }, Seat(run).bet);
        Assert.Equal("MainGame/GameArea/BetAmountPanel/BankerPair/1: 100\n", Total(run, "BankerPair"));
    }

    [Fact]
    public void AChipTheCoinsLeftCannotPayShowsTheMessage()
    {
        // On the high table the chips are 10K, 50K, 100K and 500K, so Chips/2 stakes 100K on the
        // player. The coins then left (101,100 at entry, as the leaving test's 100,100 after a
        // lost 1K shows, less 100,000) cannot pay a second 100K, so the tie gets nothing and the
        // alert opens.
        using var run = Enter().Do("click " + Buttons + "ChangTableBtn", "click " + Buttons + "TableUI/high", "wait 6",
            "click MainGame/LOBBY/Chips/2", "click " + Areas + "Player", "wait 1", "click " + Areas + "Tie", "wait 1");
        Assert.Equal("MainGame/Alert/objCoinLack/lackText: Not enough coins.\nMainGame/Alert/objCoinLack/lackBtn/0: OK\n", Screen(run, "MainGame/Alert"));
        Assert.Equal(new long[] { 0, 100000, 0, 0, 0 }, Seat(run).bet);
        run.Do("click MainGame/Alert/objCoinLack/lackBtn");
        Assert.Equal("", Screen(run, "MainGame/Alert"));
    }

    [Fact]
    public void AnAreaTakesNoMoreThanTheLargestChip()
    {
        // Chip 3 is the low table's 10K chip; the second click would make 20K, above the 10K
        // maximum the entry tip shows, so the area stays at 10K.
        using var run = Enter().Do("click MainGame/LOBBY/Chips/3", "click " + Areas + "Player", "click " + Areas + "Player", "wait 1");
        Assert.Equal(new long[] { 0, 10000, 0, 0, 0 }, Seat(run).bet);
        Assert.Equal("MainGame/GameArea/BetAmountPanel/Player/1: 10.0K\n", Total(run, "Player"));
    }

    [Fact]
    public void RebetPlacesTheLastRoundsBetsAgain()
    {
        // The player's nine beats the banker, and the 50 s wait runs past the payout into the next
        // round, whose bets start at zero.
        using var run = Enter(PlayerNine).Do("click MainGame/LOBBY/Chips/1", "click " + Areas + "Banker", "wait 50");
        Assert.Equal(new long[5], Seat(run).bet);
        run.Do("click " + Buttons + "RebetBet", "wait 1");
        Assert.Equal(new long[] { 0, 0, 0, 1000, 0 }, Seat(run).bet);
        Assert.Equal("MainGame/GameArea/BetAmountPanel/Banker/1: 1.0K\n", Total(run, "Banker"));
        // 100,100 coins after the lost 1K, less the 1K placed again, gives 99.1K.
        Assert.Equal("MainGame/GameArea/PlayerSeat/0/0/coin_Text: 99.1K\n", Screen(run, "MainGame/GameArea/PlayerSeat/0/0/coin_Text"));
    }

    [Fact]
    public void TheDealShowsThePointsPaysEachAreaAgainstTheWinnerAndMarksTheRoad()
    {
        using var run = Enter(TieBankerPair).Do("click MainGame/LOBBY/Chips/1", "click " + Areas + "Tie", "click " + Areas + "Banker",
            "click " + Areas + "BankerPair", "wait 1");
        // Read once the bets are placed, so the comparison below sees only the payout.
        long coins = Me(run).Coin;
        run.Do("wait 42");
        // Each hand's animation prints its points under entry 3: 4 against 4, the tie.
        Assert.Equal("MainGame/LOBBY/PokerAnim/PokerPlayer/3/0: 4\n", Screen(run, "MainGame/LOBBY/PokerAnim/PokerPlayer"));
        Assert.Equal("MainGame/LOBBY/PokerAnim/PokerBanker/3/0: 4\n", Screen(run, "MainGame/LOBBY/PokerAnim/PokerBanker"));
        // The tie pays 8 to 1 and the banker's pair 11 to 1; on a tie the banker's bet comes back.
        Assert.Equal("MainGame/GameArea/PlayerSeat/0/0/win/Text: +19.0K\n", Screen(run, "MainGame/GameArea/PlayerSeat/0/0/win"));
        // The 19.0K shown is 8K from the tie plus 11K from the banker's pair, and the server's
        // coins differ by that same amount from their value after betting.
        Assert.Equal(coins + 19000, Me(run).Coin);
        // The road's counters and its first cell record the tie: one tie, one banker's pair, no
        // player win, score 4.
        string road = Screen(run, "MainGame/LOBBY/RecordTable/RecordTable_big/RecordTable_UI");
        Assert.Contains("RecordTable_UI/TieText: 1\n", road);
        Assert.Contains("RecordTable_UI/BpairText: 1\n", road);
        Assert.Contains("RecordTable_UI/PlayerText: 0\n", road);
        Assert.Contains("SymbolSlot/0/0/Tie: Tie\n", road);
        Assert.Contains("SymbolSlot/0/0/Score: 4\n", road);
    }

    [Fact]
    public void ARaiseInTheRaiseWindowDoublesTheBet()
    {
        // Twenty-three seconds reach the raise window that opens with the first cards.
        using var run = Enter(PlayerNine).Do("click MainGame/LOBBY/Chips/1", "click " + Areas + "Player", "wait 23");
        Assert.Contains("MainGame/Alert/raiseTime/raiseText: Raise your bet on the player?\n", Screen(run, "MainGame/Alert"));
        run.Do("click MainGame/Alert/raiseTime/raiseYesBtn", "wait 1");
        // The raise is kept apart from the bet, 1K in the player's slot, while the panel shows
        // both together as 2.0K.
        Assert.Equal(new long[] { 0, 1000, 0, 0, 0 }, Seat(run).raise);
        Assert.Equal("MainGame/GameArea/BetAmountPanel/Player/1: 2.0K\n", Total(run, "Player"));
        run.Do("wait 17");
        // With the player's nine winning, the 2K at stake pays even money: +2.0K.
        Assert.Equal("MainGame/GameArea/PlayerSeat/0/0/win/Text: +2.0K\n", Screen(run, "MainGame/GameArea/PlayerSeat/0/0/win"));
    }

    [Fact]
    public void ARaiseIsOfferedOnlyForABetOnThePlayerOrTheBanker()
    {
        using var run = Enter(PlayerNine).Do("click MainGame/LOBBY/Chips/1", "click " + Areas + "Tie", "wait 23");
        string alert = Screen(run, "MainGame/Alert");
        // The window itself still opens, as its timer text shows, but with a tie bet alone it asks
        // nothing.
        Assert.Contains("MainGame/Alert/raiseTime/timeText: ", alert);
        Assert.DoesNotContain("raiseText", alert);
    }

    [Fact]
    public void BetsCloseWhenTheCountdownEndsAndOpenAtTheNextRound()
    {
        // Entered with 11 s left, 16 s closes the bets; the area is then no active object, so
        // Lookup finds nothing and the click does nothing.
        using var run = Enter(PlayerNine).Do("wait 16");
        run.Do("click " + Areas + "Player");
        Assert.Null(Player.GamePlayer.Lookup(Areas + "Player"));
        // 34 more seconds reach the next round's bets, where the click places the smallest chip,
        // 100.
        run.Do("wait 34", "click " + Areas + "Player", "wait 1");
        Assert.Equal(new long[] { 0, 100, 0, 0, 0 }, Seat(run).bet);
    }

    [Fact]
    public void AutoBetsEveryRoundOnTheChosenSideTheProgressionsStakeUntilStopped()
    {
        using var run = Enter(PlayerNine, PlayerNine).Do("click " + Buttons + "AUTOBet", "click MainGame/LOBBY/AutoModePage/1326",
            "type MainGame/autoUIDropDown 10", "click MainGame/LOBBY/AutoRoundpage/Banker", "click MainGame/LOBBY/AutoRoundpage/Start", "wait 1");
        // Starting places the first round's bet at once, so nine of the ten rounds remain.
        Assert.Equal("MainGame/LOBBY/GameButton/AUTOBet/AutoText: Stop auto(9)\n", Screen(run, Buttons + "AUTOBet"));
        Assert.Equal(new long[] { 0, 0, 0, 100, 0 }, Seat(run).bet);
        run.Do("wait 50");
        // After one more round, eight remain.
        Assert.Equal("MainGame/LOBBY/GameButton/AUTOBet/AutoText: Stop auto(8)\n", Screen(run, Buttons + "AUTOBet"));
        // The banker lost: 1-3-2-6 stakes 3 chips.
        Assert.Equal(new long[] { 0, 0, 0, 300, 0 }, Seat(run).bet);
        // Clicking the button again stops auto and takes back the bet of the round in progress.
        run.Do("click " + Buttons + "AUTOBet", "wait 1");
        Assert.Equal("MainGame/LOBBY/GameButton/AUTOBet/AutoText: Auto\n", Screen(run, Buttons + "AUTOBet"));
        Assert.Equal(new long[5], Seat(run).bet);
    }

    [Fact]
    public void FixedAutoBetsItsAmountsEveryRound()
    {
        const string page = "MainGame/LOBBY/FixAutoPage/";
        using var run = Enter(PlayerNine, PlayerNine).Do("click " + Buttons + "AUTOBet", "click MainGame/LOBBY/AutoModePage/Fix",
            "click " + page + "Tie/Add", "click " + page + "Banker/Add", "click " + page + "Player/Add", "click " + page + "Player/Add", "type " + page + "RoundDrop 10",
            "click " + page + "Start", "wait 1");
        // Two Player adds make 200 and one Tie add makes 100, as the Tie total confirms.
        Assert.Equal(new long[] { 0, 200, 100, 0, 0 }, Seat(run).bet);
        run.Do("wait 50");
        Assert.Equal("MainGame/LOBBY/GameButton/AUTOBet/AutoText: Stop auto(8)\n", Screen(run, Buttons + "AUTOBet"));
        // The next round, placed by the mode itself, repeats the same amounts.
        Assert.Equal(new long[] { 0, 200, 100, 0, 0 }, Seat(run).bet);
        Assert.Equal("MainGame/GameArea/BetAmountPanel/Tie/1: 100\n", Total(run, "Tie"));
    }

    [Fact]
    public void FollowingAPlayerCopiesHerBetsWhenTheBetsClose()
    {
        // Ann is seated beside the player, and her bet of the round is 1K on the banker, as the
        // copy below shows.
        using var run = EnterBeside("Ann:3:1000", PlayerNine);
        // Ann takes seat 0, so the player sits at seat 1.
        Assert.Contains("MainGame/GameArea/PlayerSeat/0/0/Name: Ann\n", Screen(run, "MainGame/GameArea/PlayerSeat"));
        // Seat0's frameOther picks Ann, and Start begins the mirror.
        run.Do("click " + Buttons + "MirrorButton", "click MainGame/LOBBY/mingleChoose/MRUI/Seat0/frameOther",
            "click MainGame/LOBBY/mingleChoose/MRUI/Start", "wait 1");
        // No round count was set, so the count shows ∞.
        Assert.Equal("MainGame/LOBBY/GameButton/MirrorButton/MirrorText: Stop mirror(∞)\n", Screen(run, Buttons + "MirrorButton"));
        Assert.Equal(new long[5], Seat(run).bet);
        run.Do("wait 22");
        // At the close, Ann's 1K on the banker is copied to the player's own seat, and the Banker
        // total, summing both seats, shows 2.0K.
        Assert.Equal(new long[] { 0, 0, 0, 1000, 0 }, Seat(run).bet);
        Assert.Equal("MainGame/GameArea/BetAmountPanel/Banker/1: 2.0K\n", Total(run, "Banker"));
        run.Do("wait 17");
        // The player's natural 9 beats the banker: both seats lose their 1K.
        Assert.Equal("MainGame/GameArea/PlayerSeat/0/0/lose/Text: -1.0K\nMainGame/GameArea/PlayerSeat/1/0/lose/Text: -1.0K\n",
            Screen(run, "MainGame/GameArea/PlayerSeat/0/0/lose") + Screen(run, "MainGame/GameArea/PlayerSeat/1/0/lose"));

        // Stop mirror only cancels: the picker stays shut, and the table can be changed again.
        run.Do("wait 10", "click " + Buttons + "MirrorButton", "wait 1");
        // Stopping clears the followed GID to 0.
        Assert.Equal(0, Seat(run).mirrorGID);
        Assert.Equal("MainGame/LOBBY/GameButton/MirrorButton/MirrorText: Mirror\n", Screen(run, Buttons + "MirrorButton"));
        Assert.False(Active("MainGame/LOBBY/mingleChoose/MRUI/Start"));
        run.Do("click " + Buttons + "ChangTableBtn");
        Assert.Equal("MainGame/LOBBY/GameButton/TableUI/high/Text: 10K~500K\n", Screen(run, Buttons + "TableUI/high"));
    }

    [Fact]
    public void ChangingTableMovesTheSeatAndTheChipsAndBackDrawsTheTablesRoad()
    {
        // A full round is played first, so the low table has a road to show on return.
        using var run = Enter(PlayerNine).Do("wait 50", "click " + Buttons + "ChangTableBtn");
        Assert.Equal("MainGame/LOBBY/GameButton/TableUI/high/Text: 10K~500K\n", Screen(run, Buttons + "TableUI/high"));
        run.Do("click " + Buttons + "TableUI/high", "wait 6");
        Seat(run, out BaccaratTable table);
        // Level 2 is the high table, and its four chips are printed in order.
        Assert.Equal(2, table.level);
        Assert.Equal(new[] { "10K", "50K", "100K", "500K" }, Screen(run, "MainGame/LOBBY/Chips").Trim().Split('\n').Select(l => l.Split(": ")[1]));
        // The low table, level 0, keeps no occupied seat, because the seat moved with the player.
        Assert.Empty(run.player.server.commands.tables.Single(t => t.level == 0).seats.Where(s => s != null));
        run.Do("click " + Buttons + "ChangTableBtn", "click " + Buttons + "TableUI/lower", "wait 6");
        string road = Screen(run, "MainGame/LOBBY/RecordTable/RecordTable_big/RecordTable_UI");
        // Back on the low table, its road still holds the round played before: one player win,
        // score 9.
        Assert.Contains("RecordTable_UI/PlayerText: 1\n", road);
        Assert.Contains("SymbolSlot/0/1/Score: 9\n", road);
    }

    [Fact]
    public void LeavingFreesTheSeatAndTheTableKeepsItsRoadForTheNextEntry()
    {
        // Left mid-round: the bet stays in its round, which is settled (the banker loses to the player's nine).
        using var run = Enter(PlayerNine, PlayerNine).Do("click MainGame/LOBBY/Chips/1", "click " + Areas + "Banker", "wait 1",
            "click Fantasy/Layer/topInfo/g_TopInfo/Top_UI/UiPanel/Button_Exit", "wait 5");
        Assert.Equal("lobby", SceneManager.GetActiveScene().name);
        // Leaving sends code 12010 to the server.
        Assert.Contains(12010, run.player.server.commands.received);
        // The bet was settled with its round, giving 100,100 after the lost 1K, and the client's
        // coins match the server's.
        Assert.Equal(100100, ServerCoin(run));
        Assert.Equal(ServerCoin(run), Fantasy.instance.playerData.Coin);
        // No table seats the player any more.
        Assert.Null(Seat(run));
        run.Do("click FantasyLobby/Gamelobby/SlotBtn", "wait 3", "click SlotLobby/Scroll_View/Viewport/Content/14", "wait 4");
        // Entering again seats the player anew, and the road shown is the one the table kept.
        Assert.NotNull(Seat(run));
        string road = Screen(run, "MainGame/LOBBY/RecordTable/RecordTable_big/RecordTable_UI");
        Assert.Contains("RecordTable_UI/PlayerText: 1\n", road);
        Assert.Contains("SymbolSlot/0/1/Score: 9\n", road);
        // The next round, with the same winner, goes under the restored one.
        road = Screen(run.Do("wait 50"), "MainGame/LOBBY/RecordTable/RecordTable_big/RecordTable_UI");
        Assert.Contains("SymbolSlot/0/1/Score: 9\n", road);
        Assert.Contains("SymbolSlot/0/2/Score: 9\n", road);
    }
}
