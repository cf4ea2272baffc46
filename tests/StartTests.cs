/*
 * Each test starts a new player and advances its game clock with wait commands. It reads scene
 * indices, object positions and text colours at set times. InitGame switches to scene 1 at 2 s, so
 * the lobby objects are reached after waiting 2.1 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void InitGameLoadsSceneOneAfterTwoSecondsOfGameTime()
    {
        // At 1.9 s scene 0 is still active; 0.2 s more passes the 2 s mark and scene 1 has loaded.
        using var run = new PlayerRun().Do("wait 1.9");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        run.Do("wait 0.2");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("scene 1 login loaded", run.output.ToString());
    }

    [Fact]
    public void BgScrollControllerSlidesToTheClickedPanelAndFlipsItsButtons()
    {
        using var run = new PlayerRun().Do("wait 2.1");
        var scroll = Player.Scenes.Root("Lobby", typeof(BgScrollController)).GetComponent<BgScrollController>();
        run.Do("wait 0.1", "click Lobby/RightBtn", "wait 2");
        // One slide to the right moves the panel to about −1,280, within 1 unit. Only the left
        // button is then clickable.
        Assert.InRange(scroll.MainPanel.anchoredPosition.x, -1281f, -1279f);
        Assert.True(scroll.transform.Find("LeftBtn").GetComponent<Button>().interactable);
        Assert.False(scroll.transform.Find("RightBtn").GetComponent<Button>().interactable);
        run.Do("click Lobby/LeftBtn", "wait 2");
        Assert.InRange(scroll.MainPanel.anchoredPosition.x, -1f, 1f);
    }

    [Fact]
    public void FpsCounterShowsTheFrameRate()
    {
        using var run = new PlayerRun().Do("wait 2.1");
        GameObject fps = Player.Scenes.Root("FPS", typeof(Text), typeof(FPSCounter));
        run.Do("wait 0.5", "show FPS");
        // The stepped clock gives a fixed reading, so the text is matched exactly.
        Assert.Contains("FPS: 50.00", run.output.ToString());
    }

    [Fact]
    public void VisibleFadeShowsANoticeForASecondAndAHalfThenFadesItOut()
    {
        using var run = new PlayerRun().Do("wait 2.1");
        var fade = Player.Scenes.Root("Notice", typeof(VisibleFade)).GetComponent<VisibleFade>();
        run.Do("wait 0.1");
        // The notice starts invisible, is fully shown at 1.4 s, is part-faded at 1.75 s and is
        // gone by 2.35 s.
        Assert.Equal(0f, fade.promptText.color.a);
        fade.promptTotalbet();
        run.Do("wait 1.4");
        Assert.Equal(1f, fade.promptText.color.a);
        run.Do("wait 0.35");
        Assert.InRange(fade.promptText.color.a, 0.1f, 0.9f);
        run.Do("wait 0.6");
        Assert.True(fade.promptText.color.a <= 0.001f);
    }
}
