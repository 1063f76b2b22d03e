/*
 * Moves an enemy shot each unpaused frame along _Direction at Speed, either recomputed from its
 * start point or stepped from its current place, as TraceMode chooses.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using UnityEngine.UI;

/// <summary>
///　ポジションを保存する
/// </summary>
public class EnemyAttack : EnemyAttackBase
{
    public Vector3 _InitDirection;

    public Vector3 _Direction;

    public TraceMode TraceMode;

    public float Speed = 1f;

    public float time;

    public override void Start()
    {
        base.Start();

        //          現在位置を保存しておき
        _InitDirection = this.gameObject.transform.position;
        this.UpdateAsObservable()
            .Where(_ => Time.timeScale > 0)
            .Subscribe(_ =>
            {
                switch (TraceMode)
                {
                    // FIXED rebuilds the position from the start, so a Speed change rescales the
                    // whole path: direction (0,-1,0), Speed 2 and time 1.5 give start + (0,-3,0).
                    case TraceMode.FIXED:
                        //　軌道固定の場合はベクトルにスピードと経過時間を掛けた値を求め、
                        //　初期位置に足す
                        time += Time.deltaTime;
                        this.transform.position = _InitDirection + _Direction * Speed * time;
                        break;
                    // TRACE steps along the object's own axes, so its rotation turns the path.
                    case TraceMode.TRACE:
                        //  スピード＊＊時間　＊　方向
                        this.transform.Translate(_Direction * Speed * Time.deltaTime, Space.Self);
                        break;
                }
            });
    }

    public override void OnEvent(int param)
    {

    }
}
