/*
 * Runs the fourth-stage enemy's six attack waves as overrides of the EnemyBase wave methods. Wave1
 * fires its own bullets from three prefabs that load once, when _Flame first equals 60. After that
 * it sends a shot toward Hero.Instance every 10 counts, a shot along (x, lb.y, 0) every 15 counts,
 * and every 10 counts a shot placed from lb, rb and lt. Wave2 to Wave6 instead replace
 * CurrentBulletHellObject with one pattern prefab and write Esct_Pts and Damage_Pts values into
 * its UbhBaseShot components. Each wave runs its setup once, guarded by its initWave flag, and
 * wraps the shared _Flame back to 0: at 60 in Wave1, at 600 in the others.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy4 : EnemyBase
{
    /// <summary>
    /// Wave1 adds the prefabs in the order tama_k, tama_e, kome_e and then reads them by index 0, 1
    /// and 2, so that Add order must stay as it is.
    /// </summary>
    private List<GameObject> _Prefabs;

    private Vector3 _InitPosition;

    private Vector3 _MovePosition;

    private Vector3 _TargetPosition;

    private int v;

    /// <summary>
    /// Records where the enemy was placed before any wave runs, so each wave's setup can move it
    /// back there; 4 is stored in Stage.
    /// </summary>
    void Awake()
    {
        _InitPosition = this.gameObject.transform.position;
        _Prefabs = new List<GameObject>();
        Stage = 4;
    }

    /// <summary>
    /// 61、66、71、76、81、86
    /// </summary>
    public int[] Esct_Pts = new int[] { 61, 66, 71, 76, 81, 86 };

    /// <summary>
    /// Esct_Pts[i] feeds wave i+1 (Wave1 gets 61, Wave6 gets 86), while only Damage_Pts[0] is ever
    /// read, so every wave of this enemy uses the same damage.
    /// </summary>
    public int[] Damage_Pts = new int[] { 61 };
    public override void Wave1()
    {
        if (!initWave1)
        {
            // 攻撃の準備
            Debug.Log("W19");
            this.transform.position = _InitPosition;
            // Setup waits for _Flame to equal exactly 60; until then each call keeps pinning the
            // enemy to _InitPosition.
            if (_Flame == 60)
            {
                _MovePosition = _InitPosition;
                _Prefabs.Add(Resources.Load("Prefabs/tama_k") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/tama_e") as GameObject);
                _Prefabs.Add(Resources.Load("Prefabs/kome_e") as GameObject);
                // These values are written onto the loaded prefab assets before any copy exists,
                // so every Instantiate below carries them; tama_k gets only Ecstasy, the other two
                // only Damage.
                _Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[0];
                _Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                _Prefabs[2].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
                initWave1 = true;
                _Flame = 0;
                v = 0;
            }

        }
        else
        {
            // スコアアタック用なので画面内に生成されてくれたほうがいい
            if(_Flame % 10 == 0)
            {
                // Range shifts the aim sideways by up to 0.1 units in x; each shot gets its own
                // Speed between 0.5 and 1.0.
                var Range = Random.Range(-0.1f, 0.1f);
                var Speed = Random.Range(0.5f, 1.0f);
                var p = Instantiate(_Prefabs[1], this.transform.position, Quaternion.identity) as GameObject;
                var E = p.GetComponent<EnemyAttack>();
                // V runs from the enemy to the hero's position at spawn time, including the z
                // difference, so the shot heads where the hero was and does not follow it later.
                var V = new Vector3(Hero.Instance.transform.position.x+Range-transform.position.x, Hero.Instance.transform.position.y-transform.position.y, 
                Hero.Instance.transform.position.z-transform.position.z);
                E._Direction = V;
                // After these steps _Direction has length 1, so Speed alone sets how far the shot
                // moves per second.
                E._Direction = E._Direction / E._Direction.magnitude;
                E._Direction.Normalize();
                E.Speed = Speed;
                p.transform.SetParent(gameObject.transform);
            }
            // Because these checks use multiples, _Flame values 0 and 30 pass both the 10-step and
            // 15-step checks; if _Flame takes each value from 0 to 59, one cycle spawns six
            // tama_e, six kome_e and four tama_k.
            if(_Flame % 15 == 0)
            {
                // 表示範囲を参照して生成する
                var x = Random.Range(-1.5f, 1.5f);
                var speed = Random.Range(0.5f, 1.0f);
                var p = Instantiate(_Prefabs[0], this.transform.position, Quaternion.identity) as GameObject;
                if(p != null)
                {
                    var E = p.GetComponent<EnemyAttack>();
                    // The x drawn between -1.5 and 1.5, set against lb.y, decides how far the
                    // normalized direction leans sideways; z stays 0.
                    Vector3 v = new Vector3(x, lb.y, 0);
                    E._Direction = v;
                    E._Direction = E._Direction / E._Direction.magnitude;
                    E._Direction.Normalize();
                    E.Speed = speed;
                    p.transform.SetParent(gameObject.transform);
                }
            }
            // The kome_e shot spawns at a random x between lb.x and rb.x and a y between lt.y/2 -
            // 1.0 and lt.y/2 - 0.6 (lt.y = 4 gives 1.0 to 1.4), then moves along normalized (0,
            // lb.y, 1) at a fixed speed of 0.7.
            if (_Flame % 10 == 0)
            {
                // 画面上
                var pos = new Vector3(Random.Range(lb.x, rb.x), Random.Range(lt.y / 2 - 1.0f, lt.y / 2 - 0.6f), 1.0f);
                var p = Instantiate(_Prefabs[2], pos, Quaternion.identity) as GameObject;
                var E = p.GetComponent<EnemyAttack>();
                E._Direction = new Vector3(0, lb.y, 1);
                E._Direction = E._Direction /E._Direction.magnitude;
                E._Direction.Normalize();
                E.Speed = 0.7f;
                p.transform.SetParent(gameObject.transform);
            }


        }
        // This runs on both branches; besides wrapping _Flame at 60 it clears the field v.
        if(_Flame >= 60)
        {
            _Flame = 0;
            v = 0;
        }

    }
    public override void Wave2()
    {
        if (!initWave2)
        {
            Debug.Log("W20");
            this.transform.position = _InitPosition;
            initWave2 = true;
            _Flame = 0;
            // The old pattern and the pool's GameObject are destroyed only when a pattern already
            // exists, so the first pattern wave leaves the pool alone.
            if (CurrentBulletHellObject != null)
            {
                Destroy(CurrentBulletHellObject);
                Destroy(UbhObjectPool.Instance.gameObject);
            }
            // If the path does not resolve, Resources.Load returns null and Instantiate throws,
            // and the shots below are never configured.
            CurrentBulletHellObject = Instantiate(Resources.Load("Prefabs/Waves/stage4/Wave1/Pattern1"), this.transform.position, Quaternion.identity) as GameObject;
            // GetComponentsInChildren includes the root and skips inactive children, so shots on
            // inactive objects keep their prefab values.
            foreach(var s in CurrentBulletHellObject.GetComponentsInChildren<UbhBaseShot>())
            {
                s.Ecstasy = Esct_Pts[1];
                s.Damage = Damage_Pts[0];
            }
        }

        // Past 600 the counter wraps to 0; this wave reads _Flame nowhere else.
        if (_Flame >= 600)
        {
            _Flame = 0;

        }
    }
    public override void Wave3()
    {
        if (!initWave3)
        {
            Debug.Log("W21");
            this.transform.position = _InitPosition;
            initWave3 = true;
            _Flame = 0;
            if (CurrentBulletHellObject != null)
            {
                Destroy(CurrentBulletHellObject);
                Destroy(UbhObjectPool.Instance.gameObject);
            }
            CurrentBulletHellObject = Instantiate(Resources.Load("Prefabs/Waves/stage4/Wave6/Pattern6"), this.transform.position, Quaternion.identity) as GameObject;
            foreach(var s in CurrentBulletHellObject.GetComponentsInChildren<UbhBaseShot>())
            {
                s.Ecstasy = Esct_Pts[2];
                s.Damage = Damage_Pts[0];
            }
        }

        if (_Flame >= 600)
        {
            _Flame = 0;

        }
    }
    public override void Wave4()
    {
        if (!initWave4)
        {
            Debug.Log("W22");
            this.transform.position = _InitPosition;
            initWave4 = true;
            _Flame = 0;
            if (CurrentBulletHellObject != null)
            {
                Destroy(CurrentBulletHellObject);
                Destroy(UbhObjectPool.Instance.gameObject);
            }
            CurrentBulletHellObject = Instantiate(Resources.Load("Prefabs/Waves/stage5/Wave1/Pattern1"), this.transform.position, Quaternion.identity) as GameObject;
            foreach(var s in CurrentBulletHellObject.GetComponentsInChildren<UbhBaseShot>())
            {
                s.Ecstasy = Esct_Pts[3];
                s.Damage = Damage_Pts[0];
            }
        }

        if (_Flame >= 600)
        {
            _Flame = 0;

        }
    }
    public override void Wave5()
    {
        if (!initWave5)
        {
            Debug.Log("W23");
            this.transform.position = _InitPosition;
            initWave5 = true;
            _Flame = 0;
            if (CurrentBulletHellObject != null)
            {
                Destroy(CurrentBulletHellObject);
                Destroy(UbhObjectPool.Instance.gameObject);
            }
            CurrentBulletHellObject = Instantiate(Resources.Load("Prefabs/Waves/stage4/Wave2/Pattern2"), this.transform.position, Quaternion.identity) as GameObject;
            foreach(var s in CurrentBulletHellObject.GetComponentsInChildren<UbhBaseShot>())
            {
                s.Ecstasy = Esct_Pts[4];
                s.Damage = Damage_Pts[0];
            }
        }

        if (_Flame >= 600)
        {
            _Flame = 0;

        }
    }
    public override void Wave6()
    {
        if (!initWave6)
        {
            Debug.Log("W24");
            this.transform.position = _InitPosition;
            initWave6 = true;
            _Flame = 0;
            if (CurrentBulletHellObject != null)
            {
                Destroy(CurrentBulletHellObject);
                Destroy(UbhObjectPool.Instance.gameObject);
            }
            CurrentBulletHellObject = Instantiate(Resources.Load("Prefabs/Waves/stage6/Wave6/Pattern6"), this.transform.position, Quaternion.identity) as GameObject;
            foreach(var s in CurrentBulletHellObject.GetComponentsInChildren<UbhBaseShot>())
            {
                s.Ecstasy = Esct_Pts[5];
                s.Damage = Damage_Pts[0];
            }
        }

        if (_Flame >= 600)
        {
            _Flame = 0;

        }

    }
}
