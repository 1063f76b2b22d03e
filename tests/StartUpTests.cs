/*
 * Starts the game with saved values, with and without the finished-tutorial flag. The tests check
 * what survives start-up and the shop prices rebuilt from the buy counts.
 */
using UnityEngine;
using Xunit;

/// Logo wipes a first player's data, restores shop prices from buy counts, loads the game scene
public class StartUpTests
{
    [Fact]
    public void FirstStartWipesDataAndReachesTheFirstTutorialPage()
    {
        Play.Start(false, ("Point", "500"), ("HPPtsBuyCount", 3));
        Game.Wait(20);

        // Without First_Tutorial saved, the saved points and buy counts are cleared, so HP's price
        // is back to 100.
        Assert.Equal("0", PlayerPrefs.GetString("Point", "0"));
        Assert.Equal(100, PlayerPrefs.GetInt("ParentBuyHPPoint"));
        Assert.True(Hero.Instance.FirstTutorial);
        Assert.Contains("tutorial tutorial1_1", Game.Show());
        Assert.False(Game.Find("StartWindow").activeSelf);
    }

    [Fact]
    public void ReturningPlayerKeepsDataAndPricesFollowBuyCounts()
    {
        Play.ReturningStart(false, ("Point", "500"), ("HPPtsBuyCount", 3), ("MPtsBuyCount", 2), ("AuraPtsBuyCount", 3), ("BombPtsBuyCount", 4));

        Assert.Equal("500", PlayerPrefs.GetString("Point", "0"));
        // Each buy adds a set step to the price: three HP buys add 0, 2 and 4, which gives 106.
        Assert.Equal(100 + 0 + 2 + 4, PlayerPrefs.GetInt("ParentBuyHPPoint"));
        Assert.Equal(100 + 0 + 2, PlayerPrefs.GetInt("ParentBuyMPoint"));
        Assert.Equal(100 + 0 + 1 + 3, PlayerPrefs.GetInt("ParentBuyAuraPoint"));
        Assert.Equal(100 + 0 + 1 + 3 + 4, PlayerPrefs.GetInt("ParentBuyBombPoint"));
        Assert.False(Hero.Instance.FirstTutorial);
        Assert.True(TutorialManager.Instance == null);
        Assert.True(Game.Find("StartWindow").activeSelf);
    }
}
