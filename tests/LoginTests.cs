using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static SlotGameRun;

// The start-up jobs, from the player's start through the server stand-in.
public class LoginTests
{
    const string Guest = "click LoginMgr/login/login_bg2/GuestButton";
    const string TopBar = "Fantasy/Layer/topInfo/n_TopInfo";
    // The top bar's head picture.
    static Sprite Head() { return Player.GamePlayer.Lookup(TopBar + "/Button_user/mask/Image").GetComponent<UnityEngine.UI.Image>().sprite; }

    [Fact]
    public void VersionCheckOpensTheLoaderWhichLoadsEveryTableThenTheLoginView()
    {
        using var run = new PlayerRun().Do("wait 3");
        Assert.Equal(run.player.server.BaseUrl + "main", Fantasy.instance.data.mainURL);
        // The login view stays hidden until the loader has finished.
        Assert.False(Active("LoginMgr/login"));
        run.Do("wait 5");
        // One value each from the string and experience tables shows they were loaded.
        Assert.Equal("Log in every day to collect a bonus!", Tables.instance.stringTable.getString("1101002"));
        Assert.Equal(30, Tables.instance.expTable.maxLevel());
        Assert.NotNull(Fantasy.instance.pIAP);
        Assert.False(Active("Fantasy/Loading/bundleLoad"));
        Assert.True(Active("LoginMgr/login"));
    }

    [Fact]
    public void AMinimumVersionAboveTheAppsForcesAnUpdateInsteadOfLoading()
    {
        // A minimum version of 2.0 is above the app's own version.
        var server = new GameServer.Server { minVer = 2.0 };
        using var run = new PlayerRun(null, server).Do("wait 8");
        Assert.Contains("Please update.", Screen(run, "Fantasy/Layer/messageBox"));
        // Loading never starts, so the string table stays empty.
        Assert.Empty(Tables.instance.stringTable.strDict);
    }

    [Fact]
    public void AGuestGetsANewAccountAndEntersTheLobbyWithItsTopBar()
    {
        using var run = new PlayerRun().Do("wait 8", Guest, "wait 3");
        Assert.Equal("lobby", SceneManager.GetActiveScene().name);
        // The guest login must create exactly one account.
        GameServer.Account account = run.player.server.commands.state.accounts.Values.Single();
        // The account name is kept in PlayerPrefs so the next start can log in with it.
        Assert.Equal(account.name, PlayerPrefs.GetString("Account"));
        Assert.Equal(account.GID, Fantasy.instance.playerData.GID);
        string bar = Screen(run, "Fantasy/Layer/topInfo");
        // The new account's 100,000 coins and the day's bonus that the lobby asked for, read back.
        Assert.Contains("n_TopInfo/coins/Text: 101.1K", bar);
        Assert.Contains("n_TopInfo/Level/Text: 1", bar);
        Assert.Contains("n_TopInfo/gold/Text: 10", bar);
        Assert.DoesNotContain("FantasyLobby/", bar);
        // The head shown is headImgList at the account's ProfilePic index.
        Assert.Same(Fantasy.instance.headImgList[(int)account.ProfilePic], Head());
    }

    [Fact]
    public void ASecondStartLogsInWithTheSavedAccount()
    {
        var first = new PlayerRun().Do("wait 8", Guest, "wait 3", "click " + TopBar + "/Button_user", "wait 1",
            "click Fantasy/Layer/playerInfo/profilePage/Button/Button_camera", "click Fantasy/Layer/playerInfo/profilePage/avatarChangePage/Selectyouravatar/head9", "wait 1");
        // Disposing the first run writes its prefs and server state to files.
        first.Dispose();
        string copy = System.IO.Path.GetTempFileName();
        System.IO.File.Copy(first.prefsFile, copy, true);   // the second start reads the files, not the first one's memory
        // The second start shares the first one's server state, so the same account is found.
        using var second = new PlayerRun(copy, null, first.stateFile).Do("wait 8");
        Assert.Equal("lobby", SceneManager.GetActiveScene().name);
        Assert.Contains("scene 2 lobby", second.output.ToString());
        GameServer.Account account = first.player.server.commands.state.accounts.Values.Single();
        Assert.Equal(account.GID, Fantasy.instance.playerData.GID);
        Assert.Equal(account.Coin, Fantasy.instance.playerData.Coin);
        // The head picked in the first run, head9, is still shown.
        Assert.Same(Fantasy.instance.headImgList[9], Head());
    }

    [Fact]
    public void AWebsiteAccountIsCreatedThenRefusedWithAWrongPasswordAndAcceptedWithTheRightOne()
    {
        using var run = new PlayerRun().Do("wait 8",
            "click LoginMgr/login/login_bg2/EnterAccount/CreateBtn",
            "type Fantasy/Layer/createAccountUI/InAccount alice",
            "type Fantasy/Layer/createAccountUI/InPassword secret1",
            "type Fantasy/Layer/createAccountUI/InConfirm secret1",
            "click Fantasy/Layer/createAccountUI/CreateBtn", "wait 3");
        Assert.Equal("lobby", SceneManager.GetActiveScene().name);
        // The server keeps the password's hash, not the password itself.
        Assert.Equal(GoldenUtility.getHashStr("secret1"), run.player.server.commands.state.accounts["alice"].password);

        run.Do("click Fantasy/Layer/topInfo/n_TopInfo/Button_Setting", "click Fantasy/Layer/setting/logout",
            "click Fantasy/Layer/messageBox/okBtn", "wait 8");
        Assert.Equal("login", SceneManager.GetActiveScene().name);
        // Logging out clears the saved account, so the next start is not logged in.
        Assert.Equal("", PlayerPrefs.GetString("Account"));

        // Empty fields are refused with the same message as a wrong password.
        run.Do("click LoginMgr/login/login_bg2/EnterAccount/LoginBtn", "wait 1");
        Assert.Contains("Wrong account or password.", Screen(run, "Fantasy/Layer/messageBox"));
        run.Do("click Fantasy/Layer/messageBox/okBtn",
            "type LoginMgr/login/login_bg2/EnterAccount/InAccount alice",
            "type LoginMgr/login/login_bg2/EnterAccount/InPassword wrong",
            "click LoginMgr/login/login_bg2/EnterAccount/LoginBtn", "wait 1");
        Assert.Contains("Wrong account or password.", Screen(run, "Fantasy/Layer/messageBox"));
        Assert.Equal("login", SceneManager.GetActiveScene().name);

        run.Do("click Fantasy/Layer/messageBox/okBtn",
            "type LoginMgr/login/login_bg2/EnterAccount/InPassword secret1",
            "click LoginMgr/login/login_bg2/EnterAccount/LoginBtn", "wait 3");
        Assert.Equal("lobby", SceneManager.GetActiveScene().name);
        Assert.Equal("alice", PlayerPrefs.GetString("Account"));
    }

    [Fact]
    public void AnErrorReplyShowsTheMessageAndGoesBackToTheStartScene()
    {
        using var run = new PlayerRun().Do("wait 8", Guest, "wait 3");
        // With the account gone from the server, the next request gets an error reply.
        run.player.server.commands.state.accounts.Clear();
        run.Do("click Fantasy/Layer/topInfo/n_TopInfo/Button_user", "wait 1");
        Assert.Contains("Connection lost.", Screen(run, "Fantasy/Layer/messageBox"));
        run.Do("click Fantasy/Layer/messageBox/okBtn", "wait 0.1");
        // Build index 0 is the start scene.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ChangingTheLanguageRestartsWithTheOtherLanguagesStrings()
    {
        using var run = new PlayerRun().Do("wait 8", Guest, "wait 3",
            "click Fantasy/Layer/topInfo/n_TopInfo/Button_Setting",
            "type Fantasy/Layer/setting/LangList Simplified Chinese", "wait 12");
        Assert.Equal("zhCN", Fantasy.instance.data.language);
        Assert.Equal("lobby", SceneManager.GetActiveScene().name);
        run.Do("click Fantasy/Layer/topInfo/n_TopInfo/Button_Setting", "click Fantasy/Layer/setting/logout");
        // The logout question now comes from the Chinese strings.
        Assert.Contains("确定要登出吗？", Screen(run, "Fantasy/Layer/messageBox"));
    }
}
