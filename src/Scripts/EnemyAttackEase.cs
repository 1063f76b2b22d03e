/*
 * Shot that waits Delay seconds, then raises Speed by After on each timer tick while it is below
 * Limit, moving as EnemyAttack does.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class EnemyAttackEase : EnemyAttack
{
    public float Delay = 1.0f, After = 1.0f, Limit = 3.0f;

    /// <summary>
    /// Skips base.Start, so only the two subscriptions set up here run.
    /// </summary>
    public override void Start()
    {
        _InitDirection = this.gameObject.transform.position;
        Observable
            .Timer(System.TimeSpan.FromSeconds(Delay), System.TimeSpan.FromMilliseconds(1.0f))
            .Where(_ => Time.timeScale > 0 && Speed < Limit)
            .Subscribe(_ =>
            {
                // The check happens before the add, so Speed can pass Limit: 2.5 plus 1 gives 3.5.
                Speed += After;
            }).AddTo(this);
        this.UpdateAsObservable()
            .Where(_ => Time.timeScale > 0)
            .Subscribe(_ =>
            {
                switch (TraceMode)
                {
                    case TraceMode.FIXED:
                        //　軌道固定の場合はベクトルにスピードと経過時間を掛けた値を求め、
                        //　初期位置に足す
                        if (Speed > 0)
                        {
                            // time does not grow while Speed is 0, so once Speed rises the path
                            // begins at the start point.
                            time += Time.deltaTime;
                        }
                        this.transform.position = _InitDirection + _Direction * Speed * time;
                        break;
                    case TraceMode.TRACE:
                        //  スピード＊＊時間　＊　方向
                        this.transform.Translate(_Direction * Speed * Time.deltaTime, Space.Self);
                        break;
                }
            });
    }
}
