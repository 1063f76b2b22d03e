/*
 * Runs six attack patterns for a stage-3 enemy as overrides of the EnemyBase wave methods, each
 * driven by the inherited counter _Flame and an inherited init flag. Except in Wave5, the init
 * branch waits until _Flame equals exactly 60. It then fills the shared _Prefabs list, writes
 * Ecstasy or Damage from Esct_Pts and Damage_Pts onto the loaded prefabs, sets the flag and zeroes
 * _Flame. Later calls spawn bullets at chosen counter values, parent them under this enemy, and
 * zero _Flame at the wave's cycle length so the pattern repeats. _Prefabs and v are shared by all
 * waves, so each wave refills or resets them before use.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy3 : EnemyBase
{
    /// <summary>
    /// Prefabs for the current wave. The indexes a wave's firing code uses follow the order in
    /// which that wave's init branch adds them, so reordering an Add call changes which bullet each
    /// index spawns.
    /// </summary>
    List<GameObject> _Prefabs;
    /// <summary>
    /// Spawn position captured in Awake. Waves 1, 2, 3, 5 and 6 move back to it in their init
    /// branch, and Wave6 reuses its y for its next slide goal.
    /// </summary>
    Vector3 _InitPosition;
    /// <summary>
    /// Horizontal goal for the Wave5 and Wave6 movement; only its x is compared against the enemy's
    /// position.
    /// </summary>
    Vector3 _MovePosition;
    /// <summary>
    /// Aim point. Wave3 stores the hero's world position in it, while Wave4 stores the hero's
    /// offset from this enemy.
    /// </summary>
    Vector3 _TargetPosition;
    /// <summary>
    /// Per-wave counter. Wave1 toggles it between 0 and 1 to swap prefabs, and Wave3 counts volleys
    /// to step back through _Prefabs; the other waves only reset it.
    /// </summary>
    int v;
    Vector3 pos1;
    Vector3 pos2;
    Vector3 pos3;
    Vector3 pos4;
    /// <summary>
    /// Ecstasy values, one per wave in order: Wave1 reads index 0 and Wave6 reads index 5. Because
    /// the field is public, values set on the component replace these defaults.
    /// </summary>
    public int[] Esct_Pts = { 36, 40, 44, 48, 52, 56};
    /// <summary>
    /// Index 0 is the damage given to most bullets. Wave6's laser gets the product of both entries,
    /// which is 36 * 300 = 10800 with the defaults.
    /// </summary>
    public int[] Damage_Pts = { 36, 300};

    /// <summary>
    /// Records the starting position before any wave can move the enemy, and sets the inherited
    /// Stage to 3.
    /// </summary>
    private void Awake()
    {
        _InitPosition = gameObject.transform.position;
        // A list must exist before any wave runs, because each wave clears and refills it rather
        // than creating its own.
        _Prefabs = new List<GameObject>();

        Stage = 3;
    }

    /// <summary>
    /// Draws four columns of eased bullets between counts 30 and 90, three bullets on each even
    /// count, with each column drifting so the shape sweeps around the enemy. The cycle is 120
    /// counts long.
    /// </summary>
    public override void Wave1()
    {
        // The check below is == 60, so the prefab load happens only on a call where the counter is
        // exactly 60. Until then the enemy is held at its start position and nothing fires.
        if (!initWave1)
        {
            Debug.Log("W13");

            // This position reset runs on every init call, pinning the enemy in place until the
            // load.
            transform.position = _InitPosition;

            if (_Flame == 60)
            {
                _Prefabs.Clear();
                _Prefabs.Add(Resources.Load("Prefabs/Eases/ease_tama_k") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/Eases/ease_flame_f") as GameObject);
                // These writes change the loaded prefab assets themselves, so every instance
                // spawned from them afterwards copies the values.
                _Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[0];
                _Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                initWave1 = true;
                _Flame = 0;
            }
        }
        else
        {
            // Odd counts spawn nothing. The else-if chain splits the window into 30 to 44, 45 to
            // 59, 60 to 74, and 76 to 90 (75 is odd).
            if (_Flame >= 30 && _Flame <= 90)
            {
                // First column sits left of the enemy at x offsets -0.3, -0.45 and -0.15 and
                // climbs 0.05 per count; its y offset is -0.75 at count 30 and -0.05 at count 44.
                if (_Flame < 45 && _Flame % 2 == 0)
                {
                    Vector3 dir1 = new Vector3(transform.position.x - 0.3f, transform.position.y + (_Flame - 45) * 0.05f, 1f);
                    // With v == 0 the first bullet uses _Prefabs[0] and the other two use
                    // _Prefabs[1], and v == 1 swaps them. The scale checks below shrink to 0.2
                    // exactly those bullets that got _Prefabs[0].
                    GameObject obj1 = Instantiate(v == 0 ? _Prefabs[0] : _Prefabs[1], dir1, Quaternion.identity) as GameObject;
                    EnemyAttackEase e1 = obj1.GetComponent<EnemyAttackEase>();

                    // Direction runs from the enemy's centre to the spawn point, so each bullet
                    // faces outward along its own offset.
                    e1._Direction = dir1 - transform.position;
                    e1._Direction /= e1._Direction.magnitude;
                    e1._Direction.Normalize();
                    if (v == 0)
                    {
                        e1.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    }
                    e1.Speed = 0;
                    // Delay shrinks by 0.02 per count, from 1.8 at count 30 to 0.6 at count 90, so
                    // bullets spawned later wait less.
                    e1.Delay = (120 - _Flame) * 0.02f;
                    e1.After = 0.01f;
                    e1.Limit = 2.0f;

                    // Parenting keeps each bullet under the enemy's transform, so the bullet moves
                    // with the enemy.
                    obj1.transform.SetParent(gameObject.transform);

                    Vector3 dir2 = new Vector3(transform.position.x - 0.45f, transform.position.y + (_Flame - 45) * 0.05f, 1f);
                    GameObject obj2 = Instantiate(v == 0 ? _Prefabs[1] : _Prefabs[0], dir2, Quaternion.identity) as GameObject;
                    EnemyAttackEase e2 = obj2.GetComponent<EnemyAttackEase>();

                    e2._Direction = dir2 - transform.position;
                    e2._Direction /= e2._Direction.magnitude;
                    e2._Direction.Normalize();
                    if (v == 1)
                    {
                        e2.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    }
                    e2.Speed = 0;
                    e2.Delay = (120 - _Flame) * 0.02f;
                    e2.After = 0.01f;
                    e2.Limit = 2.0f;

                    obj2.transform.SetParent(gameObject.transform);

                    Vector3 dir3 = new Vector3(transform.position.x - 0.15f, transform.position.y + (_Flame - 45) * 0.05f, 1f);
                    GameObject obj3 = Instantiate(v == 0 ? _Prefabs[1] : _Prefabs[0], dir3, Quaternion.identity) as GameObject;
                    EnemyAttackEase e3 = obj3.GetComponent<EnemyAttackEase>();

                    e3._Direction = dir3 - transform.position;
                    e3._Direction /= e3._Direction.magnitude;
                    e3._Direction.Normalize();
                    if (v == 1)
                    {
                        e3.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    }
                    e3.Speed = 0;
                    e3.Delay = (120 - _Flame) * 0.02f;
                    e3.After = 0.01f;
                    e3.Limit = 2.0f;

                    obj3.transform.SetParent(gameObject.transform);
                }
                else if (_Flame < 60 && _Flame % 2 == 0)
                {
                    // Second column is placed from pos2 rather than from the enemy. Its x moves
                    // right 0.02 per count, and its y offset 0.7 - 0.02 * (_Flame - 60) falls from
                    // 0.98 at count 46 to 0.74 at count 58.
                    Vector3 dir1 = new Vector3(pos2.x - 0.3f + 0.02f * (_Flame - 45), pos2.y + 0.7f + -0.02f * (_Flame - 60), 1f);
                    GameObject obj1 = Instantiate(v == 0 ? _Prefabs[0] : _Prefabs[1], dir1, Quaternion.identity) as GameObject;
                    EnemyAttackEase e1 = obj1.GetComponent<EnemyAttackEase>();

                    e1._Direction = dir1 - transform.position;
                    e1._Direction /= e1._Direction.magnitude;
                    e1._Direction.Normalize();
                    if (v == 0)
                    {
                        e1.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    }
                    e1.Speed = 0;
                    e1.Delay = (120 - _Flame) * 0.02f;
                    e1.After = 0.01f;
                    e1.Limit = 2.0f;

                    obj1.transform.SetParent(gameObject.transform);

                    Vector3 dir2 = new Vector3(pos2.x - 0.45f + 0.02f * (_Flame - 45), pos2.y + 0.7f + -0.02f * (_Flame - 60), 1f);
                    GameObject obj2 = Instantiate(v == 0 ? _Prefabs[1] : _Prefabs[0], dir2, Quaternion.identity) as GameObject;
                    EnemyAttackEase e2 = obj2.GetComponent<EnemyAttackEase>();

                    e2._Direction = dir2 - transform.position;
                    e2._Direction /= e2._Direction.magnitude;
                    e2._Direction.Normalize();
                    if (v == 1)
                    {
                        e2.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    }
                    e2.Speed = 0;
                    e2.Delay = (120 - _Flame) * 0.02f;
                    e2.After = 0.01f;
                    e2.Limit = 2.0f;

                    obj2.transform.SetParent(gameObject.transform);

                    Vector3 dir3 = new Vector3(pos2.x - 0.15f + 0.02f * (_Flame - 45), pos2.y + 0.7f + -0.02f * (_Flame - 60), 1f);
                    GameObject obj3 = Instantiate(v == 0 ? _Prefabs[1] : _Prefabs[0], dir3, Quaternion.identity) as GameObject;
                    EnemyAttackEase e3 = obj3.GetComponent<EnemyAttackEase>();

                    e3._Direction = dir3 - transform.position;
                    e3._Direction /= e3._Direction.magnitude;
                    e3._Direction.Normalize();
                    if (v == 1)
                    {
                        e3.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    }
                    e3.Speed = 0;
                    e3.Delay = (120 - _Flame) * 0.02f;
                    e3.After = 0.01f;
                    e3.Limit = 2.0f;

                    obj3.transform.SetParent(gameObject.transform);
                }
                else if (_Flame < 75 && _Flame % 2 == 0)
                {
                    // Third column: the doubled minus turns the y term into +0.02 * (_Flame - 60).
                    // The y offset therefore rises from 0.7 at count 60 to 0.98 at count 74,
                    // mirroring the second column around count 60.
                    Vector3 dir1 = new Vector3(pos2.x - 0.3f + 0.02f * (_Flame - 45), pos2.y + 0.7f - -0.02f * (_Flame - 60), 1f);
                    GameObject obj1 = Instantiate(v == 0 ? _Prefabs[0] : _Prefabs[1], dir1, Quaternion.identity) as GameObject;
                    EnemyAttackEase e1 = obj1.GetComponent<EnemyAttackEase>();

                    e1._Direction = dir1 - transform.position;
                    e1._Direction /= e1._Direction.magnitude;
                    e1._Direction.Normalize();
                    if (v == 0)
                    {
                        e1.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    }
                    e1.Speed = 0;
                    e1.Delay = (120 - _Flame) * 0.02f;
                    e1.After = 0.01f;
                    e1.Limit = 2.0f;

                    obj1.transform.SetParent(gameObject.transform);

                    Vector3 dir2 = new Vector3(pos2.x - 0.45f + 0.02f * (_Flame - 45), pos2.y + 0.7f - -0.02f * (_Flame - 60), 1f);
                    GameObject obj2 = Instantiate(v == 0 ? _Prefabs[1] : _Prefabs[0], dir2, Quaternion.identity) as GameObject;
                    EnemyAttackEase e2 = obj2.GetComponent<EnemyAttackEase>();

                    e2._Direction = dir2 - transform.position;
                    e2._Direction /= e2._Direction.magnitude;
                    e2._Direction.Normalize();
                    if (v == 1)
                    {
                        e2.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    }
                    e2.Speed = 0;
                    e2.Delay = (120 - _Flame) * 0.02f;
                    e2.After = 0.01f;
                    e2.Limit = 2.0f;

                    obj2.transform.SetParent(gameObject.transform);

                    Vector3 dir3 = new Vector3(pos2.x - 0.15f + 0.02f * (_Flame - 45), pos2.y + 0.7f - -0.02f * (_Flame - 60), 1f);
                    GameObject obj3 = Instantiate(v == 0 ? _Prefabs[1] : _Prefabs[0], dir3, Quaternion.identity) as GameObject;
                    EnemyAttackEase e3 = obj3.GetComponent<EnemyAttackEase>();

                    e3._Direction = dir3 - transform.position;
                    e3._Direction /= e3._Direction.magnitude;
                    e3._Direction.Normalize();
                    if (v == 1)
                    {
                        e3.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    }
                    e3.Speed = 0;
                    e3.Delay = (120 - _Flame) * 0.02f;
                    e3.After = 0.01f;
                    e3.Limit = 2.0f;

                    obj3.transform.SetParent(gameObject.transform);
                }
                else if (_Flame % 2 == 0)
                {
                    // Fourth column mirrors the first on the right side. The double negative gives
                    // a y offset of (75 - _Flame) * 0.05, which is -0.05 at count 76 and -0.75 at
                    // count 90.
                    Vector3 dir1 = new Vector3(transform.position.x + 0.3f, transform.position.y - (75 - _Flame) * -0.05f, 1f);
                    GameObject obj1 = Instantiate(v == 0 ? _Prefabs[0] : _Prefabs[1], dir1, Quaternion.identity) as GameObject;
                    EnemyAttackEase e1 = obj1.GetComponent<EnemyAttackEase>();

                    e1._Direction = dir1 - transform.position;
                    e1._Direction /= e1._Direction.magnitude;
                    e1._Direction.Normalize();
                    if (v == 0)
                    {
                        e1.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    }
                    e1.Speed = 0;
                    e1.Delay = (120 - _Flame) * 0.02f;
                    e1.After = 0.01f;
                    e1.Limit = 2.0f;

                    obj1.transform.SetParent(gameObject.transform);

                    Vector3 dir2 = new Vector3(transform.position.x + 0.45f, transform.position.y - (75 - _Flame) * -0.05f, 1f);
                    GameObject obj2 = Instantiate(v == 0 ? _Prefabs[1] : _Prefabs[0], dir2, Quaternion.identity) as GameObject;
                    EnemyAttackEase e2 = obj2.GetComponent<EnemyAttackEase>();

                    e2._Direction = dir2 - transform.position;
                    e2._Direction /= e2._Direction.magnitude;
                    e2._Direction.Normalize();
                    if (v == 1)
                    {
                        e2.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    }
                    e2.Speed = 0;
                    e2.Delay = (120 - _Flame) * 0.02f;
                    e2.After = 0.01f;
                    e2.Limit = 2.0f;

                    obj2.transform.SetParent(gameObject.transform);

                    Vector3 dir3 = new Vector3(transform.position.x + 0.15f, transform.position.y - (75 - _Flame) * -0.05f, 1f);
                    GameObject obj3 = Instantiate(v == 0 ? _Prefabs[1] : _Prefabs[0], dir3, Quaternion.identity) as GameObject;
                    EnemyAttackEase e3 = obj3.GetComponent<EnemyAttackEase>();

                    e3._Direction = dir3 - transform.position;
                    e3._Direction /= e3._Direction.magnitude;
                    e3._Direction.Normalize();
                    if (v == 1)
                    {
                        e3.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    }
                    e3.Speed = 0;
                    e3.Delay = (120 - _Flame) * 0.02f;
                    e3.After = 0.01f;
                    e3.Limit = 2.0f;

                    obj3.transform.SetParent(gameObject.transform);
                }
            }
        }
        // Runs on every call, init included. At 120 the cycle restarts and v flips, so the next
        // cycle swaps which prefab the middle bullet of each row uses.
        if (_Flame >= 120)
        {
            _Flame = 0;
            if (v == 0) v = 1;
            else v = 0;
        }
    }

    /// <summary>
    /// Repeats on a 360-count cycle. It fires three bullets at random points every 8 counts, plus
    /// one _Prefabs[1] bullet every 15 counts whose aim sweeps between rb and lb.
    /// </summary>
    public override void Wave2()
    {
        if (!initWave2)
        {
            Debug.Log("W14");

            transform.position = _InitPosition;

            if (_Flame == 60)
            {
                _Prefabs.Clear();
                _Prefabs.Add(Resources.Load("Prefabs/kome_k") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/flame_f") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/kome_d") as GameObject);
                // Only _Prefabs[0] gives Ecstasy; both other prefabs carry damage.
                _Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[1];
                _Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                _Prefabs[2].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                initWave2 = true;
                _Flame = 0;
                // v is reset here and at each cycle end, but this wave never reads it.
                v = 0;
            }
        }
        else
        {
            // Count 0 also passes this test. Of the three bullets, the first uses _Prefabs[0] and
            // the other two use _Prefabs[2].
            if (_Flame % 8 == 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    // Picks a random x between lb.x and rb.x with a 0.1 margin, at height lb.y.
                    // The point itself becomes the direction, not its offset from the enemy.
                    Vector3 dir = new Vector3(Random.Range(lb.x + 0.1f, rb.x - 0.1f), lb.y, 1f);
                    GameObject obj = i == 0 ? _Prefabs[0] : _Prefabs[2];
                    GameObject bullet = Instantiate(obj, gameObject.transform.position, Quaternion.identity) as GameObject;
                    EnemyAttack e = bullet.GetComponent<EnemyAttack>();
                    e._Direction = dir;
                    e._Direction /= e._Direction.magnitude;
                    e._Direction.Normalize();
                    e.Speed = 1.0f;

                    bullet.transform.SetParent(gameObject.transform);
                }
            }
            // Count 180 matches this first branch, so the second branch covers 181 to 360 and
            // fires at 195, 210 and so on up to 360.
            if (_Flame >= 0 && _Flame <= 180)
            {
                if (_Flame % 15 == 0)
                {
                    GameObject bullet = Instantiate(_Prefabs[1], gameObject.transform.position, Quaternion.identity) as GameObject;
                    EnemyAttack e = bullet.GetComponent<EnemyAttack>();
                    // x = rb.x + (_Flame / 90) * lb.x, which gives rb.x at count 0, rb.x + lb.x at
                    // 90, and rb.x + 2 * lb.x at 180.
                    e._Direction = new Vector3(rb.x + (_Flame / 90f) * lb.x, rb.y, 1f);
                    e._Direction /= e._Direction.magnitude;
                    e._Direction.Normalize();
                    e.Speed = 0.8f;

                    bullet.transform.SetParent(gameObject.transform);
                }
            }
            else if (_Flame >= 180 && _Flame <= 360)
            {
                if (_Flame % 15 == 0)
                {
                    GameObject bullet = Instantiate(_Prefabs[1], gameObject.transform.position, Quaternion.identity) as GameObject;
                    EnemyAttack e = bullet.GetComponent<EnemyAttack>();
                    // Dividing by 90f keeps this a float division. x runs from lb.x + rb.x / 6 at
                    // count 195 to lb.x + 2 * rb.x at count 360.
                    e._Direction = new Vector3(lb.x + (_Flame - 180) / 90f * rb.x, rb.y, 1f);
                    e._Direction /= e._Direction.magnitude;
                    e._Direction.Normalize();
                    e.Speed = 0.8f;

                    bullet.transform.SetParent(gameObject.transform);
                }
            }
        }
        if (_Flame >= 360)
        {
            _Flame = 0;
            v = 0;
        }
    }

    /// <summary>
    /// Runs a 120-count cycle with two side fans at counts 10 and 70. From count 30 on, it also
    /// fires a three-bullet aimed volley every 20 counts.
    /// </summary>
    public override void Wave3()
    {
        if (!initWave3)
        {
            Debug.Log("W15");

            transform.position = _InitPosition;

            if (_Flame == 60)
            {
                _Prefabs.Clear();
                _Prefabs.Add(Resources.Load("Prefabs/flame_k") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/flame_d") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/flame_f") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/flame_i") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/flame_e") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/tama_d") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/tama_f") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/tama_k") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/tama_i") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/tama_e") as GameObject);
                // Indexes 0 and 7 get Ecstasy, and all the other prefabs get Damage.
                _Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[2];
                _Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                _Prefabs[2].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                _Prefabs[3].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                _Prefabs[4].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                _Prefabs[5].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                _Prefabs[6].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                _Prefabs[7].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[2];
                _Prefabs[8].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                _Prefabs[9].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                initWave3 = true;
                // Zeroing the counter here starts the firing schedule below at count 0 of the
                // first cycle.
                _Flame = 0;
            }
        }
        else
        {
            // Fires seven pairs: _Prefabs[1] with x = -0.1 - 0.05 * i and _Prefabs[2] with the
            // mirrored positive x. The y term is the hero's world y lowered by 0.01 per pair, not
            // the hero's offset from the enemy.
            if (_Flame % 120 == 10)
            {
                for (int i = 0; i < 7; i++)
                {
                    GameObject bullet = Instantiate(_Prefabs[1], gameObject.transform.position, Quaternion.identity) as GameObject;
                    EnemyAttack e = bullet.GetComponent<EnemyAttack>();
                    e._Direction = new Vector3(-0.1f + -i * 0.05f, Hero.Instance.transform.position.y + -i * 0.01f, 1f);
                    e._Direction /= e._Direction.magnitude;
                    e._Direction.Normalize();
                    e.Speed = 1.0f;

                    bullet.transform.SetParent(gameObject.transform);

                    bullet = Instantiate(_Prefabs[2], gameObject.transform.position, Quaternion.identity) as GameObject;
                    e = bullet.GetComponent<EnemyAttack>();
                    e._Direction = new Vector3(0.1f + i * 0.05f, Hero.Instance.transform.position.y + -i * 0.01f, 1f);
                    e._Direction /= e._Direction.magnitude;
                    e._Direction.Normalize();
                    e.Speed = 1.0f;

                    bullet.transform.SetParent(gameObject.transform);
                }
            }
            if (_Flame >= 30)
            {
                // Refreshed on every call from count 30 on, though it is only read on volley
                // counts.
                _TargetPosition = Hero.Instance.transform.position;
                if (_Flame % 20 == 0)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        // Aims at three points 0.6 apart centred on the hero. Subtracting the
                        // bullet's own position below makes each bullet head straight at its
                        // point.
                        Vector3 dir = new Vector3(_TargetPosition.x + i * 0.6f - 0.6f, _TargetPosition.y, 1f);
                        // Index Count - (1 + v) walks back from the end of the list. The volleys
                        // at 40, 60, 80, 100 and 120 have v from 0 to 4 and use indexes 9, 8, 7, 6
                        // and 5, and the reset at 120 zeroes v before a sixth volley.
                        GameObject bullet = Instantiate(_Prefabs[(_Prefabs.Count - (1 + v))], gameObject.transform.position, Quaternion.identity) as GameObject;
                        EnemyAttack e = bullet.GetComponent<EnemyAttack>();
                        e._Direction = dir - bullet.transform.position;
                        e._Direction /= e._Direction.magnitude;
                        e._Direction.Normalize();
                        e.Speed = 1.1f;

                        bullet.transform.SetParent(gameObject.transform);
                    }
                    // v advances once per volley, not once per bullet.
                    v++;
                }
            }
            // Fires the same fan as at count 10, but with _Prefabs[3] and _Prefabs[4].
            if(_Flame % 120 == 70)
            {
                for (int i = 0; i < 7; i++)
                {
                    GameObject bullet = Instantiate(_Prefabs[3], gameObject.transform.position, Quaternion.identity) as GameObject;
                    EnemyAttack e  = bullet.GetComponent<EnemyAttack>();
                    e._Direction = new Vector3(-0.1f + -i * 0.05f, Hero.Instance.transform.position.y + -i * 0.01f, 1f);
                    e._Direction /= e._Direction.magnitude;
                    e._Direction.Normalize();
                    e.Speed = 1.0f;

                    bullet.transform.SetParent(gameObject.transform);

                    bullet = Instantiate(_Prefabs[4], gameObject.transform.position, Quaternion.identity) as GameObject;
                    e = bullet.GetComponent<EnemyAttack>();
                    e._Direction = new Vector3(0.1f + i * 0.05f, Hero.Instance.transform.position.y + -i * 0.01f, 1f);
                    e._Direction /= e._Direction.magnitude;
                    e._Direction.Normalize();
                    e.Speed = 1.0f;

                    bullet.transform.SetParent(gameObject.transform);
                }
            }
        }
        if (_Flame >= 120)
        {
            _Flame = 0;
            // Zeroing v at the cycle end restarts the next cycle's volleys at the last prefab.
            v = 0;
        }
    }

    /// <summary>
    /// Runs a 120-count cycle without a position reset. It fires a five-bullet spread from count 30
    /// to 60, a single accelerating aimed bullet every 5 counts from 45 to 90, and a slow mixed
    /// spread at 60, 90 and 120.
    /// </summary>
    public override void Wave4()
    {
        if (!initWave4)
        {
            Debug.Log("W16");

            if (_Flame == 60)
            {
                _Prefabs.Clear();
                _Prefabs.Add(Resources.Load("Prefabs/heart_k") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/flame_f") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/tama_e") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/tama_d") as GameObject);
                _Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[3];
                _Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                _Prefabs[2].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                _Prefabs[3].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                initWave4 = true;
                _Flame = 0;
                v = 0;
            }
        }
        else
        {
            if (_Flame >= 30 && _Flame <= 60)
            {
                if (_Flame == 30)
                {
                    // Stored as the hero's offset from the enemy and captured once at count 30, so
                    // the spreads keep that aim while the hero moves.
                    _TargetPosition = Hero.Instance.transform.position - transform.position;
                }
                if(_Flame % 10 == 0)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        GameObject bullet = Instantiate(_Prefabs[2], gameObject.transform.position, Quaternion.identity) as GameObject;
                        EnemyAttack e = bullet.GetComponent<EnemyAttack>();
                        // Offsets i * 0.4 - 0.8 give -0.8, -0.4, 0, 0.4 and 0.8. Subtracting them
                        // from the aim fans the five bullets sideways around it.
                        e._Direction = _TargetPosition - new Vector3(i * 0.4f - 0.8f, 0);
                        e._Direction /= e._Direction.magnitude;
                        e._Direction.Normalize();
                        e.Speed = 1.0f;

                        bullet.transform.SetParent(gameObject.transform);
                    }
                }
            }
            if (_Flame >= 45 && _Flame <= 90)
            {
                if (_Flame % 5 == 0)
                {
                    GameObject bullet = Instantiate(_Prefabs[1], gameObject.transform.position, Quaternion.identity) as GameObject;
                    EnemyAttack e = bullet.GetComponent<EnemyAttack>();
                    // Aims at the hero's current position from the spawn point, recomputed for
                    // each bullet, unlike the spreads.
                    Vector3 dir = Hero.Instance.transform.position - bullet.transform.position;

                    e._Direction = dir;
                    e._Direction /= e._Direction.magnitude;
                    e._Direction.Normalize();

                    // Speed grows linearly from 0.5 at count 45 to 2.5 at count 90; the 45f keeps
                    // the division in float.
                    e.Speed = 0.5f + ((_Flame - 45) / 45f) * 2;

                    bullet.transform.SetParent(gameObject.transform);
                }
            }
            if (_Flame >= 60 && _Flame <= 120)
            {
                // At count 60 the first block has already fired with the count-30 aim in this same
                // call. This new capture then serves the spreads at 60, 90 and 120.
                if (_Flame == 60)
                {
                    _TargetPosition = Hero.Instance.transform.position - transform.position;
                }
                if (_Flame % 30 == 0)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        // Bullets 1 and 3 use _Prefabs[0], and the other three use _Prefabs[3].
                        GameObject bullet = Instantiate((i == 1 || i == 3) ? _Prefabs[0] : _Prefabs[3], gameObject.transform.position, Quaternion.identity) as GameObject;
                        EnemyAttack e = bullet.GetComponent<EnemyAttack>();
                        e._Direction = _TargetPosition - new Vector3(i * 0.4f - 0.8f, 0);
                        e._Direction /= e._Direction.magnitude;
                        e._Direction.Normalize();
                        e.Speed = 0.3f;

                        bullet.transform.SetParent(gameObject.transform);
                    }
                }
            }
        }
        if (_Flame >= 120)
        {
            _Flame = 0;
            v = 0;
        }
    }

    /// <summary>
    /// Starts at once without the count-60 wait and never touches _Prefabs. A pattern object does
    /// the shooting while the enemy slides side to side on a 600-count cycle.
    /// </summary>
    public override void Wave5()
    {
        if (!initWave5)
        {
            Debug.Log("W17");

            transform.position = _InitPosition;

            initWave5 = true;

            // Destroying the previous pattern first means only one CurrentBulletHellObject is
            // alive at a time.
            if (CurrentBulletHellObject != null) Destroy(CurrentBulletHellObject);

            // The first goal sits 0.5 inside rt.x, at the current height.
            _MovePosition = new Vector3(rt.x - 0.5f, gameObject.transform.position.y, 1f);

            CurrentBulletHellObject = Instantiate(Resources.Load("Prefabs/Waves/stage4/Wave3/Pattern3"), gameObject.transform.position, Quaternion.identity) as GameObject;
            // Because the pattern is parented to the enemy, the slide below carries it along.
            CurrentBulletHellObject.transform.SetParent(gameObject.transform);
            foreach (UbhBaseShot shot in CurrentBulletHellObject.GetComponentsInChildren<UbhBaseShot>())
            {
                // Every UbhBaseShot found in the pattern's hierarchy gets Esct_Pts[4] and the base
                // damage.
                shot.Ecstasy = Esct_Pts[4];
                shot.Damage = Damage_Pts[0];
            }
        }
        else if (_Flame > 30)
        {
            // Moves 0.002 per call toward the goal x and snaps to it once within 0.002, so it
            // never steps past the goal.
            if (Mathf.Abs(transform.position.x - _MovePosition.x) <= 0.002f)
            {
                transform.localPosition = _MovePosition;
            }
            else if (transform.position.x - _MovePosition.x > 0)
            {
                // Translate with no space argument moves along the enemy's local axes.
                transform.Translate(new Vector3(-0.002f, 0, 0));
            }
            else
            {
                transform.Translate(new Vector3(0.002f, 0, 0));
            }
        }
        if (_Flame >= 600)
        {
            _Flame = 0;
            // Every 600 counts the goal flips. A positive goal x switches to lt.x + 0.5, and
            // anything else switches to rt.x - 0.5; the current y is kept.
            if(_MovePosition.x > 0)
            {
                _MovePosition = new Vector3(lt.x + 0.5f, gameObject.transform.position.y, 1f);
            }
            else
            {
                _MovePosition = new Vector3(rt.x - 0.5f, gameObject.transform.position.y, 1f);
            }
        }
    }

    /// <summary>
    /// Runs a 480-count cycle. The enemy first slides to the goal x, then fires random bullets
    /// toward the hero's height, a laser at count 240, and double random volleys from 240 to 480.
    /// </summary>
    public override void Wave6()
    {
        if (!initWave6)
        {
            Debug.Log("W18");

            transform.position = _InitPosition;

            if (_Flame == 60)
            {
                _Prefabs.Clear();
                _Prefabs.Add(Resources.Load("Prefabs/tama_k") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/tama_i") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/Laser_e") as GameObject);
                _Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[5];
                _Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                // The laser's EnemyAttack sits on a child, hence GetComponentInChildren. Its
                // damage is Damage_Pts[0] * Damage_Pts[1].
                _Prefabs[2].GetComponentInChildren<EnemyAttack>().Damage = Damage_Pts[0] * Damage_Pts[1];
                initWave6 = true;
                _Flame = 0;
            }
        }
        else
        {
            // While x differs from the goal, the enemy moves 0.01 per call and none of the firing
            // checks run, so counts that pass while it is moving fire nothing.
            if (_MovePosition.x != transform.position.x)
            {
                if (Mathf.Abs(transform.position.x - _MovePosition.x) <= 0.01f)
                {
                    transform.localPosition = _MovePosition;
                }
                else if (transform.position.x - _MovePosition.x > 0)
                {
                    transform.Translate(new Vector3(-0.01f, 0, 0));
                }
                else
                {
                    transform.Translate(new Vector3(0.01f, 0, 0));
                }
            }
            else
            {
                if (_Flame >= 120 && _Flame <= 360)
                {
                    if (_Flame % 10 == 0)
                    {
                        // Uses a random sideways x from -0.8 to 0.8, with y and z taken from the
                        // hero's offset. Each shot heads toward the hero's height with horizontal
                        // scatter.
                        float x = Random.Range(-0.8f, 0.8f);
                        float speed = Random.Range(0.5f, 1.5f);
                        GameObject bullet = Instantiate(_Prefabs[1], transform.position, Quaternion.identity) as GameObject;
                        EnemyAttack e = bullet.GetComponent<EnemyAttack>();
                        Vector3 dir = new Vector3(x,
                            Hero.Instance.transform.position.y - transform.position.y,
                            Hero.Instance.transform.position.z - transform.position.z);

                        e._Direction = dir;
                        e._Direction /= e._Direction.magnitude;
                        e._Direction.Normalize();

                        e.Speed = speed;

                        bullet.transform.SetParent(gameObject.transform);
                    }
                }
                // The single laser fires only when the count is exactly 240 on a call where the
                // enemy is aligned.
                if (_Flame == 240)
                {
                    GameObject bullet = Instantiate(_Prefabs[2], transform.position, Quaternion.identity) as GameObject;
                    EnemyAttackLaser e = bullet.GetComponentInChildren<EnemyAttackLaser>();

                    // Rotates the laser's parent about z by 20 degrees per unit of horizontal
                    // distance to the hero; for example, a hero 0.5 to the right gives 10 degrees.
                    e.transform.parent.rotation = Quaternion.Euler(new Vector3(0, 0, (Hero.Instance.transform.position.x - bullet.transform.position.x) * 20));

                    e._Direction = new Vector3(0, 0, 0);
                    e.transform.localScale = new Vector3(3, 3, 1);
                    e.Speed = 1.0f;

                    e.V = 5;

                    bullet.transform.SetParent(gameObject.transform);
                }
                if (_Flame >= 240 && _Flame <= 480)
                {
                    // The offset of 5 interleaves these shots with the multiple-of-10 shots above.
                    // Each tick fires one _Prefabs[0] bullet and one _Prefabs[1] bullet.
                    if (_Flame % 10 == 5)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            // _Prefabs[i] only reaches the first two prefabs, so the laser at
                            // index 2 never spawns here.
                            GameObject bullet = Instantiate(_Prefabs[i], transform.position, Quaternion.identity) as GameObject;
                            EnemyAttack e = bullet.GetComponent<EnemyAttack>();
                            Vector3 dir = new Vector3(Random.Range(-1.2f, 1.2f), Hero.Instance.transform.position.y - transform.position.y,
                                Hero.Instance.transform.position.z - transform.position.z);

                            e._Direction = dir;
                            e._Direction /= e._Direction.magnitude;
                            e._Direction.Normalize();

                            // Speeds of 0.3 to 1.2 run slower on average than the 0.5 to 1.5 range
                            // of the earlier random shots.
                            e.Speed = Random.Range(0.3f, 1.2f);

                            bullet.transform.SetParent(gameObject.transform);
                        }
                    }
                }
            }
        }
        if (_Flame >= 480)
        {
            // The next goal is the hero's current x at the start height, so the next cycle begins
            // by sliding over to the hero.
            _MovePosition = new Vector3(Hero.Instance.transform.position.x, _InitPosition.y, 0);
            _Flame = 0;
            v = 0;
        }
    }
}
