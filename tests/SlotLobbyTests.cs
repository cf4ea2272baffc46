/*
 * A guest enters the slot lobby and opens games by the index of their entry in the scroll list.
 * The tests check the active scene, the gameID that was set and the game set's tables. Content
 * children count from 0 while game IDs count from 1, so child 2 is game 3 and child 12 is game 13.
 */
using UnityEngine.SceneManagement;
using Xunit;

public class SlotLobbyTests
{
    [Fact]
    public void TheSlotLobbyListsTheGameSetAndAClickedGameLoadsTheGameScene()
    {
        using var run = new PlayerRun().Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 3",
            "click FantasyLobby/Gamelobby/SlotBtn", "wait 3");
        Assert.Equal("slotlobby", SceneManager.GetActiveScene().name);
        // The game set holds 15 games, so the last list entry is child 14.
        Assert.True(Tables.instance.gameSet.GameInfo.Count == 15);
        Assert.NotNull(Player.GamePlayer.Lookup("SlotLobby/Scroll_View/Viewport/Content/14"));

        run.Do("click SlotLobby/Scroll_View/Viewport/Content/2", "wait 3");
        Assert.Equal("gamescene", SceneManager.GetActiveScene().name);
        Assert.Equal(3, Fantasy.instance.gameID);
    }

    [Fact]
    public void ALockedGameIsUnlockedWithGoldThenEntered()
    {
        using var run = new PlayerRun().Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 3",
            "click FantasyLobby/Gamelobby/SlotBtn", "wait 3", "click SlotLobby/Scroll_View/Viewport/Content/12", "wait 3");
        // A guest starts with 10 gold, so 5 left means unlocking game 13 cost 5 and the game then
        // loads.
        Assert.Equal(5, Fantasy.instance.playerData.Gold);
        Assert.Contains(13, Tables.instance.gameSet.slotUnlockDataList);
        Assert.Equal("gamescene", SceneManager.GetActiveScene().name);
        Assert.Equal(13, Fantasy.instance.gameID);
    }
}
