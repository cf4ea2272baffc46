/*
 * Drives a whole client session with scripted commands (wait, click, type) and checks what it
 * shows against the server's state and the request codes the server recorded. Lobby logs in as a
 * guest, Join opens the contest list and signs up for one game's contest, and Event returns the
 * newest contest event. Tests edit that event's entries directly to reach a later moment, such as
 * the last contest coins. The client and the checks share that server state within one run, so
 * each edit has to come before the click that makes the client read it.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SlotGameRun;

// The contests (list, sign-up, the contest spin of each game, the in-game contest window, invites, records), from the
// player's start through the server stand-in.
public class ContestTests
{
    const string Guest = "click LoginMgr/login/login_bg2/GuestButton";
    const string Items = "FantasyLobby/contest/ItemView/Viewport/Content";
    const string InGame = "Fantasy/Layer/contestGameUI";

    /// <summary>
    /// With no run given, this starts a new player. The waits let the login screen load before the
    /// guest button is clicked, and the lobby load before the next command.
    /// </summary>
    static PlayerRun Lobby(PlayerRun run = null) { return (run ?? new PlayerRun()).Do("wait 8", Guest, "wait 3"); }
    static Commands Server(PlayerRun run) { return run.player.server.commands; }
    /// <summary>
    /// Returns the most recent contest event, the one a sign-up just made. Last throws when no
    /// event exists yet, so call this only after Join.
    /// </summary>
    static ContestEvent Event(PlayerRun run) { return Server(run).state.contestEvents.Last(); }

    // Opens the contest list and signs up for the contest of the game. The list's items all bear their prefab's name,
    // so the item is named by its place in the list (the README's `[n]`).
    static PlayerRun Join(PlayerRun run, int game)
    {
        run.Do("click FantasyLobby/Gamelobby/ContestBtn", "wait 6");
        // FindIndex is zero-based and the path's [n] is one-based, so the contest in place 0 of
        // the server's list becomes item [1].
        int item = Server(run).state.contests.FindIndex(c => c.ContestGame == game);
        return run.Do("click " + Items + "/contestItem(Clone)[" + (item + 1) + "]", "wait 6");
    }

    [Fact]
    public void TheContestListShowsEachContestWithItsFeeAndPrizesAndTheSpecialJackpot()
    {
        using var run = Lobby().Do("click FantasyLobby/Gamelobby/ContestBtn", "wait 10");
        string screen = Screen(run, "FantasyLobby/contest");
        // Pairs the server's contests, in order, with the screen's GameName lines in screen order.
        // Cutting each line at GameName drops the item's path, so a line ending in "GameName: Game
        // 3" compares equal to the entry built for a contest of game 3.
        Assert.Equal(Server(run).state.contests.Select(c => "GameName: Game " + c.ContestGame),
            screen.Split('\n').Where(l => l.Contains("GameName")).Select(l => l.Substring(l.IndexOf("GameName"))));
        Assert.Contains("contestItem(Clone)/Entry/text: 10K", screen);
        Assert.Contains("contestItem(Clone)/jp/text: 20~200", screen);
        Assert.Contains("top/Text: 10,000,000", screen);
        // Opening the list leaves request code 11006 among the codes the server received.
        Assert.Contains(11006, Server(run).received);
    }

    [Fact]
    public void SigningUpTakesTheFeeAndOpensTheGameInContestModeWithItsOneTimeBet()
    {
        using var run = Lobby();
        long coins = Me(run).Coin;
        Join(run, 1);
        // The 10,000 fee comes off the player's own coins at sign-up, before any spin.
        Assert.Equal(coins - 10000, Me(run).Coin);
        Assert.True(Fantasy.instance.isContest);
        Assert.Equal("gamescene", SceneManager.GetActiveScene().name);
        Assert.Equal("10,000", Text("MainGame/totalBet"));
        Assert.Equal("Game 1", Text(InGame + "/startMsgPanel/Message/GameName"));
        Assert.Equal("100,000", Text(InGame + "/startMsgPanel/Message/Coin"));
        Assert.Equal("100,000", Text(InGame + "/coins/Text"));
    }

    [Fact]
    public void AFeeAboveThePlayersCoinsShowsTheMessageAndSignsUpForNothing()
    {
        using var run = Lobby();
        // A fee of one coin more than the player holds is enough for the client to refuse.
        Server(run).state.contests[0].Fee = Me(run).Coin + 1;
        run.Do("click FantasyLobby/Gamelobby/ContestBtn", "wait 6", "click " + Items + "/contestItem(Clone)", "wait 1");
        Assert.Equal("Not enough coins. Go to the shop?", Text("Fantasy/Layer/SwitchOptionUI/msgText"));
        // No request with code 11001 reaches the server and the scene stays the lobby, so the
        // refusal happens in the client.
        Assert.DoesNotContain(11001, Server(run).received);
        Assert.Equal("lobby", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WhenTheServerSaysTheContestIsOverTheSpinShowsTheResultScreenWhoseLobbyButtonShowsTheLobbysBarAlone()
    {
        using var run = Join(Lobby(), 1);
        // Sets the end one unit before the server's now, so the next spin finds the contest
        // already over.
        Event(run).EndTime = State.Now - 1;
        run.Do("click MainGame/spinBtn", "wait 10");
        Assert.Equal("0", Text(InGame + "/endMsgPanel/Message/ScoreTxt"));
        // The contest coins stay at 100,000: the spin that met the ended contest took no bet.
        Assert.Equal(100000, Event(run).entries.Single().ContestCoin);
        run.Do("click " + InGame + "/endMsgPanel/lobbytBtn", "wait 10");
        Assert.Equal("lobby", SceneManager.GetActiveScene().name);
        // The in-game bar g_TopInfo is gone, and n_TopInfo shows the account's coins in
        // getTransformCoinKMB's format.
        Assert.Null(Player.GamePlayer.Lookup("Fantasy/Layer/topInfo/g_TopInfo"));
        Assert.Equal(GoldenUtility.getTransformCoinKMB(Me(run).Coin), Text("Fantasy/Layer/topInfo/n_TopInfo/coins/Text"));
    }

    // Each game's contest spin: the one-time bet out of the contest coins, not the player's coins (the server's or the
    // client's); the spin of the last ones ends the contest with the result screen and the score (in G10's manual play,
    // at the next spin's coin check).
    [Theory]
    [InlineData(1, "MainGame/spinBtn", "0,1,2|3,4,5|6,7,0|1,2,3|4,5,6")]
    [InlineData(2, "MainGame/spinBtn", "0,1,2|3,4,5|6,7,0|1,2,3|4,5,6")]
    [InlineData(3, "MainGame/spinBtn", "0,1,2|3,4,5|6,7,0|1,2,3|4,5,6")]
    [InlineData(4, "MainGame/spinBtn", "0,1,2|3,4,3|0,1,2|3,4,3|0,1,2")]
    [InlineData(5, "MainGame/spinBtn", "0,1,2,3,4,5,6,7,0")]
    [InlineData(6, "MainGame/spinBtn", "0,1,2|3,4,5|6,7,0|1,2,3|4,5,6")]
    [InlineData(7, "MainGame/spinBtn", "4,5,6,7|4,5,6,7|1,1,2,2|1,2,3,0|1,2,3,0|1,2,3,0")]
    [InlineData(8, "MainGame/mainGameUI/spinBtn", "1,3,4,2|2,4,1,1|3,1,2,4|4,2,3,3")]
    [InlineData(9, "MainGame/SpinBtn", "0,2,4,1,3,0|1,3,0,2,4,1|2,4,1,3,0,2|3,0,2,4,1,3|4,1,3,0,2,4|0,2,4,1,3,0")]
    [InlineData(10, "MainGame/spinBtn", "0,1,2|3,4,3|0,1,2|3,4,3|0,1,2", true)]
    [InlineData(13, "MainGame/spinBtn", "0,1,2,3|4,5,6,7|0,1,2,3|4,5,6,7|0,1,2,3|4,5,6,7")]
    [InlineData(14, "MainGame/spinBtn", "0,1,2|3,4,5|6,7,0|1,2,3|4,5,6")]
    public void EachGamesContestSpinPlaysTheContestCoinsAndTheLastOnesEndTheContest(int game, string spinBtn, string lose, bool endsAtNextSpin = false)
    {
        using var run = Join(Lobby(), game);
        Assert.Equal(game, Fantasy.instance.gameID);
        long coins = Me(run).Coin;
        // As after nine spins that won 50,000.
        ContestEntry entry = Event(run).entries.Single();
        // The contest coins now equal the one-time bet of 10,000, so this spin uses the last of
        // them. The queued board wins nothing, which leaves 0.
        entry.ContestCoin = 10000;
        entry.WinCoin = 50000;
        Server(run).namedSpins.Enqueue(lose);
        run.Do("click " + spinBtn, "wait 15");
        if (endsAtNextSpin) run.Do("click " + spinBtn, "wait 1");
        Assert.Equal(0, entry.ContestCoin);
        Assert.Equal("0", Text(InGame + "/coins/Text"));
        // The score shown is the entry's WinCoin, 50,000, even though the final spin added
        // nothing.
        Assert.Equal("50,000", Text(InGame + "/endMsgPanel/Message/ScoreTxt"));
        // The server's account and the client's copy both keep the coins read before the spin, so
        // the bet came only from the contest coins.
        Assert.Equal(coins, Me(run).Coin);
        Assert.Equal(coins, Fantasy.instance.playerData.Coin);
    }

    [Fact]
    public void TheContestWindowAsksForTheStandingsEveryNinetySeconds()
    {
        using var run = Join(Lobby(), 1);
        Assert.Equal(1, Server(run).received.Count(c => c == 11004));
        Account other = Server(run).state.NewAccount(null, "pw");
        // Adds a second entrant who holds fewer contest coins but has won 5,000.
        Event(run).entries.Add(new ContestEntry { GID = other.GID, ContestCoin = 50000, WinCoin = 5000 });
        // Just past ninety seconds, so exactly one more request is due.
        run.Do("wait 91");
        Assert.Equal(2, Server(run).received.Count(c => c == 11004));
        // The rows rank by win coins. The other entrant's 5,000 comes first even though the player
        // holds 100,000 contest coins to her 50,000, and the player's row reads 0 in place 2.
        Assert.Equal("5K", Text(InGame + "/players/0/Coin/Text"));
        Assert.Equal("0", Text(InGame + "/players/1/Coin/Text"));
        Assert.Equal("2", Text(InGame + "/players/1/RankingCount/Text"));
    }

    [Fact]
    public void AnInviteReachesTheFriendInTheLobbyAndFollowingItSignsUpForTheSameContest()
    {
        var ann = Join(Lobby(), 1);
        // The account stores the hash of the password, while the login below types the password
        // plain.
        Account bob = Server(ann).state.NewAccount("bob", GoldenUtility.getHashStr("pw"));
        Me(ann).friends.Add(bob.GID);
        ann.Do("click " + InGame + "/players/1/invite", "wait 1");
        Assert.Contains(11008, Server(ann).received);
        // The first session ends before the second starts. The second run reads the same state
        // file, so it sees the invite and the contest event.
        ann.Dispose();

        using var run = new PlayerRun(null, null, ann.stateFile).Do("wait 8", "type LoginMgr/login/login_bg2/EnterAccount/InAccount bob",
            "type LoginMgr/login/login_bg2/EnterAccount/InPassword pw", "click LoginMgr/login/login_bg2/EnterAccount/LoginBtn", "wait 3");
        // The message names the inviter by the guest name the first session was given.
        Assert.Equal("Guest100001 invites you to a tournament", Text("FantasyLobby/ContestInviteUI/Text"));
        run.Do("click FantasyLobby/ContestInviteUI/Button_follow", "wait 6");
        Assert.True(Fantasy.instance.isContest);
        Assert.Equal(1, Fantasy.instance.gameID);
        // Both accounts now hold an entry in the same event, and the client keeps that event's ID
        // as its sign-up.
        Assert.Equal(2, Event(run).entries.Count);
        Assert.Equal(Event(run).ContestEventID, Fantasy.instance.contestData.signUpInfo.ContestEventID);
    }

    [Fact]
    public void AnInviteFollowedWithoutTheFeeShowsTheServersRefusal()
    {
        using var run = Lobby();
        Me(run).contestInvites.Add(new ContestInvite { GID = Server(run).state.NewAccount(null, "pw").GID, ContestType = 1 });
        // 5,000 coins are below the 10,000 fee. From the list's item the client itself shows the
        // shop question, but here the refusal comes back from the server.
        Me(run).Coin = 5000;
        run.Do("click FantasyLobby/Gamelobby/ContestBtn", "wait 6", "click FantasyLobby/ContestInviteUI/Button_follow", "wait 3");
        // Reads the message box's first non-empty text, since some of its other text fields can be
        // empty.
        Assert.Equal("Too few coins for the fee.", Layer.instance.messageBox.GetComponentsInChildren<Text>().First(t => t.text.Length > 0).text);
        Assert.Equal("lobby", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AContestOverShowsInTheRecordsWithItsRankAndPrizeWhoseGemstonesAreExchangedForCoins()
    {
        using var run = Join(Lobby(), 1);
        Event(run).entries.Single().ContestCoin = 10000;   // as after nine spins
        Server(run).namedSpins.Enqueue("0,1,2|3,4,5|6,7,0|1,2,3|4,5,6");
        // The losing board ends the contest, and TournamentBtn then returns to the contest list.
        run.Do("click MainGame/spinBtn", "wait 10", "click " + InGame + "/endMsgPanel/TournamentBtn", "wait 10");
        Assert.Equal(Me(run).Coin, Fantasy.instance.playerData.Coin);
        run.Do("click FantasyLobby/contest/Button_Board", "wait 2");
        const string Row = "FantasyLobby/contest/Board/itemCont/boardItem(Clone)";
        Assert.Equal("1/1", Text(Row + "/RankingText"));
        run.Do("click " + Row + "/Button_lucky", "wait 2");
        // Button_lucky pays the first rank's prize of 200 gemstones into the account.
        Assert.Equal("200", Text(Row + "/Gem/Text"));
        Assert.Equal(200, Me(run).Gemstone);
        run.Do("click " + Row + "/Button_Result", "wait 2");
        Assert.Equal("Guest100001", Text("FantasyLobby/contest/Results/itemCont/resultItem(Clone)/nameTxt"));
        Assert.Equal("200", Text("FantasyLobby/contest/Results/itemCont/resultItem(Clone)/Prize/Text"));

        long coins = Me(run).Coin;
        // Both windows are closed before ClaimRewardBtn, which opens the exchange panel.
        run.Do("click FantasyLobby/contest/Results/Button_x", "click FantasyLobby/contest/Board/Button_x", "wait 1",
            "click FantasyLobby/contest/bottomUI/ClaimRewardBtn");
        Assert.Equal("MINI", Text("FantasyLobby/contest/ChangeGemPanel/BonusTypeTxt"));
        run.Do("click FantasyLobby/contest/ChangeGemPanel/Button_Exchange", "wait 3");
        Assert.Equal(100, Me(run).Gemstone);
        // The MINI exchange spends 100 of the 200 gemstones for 50,000 coins. JP/Text then reads
        // 100, the same as the gemstones left.
        Assert.Equal(coins + 50000, Me(run).Coin);
        Assert.Equal("100", Text("FantasyLobby/contest/bottomUI/JP/Text"));
    }
}
