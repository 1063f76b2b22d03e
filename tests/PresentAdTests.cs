/*
 * Ends rounds at the menu and checks the present offer and the interstitial request. The saved
 * RewordShowPercent decides whether the present is on and what PresentPoints offers, and the movie
 * adds that offer to the saved Point. The saved ShowResult decides when an ad is asked for, and
 * Rounds.Logged captures what the game prints.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// the present (reward movie) and the interstitial ad
public class PresentAdTests
{
    [Fact]
    public void OfferedMovieGrantsTheRoundsPointsTimesFivePlus100()
    {
        Rounds.ToMenu(1200, ("Point", "500"), ("RewordShowPercent", 80), (KEY.CLEAR_SEQUENCE.ToString(), 36));
        EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        long round = long.Parse(PlayerPrefs.GetString("Point")) - 500;
        Assert.True(round > 0);
        // The saved 80 grows by 20 to 100 at the round's end, which turns the present on.
        Assert.Equal(100, PlayerPrefs.GetInt("RewordShowPercent"));

        Assert.Equal("clicked Present", Game.Click("Present"));
        // The offer is five times the round's points plus 100, so a round of 10 would show 150.
        Assert.Equal((round * 5 + 100).ToString(), Game.Text("PresentPoints"));
        Assert.Contains("reward movie asked for", Rounds.Logged(() => Game.Click("Movie")));
        Assert.Equal("Menu", Game.Window());
        Assert.False(Play.On("Menu/Present"));
        // The movie adds the offer on top of the round points already saved. With 10 earned that
        // gives 500 + 10 + 150 = 660, and the chance falls to 0.
        Assert.Equal((500 + round * 6 + 100).ToString(), PlayerPrefs.GetString("Point"));
        Assert.Equal(0, PlayerPrefs.GetInt("RewordShowPercent"));
        Game.Tap();
        Assert.Equal(PlayerPrefs.GetString("Point"), Game.Text("Menu/MinePoints"));
    }

    [Fact]
    public void ChanceGrowsBy20ARoundAndWrapsPast100()
    {
        // Seeding UnityEngine.Random makes the rounds play out the same on each run.
        Random.InitState(3);
        Rounds.ToMenu(0, ("RewordShowPercent", 80));
        Assert.Equal((100, true, "100"), (PlayerPrefs.GetInt("RewordShowPercent"), Play.On("Menu/Present"), Game.Text("PresentPoints")));
        Game.Click("Retry");
        Game.Click("StartWindow");
        Rounds.End();
        // From 100 the chance wraps to 0, which leaves the present off and offers 0.
        Assert.Equal((0, false, "0"), (PlayerPrefs.GetInt("RewordShowPercent"), Play.On("Menu/Present"), Game.Text("PresentPoints")));
        Game.Click("Retry");
        Game.Click("StartWindow");
        Rounds.End();
        Assert.Equal(20, PlayerPrefs.GetInt("RewordShowPercent"));
    }

    [Fact]
    public void OfflineMovieGrantsNothing()
    {
        Rounds.ToMenu(0, ("Point", "500"), ("RewordShowPercent", 80));
        Game.Click("Present");
        EngineHost.Reachability = NetworkReachability.NotReachable;
        try
        {
            Game.Click("Movie");
        }
        finally
        {
            // Reachability goes back to null in finally, so a failed click still leaves later
            // tests with the default network state.
            EngineHost.Reachability = null;
        }
        Assert.Equal("500", PlayerPrefs.GetString("Point"));
        Assert.Equal(0, MinePointManager.Instance.SubtractionPoint.Value);
        Assert.False(Play.On("Menu/Present"));
    }

    [Fact]
    public void AdIsAskedOnEveryFifthResultAndTheMenuGoesOn()
    {
        // With ShowResult saved at 6, the first result asks for no ad. After a retry the second
        // result leaves the count at 7 and asks for one, and the menu still works though the ad is
        // not displayed.
        Assert.DoesNotContain("interstitial", Rounds.Logged(() => Rounds.ToMenu(0, ("ShowResult", 6))));
        Game.Click("Retry");
        Game.Click("StartWindow");
        var log = Rounds.Logged(() => Rounds.End());
        Assert.Equal(7, PlayerPrefs.GetInt("ShowResult"));
        Assert.Contains("interstitial ad 0 asked for", log);
        Assert.Contains("AdfurikunIntersAdNotDisplayed", log);
        Assert.Equal("Menu", Game.Window());
        Assert.Equal("clicked Shop", Game.Click("Shop"));
    }

    [Fact]
    public void TutorialResultAsksNoAdAndOffersNoPresent()
    {
        Play.Start();
        PlayerPrefs.SetInt("ShowResult", 2);
        PlayerPrefs.SetInt("RewordShowPercent", 80);
        // Tapped taps on every frame, so these waits also page through the tutorial that a first
        // start shows.
        Play.Until(() => Game.Find("StartWindow").activeSelf || Tapped());
        Game.Click("StartWindow");
        var log = Rounds.Logged(() => Play.Until(() => Game.Window() == "Menu" || Tapped()));
        Assert.DoesNotContain("interstitial", log);
        Assert.Equal(100, PlayerPrefs.GetInt("RewordShowPercent"));
        Assert.Equal((false, "0"), (Play.On("Menu/Present"), Game.Text("PresentPoints")));
    }

    /// a tap on the field; false, so that Until goes on
    static bool Tapped()
    {
        Game.Tap();
        return false;
    }
}
