// Test helper: starts the player as `dotnet run --project stubs/Player` does and keeps what it prints.
using System.IO;
using Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerRun
{
    public readonly StringWriter output = new StringWriter();
    public readonly GamePlayer player;

    public PlayerRun()
    {
        player = new GamePlayer(output);
        player.Start();
    }

    public PlayerRun Do(params string[] commands)
    {
        foreach (string c in commands) player.Execute(c);
        return this;
    }
}
