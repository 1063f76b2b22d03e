// The host's part: the prefabs the scripts load with Resources.Load, built from the project's real components
// (Unity's .prefab files are not in the project).
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Maps each Resources path the scripts load to a lambda that builds the object.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Five shapes times five kinds give 25 plain bullets and 25 eased ones. For example,
    /// "Prefabs/heart_f" and "Prefabs/Eases/ease_heart_f" are both HOT.
    /// </summary>
    static readonly string[] Shapes = { "tama", "kome", "heart", "flame", "arrow" };
    static readonly string[] Kinds = { "k", "d", "f", "i", "e" };

    public static void Register()
    {
        EngineHost.RegisterPrefab("Prefabs/Enemies", () => Group("Enemies", "Enemy", typeof(Enemy1), typeof(Enemy2), typeof(Enemy3), typeof(Enemy4), typeof(Enemy5), typeof(Enemy6)));
        // With every script null, the stage children are bare sprites left at the origin.
        EngineHost.RegisterPrefab("Prefabs/BackGround", () => Group("BackGround", "Stage", null, null, null, null, null, null));
        EngineHost.RegisterPrefab("Prefabs/Adventure/AdventureNode", () => new GameObject("AdventureNode").AddComponent<Adventure_Command_Talk>().gameObject);
        EngineHost.RegisterPrefab("Prefabs/Voices/Default", () => Clips<CV>("Default"));
        EngineHost.RegisterPrefab("Prefabs/Voices/Voice1", () => Clips<CV>("Voice1"));
        EngineHost.RegisterPrefab("Prefabs/Sound/SE", () => Clips<Sound>("SE"));
        EngineHost.RegisterPrefab("Prefabs/EnemyAttackTutorial", () => Bullet<EnemyAttack>("EnemyAttackTutorial", AttackType.ECSTACY));
        EngineHost.RegisterPrefab("Prefabs/Laser_e", Laser);
        foreach (var shape in Shapes)
        {
            foreach (var kind in Kinds)
            {
                // The type is computed once per pair, outside the lambdas. The foreach variables
                // are fresh in each iteration, so each lambda keeps its own shape and kind.
                var type = Type(shape, kind);
                EngineHost.RegisterPrefab("Prefabs/" + shape + "_" + kind, () => Bullet<EnemyAttack>(shape + "_" + kind, type));
                EngineHost.RegisterPrefab("Prefabs/Eases/ease_" + shape + "_" + kind, () => Bullet<EnemyAttackEase>("ease_" + shape + "_" + kind, type));
            }
        }
        // Stages 4 to 6 times waves 1 to 6 give 18 patterns.
        for (int stage = 4; stage <= 6; stage++)
        {
            for (int wave = 1; wave <= 6; wave++)
            {
                // Copies of the loop counters are needed because a for loop's variable is shared
                // by every closure. Without them, each lambda would see stage 7 and wave 7.
                int s = stage, w = wave;
                EngineHost.RegisterPrefab("Prefabs/Waves/stage" + s + "/Wave" + w + "/Pattern" + w, () => Pattern(s, w));
            }
        }
    }

    static AttackType Type(string shape, string kind)
    {
        switch (kind)
        {
            case "k": return AttackType.ECSTACY;
            case "f": return AttackType.HOT;
            case "i": return AttackType.COLD;
            case "e": return AttackType.ELECTRIC;
            // "d" falls to the default: ARROW for arrows, HURT otherwise. So arrow_d is ARROW, but
            // arrow_k is still ECSTACY.
            default: return shape == "arrow" ? AttackType.ARROW : AttackType.HURT;
        }
    }

    /// six children (the first active), each with a sprite and, for enemies, its script
    static GameObject Group(string name, string child, params Type[] scripts)
    {
        var root = new GameObject(name);
        // Needs at least six entries in scripts; with fewer, the indexing throws.
        for (int i = 0; i < 6; i++)
        {
            var go = new GameObject(child + (i + 1));
            go.transform.SetParent(root.transform);
            go.AddComponent<SpriteRenderer>();
            if (scripts[i] != null)
            {
                // Enemies sit at y 2.4, near the top of the camera's ±3.2 view.
                go.transform.localPosition = new Vector3(0, 2.4f, 0);
                go.AddComponent(scripts[i]);
            }
            go.SetActive(i == 0);
        }
        return root;
    }

    /// a voice or sound-effect set: every AudioClip field gets a named blank clip
    static GameObject Clips<T>(string name) where T : CV
    {
        var go = new GameObject(name);
        var set = go.AddComponent<T>();
        foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            field.SetValue(set, new AudioClip { name = name + "/" + field.Name });
        }
        return go;
    }

    static GameObject Bullet<T>(string name, AttackType type) where T : EnemyAttackBase
    {
        var go = new GameObject(name);
        // With a scale of 0.2, the 0.5 × 0.5 collider spans 0.1 × 0.1 world units.
        go.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        var attack = go.AddComponent<T>();
        attack.AttackType = type;
        attack.CollisionType = CollisionType.SINGLE;
        return go;
    }

    /// <summary>
    /// The beam hangs 2 units below the root. Its Animator and LaserAnimation make a played "Fire"
    /// end with OnEvent after 20 running frames.
    /// </summary>
    static GameObject Laser()
    {
        var root = new GameObject("Laser_e");
        var beam = new GameObject("Laser");
        beam.transform.SetParent(root.transform);
        beam.transform.localPosition = new Vector3(0, -2, 0);
        beam.AddComponent<SpriteRenderer>();
        beam.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 1.4f);
        beam.AddComponent<Animator>();
        beam.AddComponent<LaserAnimation>();
        var laser = beam.AddComponent<EnemyAttackLaser>();
        laser.AttackType = AttackType.ELECTRIC;
        return root;
    }

    /// a bullet-hell pattern: an ecstasy winder shot and a hurting one, swinging wider in later waves
    static GameObject Pattern(int stage, int wave)
    {
        var root = new GameObject("Pattern" + wave);
        for (int i = 0; i < 2; i++)
        {
            var go = new GameObject("Shot" + (i + 1));
            go.transform.SetParent(root.transform);
            var shot = go.AddComponent<UbhWinderShot>();
            shot._BulletPrefab = Bullet<EnemyAttackUbhAttachment>(i == 0 ? "ubh_k" : "ubh_d", i == 0 ? AttackType.ECSTACY : AttackType.HURT);
            shot._BulletPrefab.AddComponent<UbhBullet>();
            shot._BulletNum = 10 + stage * 2;
            shot._BulletSpeed = 1f + 0.1f * wave;
            shot._BetweenDelay = 0.1f;
            shot._Swing = 2 + wave;
            // The second shot (i = 1) gets 15° more on each side and swings the other way.
            shot._AngleMin = 180 - 10 * wave - (i == 0 ? 0 : 15);
            shot._AngleMax = 180 + 10 * wave + (i == 0 ? 0 : 15);
            shot._Angle = 180;
            shot._SwingDirection = i == 0;
        }
        return root;
    }
}
