/*
 * Enemy attack recycled through UbhObjectPool instead of being destroyed: disabling it or letting
 * it leave the camera view returns it to the pool.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class EnemyAttackUbhAttachment : EnemyAttackBase
{
	public override void Start()
	{
		this.OnDisableAsObservable().Subscribe(_ =>
		{
			UbhObjectPool.Instance.ReleaseGameObject(gameObject, true);
		});
	}
	
	/// <summary>
	/// 画面外に出たら消える
	/// </summary>
	public override void OnBecameInvisible()
	{
		// BOTH releases on any exit from view, UPPER only when above world y 0, DOWNER only when
		// below it.
		switch (DestroyMode)
		{
		case DestroyMode.BOTH:
			UbhObjectPool.Instance.ReleaseGameObject(this.gameObject, true);
			break;
		case DestroyMode.UPPER:
			if(transform.position.y>0)UbhObjectPool.Instance.ReleaseGameObject(this.gameObject, true);
			break;
		case DestroyMode.DOWNER:
			if(transform.position.y<0)UbhObjectPool.Instance.ReleaseGameObject(this.gameObject, true);
			break;
		}
	}
}
