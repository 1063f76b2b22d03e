/*
 * These tests drive the debug panel by typing into and clicking the InputFields and buttons found
 * under "DebugMode". Each test first seeds saved values through the key/value pairs given to
 * Play.ReturningStart. The first test checks that typed levels and points reach the Hero's
 * reactive values, its derived stats and PlayerPrefs, and that Init puts them back. The second
 * test checks that text which is not a number is ignored. It also checks that the Wave, Stage,
 * Hits and Pts fields keep up with a round being played.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// the debug panel (--debug)
public class DebugPanelTests
{
    /// <summary>
    /// Game.Find gives null when the path is not present, so a missing panel fails the test with an
    /// exception rather than an assertion.
    /// </summary>
    static string Field(string name)
    {
        return Game.Find("DebugMode/" + name).GetComponent<InputField>().text;
    }

    /// <summary>
    /// The tuple order is HP, M, Aura, Bomb, the same order the assertions below use.
    /// </summary>
    static (int, int, int, int) Levels()
    {
        var hero = Hero.Instance;
        return (hero.HPLevel.Value, hero.MLevel.Value, hero.AuraLevel.Value, hero.BombLevel.Value);
    }

    [Fact]
    public void TypedLevelsAndPointsSetTheHeroAndSavedValuesAndInitResetsThem()
    {
        Play.ReturningStart(true, ("Point", "500"), ("HPLevel", 3), (KEY.CLEAR_SEQUENCE.ToString(), 12));
        // The fields already show the seeded HP level 3 and 500 points before anything is typed.
        Assert.Equal(("3", "500"), (Field("HP"), Field("Pts")));
        Game.Type("DebugMode/HP", "5");
        Game.Type("DebugMode/M", "4");
        Game.Type("DebugMode/Aura", "6");
        Game.Type("DebugMode/Bomb", "2");
        Game.Type("DebugMode/Pts", "1234");

        var hero = Hero.Instance;
        Assert.Equal((5, 4, 6, 2), Levels());
        // Hp equals MaxHp right after the level change. MaxHp is 18 at HP level 5 here and 10 at
        // level 1 after Init.
        Assert.Equal((18L, 18L, 4L, 2L), (hero.MaxHp.Value, hero.Hp.Value, hero.Mp_UpPercent.Value, hero.BombPower.Value));
        // Aura level 6 sets the aura collider's width to 0.046, compared to four decimal places.
        Assert.Equal(0.046f, hero._Aura.GetComponent<BoxCollider2D>().size.x, 4);
        Assert.Equal((5, 4, 6, 2), (PlayerPrefs.GetInt("HPLevel"), PlayerPrefs.GetInt("MLevel"), PlayerPrefs.GetInt("AuraLevel"), PlayerPrefs.GetInt("BombLevel")));
        // Each buy count is its level minus one: 5→4, 4→3, 6→5 and 2→1.
        Assert.Equal((4, 3, 5, 1), (PlayerPrefs.GetInt("HPPtsBuyCount"), PlayerPrefs.GetInt("MPtsBuyCount"), PlayerPrefs.GetInt("AuraPtsBuyCount"), PlayerPrefs.GetInt("BombPtsBuyCount")));
        // Points are saved as a string, not an int.
        Assert.Equal("1234", PlayerPrefs.GetString("Point"));

        Assert.Equal("clicked DebugMode/Init", Game.Click("DebugMode/Init"));
        Assert.Equal((1, 1, 1, 1), Levels());
        Assert.Equal((10L, "1"), (hero.MaxHp.Value, Field("HP")));
        // Init also clears the aura's buy count and saves the points as the string "0".
        Assert.Equal((1, 0, "0"), (PlayerPrefs.GetInt("AuraLevel"), PlayerPrefs.GetInt("AuraPtsBuyCount"), PlayerPrefs.GetString("Point")));
        // The default of -1 tells a missing key from a stored 0, so this proves Init writes 0 to
        // the key rather than deleting it.
        Assert.Equal(0, PlayerPrefs.GetInt(KEY.CLEAR_SEQUENCE.ToString(), -1));
    }

    [Fact]
    public void TextThatIsNoNumberChangesNothingAndThePanelFollowsTheRound()
    {
        Play.ReturningStart(true, ("Point", "500"), ("HPLevel", 3), (KEY.CLEAR_SEQUENCE.ToString(), 36));
        Game.Click("StartWindow");
        Game.Type("DebugMode/HP", "x");
        // Typing "x" leaves both the hero's HP level and the saved value at the seeded 3.
        Assert.Equal((3, 3), (Hero.Instance.HPLevel.Value, PlayerPrefs.GetInt("HPLevel")));

        Rounds.Catch(100);
        var adventure = AdventureManager_Fix.Instance;
        // The wave must have moved past 1, so the panel is checked against values that changed
        // during play rather than the starting ones.
        Assert.True(adventure.Wave > 1);
        Assert.Equal((adventure.Wave.ToString(), adventure.Stage.ToString()), (Field("Wave"), Field("Stage")));
        // There is no space before "Wav:". For example, stage 2, wave 3 reads "St:2Wav:3 0/1".
        Assert.Equal("St:" + adventure.Stage + "Wav:" + adventure.Wave + " 0/1", Field("Hits"));
        Rounds.End();
        // Ending the round changes the saved points from the seeded "500", and the Pts field shows
        // the new saved string.
        Assert.NotEqual("500", PlayerPrefs.GetString("Point"));
        Assert.Equal(PlayerPrefs.GetString("Point"), Field("Pts"));
    }
}
