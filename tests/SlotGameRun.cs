// Test helper of the games' and the lobby's tests: a guest in a game, the server's next spins named, the screen read
// and the player's account on the server.
using System.Linq;

public static class SlotGameRun
{
    // Logs in as a guest and enters game N from the slot lobby; the server answers the next spins with those named.
    public static PlayerRun Enter(int game, params string[] spins)
    {
        var run = new PlayerRun();
        foreach (string spin in spins) run.player.server.commands.namedSpins.Enqueue(spin);
        return run.Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 3", "click FantasyLobby/Gamelobby/SlotBtn", "wait 3",
            "click SlotLobby/Scroll_View/Viewport/Content/" + (game - 1), "wait 5");
    }

    // What `show PATH` prints.
    public static string Screen(PlayerRun run, string path)
    {
        run.output.GetStringBuilder().Clear();
        run.Do("show " + path);
        return run.output.ToString();
    }

    // The text of the Text at PATH, null when no active object stands there.
    public static string Text(string path) { return Player.GamePlayer.Lookup(path)?.GetComponent<UnityEngine.UI.Text>().text; }
    public static bool Active(string path) { return Player.GamePlayer.Lookup(path) != null; }
    // The player's account on the server, among the others there may be.
    public static GameServer.Account Me(PlayerRun run) { return run.player.server.commands.state.accounts.Values.Single(a => a.GID == Fantasy.instance.playerData.GID); }
    // The player's coins on the server.
    public static long ServerCoin(PlayerRun run) { return Me(run).Coin; }
}
