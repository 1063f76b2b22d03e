/*
 * Plays single rounds from a returning player's start and reads the field directly. Spawn drops a
 * bullet prefab at a point with the chosen ecstasy and damage. The tests then wait frames and
 * check the hero, TimerManager, AdventureManager_Fix and the HUD, and HPLevel 1000 keeps the hero
 * alive for the timer checks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// a round: start, damage, ecstasy, bomb, and the round's timer
public class RoundTests
{
    static GameObject Spawn(string prefab, float x, float y, long ecstasy = 0, long damage = 0)
    {
        var go = Play.Spawn(prefab, new Vector3(x, y, 0));
        var attack = go.GetComponent<EnemyAttackBase>();
        attack.Ecstasy = ecstasy;
        attack.Damage = damage;
        return go;
    }

    [Fact]
    public void StartWindowStartsTimeHeroFollowsTapsEnemyFires()
    {
        Play.ReturningStart();
        // Time stays stopped until the start window is clicked.
        Assert.Equal(0f, Time.timeScale);
        Game.Click("StartWindow");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Game.Find("StartWindow").activeSelf);

        Game.Tap(1, -2);
        // The hero must reach the tapped x within 15 frames, and an enemy bullet must appear
        // within 120.
        Play.Until(() => Hero.Instance.transform.position.x == 1f, 15);
        Play.Until(() => AdventureManager_Fix.Instance.Enemies.GetComponentsInChildren<EnemyAttack>().Length > 0, 120);
    }

    [Fact]
    public void StartedRoundCountsDownToTimeUpShowingTheTimeLeft()
    {
        Play.StartRound(("HPLevel", 1000));
        int left = TimerManager.Time.Value;
        Game.Wait(300);
        Assert.Equal(left - 300, TimerManager.Time.Value);
        // The HUD shows the frames left in units of 30, rounded up: 1500 left gives (1500 + 29) /
        // 30 = 50.
        Assert.Equal(((left - 300 + 29) / 30).ToString(), Game.Text("HUDUI/Timer"));
        Play.Until(() => TimerManager.TimeUp.Value, TimerManager.INIT);
        Assert.Equal(0, TimerManager.Time.Value);
        Assert.Equal("0", Game.Text("HUDUI/Timer"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void PausedGameOrDeadHeroStopsTheCount()
    {
        Play.StartRound();
        Time.timeScale = 0;
        int left = TimerManager.Time.Value;
        Game.Wait(30);
        Assert.Equal(left, TimerManager.Time.Value);

        Time.timeScale = 1;
        // A dead hero holds the count even while time runs.
        Hero.Instance.Hp.Value = 0;
        Time.timeScale = 1;
        Game.Wait(30);
        Assert.Equal(left, TimerManager.Time.Value);
    }

    [Fact]
    public void HurtingBulletsLowerHpAndDeathEndsInGameOverTalk()
    {
        Play.StartRound();
        Spawn("tama_f", 0, -1, damage: 4);
        Game.Wait(1);
        // The hero starts with 10 HP, so four damage leaves 6 and the gauge shows 6/10.
        Assert.Equal(6, Hero.Instance.Hp.Value);
        Assert.Equal(0.6f, Game.Find("HPGauge/GaugeFilter").GetComponent<Image>().fillAmount, 3);
        Assert.Contains("SE/Fire", EngineHost.SoundLog);

        Spawn("kome_d", 0, -1, damage: 6);
        // The next 6 damage kills the hero, which stops time and opens the game-over talk; after
        // two frames one tap reaches the menu.
        Play.Until(() => Game.Window() == "Adventure", 10);
        Assert.True(Hero.Instance.IsDead.Value);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("勇者", Game.Text("Adventure/Shaker/NameBox/Name"));
        Game.Wait(2);
        Game.Tap();
        Assert.Equal("Menu", Game.Window());
    }

    [Fact]
    public void AuraCatchesEcstasyAndThresholdsAdvanceWaveThenStage()
    {
        Play.StartRound();
        var adventure = AdventureManager_Fix.Instance;
        Spawn("tama_k", 0, -1, ecstasy: 10);
        Game.Wait(1);
        // A caught bullet counts its ecstasy plus a tenth, so 10 becomes 11. The gauge shows 11 of
        // the 20 that the first wave needs.
        Assert.Equal(11, adventure.GetEcstacyPoint.Value);
        Assert.Equal("Point: 1", Game.Text("HUDUI/Point"));
        Assert.Equal(11f / 20f, Game.Find("EcstacyGauge/GaugeFilter").GetComponent<Image>().fillAmount, 3);
        Assert.Equal(1, adventure.Wave);

        Spawn("tama_k", 0, -1, ecstasy: 10);
        Game.Wait(1);
        // A second catch makes 22, which is past 20, so the round moves to wave 2 with a threshold
        // of 60.
        Assert.Equal((1, 2), (adventure.Stage, adventure.Wave));
        Assert.Equal(60, adventure.RequireWave);

        // A value of 500 passes the remaining waves, so stage 2 starts with its own enemy and its
        // stage object active.
        adventure.GetEcstacyPoint.Value = 500;
        Game.Wait(1);
        Assert.Equal((2, 1), (adventure.Stage, adventure.Wave));
        Assert.Equal(new[] { "Enemy2" }, adventure.Enemies.GetComponentsInChildren<EnemyBase>().Select(x => x.name));
        Assert.Equal("Stage2", adventure.Stages.transform.Cast<Transform>().Single(x => x.gameObject.activeSelf).name);
    }

    [Fact]
    public void BombSweepsBulletsCountsTwentyEcstasyAndHidesItself()
    {
        Play.StartRound();
        var bullets = Enumerable.Range(0, 30).Select(i => Spawn(i < 25 ? "tama_k" : "tama_d", -1.5f + 0.1f * i, 0.5f + (i % 5) * 0.4f, 10, 1)).ToList();
        Assert.Equal("clicked BombButton", Game.Click("BombButton"));
        Assert.False(Game.Find("BombButton").activeSelf);
        // 31 frames let the bomb finish. Of the 25 ecstasy bullets only 20 count, each for 11, and
        // the damage bullets leave HP at 10.
        Game.Wait(31);

        Assert.All(bullets, x => Assert.True(x == null));
        Assert.Equal(20, Hero.Instance.BombCount);
        Assert.Equal(20 * 11, AdventureManager_Fix.Instance.GetEcstacyPoint.Value);
        Assert.Equal(10, Hero.Instance.Hp.Value);
    }
}
