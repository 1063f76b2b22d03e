/*
 * Laser shot that plays Fire, can spin its parent, and replays Fire on events until V runs out.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using UnityEngine.UI;
public class EnemyAttackLaser : EnemyAttack
{

    Animator _Animator;

    public Vector3 _RotateDirection;

    public float RotateSpeed;

    public int V = 1;

    public override void Start()
    {
        base.Start();

        _RotateDirection = this.transform.position;
        _Animator = GetComponent<Animator>();

        // レーザーアニメーション
        _Animator.Play("Fire");

        if (RotateSpeed > 0)
        {
            this.UpdateAsObservable()
                .Where(_ => Time.timeScale > 0)
                .Subscribe(_ =>
                {
                    // Turns the parent by RotateSpeed degrees each frame about the stored start
                    // position as an axis; this is set up only when RotateSpeed is above 0 at
                    // Start.
                    this.transform.parent.transform.Rotate(_RotateDirection, RotateSpeed);
                });
        }

    }

    public override void OnBecameInvisible()
    {
        Destroy(this.transform.parent.gameObject);
    }
    public override void OnEvent(int param)
    {
        // V drops first: with V = 3, two events replay Fire from 30%.
        if (--V > 0)
        {
            _Animator.Play("Fire",0,0.3f);
        }
    }
}
