/*
 * Runs six timed bullet patterns, one per WaveN override, each scheduled by the counter _Flame,
 * which this class only ever resets. Every wave first waits in an uninitialized phase and pins the
 * enemy at the position cached in Awake. When _Flame hits an exact value, the wave loads its
 * prefabs into the shared _Prefabs list, writes Ecstasy or Damage onto them, sets its initWaveN
 * flag and zeroes _Flame. Each later call spawns bullets on fixed frames, gives them unit
 * directions and a Speed, and parents them to this enemy. The int field v carries a per-cycle
 * offset or slot index, and only Wave1 resets it during init.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inherits the initWaveN flags, the _Flame counter and Stage, and reads lb, rb, lt and rt, none of
/// which are declared here.
/// </summary>
public class Enemy2 : EnemyBase
{
    /// <summary>
    /// Holds the current wave's prefabs only. Each wave's init clears and refills it, so an index
    /// such as _Prefabs[1] names a different bullet in each wave.
    /// </summary>
    private List<GameObject> _Prefabs;  //弾Prefab
    /// <summary>
    /// World position captured once in Awake; every wave's wait phase snaps the enemy back to it on
    /// each call.
    /// </summary>
    private Vector3 _InitPosition;      //初期位置
    /// <summary>
    /// Wave2's horizontal goal. Only its x is compared, and the sign of that x picks the side of
    /// the next goal.
    /// </summary>
    private Vector3 _MovePosition;      //移動位置
    private Vector3 _TargetPosition;    //対象位置
    /// <summary>
    /// Cycle state shared by all waves: Wave1 toggles it between 0 and 1, Wave3 counts it 0 to 4
    /// and wraps, Wave4 and Wave6 use it as a volley index, Wave5 raises it to at most 4, and Wave2
    /// zeroes it.
    /// </summary>
    private int v;
    private Vector3 _TargetPosition2;   //対象位置２

    /// <summary>
    /// Ecstasy value per wave: WaveN writes Esct_Pts[N-1] onto its _Prefabs[0], e.g. Wave3 uses 23.
    /// Being public, a value serialized on the component replaces these initializers.
    /// </summary>
    public int[] Esct_Pts = { 17, 20, 23, 26, 29, 32 }; //エクスタシーポイント
    /// <summary>
    /// Only element 0 is read; every wave writes it as Damage on each prefab except the first.
    /// </summary>
    public int[] Damage_Pts = { 17 };   //ダメージポイント

    private void Awake()
    {
        // Caches the placement position and creates the empty list that each wave's init fills.
        _InitPosition = gameObject.transform.position;//初期位置設定
        _Prefabs = new List<GameObject>();            //リスト生成
        Stage = 2;
    }

    //Wave1 //敵ランダム発射
    public override void Wave1()
    {
        // Wait phase: holds the enemy at _InitPosition on every call. The test is ==, so only a
        // _Flame of exactly 30 completes init.
        if (!initWave1)//波動初期設定
        {
            // Logs on every waiting call, not once.
            Debug.Log("W7");
            transform.position = _InitPosition;//ブレ防止位置設定

            if (_Flame == 30)
            {
                // Clearing first keeps indices 0 and 1 on this wave's prefabs instead of appending
                // after the previous wave's entries.
                _Prefabs.Clear();

                //リストに弾のプレハブを格納
                //0 炎っぽいやつ押していきます再生キュー入っています
                _Prefabs.Add(Resources.Load("Prefabs/kome_k") as GameObject);
                //1 ハートクラブ敵向かって行きます
                _Prefabs.Add(Resources.Load("Prefabs/flame_f") as GameObject);

                //弾パラメータ設定
                //0
                _Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[0];
                //1
                _Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];

                // The values above are written onto the loaded prefab assets themselves, so every
                // clone made from them afterwards carries Ecstasy 17 or Damage 17.
                initWave1 = true;//初期設定完了
                // Zeroing _Flame and v starts the first 180-frame cycle at frame 0 with the v == 0
                // set of angles.
                _Flame = 0;//フレームカウンタリセット
                v = 0;
            }
        }
        else
        {

            //大炎っぽいやつ
            if (_Flame >= 20 && _Flame <= 60 && _Flame % 6 == 0)
            {
                // Frames 24, 30, ..., 60 (seven bursts) each fire five flame_f bullets from the
                // enemy: one aimed at the hero, plus four more whose angles depend on v.
                for (int i = 0; i < 5; i++)
                {
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[1],
                        transform.position,
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    // Each case builds a raw direction, divides it by its own length to get a unit
                    // vector, and sets Speed 1.5, so Speed alone sets the pace.
                    switch (i)
                    {
                        case 0://軌道調整
                            // Hero minus enemy points at the hero. For example, an enemy at
                            // (0,1,1) and a hero at (0,-1,1) give (0,-2,0), which becomes the unit
                            // vector (0,-1,0).
                            _EAtt._Direction = Hero.Instance.transform.position - transform.position;
                            _EAtt._Direction /= _EAtt._Direction.magnitude;
                            _EAtt._Direction.Normalize();
                            _EAtt.Speed = 1.5f;
                            break;
                        case 1://左中下
                            // Cases 1 and 3 take x from lb and cases 2 and 4 from rb. With v == 0
                            // the y values are -1.0 and -0.5; with v == 1 they are -0.75 and -0.9,
                            // so alternate cycles change the angles. The z of 1 also counts toward
                            // the length.
                            if (v == 0)
                            {
                                _EAtt._Direction = new Vector3(lb.x, -1.0f, 1.0f);
                            }
                            else
                            {
                                _EAtt._Direction = new Vector3(lb.x, -0.75f, 1.0f);
                            }
                            _EAtt._Direction /= _EAtt._Direction.magnitude;
                            _EAtt._Direction.Normalize();
                            _EAtt.Speed = 1.5f;
                            break;
                        case 2://右中下
                            // Same as case 1 with x taken from rb.
                            if (v == 0)
                            {
                                _EAtt._Direction = new Vector3(rb.x, -1.0f, 1.0f);
                            }
                            else
                            {
                                _EAtt._Direction = new Vector3(rb.x, -0.75f, 1.0f);
                            }
                            _EAtt._Direction /= _EAtt._Direction.magnitude;
                            _EAtt._Direction.Normalize();
                            _EAtt.Speed = 1.5f;
                            break;
                        case 3://左下
                            if (v == 0)
                            {
                                _EAtt._Direction = new Vector3(lb.x, -0.5f, 1.0f);
                            }
                            else
                            {
                                _EAtt._Direction = new Vector3(lb.x, -0.9f, 1.0f);
                            }
                            _EAtt._Direction /= _EAtt._Direction.magnitude;
                            _EAtt._Direction.Normalize();
                            _EAtt.Speed = 1.5f;
                            break;
                        case 4://右下
                            if (v == 0)
                            {
                                _EAtt._Direction = new Vector3(rb.x, -0.5f, 1.0f);
                            }
                            else
                            {
                                _EAtt._Direction = new Vector3(rb.x, -0.9f, 1.0f);
                            }
                            _EAtt._Direction /= _EAtt._Direction.magnitude;
                            _EAtt._Direction.Normalize();
                            _EAtt.Speed = 1.5f;
                            break;
                    }

                    // SetParent keeps the world position by default. As children, the bullets are
                    // destroyed whenever this enemy is destroyed.
                    _Bullet.transform.SetParent(gameObject.transform);
                }
            }

            //小炎っぽいやつ
            if (_Flame >= 60 && _Flame <= 100 && _Flame % 6 == 0)
            {
                // Frames 60, 66, ..., 96 fire four flame_f bullets from fixed world points, not
                // from the enemy. Frame 60 also matches the burst above, so both fire on it.
                for (int i = 0; i < 4; i++)
                {
                    // The four spawn points are rebuilt on every pass, but only the branch
                    // matching i reads one; v == 1 swaps in a second set of heights.
                    Vector3 v31 = new Vector3(lb.x, -0.5f, 1.0f);
                    Vector3 v32 = new Vector3(rb.x, -0.5f, 1.0f);
                    Vector3 v33 = new Vector3(lb.x, -0.25f, 1.0f);
                    Vector3 v34 = new Vector3(rb.x, -0.25f, 1.0f);
                    if (v == 1)
                    {
                        v31 = new Vector3(lb.x, -0.125f, 1.0f);
                        v32 = new Vector3(rb.x, -0.125f, 1.0f);
                        v33 = new Vector3(lb.x, -0.45f, 1.0f);
                        v34 = new Vector3(rb.x, -0.45f, 1.0f);
                    }

                    //左から
                    if (i == 0)
                    {
                        //弾生成
                        GameObject _Bullet = Instantiate(
                            _Prefabs[1],
                            v31,
                            Quaternion.identity) as GameObject;
                        EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();
                        // Starts at lb.x and heads toward rb.x. With v == 1, x shifts by -0.2 and
                        // y steepens to -1.2.
                        if (v == 0) { _EAtt._Direction = new Vector3(rb.x, -1.0f, 1.0f); }
                        else { _EAtt._Direction = new Vector3(rb.x - 0.2f, -1.2f, 1.0f); }
                        _EAtt._Direction /= _EAtt._Direction.magnitude;
                        _EAtt._Direction.Normalize();
                        _EAtt.Speed = 1.2f;
                        _Bullet.transform.SetParent(gameObject.transform);
                    }
                    //右から
                    else if (i == 1)
                    {
                        //弾生成
                        GameObject _Bullet = Instantiate(
                            _Prefabs[1],
                            v32,
                            Quaternion.identity) as GameObject;
                        EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();
                        // Mirror of i == 0: starts at rb.x and heads toward lb.x.
                        if (v == 0) { _EAtt._Direction = new Vector3(lb.x, -1.0f, 1.0f); }
                        else { _EAtt._Direction = new Vector3(lb.x + 0.2f, -1.2f, 1.0f); }
                        _EAtt._Direction /= _EAtt._Direction.magnitude;
                        _EAtt._Direction.Normalize();
                        _EAtt.Speed = 1.2f;
                        _Bullet.transform.SetParent(gameObject.transform);
                    }
                    else if (i == 2)
                    {
                        //弾生成
                        GameObject _Bullet = Instantiate(
                            _Prefabs[1],
                            v33,
                            Quaternion.identity) as GameObject;
                        EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();
                        // With v == 1 the direction is (rb.x - 0.6, -0.2, 1), a flatter path than
                        // the -0.8 used when v == 0.
                        if (v == 0) { _EAtt._Direction = new Vector3(rb.x, -0.8f, 1.0f); }
                        else { _EAtt._Direction = new Vector3(rb.x - 0.6f, -0.2f, 1.0f); }
                        _EAtt._Direction /= _EAtt._Direction.magnitude;
                        _EAtt._Direction.Normalize();
                        _EAtt.Speed = 1.2f;
                        _Bullet.transform.SetParent(gameObject.transform);
                    }
                    //右から
                    else if (i == 3)
                    {
                        //弾生成
                        GameObject _Bullet = Instantiate(
                            _Prefabs[1],
                            v34,
                            Quaternion.identity) as GameObject;
                        EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();
                        if (v == 0) { _EAtt._Direction = new Vector3(lb.x, -0.8f, 1.0f); }
                        else { _EAtt._Direction = new Vector3(lb.x + 0.6f, -0.2f, 1.0f); }
                        _EAtt._Direction /= _EAtt._Direction.magnitude;
                        _EAtt._Direction.Normalize();
                        _EAtt.Speed = 1.2f;
                        _Bullet.transform.SetParent(gameObject.transform);
                    }
                }
            }

            //炎
            if (_Flame >= 120 && _Flame <= 180 && _Flame % 10 == 0)
            {
                // Frames 120, 130, ..., 180 fire seven pairs of kome_k from the enemy, aimed
                // either side of the hero: i = 0 gives an x offset of -0.2 and i = 1 gives +0.2.
                for (int i = 0; i < 2; i++)
                {
                    GameObject _Bullet = Instantiate(
                        _Prefabs[0],
                        transform.position,
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    // The target keeps the hero's x and y but uses z 1, so the enemy's own z
                    // enters the difference.
                    _EAtt._Direction = new Vector3(Hero.Instance.transform.position.x + (0.4f * i - 0.2f), Hero.Instance.transform.position.y, 1.0f) - transform.position;
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 1.0f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }
            }

        }

        // Runs in both phases. At 180 the cycle restarts and v flips (0 to 1 or 1 to 0), so the
        // next cycle uses the other angle set.
        if (_Flame >= 180)
        {
            _Flame = 0;//フレームカウンタリセット
            if (v == 0) { v = 1; }
            else { v = 0; }
        }
    }

    //Wave2 //敵誘導画面横うろうろ
    public override void Wave2()
    {
        // Wait phase as in Wave1, but init completes only when _Flame is exactly 60.
        if (!initWave2)//波動初期設定
        {
            Debug.Log("W8");
            transform.position = _InitPosition;//ブレ防止位置設定

            if (_Flame == 60)
            {
                _Prefabs.Clear();

                //リストに弾のプレハブを格納
                //0 闘志太いやつ左から
                _Prefabs.Add(Resources.Load("Prefabs/Eases/ease_tama_k") as GameObject);
                //1 闘志細いやつ画面横黄色
                _Prefabs.Add(Resources.Load("Prefabs/Eases/ease_tama_i") as GameObject);
                //2 闘志細いやつ画面横緑
                _Prefabs.Add(Resources.Load("Prefabs/Eases/ease_tama_e") as GameObject);

                //弾パラメータ設定
                //0
                _Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[1];
                //1
                _Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                //2
                _Prefabs[2].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];

                initWave2 = true;//初期設定完了
                _Flame = 0;//フレームカウンタリセット

                // The first goal is on the opposite side from the enemy's x: x > 0 picks lt.x +
                // 0.5, otherwise rt.x - 0.5. Height stays the same and z becomes 1.
                _MovePosition = transform.position;
                if (_MovePosition.x > 0) { _MovePosition = new Vector3(lt.x + 0.5f, gameObject.transform.position.y, 1); }
                else { _MovePosition = new Vector3(rt.x - 0.5f, gameObject.transform.position.y, 1); }
            }

        }
        else
        {
            //ぼちぼち動く
            if (_Flame > 30)
            {
                // Movement begins after frame 30 of each 60-frame cycle at 0.01 per call. Once the
                // x gap is within 0.01, the enemy snaps to the goal. Translate moves along the
                // enemy's own axes, while the snap sets localPosition.
                if (Mathf.Abs(transform.position.x - _MovePosition.x) <= 0.01f) { transform.localPosition = _MovePosition; }
                else
                {
                    // The sign of the x gap picks the step direction.
                    if (transform.position.x - _MovePosition.x > 0.0f) { transform.Translate(new Vector3(-0.01f, 0.0f, 0.0f));}
                    else { transform.Translate(new Vector3(0.01f, 0.0f, 0.0f));}
                }
            }

            //緑左から闘志細い
            if (_Flame % 8 == 0)
            {
                // Every eighth frame, four thin bullets enter from lb.x at random heights between
                // lb.y + 0.8 and lt.y. They alternate ease_tama_i (even i) and ease_tama_e (odd
                // i).
                for (int i = 0; i < 4; i++)
                {
                    // Random.Range with float bounds can return either bound.
                    Vector3 v1 = new Vector3(lb.x, UnityEngine.Random.Range(lb.y + 0.8f, lt.y), 1);
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        (i%2 == 0)? _Prefabs[1]: _Prefabs[2],
                        v1,
                        Quaternion.identity) as GameObject;
                    // Fetched as EnemyAttackEase here, while init wrote through
                    // GetComponent<EnemyAttack>.
                    EnemyAttackEase _EAtt = _Bullet.GetComponent<EnemyAttackEase>();

                    // Heads toward x = rb.x with y 1.2 below the spawn height. For example, a
                    // spawn y of 0.5 gives (rb.x, -0.7, 1) before normalizing.
                    _EAtt._Direction = new Vector3(rb.x, v1.y - 1.2f, 1);
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    // Scale, Delay, After and Limit are set per bullet. Limit lands between 1.4
                    // and 1.5 here, against 3.4 to 3.5 for the thick bullets below.
                    _EAtt.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    _EAtt.Speed = UnityEngine.Random.Range(0.4f, 0.5f);
                    _EAtt.Delay = 0.5f;
                    _EAtt.After = 0.002f;
                    _EAtt.Limit = 1f + UnityEngine.Random.Range(0.4f, 0.5f);

                    _Bullet.transform.SetParent(gameObject.transform);
                }
            }

            //赤左から闘志太い
            if (_Flame % 12 == 0)
            {
                // Every twelfth frame, four ease_tama_k bullets enter the same way, but y drops by
                // 1.0 instead of 1.2 and After is 0.004.
                for (int i = 0; i < 4; i++)
                {
                    Vector3 v1 = new Vector3(lb.x, UnityEngine.Random.Range(lb.y + 0.8f, lt.y), 1);
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[0],
                        v1,
                        Quaternion.identity) as GameObject;
                    EnemyAttackEase _EAtt = _Bullet.GetComponent<EnemyAttackEase>();

                    _EAtt._Direction = new Vector3(rb.x, v1.y - 1.0f, 1);
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    _EAtt.Speed = UnityEngine.Random.Range(0.4f, 0.5f);
                    _EAtt.Delay = 0.5f;
                    _EAtt.After = 0.004f;
                    _EAtt.Limit = 3f + UnityEngine.Random.Range(0.4f, 0.5f);

                    _Bullet.transform.SetParent(gameObject.transform);
                }
            }

        }

        // At 60 the cycle restarts and a new goal is picked from the sign of the old goal's x, not
        // from the enemy's current position.
        if (_Flame >= 60)
        {
            _Flame = 0;//フレームカウンタリセット
            // Wave2 never reads v. Zeroing it means Wave3, which does not reset v on init, starts
            // its offsets at 0 if it runs next.
            v = 0;//からーため

            if (_MovePosition.x > 0) { _MovePosition = new Vector3(lt.x + 0.5f, gameObject.transform.position.y, 1); }
            else { _MovePosition = new Vector3(rt.x - 0.5f, gameObject.transform.position.y, 1); }
        }
    }

    //Wave3 //敵からのp上昇炎扇
    public override void Wave3()
    {
        // Wait phase; init completes only when _Flame is exactly 60.
        if (!initWave3)//波動初期設定
        {
            Debug.Log("W9");
            transform.position = _InitPosition;//ブレ防止位置設定

            if (_Flame == 60)
            {
                _Prefabs.Clear();

                //リストに弾のプレハブを格納
                //0 太いやつ
                _Prefabs.Add(Resources.Load("Prefabs/tama_k") as GameObject);
                //1 ヒレ
                _Prefabs.Add(Resources.Load("Prefabs/tama_i") as GameObject);

                //弾パラメータ設定
                //0
                _Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[2];
                //1
                _Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];

                initWave3 = true;//初期設定完了
                _Flame = 0;//フレームカウンタリセット
            }

        }
        else
        {

            // Because _Flame resets at 60, _Flame % 120 can only be 0 or 30 here. Each cycle
            // therefore fires an eight-bullet row, then a seven-bullet row 30 frames later.
            if (_Flame % 120 == 0)
            {
                // This local v shadows the int field, which is why the field is read as this.v
                // below.
                Vector3 v = new Vector3(0.0f, 0.0f, 0.0f);
                for (int i = 0; i < 8; i++)
                {
                    switch (i)
                    {
                        case 0:
                            // Every spawn x shifts by this.v * 0.1, so the rows slide right by 0.1
                            // per cycle, up to 0.4, then jump back. For example, this.v = 2 puts
                            // case 1 at x 0.6. All bullets spawn at y lb.y.
                            v = new Vector3(0.0f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 1:
                            v = new Vector3(0.4f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 2:
                            v = new Vector3(0.8f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 3:
                            v = new Vector3(1.2f + this.v * 0.1f, lb.y, 1.0f);
                            break;

                        case 4:
                            v = new Vector3(-0.4f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 5:
                            v = new Vector3(-0.8f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 6:
                            v = new Vector3(-1.2f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 7:
                            v = new Vector3(-1.8f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                    }
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[1],
                        v,
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();
                    // Only this row sets DestroyMode.UPPER; the seven-bullet row keeps the
                    // prefab's mode.
                    _EAtt.DestroyMode = DestroyMode.UPPER;

                    // The direction is the enemy position minus 0.3 times the spawn point, not a
                    // line from spawn to enemy. For example, an enemy at x 0 and a spawn at x 0.6
                    // give an x component of -0.18, so bullets right of centre lean left.
                    _EAtt._Direction = transform.position - v * 0.3f;
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 0.6f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }
            }
            else if (_Flame % 120 == 30)
            {
                Vector3 v = new Vector3(0.0f, 0.0f, 0.0f);
                for (int i = 0; i < 7; i++)
                {
                    switch (i)
                    {
                        case 0:
                            // These offsets sit between the eight-bullet row's (0.2 and 0.6
                            // against 0.0 and 0.4), so the two rows interleave.
                            v = new Vector3(0.2f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 1:
                            v = new Vector3(0.6f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 2:
                            v = new Vector3(1.0f + this.v * 0.1f, lb.y, 1.0f);
                            break;

                        case 3:
                            v = new Vector3(-0.2f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 4:
                            v = new Vector3(-0.6f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 5:
                            v = new Vector3(-1.0f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 6:
                            v = new Vector3(-1.4f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                    }
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[1],
                        v,
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    _EAtt._Direction = transform.position - v * 0.3f;
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 0.6f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }
            }

            // On frames divisible by 30, one tama_k drops from a random x between lb.x + 0.2 and
            // rb.x - 0.2. Its height is 0.3 to 0.5 below lt.y.
            if (_Flame % 30 == 0)
            {
                Vector3 v = new Vector3(UnityEngine.Random.Range(lb.x + 0.2f, rb.x - 0.2f), UnityEngine.Random.Range(lt.y - 0.5f, lt.y - 0.3f), 1.0f);

                //弾生成
                GameObject _Bullet = Instantiate(
                    _Prefabs[0],
                    v,
                    Quaternion.identity) as GameObject;
                EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                // The direction has an x jitter of at most 0.1 either way and y taken from lb.y;
                // after normalizing it moves at 0.6 to 0.7.
                _EAtt._Direction = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), lb.y, 1.0f);
                _EAtt._Direction /= _EAtt._Direction.magnitude;
                _EAtt._Direction.Normalize();
                _EAtt.Speed = UnityEngine.Random.Range(0.6f, 0.7f);

                _Bullet.transform.SetParent(gameObject.transform);
            }
        }
        // Every 60 frames v steps 0, 1, 2, 3, 4 and then wraps to 0.
        if (_Flame >= 60)
        {
            _Flame = 0;//フレームカウンタリセット

            if (v < 4) { v += 1; }//移動
            else { v = 0; }
        }
    }

    //Wave4 //ランダム画面落下とハート
    public override void Wave4()
    {
        // Wait phase; init completes only when _Flame is exactly 30.
        if (!initWave4)//波動初期設定
        {
            Debug.Log("W10");
            transform.position = _InitPosition;//ブレ防止位置設定

            if (_Flame == 30)
            {
                _Prefabs.Clear();

                //リストに弾のプレハブを格納
                //0 細いやつ
                _Prefabs.Add(Resources.Load("Prefabs/heart_k") as GameObject);
                //1 ハート赤
                _Prefabs.Add(Resources.Load("Prefabs/heart_i") as GameObject);
                //2 ハート黄
                _Prefabs.Add(Resources.Load("Prefabs/heart_d") as GameObject);

                //弾パラメータ設定
                //0
                _Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[3];
                //1
                _Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                //2
                _Prefabs[2].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];

                initWave4 = true;//初期設定完了
                _Flame = 0;//フレームカウンタリセット
            }

        }
        else
        {

            // Every 48 frames, a row of six bullets spawns at y lb.y. this.v picks which slots get
            // heart_k; the rest get heart_i.
            if (_Flame % 48 == 0)
            {
                Vector3 v = new Vector3(0.0f, 0.0f, 0.0f);
                for (int i = 0; i < 6; i++)
                {
                    // Slot choice by this.v: 0 marks slots 4 and 5, 1 marks slot 3, 2 slot 2, 3
                    // slot 1 and 4 slot 0; at 5 or more every slot is heart_i. Spawn x also shifts
                    // by this.v * 0.1, e.g. this.v = 2 moves slot 2 to -0.3.
                    GameObject obj = _Prefabs[1];
                    switch (i)
                    {
                        case 0:
                            if (this.v == 4) { obj = _Prefabs[0]; }
                            v = new Vector3(-1.5f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 1:
                            if (this.v == 3) { obj = _Prefabs[0]; }
                            v = new Vector3(-1.0f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 2:
                            if (this.v == 2) { obj = _Prefabs[0]; }
                            v = new Vector3(-0.5f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 3:
                            if (this.v == 1) { obj = _Prefabs[0]; }
                            v = new Vector3(0.0f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 4:
                            if (this.v == 0) { obj = _Prefabs[0]; }
                            v = new Vector3(0.5f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                        case 5:
                            if (this.v == 0) { obj = _Prefabs[0]; }
                            v = new Vector3(1.0f + this.v * 0.1f, lb.y, 1.0f);
                            break;
                    }
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        obj,
                        v,
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    // Every bullet copies the enemy's own position vector as its direction, so the
                    // whole row travels in parallel wherever each bullet spawned.
                    _EAtt._Direction = transform.position;
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 0.4f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }
                // Advanced once per row. Up to six rows fit a 240-frame cycle, so starting from 0
                // the sixth row has no heart_k.
                this.v += 1;
            }

            // Frames 80, 100, ..., 180 fire six pairs of heart_d from the enemy, aimed 0.2 either
            // side of the hero at speed 0.3.
            if (this._Flame >= 80 && _Flame <= 180 && _Flame % 20 == 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    GameObject _Bullet = Instantiate(
                        _Prefabs[2],
                        transform.position,
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    _EAtt._Direction = new Vector3(Hero.Instance.transform.position.x + (0.4f * i - 0.2f), Hero.Instance.transform.position.y, 1.0f) - transform.position;
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 0.3f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }
            }
        }
        // At 240 both the counter and v reset. Init does not reset v, so the first cycle starts
        // from whatever value v held when init completed.
        if (_Flame >= 240)
        {
            _Flame = 0;//フレームカウンタリセット
            v = 0;
        }
    }

    //Wave5 //プレイヤー囲み放射
    public override void Wave5()
    {
        // Wait phase; init completes only when _Flame is exactly 60.
        if (!initWave5)//波動初期設定
        {
            Debug.Log("W11");
            transform.position = _InitPosition;//ブレ防止位置設定

            if (_Flame == 60)
            {
                _Prefabs.Clear();

                //リストに弾のプレハブを格納
                //0 太いやつ
                _Prefabs.Add(Resources.Load("Prefabs/tama_k") as GameObject);
                //1 米白
                _Prefabs.Add(Resources.Load("Prefabs/kome_d") as GameObject);
                //2 米赤
                _Prefabs.Add(Resources.Load("Prefabs/kome_f") as GameObject);
                //3 米黄
                _Prefabs.Add(Resources.Load("Prefabs/kome_i") as GameObject);
                //4 米緑
                _Prefabs.Add(Resources.Load("Prefabs/kome_e") as GameObject);

                //弾パラメータ設定
                //0
                _Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[4];
                //1
                _Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                //2
                _Prefabs[2].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                //3
                _Prefabs[3].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                //4
                _Prefabs[4].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];

                initWave5 = true;//初期設定完了
                _Flame = 0;//フレームカウンタリセット
            }

        }
        else
        {

            // At frame 30 of each cycle, four rows of four kome_d fire from beside the enemy. The
            // inner rows sit 0.2 to 0.5 out at height +0.2 and the outer rows 0.6 to 0.9 out at
            // +0.3, mirrored left and right. All spawn at z 0.
            if (_Flame % 120 == 30)
            {
                for (int i = 0; i < 4; i++)
                {
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[1],
                        new Vector3(transform.position.x + (0.2f + i * 0.1f), transform.position.y + 0.2f, 0),
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    // The direction's y is the hero's y coordinate itself, not a difference, and x
                    // is fixed per row. The outer rows use a larger x and speed 1.8 against 1.5.
                    _EAtt._Direction = new Vector3(-0.2f, Hero.Instance.transform.position.y, 1.0f);
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 1.5f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }

                for (int i = 0; i < 4; i++)
                {
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[1],
                        new Vector3(transform.position.x + (0.6f + i * 0.1f), transform.position.y + 0.3f, 0),
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    _EAtt._Direction = new Vector3(-0.8f, Hero.Instance.transform.position.y, 1.0f);
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 1.8f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }

                for (int i = 0; i < 4; i++)
                {
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[1],
                        new Vector3(transform.position.x + (-0.2f + (-i) * 0.1f), transform.position.y + 0.2f, 0),
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    _EAtt._Direction = new Vector3(0.2f, Hero.Instance.transform.position.y, 1.0f);
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 1.5f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }

                for (int i = 0; i < 4; i++)
                {
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[1],
                        new Vector3(transform.position.x + (-0.6f + (-i) * 0.1f), transform.position.y + 0.3f, 0),
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    _EAtt._Direction = new Vector3(0.8f, Hero.Instance.transform.position.y, 1.0f);
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 1.8f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }
            }

            // At frame 60, two rows of four kome_f leave from 0.1 to 0.4 either side at height
            // +0.4. The right row's direction x is +0.3 and the left row's is -0.3.
            if (_Flame % 120 == 60)
            {

                for (int i = 0; i < 4; i++)
                {
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[2],
                        new Vector3(transform.position.x + (0.1f + i * 0.1f), transform.position.y + 0.4f, 0),
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    _EAtt._Direction = new Vector3(0.3f, Hero.Instance.transform.position.y, 1.0f);
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 1.6f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }

                for (int i = 0; i < 4; i++)
                {
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[2],
                        new Vector3(transform.position.x + (-0.1f + (-i) * 0.1f), transform.position.y + 0.4f, 0),
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    _EAtt._Direction = new Vector3(-0.3f, Hero.Instance.transform.position.y, 1.0f);
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 1.6f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }
            }

            // At frame 90, eight kome_i enter at rt.x. Four step 0.1 toward negative x at y 0.7
            // and four step 0.1 toward positive x at y 1, with direction x -0.5 and -0.9.
            if (this._Flame % 120 == 90)
            {
                for (int i = 0; i < 4; i++)
                {
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[3],
                        new Vector3(rt.x + (-i) * 0.1f, 0.7f, 0),
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    _EAtt._Direction = new Vector3(-0.5f, Hero.Instance.transform.position.y, 1.0f);
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 1.2f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }

                for (int i = 0; i < 4; i++)
                {
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[3],
                        new Vector3(rt.x + i * 0.1f, 1f, 0),
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    _EAtt._Direction = new Vector3(-0.9f, Hero.Instance.transform.position.y, 1.0f);
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 1.2f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }
            }

            // True only when _Flame is 120, the last frame before the reset below. That frame
            // fires eight kome_e from lt.x and four tama_k at the hero.
            if (this._Flame - 120 == 0)
            {
                // lt.x + i * -0.1 places each bullet 0.1 further toward negative x.
                for (int i = 0; i < 4; i++)
                {
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[4],
                        new Vector3(lt.x + i * -0.1f, 0.7f, 0),
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    _EAtt._Direction = new Vector3(0.5f, Hero.Instance.transform.position.y, 1.0f);
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 1.2f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }

                for (int i = 0; i < 4; i++)
                {
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[4],
                        new Vector3(lt.x + i * -0.1f, 1f, 0),
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    _EAtt._Direction = new Vector3(0.9f, Hero.Instance.transform.position.y, 1.0f);
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 1.2f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }

                for (int i = 0; i < 4; i++)
                {
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[0],
                        new Vector3(transform.position.x + (i * 0.1f - 0.05f), transform.position.y + 0.4f, 0),
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    // The aim runs from a point 0.4 above the enemy to the hero and is the same
                    // for all four bullets. They fly in parallel while spawned at offsets -0.05,
                    // 0.05, 0.15 and 0.25.
                    _EAtt._Direction = Hero.Instance.transform.position - new Vector3(transform.position.x, transform.position.y + 0.4f, 0);
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 1.8f;


                    _Bullet.transform.SetParent(gameObject.transform);
                }
            }

            // Because the counter resets at 120, % 90 == 45 matches only frame 45, giving a second
            // aimed tama_k volley mid-cycle.
            if (this._Flame % 90 == 45)
            {

                for (int i = 0; i < 4; i++)
                {
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        _Prefabs[0],
                        new Vector3(transform.position.x + (i * 0.1f - 0.05f), transform.position.y + 0.4f, 0),
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    _EAtt._Direction = Hero.Instance.transform.position - new Vector3(transform.position.x, transform.position.y + 0.4f, 0);
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 1.8f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }
            }

        }
        // v climbs by one per cycle and stays at 4. Wave5 never reads it, but Wave6 does not reset
        // v on init, so its first fans start from this value.
        if (_Flame >= 120)
        {
            _Flame = 0;//フレームカウンタリセット

            if (v < 4)
            {
                v += 1;//移動
            }
        }
    }

    //Wave6 //売られた測地線版っぽい
    public override void Wave6()
    {
        // Wait phase; init completes only when _Flame is exactly 60.
        if (!initWave6)//波動初期設定
        {
            Debug.Log("W12");
            transform.position = _InitPosition;//ブレ防止位置設定

            if (_Flame == 60)
            {
                _Prefabs.Clear();

                //リストに弾のプレハブを格納
                //0 太いやつ
                _Prefabs.Add(Resources.Load("Prefabs/kome_k") as GameObject);
                //1 米黄
                _Prefabs.Add(Resources.Load("Prefabs/kome_i") as GameObject);
                //2 太いやつ自機方向
                _Prefabs.Add(Resources.Load("Prefabs/tama_e") as GameObject);

                //弾パラメータ設定
                //0
                _Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[5];
                //1
                _Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                //2
                _Prefabs[2].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];

                initWave6 = true;//初期設定完了
                _Flame = 0;//フレームカウンタリセット
            }

        }
        else
        {

            // Every 24 frames, nine kome_i leave the enemy in a fan; this.v chooses which of them
            // get kome_k instead.
            if (this._Flame % 24 == 0)
            {
                // Here the local v is used as a direction, not a spawn point: x runs from -1.0 to
                // 1.0 in steps of 0.25, with y lb.y and z 1.
                Vector3 v = new Vector3(0.0f, 0.0f, 0.0f);
                for (int i = 0; i < 9; i++)
                {
                    GameObject obj = _Prefabs[1];
                    switch (i)
                    {
                        case 0:
                            // Slot choice by this.v: 0 marks slots 3 and 8; 1 marks 2, 4 and 7; 2
                            // marks 1 and 6; 3 marks 0 and 5; from 4 up all nine are kome_i. For
                            // example, this.v = 1 gives kome_k at direction x -0.5, 0.0 and 0.75.
                            if (this.v == 3) { obj = _Prefabs[0]; }
                            v = new Vector3(-1.0f, lb.y, 1.0f);
                            break;
                        case 1:
                            if (this.v == 2) { obj = _Prefabs[0]; }
                            v = new Vector3(-0.75f, lb.y, 1.0f);
                            break;
                        case 2:
                            if (this.v == 1) { obj = _Prefabs[0]; }
                            v = new Vector3(-0.5f, lb.y, 1.0f);
                            break;
                        case 3:
                            if (this.v == 0) { obj = _Prefabs[0]; }
                            v = new Vector3(-0.25f, lb.y, 1.0f);
                            break;

                        case 4:
                            if (this.v == 1) { obj = _Prefabs[0]; }
                            v = new Vector3(0.0f, lb.y, 1.0f);
                            break;
                        case 5:
                            if (this.v == 3) { obj = _Prefabs[0]; }
                            v = new Vector3(0.25f, lb.y, 1.0f);
                            break;
                        case 6:
                            if (this.v == 2) { obj = _Prefabs[0]; }
                            v = new Vector3(0.5f, lb.y, 1.0f);
                            break;
                        case 7:
                            if (this.v == 1) { obj = _Prefabs[0]; }
                            v = new Vector3(0.75f, lb.y, 1.0f);
                            break;
                        case 8:
                            if (this.v == 0) { obj = _Prefabs[0]; }
                            v = new Vector3(1.0f, lb.y, 1.0f);
                            break;
                    }
                    //弾生成
                    GameObject _Bullet = Instantiate(
                        obj,
                        transform.position,
                        Quaternion.identity) as GameObject;
                    EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                    //弾移動
                    _EAtt._Direction = v;
                    _EAtt._Direction /= _EAtt._Direction.magnitude;
                    _EAtt._Direction.Normalize();
                    _EAtt.Speed = 0.4f;

                    _Bullet.transform.SetParent(gameObject.transform);
                }
                // Advanced once per fan. Up to six fans fit a 120-frame cycle, so when v starts at
                // 0 the last two have no kome_k.
                this.v += 1;
            }

            // Frames 64, 72, ..., 120 (eight times) fire a tama_e pair from x -0.5 and 0.5 at
            // height lt.y.
            if (_Flame >= 60 && _Flame <= 120 && _Flame % 8 == 0)
            {
                GameObject _Bullet = Instantiate(
                    _Prefabs[2],
                    new Vector3(-0.5f, lt.y, 0),
                    Quaternion.identity) as GameObject;
                EnemyAttack _EAtt = _Bullet.GetComponent<EnemyAttack>();

                // The clone's transform already holds its spawn point, so this difference is the
                // line from spawn to hero.
                _EAtt._Direction = Hero.Instance.transform.position - _Bullet.transform.position;
                _EAtt._Direction /= _EAtt._Direction.magnitude;
                _EAtt._Direction.Normalize();
                _EAtt.Speed = 1f;

                _Bullet.transform.SetParent(gameObject.transform);

                // The variables are reused for the second bullet after the first is fully set up
                // and parented.
                _Bullet = Instantiate(
                    _Prefabs[2],
                    new Vector3(0.5f, lt.y, 0),
                    Quaternion.identity) as GameObject;
                _EAtt = _Bullet.GetComponent<EnemyAttack>();

                _EAtt._Direction = Hero.Instance.transform.position - _Bullet.transform.position;
                _EAtt._Direction /= _EAtt._Direction.magnitude;
                _EAtt._Direction.Normalize();
                _EAtt.Speed = 1f;

                _Bullet.transform.SetParent(gameObject.transform);
            }

        }
        // At 120 the counter and v reset, so each cycle's fans start again with slot choice 0.
        if (_Flame >= 120)
        {
            _Flame = 0;//フレームカウンタリセット

            v = 0;
        }
    }
}
