/*
 * These tests check enemy attacks, either by playing a round through all its waves or by spawning
 * one attack prefab at a set position. A round started with a huge HPLevel lets the hero survive
 * long enough to watch every wave. The tests jump ahead by raising GetEcstacyPoint one past an
 * entry of Waves. Other tests change an attack's public fields right after spawning it, then wait
 * a set number of frames. The expected positions assume frames of 1/30 s.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

/// the enemies' attacks
public class EnemyAttackTests
{
    /// <summary>
    /// This takes the first T in the spawned object or its children, since the attack component may
    /// sit below the prefab's root.
    /// </summary>
    static T Spawn<T>(string prefab, float x, float y) where T : Component
    {
        return Play.Spawn(prefab, new Vector3(x, y, 0)).GetComponentInChildren<T>();
    }

    [Fact]
    public void EachEnemyFiresInEachOfItsSixWaves()
    {
        // A fixed seed makes the wave sequence the same on every run.
        Random.InitState(1);
        Play.StartRound(("HPLevel", 1000000));
        var adventure = AdventureManager_Fix.Instance;
        var seen = new HashSet<EnemyAttackBase>();
        var fired = new HashSet<(int, int)>();
        for (int n = 1; n <= 36; n++)
        {
            // Waves[n-2] is the point that leads to wave n: n = 2 uses Waves[0], and n = 5 uses
            // Waves[3], as in the test below. The point is raised only when play has not passed it
            // already.
            if (n > 1 && adventure.GetEcstacyPoint.Value <= adventure.Waves[n - 2])
            {
                adventure.GetEcstacyPoint.Value = adventure.Waves[n - 2] + 1;
            }
            // Resetting the timer each wave keeps time from running out during the 36 waves.
            TimerManager.Time.Value = TimerManager.INIT;
            Game.Wait(2);
            // Every attack present two frames after the wave change counts as seen. Only attacks
            // that appear after that prove this wave fired.
            seen.UnionWith(EngineHost.Objects.Select(x => x.GetComponent<EnemyAttackBase>()).Where(x => x != null));
            var fresh = new List<EnemyAttackBase>();
            // The loop waits up to 400 frames for at least one attack object that is not yet in
            // seen.
            Play.Until(() =>
            {
                fresh = EngineHost.Objects.Select(x => x.GetComponent<EnemyAttackBase>()).Where(x => x != null && seen.Add(x)).ToList();
                return fresh.Count > 0;
            }, 400);
            fired.Add((adventure.Stage, adventure.Wave));
            // From the twentieth wave on, each new attack must be a UBH attachment placed under
            // the pool, meaning those waves fire pooled bullets.
            Assert.True(n < 20 || fresh.All(x => x is EnemyAttackUbhAttachment && x.transform.parent == UbhObjectPool.Instance.transform), "wave " + n);
        }
        // A count of 36 needs 36 distinct stage–wave pairs, so every step really moved on to a new
        // wave.
        Assert.Equal(36, fired.Count);
    }

    [Fact]
    public void StageOneWaveFiveAimsItsArrowsAtTheHero()
    {
        Play.StartRound(("HPLevel", 1000000));
        Game.Tap(1, -2);
        // The hero must have stopped at x = 1 within 15 frames, so it stays put while the arrows
        // are aimed.
        Play.Until(() => Hero.Instance.transform.position.x == 1f, 15);
        var adventure = AdventureManager_Fix.Instance;
        // Waves[3] + 1 jumps straight to stage one, wave five.
        adventure.GetEcstacyPoint.Value = adventure.Waves[3] + 1;
        var enemy = adventure.Enemies.GetComponentInChildren<Enemy1>();
        Play.Until(() => enemy.GetComponentsInChildren<EnemyAttack>().Any(x => x.AttackType == AttackType.ARROW), 100);
        var aim = (Hero.Instance.transform.position - enemy.transform.position).normalized;
        // At least one arrow's direction must match the unit vector from the enemy to the hero
        // within 0.001.
        Assert.Contains(enemy.GetComponentsInChildren<EnemyAttack>(), x => x.AttackType == AttackType.ARROW && (x._Direction - aim).magnitude < 0.001f);
    }

    [Fact]
    public void EasingBulletSpeedsUpAfterItsDelayToItsLimit()
    {
        Play.StartRound();
        var ease = Spawn<EnemyAttackEase>("Eases/ease_tama_d", 1.5f, 2f);
        ease._Direction = Vector3.down;
        ease.Delay = 0.5f;
        ease.After = 0.4f;
        ease.Limit = 2f;
        Game.Wait(10);
        // Ten frames are about 0.33 s, still inside the 0.5 s delay, so the speed is still 1.
        Assert.Equal(1f, ease.Speed);
        Game.Wait(30);
        Assert.Equal(2.2f, ease.Speed, 4);
        float y = ease.transform.position.y;
        Game.Wait(3);
        // The speed holds at 2.2 for the next frames: three frames of 1/30 s move the bullet down
        // 3 × 2.2 / 30 ≈ 0.22.
        Assert.Equal(y - 3 * 2.2f / 30, ease.transform.position.y, 3);
    }

    [Fact]
    public void LaserFiresAgainUntilItsCountRunsOutAndTurnsOnlyWithRotateSpeed()
    {
        Play.StartRound();
        var laser = Spawn<EnemyAttackLaser>("Laser_e", 1.2f, 2f);
        var turning = Spawn<EnemyAttackLaser>("Laser_e", -1.2f, 2f);
        laser.V = 3;
        turning.RotateSpeed = 0.5f;
        int fires = 0;
        // Only "Fire" plays on the first laser's Animator are counted, not those of the turning
        // one.
        Action<Animator, string> count = (animator, state) => fires += animator == laser.GetComponent<Animator>() && state == "Fire" ? 1 : 0;
        EngineHost.AnimatorPlayed += count;
        try
        {
            Game.Wait(120);
        }
        finally
        {
            // Removing the handler in finally keeps a failed wait from leaving it attached for
            // later tests.
            EngineHost.AnimatorPlayed -= count;
        }
        Assert.Equal(3, fires);
        // Three shots use up V, leaving it at 0.
        Assert.Equal(0, laser.V);
        // Without a RotateSpeed, the laser's parent never turns.
        Assert.Equal(Quaternion.identity, laser.transform.parent.rotation);
        var before = turning.transform.parent.rotation;
        Game.Wait(10);
        float w = (Quaternion.Inverse(before) * turning.transform.parent.rotation).w;
        // The angle between the two rotations is 2·acos(|w|), and the absolute value makes q and
        // -q count as the same turn. At 0.5° per frame, ten frames give 5°, where w ≈ cos 2.5° ≈
        // 0.99905.
        Assert.Equal(10 * 0.5, 2 * Math.Acos(Math.Abs(w)) * Mathf.Rad2Deg, 2);
    }

    [Fact]
    public void WinderShotSwingsBetweenItsAnglesAndItsBulletsGoBackToThePool()
    {
        Play.StartRound();
        // Moving the hero away first gives the shot something to aim across.
        Game.Tap(-1.5f, -1f);
        var shot = Spawn<UbhWinderShot>("Waves/stage4/Wave1/Pattern1", 1.5f, 2.4f);
        var angles = new List<float>();
        // The shot's angle is recorded each frame until the pool holds a deactivated bullet,
        // giving up after 300 frames.
        Play.Until(() =>
        {
            angles.Add(shot._Angle);
            return UbhObjectPool.Instance.GetComponentsInChildren<UbhBullet>(true).Any(x => !x.gameObject.activeSelf);
        }, 300);
        // The swing must reach both ends exactly and never leave them.
        Assert.Equal((shot._AngleMin, shot._AngleMax), (angles.Min(), angles.Max()));
        Assert.All(angles, x => Assert.InRange(x, shot._AngleMin, shot._AngleMax));

        var released = UbhObjectPool.Instance.GetComponentsInChildren<UbhBullet>(true).First(x => !x.gameObject.activeSelf).gameObject;
        var p = released.transform.position;
        // The released bullet was off screen, past ±1.8 across or ±3.2 up and down.
        Assert.True(Mathf.Abs(p.x) > 1.8f || Mathf.Abs(p.y) > 3.2f);
        // The pool hands the released bullet out again within ten frames. It then starts near the
        // shot, which sits at y 2.4, so its y is above 2.
        Play.Until(() => released.activeSelf, 10);
        Assert.True(released.transform.position.y > 2f);
    }

    [Fact]
    public void OffScreenBulletsGoPerDestroyMode()
    {
        Play.StartRound();
        var shots = new[] { (DestroyMode.UPPER, 1f), (DestroyMode.UPPER, -1f), (DestroyMode.DOWNER, -1f), (DestroyMode.DOWNER, 1f), (DestroyMode.BOTH, -1f) }
            .Select(x =>
            {
                var attack = Spawn<EnemyAttack>("tama_d", 1.5f, 0f);
                attack.DestroyMode = x.Item1;
                attack._Direction = new Vector3(0, x.Item2, 0);
                attack.Speed = 4;
                return attack;
            }).ToList();
        Game.Wait(40);
        // Forty frames at 4 units per second move a bullet about 5.3, well past ±3.2. UPPER
        // removes only the bullet going up, DOWNER only the one going down, and BOTH removes
        // either. The check relies on a destroyed component comparing equal to null.
        Assert.Equal(new[] { false, true, false, true, false }, shots.Select(x => x != null));
    }
}
