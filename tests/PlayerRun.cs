// Test helper: starts the player as `dotnet run --project stubs/Player` does and keeps what it prints.
using System.IO;
using Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerRun : System.IDisposable
{
    public readonly StringWriter output = new StringWriter();
    public readonly GamePlayer player;

    // Each run keeps its PlayerPrefs in a file of its own (a new install), unless it is given one.
    // A second start of the same install passes its prefs file and its server.
    public readonly string prefsFile;

    public PlayerRun(string prefsFile = null, GameServer.Server server = null)
    {
        this.prefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".json");
        System.Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", this.prefsFile);
        // The settings' defaults, whatever this machine has set; numbers written as the game's invariant culture does.
        foreach (string setting in new[] { "GAME_SERVER_PORT", "GAME_SERVER_MINVER", "GAME_SERVER_SPINS", "FB_USER_ID", "FB_USER_NAME" })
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
