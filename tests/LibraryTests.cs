using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The outside libraries' stand-ins and replacements, through the game's own callers.
public class LibraryTests
{
    [Fact]
    public void AWinLineCountsItsMoneyUpThenTweensAwayAndReportsIt()
    {
        using var run = new PlayerRun().Do("wait 2.1");
        GameObject line = Player.Scenes.Root("WinLine", typeof(Text));
        long reported = 0;
        // Timeline: by 0.35 s the text has counted up to the full amount. By 1.1 s it has moved
        // but nothing is reported yet. By 1.4 s the amount is reported.
        WinLineCount.addWinMoney(line, 1234, money => reported = money);
        run.Do("wait 0.35");
        Assert.Equal("+1,234", line.GetComponent<Text>().text);
        run.Do("wait 0.75");
        Assert.InRange(line.transform.localPosition.y, -330f, -1f);
        Assert.Equal(0, reported);
        run.Do("wait 0.3");
        Assert.Equal(1234, reported);
        // Unity's == is true for a destroyed object, so this asserts the line object is gone.
        Assert.True(line == null);
    }
}
