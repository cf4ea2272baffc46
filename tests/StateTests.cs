using System.Collections.Generic;
using Xunit;

// The server stand-in's state from one start to the next.
public class StateTests
{
    // The big wins of the marquee are saved with the rest and read back as they were: the next start scrolls them.
    [Fact]
    public void TheNextStartsMarqueeScrollsTheBigWinsOfTheLast()
    {
        string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "state-" + System.Guid.NewGuid() + ".json");
        var state = new GameServer.State();
        state.bigWins.Add(new List<object> { GameServer.State.Now.ToString(), "Ann", 500000L, 50L, 4L, 5L });
        state.Save(file);
        using var run = new PlayerRun(null, null, file).Do("wait 8", "click LoginMgr/login/login_bg2/GuestButton", "wait 5", "wait 15");
        Assert.Equal("Congratulations! Ann have won 50 X bigwin with 500000 in  Game 4",
            Player.GamePlayer.Lookup("Fantasy/Layer/marquee/MarqueeText(Clone)").GetComponent<UnityEngine.UI.Text>().text);
    }
}
