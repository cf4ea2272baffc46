using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The outside libraries' stand-ins and replacements, through the game's own callers.
public class LibraryTests
{
    [Fact]
    public void AWinLineCountsItsMoneyUpThenTweensAwayAndReportsIt()
    {
        using var run = new PlayerRun().Do("wait 2.1");
        GameObject line = Player.Scenes.Root("WinLine", typeof(Text));
        long reported = 0;
        WinLineCount.addWinMoney(line, 1234, money => reported = money);
        run.Do("wait 0.35");
        Assert.Equal("+1,234", line.GetComponent<Text>().text);
        run.Do("wait 0.75");
        Assert.InRange(line.transform.localPosition.y, -330f, -1f);
        Assert.Equal(0, reported);
        run.Do("wait 0.3");
        Assert.Equal(1234, reported);
        Assert.True(line == null);
    }

    [Fact]
    public void APurchaseIsUnpaidUnlessATestMakesTheStorePay()
    {
        using var run = new PlayerRun().Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 3");
        var received = run.player.server.commands.received;
        Fantasy.instance.pIAP.onBuy("1", "gold_30");
        run.Do("wait 1");
        Assert.DoesNotContain((int)FantasyEnum.eC2S.AndroidBuyItem, received);
        Assert.False(Loading.instance.circleLoading.activeSelf);
        try
        {
            StandardPurchasingModule.testPurchasesSucceed = true;
            Fantasy.instance.pIAP.onBuy("1", "gold_30");
            run.Do("wait 1");
        }
        finally { StandardPurchasingModule.testPurchasesSucceed = false; }
        Assert.Contains((int)FantasyEnum.eC2S.AndroidBuyItem, received);
    }

    [Fact]
    public void FacebookLoginMakesAnAccountBoundToTheLocalFacebookUser()
    {
        using var run = new PlayerRun().Do("wait 8", "click LoginMgr/login/login_bg2/FBButton", "wait 3");
        Assert.Equal("lobby", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("10001", Fantasy.instance.playerData.FB);
        Assert.Equal(2, Fantasy.instance.data.FBLogin);
        Assert.Contains(run.player.server.commands.state.accounts.Values, a => a.FB == "10001");
    }

    [Fact]
    public void TheWebShopLoadsThePlayersPageInAWebViewAndClosingItAsksForThePlayersCoins()
    {
        using var run = new PlayerRun().Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 3");
        Layer.instance.webViewShop.openMOL();
        var view = Object.FindObjectOfType<WebViewObject>();
        Assert.EndsWith("?gid=" + Fantasy.instance.playerData.GID + "&vip=0", view.url);
        Assert.True(view.GetVisibility());
        int sent = run.player.server.commands.received.Count;
        run.Do("click Fantasy/Layer/webViewShop/Btn_X", "wait 0.5");
        Assert.True(view == null);
        Assert.Contains((int)FantasyEnum.eC2S.PlayerInfo, run.player.server.commands.received.GetRange(sent, run.player.server.commands.received.Count - sent));
    }
}
