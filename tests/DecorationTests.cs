/*
 * These tests check the menu decorations frame by frame. Two option images turn at fixed rates in
 * opposite directions, and a slide moves sideways, turning back at the screen edges.
 */
using UnityEngine;
using Xunit;

/// the menu decorations
public class DecorationTests
{
    static float Turn(string name)
    {
        return Game.Find(name).transform.rotation.eulerAngles.z;
    }

    [Fact]
    public void OptionsTurnEachFrameAndTheSlideTurnsBackAtTheScreenEdges()
    {
        Play.ReturningStart();
        Game.Wait(2);
        float one = Turn("RotateOptions"), two = Turn("RotateOptions2");
        Game.Wait(5);
        // Five frames turn the first image back by 3° and the second forward by 30°. Repeat wraps
        // into 0–360 the way eulerAngles does, so 1° minus 3° compares as 358°.
        Assert.Equal(Mathf.Repeat(one - 3f, 360f), Turn("RotateOptions"), 2);
        Assert.Equal(Mathf.Repeat(two + 30f, 360f), Turn("RotateOptions2"), 2);

        var slide = Game.Find("SlideOption").transform;
        float right = slide.position.x, left = right;
        // The loop tracks both extremes until the slide passes -1.8 on its way left, giving up
        // after 300 frames.
        Play.Until(() =>
        {
            right = Mathf.Max(right, slide.position.x);
            left = Mathf.Min(left, slide.position.x);
            return left < -1.8f;
        }, 300);
        // The turn at the right edge may overshoot 1.8 by at most 0.03.
        Assert.InRange(right, 1.8f, 1.83f);
        float x = slide.position.x;
        Game.Wait(2);
        // After the slide turns back at the left edge, it moves right 0.02 per frame, so two
        // frames add 0.04.
        Assert.Equal(x + 0.04f, slide.position.x, 4);
        Assert.Equal(3f, slide.position.y);
    }
}
