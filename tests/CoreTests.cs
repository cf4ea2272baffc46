/*
 * Checks three shared pieces of the loaded game: the string table, the routing of a server reply
 * to its handler, and the bet steps the game set allows. Each test opens a PlayerRun in a using
 * block, so the scene is disposed when the test ends. Results are read back through the shared
 * Fantasy.instance and Tables.instance objects. Tests that change the language, VIP level or coins
 * set those shared fields before the call that reads them.
 */
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using Xunit;

// The game's core pieces as the program joins them: the string table, the reply routing, a handler, the game set.
public class CoreTests
{
    // The login scene with its managers and the tables loaded, as the player reaches it.
    static PlayerRun LoginScene() { return new PlayerRun().Do("wait 8"); }

    [Fact]
    public void TheStringTableAnswersInTheChosenLanguageAndMarksAMissingId()
    {
        // getString reads the language from Fantasy.instance, so the table only answers once the
        // scene has created it.
        using var run = LoginScene();
        var table = new StringTable();
        // The JSON is read from the Data/tables.unity3d folder beside the test binaries, so it
        // must be copied into the output.
        table.initTable(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Data", "tables.unity3d", "StringTable.json")));
        Fantasy.instance.data.language = "zhTW";
        Assert.Equal("確定要登出嗎？", table.getString("1900009"));
        Fantasy.instance.data.language = "EN";
        Assert.Equal("Are you sure you want to log out?", table.getString("1900009"));
        // An id missing from the table gives "Key Error:" followed by the id, not null or an
        // exception.
        Assert.Equal("Key Error:424242", table.getString("424242"));
    }

    [Fact]
    public void AReplyGoesToTheHandlerOfItsNumberWhichFillsPlayerDataAndTheLoadingCircleCloses()
    {
        // The guest login and the waits give the run a logged-in player before the command is
        // sent.
        using var run = new PlayerRun().Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 3");
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.PlayerInfo);
        // Sending a command raises the loading circle, and the handled reply must lower it again.
        Assert.True(Loading.instance.circleLoading.activeSelf);
        var reply = (Dictionary<string, object>)Json.Deserialize(
            "{\"PlayerData\": {\"Coin\": 4321, \"Gold\": 7, \"LV\": 3, \"PlayerName\": \"Zed\"}, \"MissionCount\": 2}");
        // The reply number picks the handler. The PlayerInfo handler copies PlayerData into
        // Fantasy.instance.playerData and MissionCount into data.missionCount.
        FantasyService.intstance.gameTransCommand(reply, (long)FantasyEnum.eS2C.PlayerInfo);
        Assert.Equal(4321, Fantasy.instance.playerData.Coin);
        Assert.Equal(3, Fantasy.instance.playerData.LV);
        Assert.Equal("Zed", Fantasy.instance.playerData.PlayerName);
        Assert.Equal(2, Fantasy.instance.data.missionCount);
        Assert.False(Loading.instance.circleLoading.activeSelf);
    }

    [Fact]
    public void TheGameSetPicksTheBetStepsThatThePlayersVipLevelAllows()
    {
        using var run = LoginScene();
        var steps = new List<long> { 100, 500, 1000, 5000, 10000, 50000, 100000 };
        var info = new GameSet.GameData();
        Fantasy.instance.playerData.VIP = 0;
        // At VIP 0 only two of the seven steps come back, and the ref GameData receives a minBet
        // of 9,900 and a maxBet of 50,000.
        Assert.Equal(new List<long> { 10000, 50000 }, Tables.instance.gameSet.vipBet(steps, ref info));
        Assert.Equal(9900, info.minBet);
        Assert.Equal(50000, info.maxBet);

        // A fresh GameData is used so the VIP 1 bounds are not mixed with those of the first call.
        info = new GameSet.GameData();
        Fantasy.instance.playerData.VIP = 1;
        Fantasy.instance.playerData.Coin = 700000;   // 700 a thousandth: the step below it is 500
        // The list runs from 500 to 100,000, while maxBet reads 300,000, which is above the last
        // step returned.
        Assert.Equal(new List<long> { 500, 1000, 5000, 10000, 50000, 100000 }, Tables.instance.gameSet.vipBet(steps, ref info));
        Assert.Equal(300000, info.maxBet);
    }
}
