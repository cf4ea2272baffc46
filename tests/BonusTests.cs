/*
 * Plays the client from a guest login through scripted steps (a wait, a click on an object path,
 * or a message sent to an object), then compares what the windows show with the values held by the
 * run's server. Lobby, AtTheWheel, FreeSpun and AtTheMissions each start where the previous one
 * ends, so a step changed in one moves the start of every test built on it. Tests set server-side
 * fields directly, then ask again by a command or by reopening a window, so that the client reads
 * the new values.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static SlotGameRun;

// The lobby's bonus jobs from the player's start: daily bonus, sign-in award, lucky wheels, missions, achievements,
// rankings, marquee, ad, top-1 bulletin, level-up and the in-game jackpot poll.
public class BonusTests
{
    const string Wheel = "FantasyLobby/luckyWheel/luckywheel/wheel";

    /// <summary>
    /// Every lobby test starts here. After the guest login the daily bonus window is already open,
    /// as the first test reads its collect button's text before any click.
    /// </summary>
    static PlayerRun Lobby() { return new PlayerRun().Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 5"); }
    /// <summary>
    /// Counts how often command number comm has reached the server so far. Earlier steps send
    /// commands too, so tests compare a count taken before a step with one taken after it.
    /// </summary>
    static int Sent(PlayerRun run, int comm) { return run.player.server.commands.received.Count(c => c == comm); }

    [Fact]
    public void TheDailyBonusIsCollectedThenTheSignInAwardThenTheFreeSpinPaysThenAVipsBonusAddsFriendsAndTheAwardKeepsTheGemstones()
    {
        using var run = Lobby();
        // This is the daily bonus offered before any collect. Once it and the first sign-in award
        // are paid, the client shows the 102,100 coins checked below.
        Assert.Equal("1,100", Text("FantasyLobby/dailyBonusUI(Clone)/resultUI/Button_collect/coinTxt"));
        run.Do("click FantasyLobby/dailyBonusUI(Clone)/resultUI/Button_collect", "wait 3", "click FantasyLobby/signInAward/btn_gift", "wait 4");
        Assert.Equal(1, Me(run).SignUpRewardIdx);
        Assert.Equal(102100, Fantasy.instance.playerData.Coin);
        run.Do("click FantasyLobby/signInAward/btn_exit", "wait 3", "click " + Wheel + "/giftlist/Button_freespin", "wait 4",
            "send " + Wheel + "/giftlist/gift_move animationEnd", "click " + Wheel + "/giftlist/Button_AutoPick", "wait 15");
        // win is what the free spin paid, since 102,100 was the balance just before it.
        long win = Me(run).Coin - 102100;
        Assert.True(win > 0);
        // The segments lit on the coin wheel are those paid, and show their values.
        var pads = global::Player.GamePlayer.Lookup(Wheel + "/green/Image (1)/lightPads").transform;
        var lit = Enumerable.Range(0, 16).Where(i => pads.GetChild(i).gameObject.activeSelf).ToList();
        var values = Tables.instance.luckyWheelMainWheelTable.getMainWheelContent(1, 0);
        // Pads 0 to 15 match the entries of getMainWheelContent(1, 0) by index. The checkout must
        // show the sum of the lit ones with thousands commas, so lit pads worth 1,000 and 500 give
        // "1,500".
        Assert.Equal(lit.Sum(i => values[i]).ToString("#,##0"), Text(Wheel + "/Checkout/Money/Text2"));
        // Each lit segment's label is its value in getTransformCoinKMB's form, lower-cased.
        Assert.Equal(lit.Select(i => GoldenUtility.getTransformCoinKMB(values[i]).ToLower()), lit.Select(i => Text(Wheel + "/green/Image (1)/Text/" + i)));
        // The free spin pushes the client's next free-wheel time past GameServer.State.Now.
        Assert.True(Fantasy.instance.playerData.FreeWheelTime > GameServer.State.Now);
        // The next day's bonus of a VIP 2 player with a friend and 300 gemstones, on the fourth day in a row.
        run.Do("click " + Wheel + "/Button_X", "wait 2");
        Me(run).VIP = 2;
        Me(run).friends.Add(run.player.server.commands.state.NewAccount(null, "pw").GID);
        Me(run).Gemstone = 300;
        // Putting LastDailyBonusDay back one day makes the server owe the daily bonus again.
        Me(run).LastDailyBonusDay--;
        // The sign-up date moves back 86,401 seconds (a day and one second) in both the client's
        // copy and Me(run), so the next sign-in award can be taken, as the 2,000 below shows.
        Fantasy.instance.playerData.CurrentSignUpDate = Me(run).CurrentSignUpDate -= 86401;
        Me(run).LoginCount = 2;
        // Asking for the daily bonus directly makes the client rebuild its window from the fields
        // just changed, without a new login.
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetDailyBonusInfo, null, false);
        run.Do("wait 3");
        // One friend shows as "001", and VIP 2 shows as a 20% raise.
        Assert.Equal("001", Text("FantasyLobby/dailyBonusUI(Clone)/resultUI/friends/friendTxt"));
        Assert.Equal("20%", Text("FantasyLobby/dailyBonusUI(Clone)/resultUI/VIP/coinTxt"));
        Assert.Equal("5,040", Text("FantasyLobby/dailyBonusUI(Clone)/resultUI/Button_collect/coinTxt"));
        run.Do("click FantasyLobby/dailyBonusUI(Clone)/resultUI/Button_collect", "wait 3", "click FantasyLobby/signInAward/btn_gift", "wait 4");
        // The balance now adds the second daily bonus of 5,040 and a second sign-in award of 2,000
        // to the first day's total.
        Assert.Equal(102100 + win + 5040 + 2000, Me(run).Coin);
        // The awards paid on that day left the gemstones set above untouched.
        Assert.Equal(300, Fantasy.instance.playerData.Gemstone);
    }

    // Logged in, the daily bonus and the first sign-in award taken: the free wheel is open.
    static PlayerRun AtTheWheel()
    {
        return Lobby().Do("click FantasyLobby/dailyBonusUI(Clone)/resultUI/Button_collect", "wait 3", "click FantasyLobby/signInAward/btn_gift", "wait 4",
            "click FantasyLobby/signInAward/btn_exit", "wait 3");
    }

    // The free spin turned: the wheel is the paid one.
    static PlayerRun FreeSpun()
    {
        return AtTheWheel().Do("click " + Wheel + "/giftlist/Button_freespin", "wait 4",
            "send " + Wheel + "/giftlist/gift_move animationEnd", "click " + Wheel + "/giftlist/Button_AutoPick", "wait 20");
    }

    [Fact]
    public void APaidSpinTakesItsGoldAndPaysTooLittleGoldOpensTheGoldShop()
    {
        // Me(run).Gold is 10 after the free spin, which is too little for a paid spin, so the
        // click opens the coin shop's gold page instead.
        using var run = FreeSpun().Do("click " + Wheel + "/giftlist/Button_Spinagain", "wait 3");
        Assert.True(Layer.instance.coinShop.transform.Find("goldPage").gameObject.activeSelf);
        Assert.Equal(10, Me(run).Gold);
        long coins = Me(run).Coin;
        Me(run).Gold = 100;
        run.Do("click Fantasy/Layer/coinShop/Btn_Close", "wait 2");
        run.Do("click " + Wheel + "/giftlist/Button_Spinagain", "wait 4", "send " + Wheel + "/giftlist/gift_move animationEnd",
            "click " + Wheel + "/giftlist/Button_AutoPick", "wait 20");
        // From 100 gold the paid spin leaves 70, so it cost 30.
        Assert.Equal(70, Me(run).Gold);
        Assert.True(Me(run).Coin > coins);
        // The checkout total with its commas stripped (e.g. "12,500" becomes 12500) equals the
        // coins the spin paid.
        Assert.Equal(Me(run).Coin - coins, long.Parse(Text(Wheel + "/Checkout/TotalMoneyTxt").Replace(",", "")));
    }

    [Fact]
    public void AFreeSpinBeforeItsTimeIsRefusedWithTheTimeItComes()
    {
        using var run = FreeSpun().Do("click " + Wheel + "/Button_X", "wait 2");
        long coins = Me(run).Coin, next = Me(run).FreeWheelTime;
        Assert.Equal(coins, Fantasy.instance.playerData.Coin);
        // Only the client's copy is cleared. The client lets the free spin be asked for while the
        // server still holds the next free time, so the server refuses it.
        Fantasy.instance.playerData.FreeWheelTime = 0;
        run.Do("click FantasyLobby/Gamelobby/LuckyWheelBtn", "wait 3", "click " + Wheel + "/giftlist/Button_freespin", "wait 3");
        // The refusal shows a message box, pays nothing and puts the server's next free time back
        // on the client.
        Assert.True(Layer.instance.messageBox.gameObject.activeSelf);
        Assert.Equal(coins, Me(run).Coin);
        Assert.Equal(next, Fantasy.instance.playerData.FreeWheelTime);
    }

    [Fact]
    public void TheTenSpinPackageBoughtIsReplayedOnTheWheelThenTheGoldShopOpens()
    {
        const string Packages = "Fantasy/Layer/coinShop/giftPackagePage/FreeGiftPackage/BannerScrollView/Viewport/Content";
        using var run = Lobby().Do("click Fantasy/Layer/topInfo/n_TopInfo/coins/Button", "wait 2", "click Fantasy/Layer/coinShop/GroupBtn/Viewport/Content/GiftPackage", "wait 2");
        long coins = Me(run).Coin;
        try
        {
            // The static flag makes the purchase module succeed. The finally clears it even when a
            // step throws, so no later test buys by accident.
            UnityEngine.Purchasing.StandardPurchasingModule.testPurchasesSucceed = true;
            // The second package of the banner list (child 1) is the ten-spin one, and its buy
            // button's onClick is invoked directly.
            global::Player.GamePlayer.Lookup(Packages).transform.GetChild(1).Find("Btn_Buy").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            run.Do("wait 4");
        }
        finally { UnityEngine.Purchasing.StandardPurchasingModule.testPurchasesSucceed = false; }
        Assert.True(FantasyLobby.instance.luckyWheel.times_10CS.isTen10);
        // The long wait lets all ten spins play out before the result is read.
        run.Do("send " + Wheel + "/giftlist/gift_move animationEnd", "click " + Wheel + "/giftlist/Button_AutoPick", "wait 135");
        // The ten-spin result shows the whole coin gain since before the purchase, with thousands
        // commas.
        Assert.Equal((Me(run).Coin - coins).ToString("#,##0"), FantasyLobby.instance.luckyWheel.transform.Find("TenReward/bg/Reward_MoneyText").GetComponent<UnityEngine.UI.Text>().text);
        // Once the ten spins are done, the ten-spin mode is off and the gold shop is open.
        Assert.False(FantasyLobby.instance.luckyWheel.times_10CS.isTen10);
        Assert.True(Layer.instance.coinShop.transform.Find("goldPage").gameObject.activeSelf);
    }

    [Fact]
    public void TheFreeWheelsInfoShowsTheWheelsOfEachVipLevel()
    {
        using var run = AtTheWheel().Do("click " + Wheel + "/Button_?", "wait 1");
        Assert.Equal("The higher your level, the bigger the wheel.", Text(Wheel + "/morewheel/Desc"));
        // Six wheels are listed, one for each VIP level.
        Assert.Equal(6, global::Player.GamePlayer.Lookup(Wheel + "/morewheel/redScrollView/Viewport/Content").transform.childCount);
        // The last line of Screen's output for the scroll view is label 5 of the sixth redShell
        // copy, reading 60.
        Assert.EndsWith("redShell(Clone)[6]/red (2)/Image (1)/Text/5: 60\n", Screen(run, Wheel + "/morewheel/redScrollView"));
        run.Do("click " + Wheel + "/morewheel/Button_X", "wait 1");
        // Closing the info hides the morewheel panel.
        Assert.False(FantasyLobby.instance.transform.Find("luckyWheel/luckywheel/wheel/morewheel").gameObject.activeSelf);
    }

    const string Missions = "FantasyLobby/mission/missionItemContent/missionItem(Clone)";

    /// <summary>
    /// Closes the wheel that AtTheWheel leaves open, then opens the missions from the left menu.
    /// </summary>
    static PlayerRun AtTheMissions() { return AtTheWheel().Do("click " + Wheel + "/Button_X", "wait 2", "click FantasyLobby/LeftMenu/MissionBtn", "wait 3"); }
    // The tabs all bear their prefab's name: the n-th is named by the README's `[n]`.
    static void MissionTab(PlayerRun run, NewMission.MissionTypeEnum tab)
    {
        // The enum is 0-based and the path index is 1-based, so tab value 0 clicks
        // missionTypeBtn(Clone)[1].
        run.Do("click FantasyLobby/mission/missionTypeBtnContent/missionTypeBtn(Clone)[" + ((int)tab + 1) + "]");
    }

    [Fact]
    public void ARookieMissionIsDoneByGoingToItsFeatureThenItsRewardIsTaken()
    {
        // The first mission's go-to button closes the missions and opens the free-spin wheel;
        // going there is what finishes the mission.
        using var run = AtTheMissions().Do("click " + Missions + "/GoToBtn", "wait 3");
        Assert.False(FantasyLobby.instance.mission.gameObject.activeSelf);
        Assert.True(FantasyLobby.instance.luckyWheel.isOpenLuckyWheelUI(LuckyWheelType.FreeSpin));
        long coins = Me(run).Coin;
        // Back at the missions, claiming pays 2,000, which shows in the complete effect and on
        // both the server's and the client's balance.
        run.Do("click " + Wheel + "/Button_X", "wait 2", "click FantasyLobby/LeftMenu/MissionBtn", "wait 3", "click " + Missions + "/ClaimRewardBtn", "wait 2");
        Assert.Equal("2000", Text("FantasyLobby/mission/completeEffectUI/BG/Text"));
        Assert.Equal(coins + 2000, Me(run).Coin);
        Assert.Equal(coins + 2000, Fantasy.instance.playerData.Coin);
    }

    [Fact]
    public void TheChallengeMissionsAreRefreshedForTheirCost()
    {
        using var run = AtTheMissions();
        MissionTab(run, NewMission.MissionTypeEnum.Challenge);
        long coins = Me(run).Coin;
        // The challenge tab's refresh button costs 5,000 coins, taken on the server and shown in
        // the mission window's coin text.
        run.Do("click FantasyLobby/mission/bottomTrans/3daysALLBtn", "wait 2");
        Assert.Equal(coins - 5000, Me(run).Coin);
        Assert.Equal((coins - 5000).ToString("#,##0"), Text("FantasyLobby/mission/coinText"));
        // The last two progress bars of the new missions start at zero, reading "0/200" and
        // "0/400".
        Assert.Equal(new[] { "0/200", "0/400" }, FantasyLobby.instance.mission.transform.Find("missionItemContent").GetComponentsInChildren<UnityEngine.UI.Text>()
            .Where(t => t.name == "Text" && t.transform.parent.name == "bar").Select(t => t.text).TakeLast(2));
    }

    [Fact]
    public void TheThreeDayMissionsDonePayTheVipLevelsExtraBonusOnce()
    {
        // The missions are closed first so that reopening them reads the record set below.
        using var run = AtTheMissions().Do("click FantasyLobby/mission/TopButton/Button_x", "wait 1");
        // A record of 30 spins under key 1 is enough for the three-day missions to be done.
        Me(run).records[1] = new GameServer.PlayRecord { Spins = 30 };
        run.Do("click FantasyLobby/LeftMenu/MissionBtn", "wait 3");
        MissionTab(run, NewMission.MissionTypeEnum.ThreeDays);
        long coins = Me(run).Coin;
        run.Do("click FantasyLobby/mission/bottomTrans/ExtraBonusBtn", "wait 2");
        Assert.Equal(coins + 10000, Me(run).Coin);
        // The extra-bonus button is disabled as soon as it pays, so a second click pays nothing.
        // After 3 more its text reads "Claimed".
        Assert.False(global::Player.GamePlayer.Lookup("FantasyLobby/mission/bottomTrans/ExtraBonusBtn").GetComponent<UnityEngine.UI.Button>().interactable);
        run.Do("wait 3");
        Assert.Equal("Claimed", Text("FantasyLobby/mission/bottomTrans/ExtraBonusBtn/DescTxt"));
    }

    [Fact]
    public void AnAchievementReachedIsClaimedForItsRewardAndGoesOnToItsNextGrade()
    {
        const string Item = "FantasyLobby/mission/achievementsUI/scrollContentTrans/achievementsItem(Clone)";
        using var run = AtTheMissions().Do("click FantasyLobby/mission/TopButton/Button_x", "wait 1");
        // 10 spins reach the first grade of the spins achievement, shown as "10/10".
        Me(run).records[1] = new GameServer.PlayRecord { Spins = 10 };
        run.Do("click FantasyLobby/LeftMenu/MissionBtn", "wait 3", "click FantasyLobby/mission/TopButton/AchievementsBtn", "wait 3");
        Assert.Equal("10/10", Text(Item + "/bar/Text"));
        long coins = Me(run).Coin;
        // The count of command 136 is taken before the claim, so the check below proves the claim
        // sent it exactly once.
        int counts = Sent(run, 136);
        run.Do("click " + Item + "/complete/button", "wait 2");
        Assert.Equal("Spins played", Text("Fantasy/Layer/rewardUI/NormalReward/bg/Reward_MissonText"));
        Assert.Equal(coins + 1000, Me(run).Coin);
        // The claim pays 1,000 and moves the achievement to its next grade, whose bar counts the
        // same 10 spins out of 100.
        Assert.Equal("10/100", Text(Item + "/bar/Text"));
        Assert.Equal(counts + 1, Sent(run, 136));
    }

    [Fact]
    public void TheDaysFirstTakesTheRankingPrizeWithTheVipExtraOnceFromTheHistory()
    {
        // Here the sign-in award window is closed without taking the award.
        using var run = Lobby().Do("click FantasyLobby/dailyBonusUI(Clone)/resultUI/Button_collect", "wait 3", "click FantasyLobby/signInAward/btn_exit", "wait 3",
            "click " + Wheel + "/Button_X", "wait 2");
        var state = run.player.server.commands.state;
        // 50,000 goes in dayScore[0], the day's total win, and VIP 2 is set on both the server and
        // the client.
        Me(run).dayScore[0] = 50000;
        Me(run).VIP = Fantasy.instance.playerData.VIP = 2;
        // Moving the server's rank day back one makes the scores just set belong to a finished
        // day, whose first place and prize show in the history.
        state.rankDay--;
        run.Do("click FantasyLobby/LeftMenu/RankingBtn", "wait 3");
        Assert.True(global::Player.GamePlayer.Lookup("FantasyLobby/billBoard").activeSelf);
        long coins = Me(run).Coin;
        run.Do("click FantasyLobby/billBoard/DetailBtnImage", "wait 2");
        var rows = UnityEngine.Object.FindObjectOfType<BillBoardHistoryUI>().transform;
        Assert.Contains("100,000", string.Join(" ", rows.GetComponentsInChildren<UnityEngine.UI.Text>(true).Select(t => t.text)));
        var gift = rows.GetComponentsInChildren<UnityEngine.UI.Button>(true).First(b => b.name == "Gift_Button");
        gift.onClick.Invoke();
        run.Do("wait 3");
        // 110,000 is the 100,000 prize listed in the history plus a VIP extra of 10,000, on both
        // the server and the client.
        Assert.Equal(coins + 110000, Me(run).Coin);
        Assert.Equal(coins + 110000, Fantasy.instance.playerData.Coin);
        // Asking for ranking 0's reward a second time pays nothing, so the balance stays the same.
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.TakenBillBoardReward, new Dictionary<string, string> { ["RankID"] = "0" });
        run.Do("wait 3");
        Assert.Equal(coins + 110000, Me(run).Coin);
    }

    [Fact]
    public void ABoardShowsTheDaysFirstAndThePlayersOwnRow()
    {
        using var run = AtTheWheel().Do("click " + Wheel + "/Button_X", "wait 2");
        Me(run).dayScore[0] = 5000;
        Me(run).dayScore[3] = 70000;   // the week's total win
        // Opens the first board among the ranking types.
        run.Do("click FantasyLobby/LeftMenu/RankingBtn", "wait 3", "click FantasyLobby/billBoard/rankingTypesPanel/boardPrefab(Clone)", "wait 2");
        var row = FantasyLobby.instance.billBoard.transform.Find("rankingPlayerPanel/rankingPlayerObject(Clone)");
        // The row reads rank 1, the name cut to its first 10 characters plus "...", the day's
        // 5,000, and 100,000.
        Assert.Equal(new[] { "1", Me(run).PlayerName.Substring(0, 10) + "...", "5,000", "100,000" }, row.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text));
        Assert.Equal("1", Text("FantasyLobby/billBoard/YourRank/rankTxt"));
        Assert.Equal("5,000", Text("FantasyLobby/billBoard/YourScore/ScoreTxt"));
        // Button 1 of the top list switches to the board of dayScore[3], whose 70,000 then shows
        // as the player's score.
        run.Do("click FantasyLobby/billBoard/topBtnList/1", "wait 2");
        Assert.Equal("70,000", Text("FantasyLobby/billBoard/YourScore/ScoreTxt"));
    }

    [Fact]
    public void TheHistoryListsTheDaysPrizesAndTakesThemAll()
    {
        using var run = AtTheWheel().Do("click " + Wheel + "/Button_X", "wait 2");
        Me(run).dayScore[0] = 50000;
        Me(run).dayScore[1] = 20000;
        Me(run).dayScore[2] = 30;
        // The day is closed as in the ranking test above, with scores in all three categories.
        run.player.server.commands.state.rankDay--;
        run.Do("click FantasyLobby/LeftMenu/RankingBtn", "wait 3", "click FantasyLobby/billBoard/DetailBtnImage", "wait 2");
        var history = UnityEngine.Object.FindObjectOfType<BillBoardHistoryUI>().transform;
        // The history lists one prize per category, in the order total win, biggest win, most
        // spins.
        Assert.Equal(new[] { "Total Win", "Biggest Win", "Most Spins" }, history.GetComponentsInChildren<UnityEngine.UI.Text>().Where(t => t.name == "RankCategoryID").Select(t => t.text));
        long coins = Me(run).Coin;
        // Accept All takes every prize at once: 300,000 in all, with no gift button left to take
        // one again.
        history.Find("Accept All").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        run.Do("wait 3");
        Assert.Equal(coins + 300000, Me(run).Coin);
        Assert.Equal(coins + 300000, Fantasy.instance.playerData.Coin);
        Assert.DoesNotContain(history.GetComponentsInChildren<UnityEngine.UI.Button>(), b => b.name == "Gift_Button");
        run.Do("click FantasyLobby/billBoard/Button_x");
        // After the ranking window closes, the top bar shows the new balance in
        // getTransformCoinKMB's form.
        Assert.Equal(GoldenUtility.getTransformCoinKMB(coins + 300000), Text("Fantasy/Layer/topInfo/n_TopInfo/coins/Text"));
    }

    [Fact]
    public void TheLobbyShowsItsAdsInTurnAndAnAdsKeywordOpensItsWindow()
    {
        using var run = Lobby();
        // This is the first ad's text. A click on it hides the ad bar and opens the VIP window.
        Assert.Equal("See what each VIP level gives.", Text("LobbyUI/advertisingUI/AnnounceText"));
        run.Do("click LobbyUI/advertisingUI/Button_advertising", "wait 2");
        Assert.False(LobbyUI.instance.advertisingUI.gameObject.activeSelf);
        Assert.True(Layer.instance.vipUI.gameObject.activeSelf);
        // Asking for the ad data again turns to the next ad, whose click opens the coin shop's
        // activity page.
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetAdvertisementData, null, false);
        run.Do("wait 2");
        Assert.Equal("Coins on sale in the shop!", Text("LobbyUI/advertisingUI/AnnounceText"));
        run.Do("click LobbyUI/advertisingUI/Button_advertising", "wait 2");
        Assert.True(Layer.instance.coinShop.transform.Find("activityPage").gameObject.activeSelf);
    }

    [Fact]
    public void TheMarqueeScrollsTheOfficialMessageAndTheBigWinsOfTheLastHour()
    {
        // A big win of the last hour, in the state that an earlier start of the server left.
        var earlier = new GameServer.State();
        // A server state saved to a temporary file holds one big win stamped GameServer.State.Now,
        // so it falls within the last hour when the run's server loads it.
        earlier.bigWins.Add(new GameServer.BigWin { time = GameServer.State.Now, name = "Ann", win = 500000, times = 50, game = 4 });
        string stateFile = System.IO.Path.GetTempFileName();
        earlier.Save(stateFile);
        using var run = new PlayerRun(null, null, stateFile);
        run.Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 5");
        // The official message shows first. After 15 more, the marquee has moved on to the big
        // win.
        Assert.Equal("Welcome! Spin the lucky wheel for free every four hours.", Text("Fantasy/Layer/marquee/MarqueeText(Clone)"));
        run.Do("wait 15");
        Assert.Equal("Congratulations! Ann have won 50 X bigwin with 500000 in  Game 4", Text("Fantasy/Layer/marquee/MarqueeText(Clone)"));
        // Command 700 is not sent in the first moments in the lobby, and has gone out once after
        // the 300 wait.
        Assert.Equal(0, Sent(run, 700));
        run.Do("wait 300");
        Assert.Equal(1, Sent(run, 700));
    }

    [Fact]
    public void TheDaysFirstOfTheTotalWinIsAnnouncedOnceAtTheNextDaysLobby()
    {
        using var run = new PlayerRun().Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 5");
        // A day's play: the total win, the biggest win and the spins.
        Me(run).dayScore[0] = 50000;
        Me(run).dayScore[1] = 20000;
        Me(run).dayScore[2] = 30;
        // The day's scores are closed as a finished day. After the client then asks for the ad
        // data, the message box shows the day's first in total win.
        run.player.server.commands.state.rankDay--;
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetAdvertisementData, null, false);
        run.Do("wait 2");
        // The box's first non-empty text reads the category, the player's full name and 50,000, on
        // three lines.
        Assert.Equal("Total Win\n" + Me(run).PlayerName + "\n50,000", Layer.instance.messageBox.transform.GetComponentsInChildren<UnityEngine.UI.Text>().First(t => t.text.Length > 0).text);
        run.Do("click Fantasy/Layer/messageBox/okBtn");
        // Asked again after OK, the server sends no second announcement and the box stays closed.
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetAdvertisementData, null, false);
        run.Do("wait 2");
        Assert.False(Layer.instance.messageBox.gameObject.activeSelf);
    }

    [Fact]
    public void AVipLevelBoughtOpensItsMessageAndTheVipWindowShowsTheLevels()
    {
        using var run = Lobby();
        // With 99 VIP points, the gold bought lifts the player to VIP 1, Bronze, with 10% extra
        // coins.
        Me(run).VIP_EXP = 99;
        try
        {
            UnityEngine.Purchasing.StandardPurchasingModule.testPurchasesSucceed = true;
            run.Do("click Fantasy/Layer/topInfo/n_TopInfo/shopBtns/normal", "wait 2", "click Fantasy/Layer/coinShop/goldPage/ScrollView/Viewport/Content/goldItemPref(Clone)", "wait 2");
        }
        finally { UnityEngine.Purchasing.StandardPurchasingModule.testPurchasesSucceed = false; }
        Assert.True(Layer.instance.vipMessage.gameObject.activeSelf);
        Assert.Equal("Bronze", Text("Fantasy/Layer/vipMessage/VIP/Title"));
        Assert.Equal("+10%", Text("Fantasy/Layer/vipMessage/Info/ExtraCoins/Text"));
        run.Do("click Fantasy/Layer/vipMessage/OKBtn", "click Fantasy/Layer/topInfo/n_TopInfo/Button_VIP", "wait 1");
        Assert.Equal("Bronze", Text("Fantasy/Layer/vipUI/VIP/Title"));
        Assert.Equal("2/400", Text("Fantasy/Layer/vipUI/VIP/bar/Text"));
    }

    [Fact]
    public void ALevelUpAfterASpinOpensTheLevelUpWindowAndShowsOnTheBarAndItsVipPointRaisesTheVipLevel()
    {
        using var run = Enter(4, "0,1,2|3,4,3|0,1,2|3,4,3|0,1,2");
        // 950 experience means the one spin below passes level 2. With 99 VIP points, that
        // level-up lifts VIP to 1 and leaves VIP_EXP at 0.
        Me(run).EXP = 950;
        Me(run).VIP_EXP = 99;
        run.Do("click MainGame/spinBtn", "wait 5");
        Assert.True(Layer.instance.levelUp.gameObject.activeSelf);
        Assert.Equal(2, Fantasy.instance.playerData.LV);
        Assert.Equal("2", Text("Fantasy/Layer/topInfo/g_TopInfo/Top_UI/UiPanel/Level/Text"));
        // The game's coin label matches ServerCoin(run) with thousands commas.
        Assert.Equal(ServerCoin(run).ToString("#,##0"), Text("Fantasy/Layer/topInfo/g_TopInfo/coins/Text"));
        Assert.Equal(1, Me(run).VIP);
        Assert.Equal(1, Fantasy.instance.playerData.VIP);
        Assert.Equal(0, Fantasy.instance.playerData.VIP_EXP);
        // The level-up window closes by itself within 6 more.
        run.Do("wait 6");
        Assert.False(Layer.instance.levelUp.gameObject.activeSelf);
    }

    [Fact]
    public void InAGameTheTopBarAsksForTheJackpotEveryFiveSecondsUntilTheGameIsLeft()
    {
        using var run = new PlayerRun();
        // The queued result is the one the spin clicked below uses.
        run.player.server.commands.namedSpins.Enqueue("0,1,2|3,4,3|0,1,2|3,4,3|0,1,2");
        run.Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 3", "click FantasyLobby/Gamelobby/SlotBtn", "wait 3",
            "click SlotLobby/Scroll_View/Viewport/Content/3", "wait 1");
        // Polls (command 10000) are counted from the moment the game is entered.
        int polls = Sent(run, 10000);
        run.Do("wait 20");
        // At one poll every five seconds, 20 seconds give 4 or 5 polls, depending on where the
        // count starts between two polls.
        Assert.InRange(Sent(run, 10000) - polls, 4, 5);
        // The jackpot label counts up toward each answer, so it is read within a range: at most
        // 4,000,000 and at most 1,000 below that.
        Assert.InRange(long.Parse(Text("Fantasy/Layer/topInfo/g_TopInfo/jacpot/Text").Replace(",", "")), 3999000, 4000000);
        run.Do("click MainGame/spinBtn", "wait 20");
        // A spin's bet adds a hundredth of it to the jackpot; the label counts up to each poll's answer.
        Assert.InRange(long.Parse(Text("Fantasy/Layer/topInfo/g_TopInfo/jacpot/Text").Replace(",", "")), 4000050, 4000100);
        // Leaving the game stops the polls, so no command 10000 goes out in the next 20.
        run.Do("click Fantasy/Layer/topInfo/g_TopInfo/Top_UI/UiPanel/Button_Exit", "wait 5");
        polls = Sent(run, 10000);
        run.Do("wait 20");
        Assert.Equal(polls, Sent(run, 10000));
    }

}
