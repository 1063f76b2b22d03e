/*
 * Plays the first start's tutorial and also drives TutorialManager directly. Showing gives the
 * name of the page sprite on the manager's image, or null when there is no manager or the image is
 * off. TapPages waits for each numbered page before it taps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// the first play's tutorial, and TutorialManager's rules
public class TutorialTests
{
    static string Showing()
    {
        var image = TutorialManager.Instance == null ? null : TutorialManager.Instance.GetComponent<Image>();
        return image != null && image.enabled ? image.sprite.name : null;
    }

    static void TapPages(int number, int pages)
    {
        for (int page = 1; page <= pages; page++)
        {
            Play.Until(() => Showing() == "tutorial" + number + "_" + page);
            Game.Tap();
        }
    }

    [Fact]
    public void FirstPlayIsTheTutorialUntilRetry()
    {
        Play.Start();
        TapPages(1, 1);
        Play.Until(() => Game.Find("StartWindow").activeSelf);
        Game.Click("StartWindow");
        Play.Until(() => Showing() == "tutorial2_1");
        // The first round's result shows 100 points with time stopped.
        Assert.Equal(100, PointUIManager.Instance.Point.Value);
        Assert.Equal(0f, Time.timeScale);

        TapPages(2, 1);
        Assert.Equal("Menu", Game.Window());
        TapPages(3, 3);
        Play.Until(() => MinePointManager.Instance.Point.Value == 100);
        // Retry stays off until the shop part of the tutorial is done.
        Assert.False(Play.On("Menu/Retry"));

        Game.Click("Shop");
        Assert.Equal("Shop", Game.Window());
        TapPages(4, 7);
        Play.Until(() => Showing() == null);
        Assert.Equal("clicked HP/Buy", Game.Click("HP/Buy"));
        Play.Until(() => Showing() == "tutorial5_1");
        Game.Tap();
        // A tap does not close page 5_1, yet Back and Retry still take clicks.
        Assert.Equal("tutorial5_1", Showing());
        Assert.Equal("clicked Shop/Back", Game.Click("Shop/Back"));
        Assert.Equal("clicked Retry", Game.Click("Retry"));

        // Retry ends the tutorial: the flag is saved as 0, the manager is gone, and the bought HP
        // level of 2 carries into the round.
        Assert.False(Hero.Instance.FirstTutorial);
        Assert.Equal(0, PlayerPrefs.GetInt("First_Tutorial", 1));
        Assert.True(Play.On("Menu/Library"));
        Assert.True(Play.On("Menu/Shop"));
        Assert.True(TutorialManager.Instance == null);
        Assert.Equal(2, Hero.Instance.HPLevel.Value);
        Assert.Equal("Field", Game.Window());
    }

    [Fact]
    public void PagesWaitUnscaledDelayRunTheirCallbacksAndEndOnce()
    {
        Play.Start();
        TapPages(1, 1);
        var calls = new List<string>();
        var pages = new List<TutorialManager.TutorialCallback> { () => calls.Add("page1"), () => calls.Add("page2") };
        TutorialManager.Instance.ShowTutorial(3, () => calls.Add("end"), pages, 1f);

        // With a delay of 1, the first page is still hidden after 25 frames and shown by 35.
        Game.Wait(25);
        Assert.Null(Showing());
        Game.Wait(10);
        Assert.Equal("tutorial3_1", Showing());
        Game.Tap();
        Assert.Equal("tutorial3_2", Showing());
        // An extra tap after the last page adds no second end call, so each callback appears once.
        Game.Tap();
        Game.Tap();
        Assert.Null(Showing());
        Assert.Equal(new[] { "page1", "page2", "end" }, calls);

        // With dismissing off, a tap leaves page 5_1 showing and the end callback does not run.
        TutorialManager.Instance.DontDismissTutorial(true);
        TutorialManager.Instance.ShowTutorial(5, () => calls.Add("end5"));
        Play.Until(() => Showing() == "tutorial5_1");
        Game.Tap();
        Assert.Equal("tutorial5_1", Showing());
        Assert.DoesNotContain("end5", calls);
    }
}
