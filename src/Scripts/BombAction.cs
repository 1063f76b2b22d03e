/*
 * Links a UI button to the hero's bomb. Clicks call Hero.OnClickBomb only while the hero is alive,
 * and the button is shown or hidden to follow IsBombable.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;

/// <summary>
/// ボム使用管理クラス
/// </summary>
public class BombAction : MonoBehaviour
{
    /// <summary>
    /// ボタンのインスタンス取得用。
    /// </summary>
    Button _Button;

    void Start()
    {
        //ボタンが押されたらボム発動
        _Button = GetComponent<Button>();
        _Button.OnClickAsObservable()
            .Where(_ => Hero.Instance.IsDead.Value == false)
            .Subscribe(x =>
            {
                Hero.Instance.OnClickBomb();
            });

        //IsBombableになったらボタン表示
        Hero.Instance.IsBombable.Subscribe(x =>
        {
            _Button.gameObject.SetActive(x);
        });
    }
}
