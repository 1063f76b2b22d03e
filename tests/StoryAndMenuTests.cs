/*
 * Ends rounds by setting TimerManager.Time to 1 and checks what follows time up. The story of
 * newly reached waves plays in the Adventure window. Then comes the menu's count-up of the saved
 * points, its window buttons and Retry, while HPLevel 1000 keeps the hero alive throughout.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// time up: the story of the newly reached waves, then the menu
public class StoryAndMenuTests
{
    [Fact]
    public void TimeUpPlaysNewWavesStoryThenMenuCountsUpSavedPoints()
    {
        Play.StartRound(("Point", "500"), ("HPLevel", 1000));
        Rounds.Catch(400);
        // At the starting aura level, 400 caught counts as 440.
        Assert.Equal(440, AdventureManager_Fix.Instance.GetEcstacyPoint.Value);
        TimerManager.Time.Value = 1;
        Play.Until(() => Game.Window() == "Adventure", 5);
        Game.Wait(1);

        Assert.Equal("魔王ビンカーン", Game.Text("Adventure/Shaker/NameBox/Name"));
        Assert.StartsWith("<size=50>", Game.Text("Adventure/Shaker/Message"));
        Assert.Contains("don", EngineHost.SoundLog);
        Assert.Matches("animations:.* Shake", Game.Show());
        int taps = 0;
        for (; Game.Window() == "Adventure"; taps++)
        {
            Game.Tap();
        }
        // Thirteen taps reach the menu, with six waves cleared and stage 1 marked as cleared.
        Assert.Equal(13, taps);
        Assert.Equal("Menu", Game.Window());
        Assert.Equal(6, PlayerPrefs.GetInt(KEY.CLEAR_SEQUENCE.ToString()));
        Assert.Equal(1, PlayerPrefs.GetInt("Stage1Clear"));
        Assert.Equal(0, PlayerPrefs.GetInt("Stage2Clear"));
        // Point is saved at once as 513, while the menu's display counts up from 500; a tap ends
        // the count-up at 513.
        Assert.Equal("513", PlayerPrefs.GetString("Point"));

        Play.Until(() => MinePointManager.Instance.SubtractionPoint.Value > 0, 70);
        Game.Wait(5);
        Assert.InRange(long.Parse(Game.Text("Menu/MinePoints")), 501, 512);
        Game.Tap();
        Assert.Equal("513", Game.Text("Menu/MinePoints"));
        Assert.Equal(0, MinePointManager.Instance.SubtractionPoint.Value);
    }

    [Fact]
    public void ScenesLoadedAgainKeepOneSoundManagerAndPlayEachStoryOnce()
    {
        Play.StartRound(("HPLevel", 1000), ("Stage1Clear", 1));
        var timer = Game.Find("HUDUI/Timer").GetComponent<UnityEngine.UI.Text>();
        // Loading the Logo scene again must not add a second sound object. Its animation end is
        // called directly to reach the field.
        SceneManager.LoadScene("Logo");
        Game.Wait(5);
        Assert.Single(EngineHost.Objects, x => x.GetComponent<AudioSource>() != null);
        Object.FindObjectOfType<Logo>().OnEndAnimation();
        Game.Wait(1);

        Game.Click("StartWindow");
        Rounds.Catch(AdventureManager_Fix.Instance.Waves[0] + 1);
        TimerManager.Time.Value = 1;
        Game.Wait(3);
        // The timer text fetched before the reload still reads 60 after time up.
        Assert.Equal(("Adventure", "60"), (Game.Window(), timer.text));
        SoundAndProgressTests.TapThroughStory();
        Game.Wait(61);
        Game.Tap();
        Game.Click("Library");
        Game.Show();
        Game.Click("Stage1/Play");
        // The replay reports a single Shake.
        Assert.Single(Regex.Matches(Game.Show(), "Shake"));
    }

    [Fact]
    public void RoundThatReachedNothingNewGoesStraightToMenu()
    {
        Play.StartRound(("HPLevel", 1000), (KEY.CLEAR_SEQUENCE.ToString(), 6));
        Rounds.Catch(400);
        TimerManager.Time.Value = 1;
        // With six waves already cleared, 440 reaches nothing new, so the menu follows time up
        // without a story.
        Play.Until(() => Game.Window() == "Menu", 5);
    }

    [Fact]
    public void MenuOpensWindowsAfterCountUpAndRetryStartsRoundWithBoughtLevels()
    {
        Play.StartRound(("Point", "1000"), ("HPLevel", 3), ("HPPtsBuyCount", 2), (KEY.CLEAR_SEQUENCE.ToString(), 36));
        Rounds.Catch(1000);
        TimerManager.Time.Value = 1;
        Play.Until(() => MinePointManager.Instance.SubtractionPoint.Value > 0, 100);
        Game.Click("Library");
        // Clicks on Library are ignored until the count-up ends.
        Assert.Equal("Menu", Game.Window());
        Play.Until(() => MinePointManager.Instance.SubtractionPoint.Value == 0, 100);

        Game.Click("Library");
        Assert.Equal("Library", Game.Window());
        Game.Click("Library/Back");
        Game.Click("Shop");
        Assert.Equal("Shop", Game.Window());
        Game.Click("Shop/Back");
        Assert.Equal("Menu", Game.Window());

        AppC.ItemStore.SetItemCount("status_hp", 1);
        Game.Click("Retry");
        AppC.ItemStore.SetItemCount("status_hp", 0);
        Assert.Equal("Field", Game.Window());
        // The owned HP item adds 10 to the saved level of 3. It is counted at Retry, before the
        // item count is cleared.
        Assert.Equal(13, Hero.Instance.HPLevel.Value);
        Assert.Equal(34, Hero.Instance.MaxHp.Value);
        Assert.Equal(TimerManager.INIT, TimerManager.Time.Value);
        // Retry resets the timer and the stage, shows the start window and leaves ShowResult at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("ShowResult"));
        Assert.True(Game.Find("StartWindow").activeSelf);
        Assert.Equal(1, AdventureManager_Fix.Instance.Stage);
    }
}
