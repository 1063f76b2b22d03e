/*
 * Sets up the fifth-stage enemy's six waves, each a one-time swap of bullet patterns. While a
 * wave's initWave flag is false, its method moves the enemy back to the position captured in
 * Awake. It then destroys the previous CurrentBulletHellObject, and in five of the six waves the
 * UbhObjectPool object too. Next it instantiates one pattern prefab from the stage4, stage5 or
 * stage6 folders and writes Esct_Pts and Damage_Pts values into every UbhBaseShot under it. Every
 * call then wraps _Flame to 0 once it reaches 600.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy5 : EnemyBase
{
    private List<GameObject> _Prefabs;

    private Vector3 _InitPosition;

    private Vector3 _MovePosition;

    private Vector3 _TargetPosition;

    /// <summary>
    /// Captures the placed position before any wave setup reads it and stores 5 in Stage.
    /// </summary>
    void Awake()
    {
        _InitPosition = this.gameObject.transform.position;
        _Prefabs = new List<GameObject>();
        Stage = 5;
    }

    /// <summary>
    /// 92、98、104、110、116、122
    /// </summary>
    public int[] Esct_Pts = new int[] { 92, 98, 104, 110, 116, 122 };

    /// <summary>
    /// Damage_Pts[0] goes to the shots of every wave; Damage_Pts[1] is written only as Damage_Rate
    /// in Wave6. Esct_Pts[i] feeds wave i+1.
    /// </summary>
    public int[] Damage_Pts = new int[] { 92, 1};
    /// <summary>
    /// The initWave1 flag makes the setup run once; later calls only wrap _Flame.
    /// </summary>
    public override void Wave1()
    {
        if (!initWave1)
        {
            Debug.Log("W25");
            this.transform.position = _InitPosition;
            initWave1 = true;
            _Flame = 0;
            // Destroying the old pattern first leaves CurrentBulletHellObject referring only to
            // the pattern this wave creates.
            if (CurrentBulletHellObject != null)
            {
                Destroy(CurrentBulletHellObject);
                Destroy(UbhObjectPool.Instance.gameObject);
            }
            CurrentBulletHellObject = Instantiate(Resources.Load("Prefabs/Waves/stage4/Wave5/Pattern5"), this.transform.position, Quaternion.identity) as GameObject;
            // Every active UbhBaseShot found, the root's included, gets this wave's Esct_Pts entry
            // and the shared damage.
            foreach(var s in CurrentBulletHellObject.GetComponentsInChildren<UbhBaseShot>())
            {
                s.Ecstasy = Esct_Pts[0];
                s.Damage = Damage_Pts[0];
            }
        }

        // Wraps _Flame to 0 at 600 or more; nothing else in this wave reads it.
        if (_Flame >= 600)
        {
            _Flame = 0;

        }
    }
    public override void Wave2()
    {
        if (!initWave2)
        {
            Debug.Log("W26");
            this.transform.position = _InitPosition;
            initWave2 = true;
            if (CurrentBulletHellObject != null)
            {
                Destroy(CurrentBulletHellObject);
                Destroy(UbhObjectPool.Instance.gameObject);
            }
            CurrentBulletHellObject = Instantiate(Resources.Load("Prefabs/Waves/stage5/Wave3/Pattern3"), this.transform.position, Quaternion.identity) as GameObject;
            foreach(var s in CurrentBulletHellObject.GetComponentsInChildren<UbhBaseShot>())
            {
                s.Ecstasy = Esct_Pts[1];
                s.Damage = Damage_Pts[0];
            }
        }

        if (_Flame >= 600)
        {
            _Flame = 0;

        }
    }
    public override void Wave3()
    {
        if (!initWave3)
        {
            Debug.Log("W27");
            this.transform.position = _InitPosition;
            initWave3 = true;
            _Flame = 0;
            if (CurrentBulletHellObject != null)
            {
                Destroy(CurrentBulletHellObject);
                Destroy(UbhObjectPool.Instance.gameObject);
            }
            CurrentBulletHellObject = Instantiate(Resources.Load("Prefabs/Waves/stage6/Wave1/Pattern1"), this.transform.position, Quaternion.identity) as GameObject;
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
            Debug.Log("W28");
            this.transform.position = _InitPosition;
            initWave4 = true;
            _Flame = 0;

            // Here only the pattern object is destroyed; the UbhObjectPool object stays in place.
            if (CurrentBulletHellObject != null)
            {
                Destroy(CurrentBulletHellObject);
            }
            CurrentBulletHellObject = Instantiate(Resources.Load("Prefabs/Waves/stage4/Wave4/Pattern4"), this.transform.position, Quaternion.identity) as GameObject;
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
            Debug.Log("W29");
            this.transform.position = _InitPosition;
            initWave5 = true;
            if (CurrentBulletHellObject != null)
            {
                Destroy(CurrentBulletHellObject);
                Destroy(UbhObjectPool.Instance.gameObject);
            }
            CurrentBulletHellObject = Instantiate(Resources.Load("Prefabs/Waves/stage5/Wave4/Pattern4"), this.transform.position, Quaternion.identity) as GameObject;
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
            Debug.Log("W30");
            this.transform.position = _InitPosition;
            initWave6 = true;
            _Flame = 0;

            if (CurrentBulletHellObject != null)
            {
                Destroy(CurrentBulletHellObject);
                Destroy(UbhObjectPool.Instance.gameObject);
            }
            CurrentBulletHellObject = Instantiate(Resources.Load("Prefabs/Waves/stage5/Wave5/Pattern5"), this.transform.position, Quaternion.identity) as GameObject;
            foreach(var s in CurrentBulletHellObject.GetComponentsInChildren<UbhBaseShot>())
            {
                s.Ecstasy = Esct_Pts[5];
                s.Damage = Damage_Pts[0];
                // Only this wave also sets Damage_Rate, taking Damage_Pts[1], which is 1.
                s.Damage_Rate = Damage_Pts[1];
            }
        }

        if (_Flame >= 600)
        {
            _Flame = 0;

        }
    }
}
