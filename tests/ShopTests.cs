using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static SlotGameRun;

// The shop's jobs from the lobby's top bar: its pages, buying with money (unpaid, and paid when the test sets the
// billing so), gold to coins, the gift packages and the activity offers' limits; the web shop; the sound settings.
public class ShopTests
{
    /// <summary>
    /// Root path of the shop layer; the tab buttons, pages and items below are addressed from it.
    /// </summary>
    const string Shop = "Fantasy/Layer/coinShop";
    /// <summary>
    /// Root path of the lobby's top bar, where the shop, coins and settings buttons sit.
    /// </summary>
    const string Bar = "Fantasy/Layer/topInfo/n_TopInfo";

    /// <summary>
    /// Waits 8 s so the login scene is up, then logs in as a guest; every test here starts from
    /// this lobby.
    /// </summary>
    static PlayerRun Lobby() { return new PlayerRun().Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 5"); }
    /// <summary>
    /// First non-empty Text under the message box, or null when all are empty, so an open box with
    /// no text fails the equality checks.
    /// </summary>
    static string Message() { return Layer.instance.messageBox.transform.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).FirstOrDefault(t => t.Length > 0); }

    [Fact]
    public void EachTabOfTheShopShowsItsItems()
    {
        // The shop opens on its gold page, so the gold items are listed before any tab is clicked.
        using var run = Lobby().Do("click " + Bar + "/shopBtns/normal", "wait 2");
        Assert.Contains("goldPage/ScrollView/Viewport/Content/goldItemPref(Clone)[4]/GoldCountTxt: 990", Screen(run, Shop));
        run.Do("click " + Shop + "/GroupBtn/Viewport/Content/Coin", "wait 2");
        string coins = Screen(run, Shop);
        Assert.Contains("coinPage/ScrollView/Viewport/Content/coinItemPref(Clone)[2]/TotalCoinTxt: 180,000", coins);
        // Screen prints only shown objects, so after switching tabs the gold page must be absent.
        Assert.DoesNotContain("goldPage", coins);
        run.Do("click " + Shop + "/GroupBtn/Viewport/Content/Activity", "wait 2");
        Assert.Contains("activityPage/ScrollView/Viewport/Content/ShopActivity0/CountLimit/Count: 1", Screen(run, Shop));
        run.Do("click " + Shop + "/GroupBtn/Viewport/Content/GiftPackage", "wait 2");
        Assert.Contains("FreeGift/bar/Text: 0/1", Screen(run, Shop));
    }

    [Fact]
    public void AnUnpaidPurchaseCreditsNothingAndAPaidOneCreditsTheGoldOnce()
    {
        using var run = Lobby().Do("click " + Bar + "/shopBtns/normal", "wait 2");
        string item = Shop + "/goldPage/ScrollView/Viewport/Content/goldItemPref(Clone)";
        // A path without an index clicks the first gold item; the flag is still false here, so the
        // purchase fails.
        run.Do("click " + item, "wait 2");
        // A new guest has 10 gold, so 10 means nothing was credited; no 121 command reached the
        // server and the loading circle was cleared.
        Assert.Equal(10, Fantasy.instance.playerData.Gold);
        Assert.DoesNotContain(121, run.player.server.commands.received);
        Assert.False(Loading.instance.circleLoading.activeSelf);
        try
        {
            StandardPurchasingModule.testPurchasesSucceed = true;
            run.Do("click " + item, "wait 2");
        }
        finally { StandardPurchasingModule.testPurchasesSucceed = false; }
        // 10 becomes 40 on the client and on the server alike, which shows the first item's 30
        // gold was credited once.
        Assert.Equal(40, Fantasy.instance.playerData.Gold);
        Assert.Equal(40, Me(run).Gold);
        Assert.Equal("Purchase complete!", Message());
        Assert.False(Layer.instance.coinShop.gameObject.activeSelf);
    }

    [Fact]
    public void GoldBuysTheCoinsTheItemShowsAndTooLittleGoldOpensTheGoldPage()
    {
        using var run = Lobby();
        // Setting both sides to 200 keeps the client and the server in agreement before the
        // exchange.
        Me(run).Gold = Fantasy.instance.playerData.Gold = 200;
        run.Do("click " + Bar + "/coins/Button", "wait 2");
        long coins = Me(run).Coin;
        var items = Layer.instance.coinShop.transform.Find("coinPage/ScrollView/Viewport/Content");
        Assert.Equal("180,000", items.GetChild(1).Find("TotalCoinTxt").GetComponent<UnityEngine.UI.Text>().text);
        // This clicks the first coin item, not the 180,000 one read above. Gold goes 200 → 170 and
        // coins rise by 30,000.
        run.Do("click " + Shop + "/coinPage/ScrollView/Viewport/Content/coinItemPref(Clone)", "wait 2");
        Assert.Equal(170, Fantasy.instance.playerData.Gold);
        Assert.Equal(coins + 30000, Fantasy.instance.playerData.Coin);

        // The count of 126 commands before the second try; an unchanged count afterwards shows no
        // request was sent.
        int sent = run.player.server.commands.received.Count(c => c == 126);
        Me(run).Gold = Fantasy.instance.playerData.Gold = 100;
        run.Do("click " + Bar + "/coins/Button", "wait 2");
        // The second item is clicked through its onClick, because a path without an index would
        // reach the first one. With 100 gold it is refused and the gold page opens.
        Layer.instance.coinShop.transform.Find("coinPage/ScrollView/Viewport/Content").GetChild(1).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        run.Do("wait 2");
        Assert.Equal(sent, run.player.server.commands.received.Count(c => c == 126));
        Assert.True(Layer.instance.coinShop.transform.Find("goldPage").gameObject.activeSelf);
    }

    [Fact]
    public void TheFreePackageIsTakenOnceADayAndABoughtMonthlyPackagePaysOnceADay()
    {
        using var run = Lobby().Do("click " + Bar + "/coins/Button", "wait 2", "click " + Shop + "/GroupBtn/Viewport/Content/GiftPackage", "wait 2");
        long coins = Me(run).Coin;
        string free = Shop + "/giftPackagePage/FreeGiftPackage/FreeGift/ClaimRewardBtn";
        // Clicking the free gift twice adds 5,000 only once, on the server and on the client.
        run.Do("click " + free, "wait 2", "click " + free, "wait 2");
        Assert.Equal(coins + 5000, Me(run).Coin);
        Assert.Equal(coins + 5000, Fantasy.instance.playerData.Coin);

        try
        {
            StandardPurchasingModule.testPurchasesSucceed = true;
            run.Do("click " + Shop + "/giftPackagePage/FreeGiftPackage/BannerScrollView/Viewport/Content/giftGiftPackageItem(Clone)/Btn_Buy", "wait 2");
        }
        finally { StandardPurchasingModule.testPurchasesSucceed = false; }
        // The paid banner purchase leaves exactly one monthly package on the server account.
        Assert.Single(Me(run).monthPackages);
        run.Do("click " + Bar + "/coins/Button", "wait 2", "click " + Shop + "/GroupBtn/Viewport/Content/GiftPackage", "wait 2",
            "click " + Shop + "/giftPackagePage/FreeGiftPackage/BannerScrollView/Viewport/Content/MonthPackage_0/ClaimRewardBtn", "wait 2");
        // The first daily payment adds 10,000 on top of the free 5,000, giving coins + 15,000.
        Assert.Equal(coins + 15000, Fantasy.instance.playerData.Coin);
        run.Do("click " + Bar + "/coins/Button", "wait 2", "click " + Shop + "/GroupBtn/Viewport/Content/GiftPackage", "wait 2");
        var claim = Layer.instance.coinShop.transform.Find("giftPackagePage/FreeGiftPackage/BannerScrollView/Viewport/Content/MonthPackage_0/ClaimRewardBtn");
        // A second claim on the same day is blocked by a button that is no longer interactable.
        Assert.False(claim.GetComponent<UnityEngine.UI.Button>().interactable);

        // A month on, a package whose thirty payments are all taken pays nothing more.
        Me(run).monthPackages[0].start -= 30 * 86400;
        Me(run).monthPackages[0].daysLeft = 0;
        // The button stays disabled, so the claim is sent straight to the server with PID 301.
        // Coins stay at + 15,000.
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.TakenMonthPackageGift, new Dictionary<string, string> { ["PID"] = "301" }, false);
        run.Do("wait 2");
        Assert.Equal(coins + 15000, Me(run).Coin);
    }

    [Fact]
    public void AnActivityOfferPastItsLimitIsNotBoughtAndItsEndClosesTheShop()
    {
        using var run = Lobby();
        // Recording one purchase of 401 on the account makes the click on the offer hit the limit
        // message.
        Me(run).bought[401] = 1;
        string offer = Shop + "/activityPage/ScrollView/Viewport/Content/ShopActivity0";
        run.Do("click " + Bar + "/coins/Button", "wait 2", "click " + Shop + "/GroupBtn/Viewport/Content/Activity", "wait 2", "click " + offer, "wait 1");
        Assert.Equal("You have reached the purchase limit.", Message());

        // An offer ending while its page is open closes the shop at its end.
        Me(run).bought.Clear();
        // With the purchase record cleared, the offer now ends 2 s after the server's current
        // time.
        run.player.server.commands.state.offers[0].TimeEnd = GameServer.State.Now + 2;
        // Leaving and reopening the Activity tab takes 2 s, so the shop is still open just before
        // the end and closed 3 s later.
        run.Do("click " + Shop + "/GroupBtn/Viewport/Content/Coin", "wait 1", "click " + Shop + "/GroupBtn/Viewport/Content/Activity", "wait 1");
        Assert.True(Layer.instance.coinShop.gameObject.activeSelf);
        run.Do("wait 3");
        Assert.False(Layer.instance.coinShop.gameObject.activeSelf);
    }

    [Fact]
    public void TheWebShopShowsThePlayersPageAndClosingItRefreshesThePlayer()
    {
        using var run = Lobby();
        Layer.instance.webViewShop.openMOL();
        var view = Object.FindObjectOfType<WebViewObject>();
        // The web shop's URL carries the client's GID and vip=0 as query arguments.
        Assert.Contains("?gid=" + Fantasy.instance.playerData.GID + "&vip=0", view.url);
        int infos = run.player.server.commands.received.Count(c => c == 101);
        run.Do("click Fantasy/Layer/webViewShop/Btn_X", "wait 2");
        // Closing the web shop sends exactly one more 101 command and hides the view.
        Assert.Equal(infos + 1, run.player.server.commands.received.Count(c => c == 101));
        Assert.False(Layer.instance.webViewShop.gameObject.activeSelf);
    }

    [Fact]
    public void TheMusicSwitchMutesTheMixerAndIsKept()
    {
        using var run = Lobby().Do("click " + Bar + "/Button_Setting", "wait 1", "click Fantasy/Layer/setting/Slider/Music", "wait 1");
        // Each run has its own prefs file, so 0 here comes from this switch and not from an
        // earlier run; 1 is read only when the key is missing.
        Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
        AudioController.instance.audioMixer.GetFloat("Music", out float volume);
        // −80 dB is the lowest an AudioMixer fader goes, so the music group is silent.
        Assert.Equal(-80f, volume);
        Assert.Equal("Off", Screen(run, "Fantasy/Layer/setting/Slider/Music").Split(": ").Last().Trim());
    }
}
