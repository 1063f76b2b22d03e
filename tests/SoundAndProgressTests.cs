/*
 * Follows whole rounds through their sounds and through a restart. TapThroughStory waits for the
 * time-up story and taps until the menu appears. The tests read EngineHost.SoundLog and the saved
 * PlayerPrefs, and the restart reuses the same prefs file.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// sound, and progress kept across starts
public class SoundAndProgressTests
{
    internal static void TapThroughStory()
    {
        Play.Until(() => Game.Window() == "Adventure", 5);
        Play.Until(() =>
        {
            Game.Tap();
            return Game.Window() == "Menu";
        }, 100);
    }

    [Fact]
    public void BattleMusicLoopsFromEachRoundAndEffectsAndChosenVoicePlay()
    {
        Random.InitState(2);
        Play.ReturningStart(false, ("Voice", "Voice1"));
        var bgm = SingletonManager<SoundManager>.Instance.BGMAudio;
        Assert.Equal(("battle_01", true, true), (bgm.clip.name, bgm.loop, bgm.isPlaying));
        Game.Click("StartWindow");
        Rounds.Catch(100);
        // The log holds the battle music, the start window's click effect and the caught bullet's
        // effect, in that order.
        Assert.Equal(new[] { "battle_01", "SE/Decision", "SE/Ecstacy" }, EngineHost.SoundLog);

        TimerManager.Time.Value = 1;
        TapThroughStory();
        Assert.Contains(EngineHost.SoundLog, x => x.StartsWith("Voice1/EcstasyMax"));
        Assert.Contains("don", EngineHost.SoundLog);
        // The story plays the chosen voice's line and stops the battle music.
        Assert.False(bgm.isPlaying);

        Game.Wait(61);
        Game.Tap();
        EngineHost.SoundLog.Clear();
        // Retry plays the click effect, then starts the battle music again.
        Game.Click("Retry");
        Assert.True(bgm.isPlaying);
        Assert.Equal(new[] { "SE/Decision", "battle_01" }, EngineHost.SoundLog);
    }

    [Fact]
    public void PointsLevelsVoiceAndClearedStagesSurviveARestart()
    {
        Play.StartRound(("Point", "500"));
        // Catching the seventh wave's threshold, which the aura grows by a tenth, clears more than
        // six waves.
        Rounds.Catch(AdventureManager_Fix.Instance.Waves[6]);
        TimerManager.Time.Value = 1;
        TapThroughStory();
        Game.Wait(61);
        Game.Tap();
        Game.Click("Shop");
        Game.Click("HP/Buy");
        try
        {
            AppC.ItemStore.SetItemCount("t_voice", 1);
            Game.Wait(1);
            Game.Click("Voice2/Select");
        }
        finally
        {
            AppC.ItemStore.SetItemCount("t_voice", 0);
        }
        string point = PlayerPrefs.GetString("Point");
        int cleared = PlayerPrefs.GetInt(KEY.CLEAR_SEQUENCE.ToString());
        Assert.True(cleared > 6);

        // This restart does no reset, unlike Play.Start, so the saved level, voice, points and
        // cleared stages carry over.
        Game.Start(EngineHost.PlayerPrefsPath);
        Assert.Equal((2, "Voice1/Dead"), (Hero.Instance.HPLevel.Value, Hero.Instance.CV.Dead.name));
        Assert.Equal((point, cleared, 1), (PlayerPrefs.GetString("Point"), PlayerPrefs.GetInt(KEY.CLEAR_SEQUENCE.ToString()), PlayerPrefs.GetInt("Stage1Clear")));
        Game.Click("StartWindow");
        Rounds.End();
        Game.Click("Shop");
        Assert.Equal((point, "Lv:2", "102pt"), (Game.Text("Shop/MinePoints"), Game.Text("HP/Level"), Game.Text("HP/Price")));
        Assert.Equal("clicked Shop/Back", Game.Click("Shop/Back"));
        Game.Click("Library");
        Assert.Equal("魔王ビンカーン", Game.Text("Stage1/Name"));
    }
}
