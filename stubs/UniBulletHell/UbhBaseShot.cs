// Stand-in for UniBulletHell's UbhBaseShot (UBH not available here): base of the shot patterns, taking bullets from the pool.
using UnityEngine;

public abstract class UbhBaseShot : MonoBehaviour
{
    public GameObject _BulletPrefab;
    public int _BulletNum = 10;
    public float _BulletSpeed = 2f;
    public long Ecstasy;
    public long Damage;
    public long Damage_Rate = 1;
    protected bool _Shooting;

    protected virtual void Awake()
    {
    }

    public abstract void Shot();

    protected virtual void Update()
    {
        if (!_Shooting)
        {
            Shot();
        }
    }

    protected UbhBullet GetBullet(Vector3 position, Quaternion rotation)
    {
        if (_BulletPrefab == null)
        {
            return null;
        }
        var go = UbhObjectPool.Instance.GetGameObject(_BulletPrefab, position, rotation);
        var attack = go.GetComponent<EnemyAttackBase>();
        if (attack != null)
        {
            attack.Ecstasy = Ecstasy;
            attack.Damage = Damage * Damage_Rate;
        }
        var bullet = go.GetComponent<UbhBullet>();
        if (bullet == null)
        {
            bullet = go.AddComponent<UbhBullet>();
        }
        return bullet;
    }

    protected void ShotBullet(UbhBullet bullet, float speed, float angle)
    {
        bullet.Shot(speed, angle);
    }

    protected void AutoReleaseBulletGameObject(GameObject go)
    {
        var bullet = go.GetComponent<UbhBullet>();
        if (bullet != null)
        {
            bullet._ReleaseTime = 10f;
        }
    }

    protected void FinishedShot()
    {
        _Shooting = false;
    }
}
