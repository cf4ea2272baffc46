using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void InitGameLoadsSceneOneAfterTwoSecondsOfGameTime()
    {
        var run = new PlayerRun().Do("wait 1.9");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        run.Do("wait 0.2");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("scene 1 login loaded", run.output.ToString());
    }

    [Fact]
    public void BgScrollControllerSlidesToTheClickedPanelAndFlipsItsButtons()
    {
        var run = new PlayerRun().Do("wait 2.1");
        var scroll = Player.Scenes.Root("Lobby", typeof(BgScrollController)).GetComponent<BgScrollController>();
        run.Do("wait 0.1", "click Lobby/RightBtn", "wait 2");
        Assert.InRange(scroll.MainPanel.anchoredPosition.x, -1281f, -1279f);
        Assert.True(scroll.transform.Find("LeftBtn").GetComponent<Button>().interactable);
        Assert.False(scroll.transform.Find("RightBtn").GetComponent<Button>().interactable);
        run.Do("click Lobby/LeftBtn", "wait 2");
        Assert.InRange(scroll.MainPanel.anchoredPosition.x, -1f, 1f);
    }

    [Fact]
    public void FpsCounterShowsTheFrameRate()
    {
        var run = new PlayerRun().Do("wait 2.1");
        GameObject fps = Player.Scenes.Root("FPS", typeof(Text), typeof(FPSCounter));
        run.Do("wait 0.5", "show FPS");
        Assert.Contains("FPS: 50.00", run.output.ToString());
    }
}
