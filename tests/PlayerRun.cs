// Test helper: starts the player as `dotnet run --project stubs/Player` does and keeps what it prints.
using System.IO;
using Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerRun : System.IDisposable
{
    public readonly StringWriter output = new StringWriter();
    public readonly GamePlayer player;

    // Each run keeps its PlayerPrefs and the server's state in files of its own (a new install, a new server),
    // unless it is given them. A second start of the same install passes its prefs file; of the same server, its state file.
    public readonly string prefsFile, stateFile;

    public PlayerRun(string prefsFile = null, GameServer.Server server = null, string stateFile = null)
    {
        this.prefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".json");
        this.stateFile = stateFile ?? Path.Combine(Path.GetTempPath(), "state-" + System.Guid.NewGuid() + ".json");
        System.Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", this.prefsFile);
        System.Environment.SetEnvironmentVariable("GAME_SERVER_STATE", this.stateFile);
        // The settings' defaults, whatever this machine has set; numbers written as the game's invariant culture does.
        foreach (string setting in new[] { "GAME_SERVER_PORT", "GAME_SERVER_MINVER", "GAME_SERVER_SPINS", "GAME_SERVER_TABLE_PLAYERS", "FB_USER_ID", "FB_USER_NAME", "FB_USER_FRIENDS" })
            System.Environment.SetEnvironmentVariable(setting, null);
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Facebook.Unity.FB.LogOut();
        player = new GamePlayer(output, server ?? new GameServer.Server());
        player.Start();
    }

    public void Dispose() { player.server.Dispose(); }

    public PlayerRun Do(params string[] commands)
    {
        foreach (string c in commands) player.Execute(c);
        return this;
    }
}
