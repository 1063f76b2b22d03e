using UnityEngine;

/// <summary>
/// Only holds splash settings. Delay and Splead are whole-number fields.
/// </summary>
public class EnemyAttackSplash : EnemyAttackBase
{
    /// <summary>
    /// 飛沫のプレハブを設定
    /// </summary>
    public GameObject Prefab;

    /// <summary>
    /// 飛沫を飛ばすまでの時間
    ///  秒数　のろい〜けっこう　はやい
    /// </summary>
    public int Delay;

    /// <summary>
    /// 飛沫間隔
    ///  間隔が短いと画面全体に広がる。　秒数のろい 〜けっこう　はやい
    /// </summary>
    public int Splead;

    /// <summary>
    /// ルーフするか否か
    /// </summary>
    public bool IsLoop;

}
