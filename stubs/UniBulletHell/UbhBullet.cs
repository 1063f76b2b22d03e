// Stand-in for UniBulletHell's UbhBullet (UBH not available here): moves a pooled bullet at its speed and angle.
using UnityEngine;

public class UbhBullet : MonoBehaviour
{
    internal float _ReleaseTime;
    float _Speed;
    float _Angle;
    float _Time;
    bool _Moving;

    public void Shot(float speed, float angle)
    {
        _Speed = speed;
        _Angle = angle;
        _Time = 0f;
        _ReleaseTime = 0f;
        _Moving = true;
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }

    void Update()
    {
        if (!_Moving)
        {
            return;
        }
        float rad = _Angle * Mathf.Deg2Rad;
        transform.position += new Vector3(-Mathf.Sin(rad), Mathf.Cos(rad), 0f) * (_Speed * Time.deltaTime);
        _Time += Time.deltaTime;
        if (_ReleaseTime > 0f && _Time >= _ReleaseTime)
        {
            _Moving = false;
            UbhObjectPool.Instance.ReleaseGameObject(gameObject, true);
        }
    }
}
