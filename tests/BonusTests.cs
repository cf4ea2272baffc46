using System.Collections.Generic;
using System.Linq;
using Xunit;

// The lobby's bonus jobs from the player's start: daily bonus, sign-in award, lucky wheels, missions, achievements,
// rankings, marquee, ad, top-1 bulletin, level-up and the in-game jackpot poll.
public class BonusTests
{
    const string Wheel = "FantasyLobby/luckyWheel/luckywheel/wheel";

    static PlayerRun Lobby() { return new PlayerRun().Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 5"); }
    static GameServer.Account Player(PlayerRun run) { return run.player.server.commands.state.accounts.Values.Single(); }
    static int Sent(PlayerRun run, int comm) { return run.player.server.commands.received.Count(c => c == comm); }
    static string Text(string path) { return global::Player.GamePlayer.Lookup(path).GetComponent<UnityEngine.UI.Text>().text; }

    [Fact]
    public void TheDailyBonusIsCollectedThenTheSignInAwardThenTheFreeSpinPays()
    {
        using var run = Lobby();
        Assert.Equal("1,100", Text("FantasyLobby/dailyBonusUI(Clone)/resultUI/Button_collect/coinTxt"));
        run.Do("click FantasyLobby/dailyBonusUI(Clone)/resultUI/Button_collect", "wait 3", "click FantasyLobby/signInAward/btn_gift", "wait 4");
        Assert.Equal(1, Player(run).SignUpRewardIdx);
        Assert.Equal(102100, Fantasy.instance.playerData.Coin);
        run.Do("click FantasyLobby/signInAward/btn_exit", "wait 3", "click " + Wheel + "/giftlist/Button_freespin", "wait 4",
            "send " + Wheel + "/giftlist/gift_move animationEnd", "click " + Wheel + "/giftlist/Button_AutoPick", "wait 15");
        long win = Player(run).Coin - 102100;
        Assert.True(win > 0);
        Assert.True(Fantasy.instance.playerData.FreeWheelTime > GameServer.State.Now);
    }

    [Fact]
    public void TheDaysFirstTakesTheRankingPrizeWithTheVipExtraOnceFromTheHistory()
    {
        using var run = Lobby().Do("click FantasyLobby/dailyBonusUI(Clone)/resultUI/Button_collect", "wait 3", "click FantasyLobby/signInAward/btn_exit", "wait 3",
            "click " + Wheel + "/Button_X", "wait 2");
        var state = run.player.server.commands.state;
        Player(run).dayScore[0] = 50000;
        Player(run).VIP = Fantasy.instance.playerData.VIP = 2;
        state.rankDay--;
        run.Do("click FantasyLobby/LeftMenu/RankingBtn", "wait 3");
        Assert.True(global::Player.GamePlayer.Lookup("FantasyLobby/billBoard").activeSelf);
        long coins = Player(run).Coin;
        run.Do("click FantasyLobby/billBoard/DetailBtnImage", "wait 2");
        var rows = UnityEngine.Object.FindObjectOfType<BillBoardHistoryUI>().transform;
        Assert.Contains("100,000", string.Join(" ", rows.GetComponentsInChildren<UnityEngine.UI.Text>(true).Select(t => t.text)));
        var gift = rows.GetComponentsInChildren<UnityEngine.UI.Button>(true).First(b => b.name == "Gift_Button");
        gift.onClick.Invoke();
        run.Do("wait 3");
        Assert.Equal(coins + 110000, Player(run).Coin);
        Assert.Equal(coins + 110000, Fantasy.instance.playerData.Coin);
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.TakenBillBoardReward, new Dictionary<string, string> { ["RankID"] = "0" });
        run.Do("wait 3");
        Assert.Equal(coins + 110000, Player(run).Coin);
    }

    [Fact]
    public void ALevelUpPushedAfterASpinOpensTheLevelUpWindow()
    {
        using var run = Lobby();
        var push = new Dictionary<string, object> { ["LV"] = 2L, ["VIPPoint"] = 1L, ["Coin"] = 2000L };
        FantasyService.intstance.gameTransCommand(push, (long)FantasyEnum.eS2C.SendPlayerLevelUp);
        Assert.True(Layer.instance.levelUp.gameObject.activeSelf);
        Assert.Equal(2, Fantasy.instance.playerData.LV);
        run.Do("wait 6");
        Assert.False(Layer.instance.levelUp.gameObject.activeSelf);
    }
}
