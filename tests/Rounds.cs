using System;
using System.IO;
using UnityEngine;

/// rounds ended at once: the menu reached, the count-up done; and what the game printed meanwhile
public static class Rounds
{
    /// a returning player's round with the given saved values, ended by time up after the aura caught that much
    public static void ToMenu(long ecstasy, params (string key, object value)[] saved)
    {
        Play.StartRound(saved);
        End(ecstasy);
    }

    /// ends the running round (no new wave's story to tap through) and skips the count-up
    public static void End(long ecstasy = 0)
    {
        if (ecstasy > 0)
        {
            Catch(ecstasy);
        }
        // With 1 frame left the round times up on the next frame.
        TimerManager.Time.Value = 1;
        Play.Until(() => Game.Window() == "Menu", 10);
        // These 61 frames let the result reach the point where the tap skips the count-up.
        Game.Wait(61);
        Game.Tap();
    }

    /// an ecstasy bullet at the hero, caught by the aura
    public static void Catch(long ecstasy)
    {
        // Spawning at the hero's position lets the aura catch the bullet in one frame.
        Play.Spawn("tama_k", Hero.Instance.transform.position).GetComponent<EnemyAttackBase>().Ecstasy = ecstasy;
        Game.Wait(1);
    }

    public static string Logged(Action action)
    {
        var log = new StringWriter();
        var old = EngineHost.Log;
        EngineHost.Log = log;
        try
        {
            action();
        }
        finally
        {
            // The log is restored in finally, so a failing action does not keep capturing output.
            EngineHost.Log = old;
        }
        return log.ToString();
    }
}
