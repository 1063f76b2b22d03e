/*
 * Reaches the shop from the menu with saved points and buy counts. Each purchase takes its price
 * from the saved Point and raises the level and the next price. Owned store items change the
 * levels and voices the shop shows.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// the shop
public class ShopTests
{
    [Fact]
    public void BuyingCostsThePriceAndRaisesLevelAndPriceUntilUnaffordable()
    {
        Rounds.ToMenu(0, ("Point", "500"));
        Assert.Equal("clicked Shop", Game.Click("Shop"));
        Assert.Equal(("500", "Lv:1", "100pt"), (Game.Text("Shop/MinePoints"), Game.Text("HP/Level"), Game.Text("HP/Price")));
        // Back stays off until something has been bought; with a saved buy count, as in the next
        // test, it is on at once.
        Assert.False(Play.On("Shop/Back"));

        Game.Click("HP/Buy");
        Assert.Equal(("400", "Lv:2", "102pt"), (Game.Text("Shop/MinePoints"), Game.Text("HP/Level"), Game.Text("HP/Price")));
        Assert.Equal(2, Hero.Instance.HPLevel.Value);
        Assert.Equal("400", PlayerPrefs.GetString("Point"));
        Assert.True(Play.On("Shop/Back"));

        // Three more buys cost 102, 100 and 100, which leaves 98, below every price, so all the
        // buy buttons turn off.
        Game.Click("HP/Buy");
        Game.Click("Aura/Buy");
        Game.Click("M/Buy");
        Assert.Equal(("106pt", "102pt", "101pt", "100pt"), (Game.Text("HP/Price"), Game.Text("M/Price"), Game.Text("Aura/Price"), Game.Text("Bomb/Price")));
        Assert.Equal((3, 2, 2, 1), (PlayerPrefs.GetInt("HPLevel"), PlayerPrefs.GetInt("MLevel"), PlayerPrefs.GetInt("AuraLevel"), PlayerPrefs.GetInt("BombLevel", 1)));
        Assert.Equal(2, Hero.Instance.AuraLevel.Value);
        Assert.Equal("98", Game.Text("Shop/MinePoints"));
        Assert.All(new[] { "HP/Buy", "M/Buy", "Aura/Buy", "Bomb/Buy" }, x => Assert.False(Play.On(x)));
        Assert.Equal("Bomb/Buy is not clickable", Game.Click("Bomb/Buy"));

        Assert.Contains("no store is reachable", Rounds.Logged(() => Game.Click("Coin")));
        Game.Click("Shop/Back");
        Assert.Equal("Menu", Game.Window());
    }

    [Fact]
    public void OwnedItemsShowTheSecondVoiceAndBoostShownLevels()
    {
        Rounds.ToMenu(0, ("Point", "500"), ("HPPtsBuyCount", 1));
        Game.Click("Shop");
        Assert.True(Play.On("Shop/Back"));
        Assert.Equal("Voice2/Select is not clickable", Game.Click("Voice2/Select"));
        try
        {
            // The item counts are cleared again in finally, so later tests start without these
            // items.
            AppC.ItemStore.SetItemCount("t_voice", 1);
            AppC.ItemStore.SetItemCount("status_all", 1);
            Game.Wait(1);
            // The all-status item raises the shown bomb level from 1 to 11.
            Assert.Equal("Lv:11", Game.Text("Bomb/Level"));
            Assert.Equal("clicked Voice2/Select", Game.Click("Voice2/Select"));
        }
        finally
        {
            AppC.ItemStore.SetItemCount("t_voice", 0);
            AppC.ItemStore.SetItemCount("status_all", 0);
        }
        // Choosing the Voice2 button saves "Voice1" and moves the selected mark to Voice2, and the
        // next round's hero uses Voice1 clips.
        Assert.Equal("Voice1", PlayerPrefs.GetString("Voice"));
        Assert.False(Game.Find("Voice/Select/Selected").GetComponent<Text>().enabled);
        Assert.True(Game.Find("Voice2/Select/Selected").GetComponent<Text>().enabled);

        Game.Click("Shop/Back");
        Game.Click("Retry");
        Assert.Equal("Voice1/Dead", Hero.Instance.CV.Dead.name);
    }
}
