/*
 * Checks the library window once stage 1 is saved as cleared. Panel reads a stage's name text,
 * picture tint and whether its play button takes clicks. Talk reads the replayed story's message
 * and speaker name, and each test reaches the menu through Rounds.ToMenu first.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// the library
public class LibraryTests
{
    static (string, Color, bool) Panel(int stage)
    {
        var panel = "Library/Content/Stage" + stage;
        return (Game.Text(panel + "/Name"), Game.Find(panel + "/Picture").GetComponent<RawImage>().color, Game.Find(panel + "/Play").GetComponent<Button>().interactable);
    }

    static (string, string) Talk()
    {
        return (Game.Text("LibraryStory/Shaker/Message"), Game.Text("LibraryStory/Shaker/NameBox/Name"));
    }

    [Fact]
    public void ClearedStageShowsItsBossAndReplaysTheLastStoryTapByTap()
    {
        Rounds.ToMenu(0, ("Stage1Clear", 1));
        Assert.Equal("clicked Library", Game.Click("Library"));
        Assert.Equal(("魔王ビンカーン", Color.white, true), Panel(1));
        // A stage not cleared shows placeholder text, a black picture and a play button that
        // refuses clicks.
        Assert.Equal(("???", Color.black, false), Panel(2));
        Assert.Equal("Stage2/Play is not clickable", Game.Click("Stage2/Play"));

        Game.Show();
        Game.Click("Stage1/Play");
        Assert.Equal("LibraryStory", Game.Window());
        Assert.Equal("boss1", Game.Find("LibraryStory/Shaker/Graphic").GetComponent<Image>().sprite.name);
        Assert.Equal(("ま、参った!今日は負けだ!\n", "魔王ビンカーン"), Talk());
        Assert.Matches("animations:.* Shake", Game.Show());
        // Two taps reach the story's next line, and a third closes the story and returns to the
        // library.
        Game.Tap();
        Game.Tap();
        Assert.Equal(("次は側近さんの番かな。\n", "勇者"), Talk());
        Game.Tap();
        Assert.Equal("Library", Game.Window());
        Game.Click("Library/Back");
        Assert.Equal("Menu", Game.Window());
    }

    [Fact]
    public void ReplayAfterBackingOutOfAStoryStartsItOver()
    {
        Rounds.ToMenu(0, ("Stage1Clear", 1));
        Game.Click("Library");
        Game.Click("Stage1/Play");
        Game.Click("LibraryStory/Back");
        Assert.Equal("Library", Game.Window());
        // A replay clicked right after backing out is ignored; after 100 waited frames the same
        // click starts the story again from its first line.
        Game.Click("Stage1/Play");
        Assert.Equal("Library", Game.Window());

        Game.Wait(100);
        Game.Click("Stage1/Play");
        Assert.Equal(("ま、参った!今日は負けだ!\n", "魔王ビンカーン"), Talk());
    }
}
