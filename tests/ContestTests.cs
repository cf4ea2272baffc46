using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The contests (list, sign-up, the contest spin of each game, the in-game contest window, invites, records), from the
// player's start through the server stand-in.
public class ContestTests
{
    const string Guest = "click LoginMgr/login/login_bg2/GuestButton";
    const string Items = "FantasyLobby/contest/ItemView/Viewport/Content";
    const string InGame = "Fantasy/Layer/contestGameUI";

    static PlayerRun Lobby(PlayerRun run = null) { return (run ?? new PlayerRun()).Do("wait 8", Guest, "wait 3"); }
    static Commands Server(PlayerRun run) { return run.player.server.commands; }
    static Account Me(PlayerRun run) { return Server(run).state.accounts.Values.Single(a => a.GID == Fantasy.instance.playerData.GID); }
    static ContestEvent Event(PlayerRun run) { return Server(run).state.contestEvents.Last(); }
    static string Text(string path) { return Player.GamePlayer.Lookup(path)?.GetComponent<Text>().text; }

    static string Screen(PlayerRun run, string path)
    {
        run.output.GetStringBuilder().Clear();
        run.Do("show " + path);
        return run.output.ToString();
    }

    // Opens the contest list and signs up for the contest of the game. The list's items all bear their prefab's name,
    // so the item is clicked by its place in the list.
    static PlayerRun Join(PlayerRun run, int game)
    {
        run.Do("click FantasyLobby/Gamelobby/ContestBtn", "wait 6");
        int item = Server(run).state.contests.FindIndex(c => c.ContestGame == game);
        Player.GamePlayer.Lookup(Items).transform.GetChild(item).GetComponent<Button>().onClick.Invoke();
        return run.Do("wait 6", "click " + InGame + "/startMsgPanel/starBtn");
    }

    [Fact]
    public void TheContestListShowsEachContestWithItsFeeAndPrizesAndTheSpecialJackpot()
    {
        using var run = Lobby().Do("click FantasyLobby/Gamelobby/ContestBtn", "wait 10");
        string screen = Screen(run, "FantasyLobby/contest");
        Assert.Equal(Server(run).state.contests.Select(c => "GameName: Game " + c.ContestGame),
            screen.Split('\n').Where(l => l.Contains("GameName")).Select(l => l.Substring(l.IndexOf("GameName"))));
        Assert.Contains("contestItem(Clone)/Entry/text: 10K", screen);
        Assert.Contains("contestItem(Clone)/jp/text: 20~200", screen);
        Assert.Contains("top/Text: 10,000,000", screen);
        Assert.Contains(11006, Server(run).received);
    }

    // Each game's contest spin: the one-time bet out of the contest coins, not the player's coins; the spin of the last
    // ones ends the contest with the result screen and the score.
    [Theory]
    [InlineData(1, "MainGame/spinBtn", "0,1,2|3,4,5|6,7,0|1,2,3|4,5,6")]
    [InlineData(2, "MainGame/spinBtn", "0,1,2|3,4,5|6,7,0|1,2,3|4,5,6")]
    [InlineData(3, "MainGame/spinBtn", "0,1,2|3,4,5|6,7,0|1,2,3|4,5,6")]
    [InlineData(4, "MainGame/spinBtn", "0,1,2|3,4,3|0,1,2|3,4,3|0,1,2")]
    [InlineData(5, "MainGame/spinBtn", "0,1,2,3,4,5,6,7,0")]
    [InlineData(7, "MainGame/spinBtn", "4,5,6,7|4,5,6,7|1,1,2,2|1,2,3,0|1,2,3,0|1,2,3,0")]
    [InlineData(8, "MainGame/mainGameUI/spinBtn", "1,3,4,2|2,4,1,1|3,1,2,4|4,2,3,3")]
    [InlineData(9, "MainGame/SpinBtn", "0,2,4,1,3,0|1,3,0,2,4,1|2,4,1,3,0,2|3,0,2,4,1,3|4,1,3,0,2,4|0,2,4,1,3,0")]
    [InlineData(13, "MainGame/spinBtn", "0,1,2,3|4,5,6,7|0,1,2,3|4,5,6,7|0,1,2,3|4,5,6,7")]
    public void EachGamesContestSpinPlaysTheContestCoinsAndTheLastOnesEndTheContest(int game, string spinBtn, string lose)
    {
        using var run = Join(Lobby(), game);
        Assert.Equal(game, Fantasy.instance.gameID);
        long coins = Me(run).Coin;
        // As after nine spins that won 50,000.
        ContestEntry entry = Event(run).entries.Single();
        entry.ContestCoin = 10000;
        entry.WinCoin = 50000;
        Server(run).namedSpins.Enqueue(lose);
        run.Do("click " + spinBtn, "wait 15");
        Assert.Equal(0, entry.ContestCoin);
        Assert.Equal("0", Text(InGame + "/coins/Text"));
        Assert.Equal("50,000", Text(InGame + "/endMsgPanel/Message/ScoreTxt"));
        Assert.Equal(coins, Me(run).Coin);
    }
}
