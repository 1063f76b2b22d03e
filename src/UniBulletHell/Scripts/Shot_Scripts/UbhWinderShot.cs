/*
 * Fires _BulletNum bullets one after another from a coroutine, spaced by _BetweenDelay, and sweeps
 * the firing angle back and forth between _AngleMin and _AngleMax by _Swing per bullet for bullet
 * indices from _WinderStartBullets up to but not including _WinderEndBullets. _Angle and
 * _SwingDirection are changed in place, so the next Shot resumes the sweep where the last one
 * stopped, and _Shooting stops a second run from starting while one is underway.
 */
using UnityEngine;
using System.Collections;

/// ＜summary＞
/// 渦巻きショットスクリプト
/// ＜/summary＞
[AddComponentMenu("UniBulletHell/Shot Pattern/Winder Shot")]
public class UbhWinderShot : UbhBaseShot
{
	public int _WinderStartBullets = 0;

  	[Range(0f, 360f)]
	public float _Angle = 180.0f;
	public float _BetweenDelay = 0.1f;
	public int _WinderEndBullets = 100;
    public bool _SwingDirection = true;
	[Range(0f, 360f)]
	public float _Swing = 1;
	[Range(0f, 360f)]
	public float _AngleMin = 160;
	[Range(0f, 360f)]
	public float _AngleMax = 200;



    protected override void Awake()
	{
		base.Awake();
    }

	public override void Shot()
	{
		StartCoroutine(ShotCoroutine());
	}

	IEnumerator ShotCoroutine()
	{
		if (_BulletNum <= 0 || _BulletSpeed <= 0)
		{
			Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed is not set.");
			yield break;
		}

		if (_Shooting)
		{
			yield break;
		}

		_Shooting = true;

		for (int i = 0; i < _BulletNum; i++)
		{
			// No wait before the first bullet, so it fires at once.
			if (0 < i && 0 < _BetweenDelay)
			{
				yield return StartCoroutine(UbhUtil.WaitForSeconds(_BetweenDelay));
			}

			UbhBullet bullet = GetBullet(transform.position, transform.rotation);
			if (bullet == null)
			{
				break;
			}

			if (i >= _WinderStartBullets && i < _WinderEndBullets)
			{
                if (_SwingDirection)
                {
                    _Angle += _Swing;
                    // Example: _Angle 199.5 with _Swing 1 gives 200.5, which is clamped to 200,
                    // and the sweep turns back.
                    if (_AngleMax <= _Angle)
                    {
                        _Angle = _AngleMax;
                        _SwingDirection = !_SwingDirection;
                    }
                }
                else
                {
                    _Angle -= _Swing;
                    if (_AngleMin >= _Angle)
                    {
                        _Angle = _AngleMin;
                        _SwingDirection = !_SwingDirection;
                    }
                }
            }

            ShotBullet(bullet, _BulletSpeed, _Angle);
            AutoReleaseBulletGameObject(bullet.gameObject);
		}

		FinishedShot();
	}
}
