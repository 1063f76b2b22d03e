/*
 * Shows numbered tutorial pages as sprites on one Image. ShowTutorial arms a timer on unscaled
 * time that opens page 0. Each tap or click then moves to the next page unless dismissal is
 * blocked. After the last page the image hides and onEnd runs. Each page may run its own callback
 * from the list; without a list there is one page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

/// <summary>
/// チュートリアル表示管理クラス
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public delegate void TutorialCallback();

    public static TutorialManager Instance;

    Image _Image;
    int _Number;
    int _Page;
    List<TutorialCallback> _Pages;
    TutorialCallback _OnEnd;
    bool _DontDismiss;
    IDisposable _Timer;

    void Awake()
    {
        Instance = this;
        _Image = GetComponent<Image>();
        _Image.enabled = false;

        //表示中にタップされたら次のページへ
        this.UpdateAsObservable()
            .Where(_ => (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
            .Where(_ => _Image.enabled && !_DontDismiss)
            .Subscribe(_ => ShowPage(_Page + 1));
    }

    /// <summary>
    /// delay秒後（時間停止中も数える）にnumber番のチュートリアルを最初のページから表示する
    /// </summary>
    public void ShowTutorial(int number, TutorialCallback onEnd, List<TutorialCallback> pages = null, float delay = 0.5f)
    {
        // A newer call cancels any pending timer, so only the latest request opens.
        if (_Timer != null)
        {
            _Timer.Dispose();
        }
        _Image.enabled = false;
        _Number = number;
        _OnEnd = onEnd;
        _Pages = pages;
        _Timer = Observable.Timer(TimeSpan.FromSeconds(delay), Scheduler.MainThreadIgnoreTimeScale)
            .Subscribe(_ => ShowPage(0));
    }

    public void DontDismissTutorial(bool value)
    {
        _DontDismiss = value;
    }

    void ShowPage(int page)
    {
        //最後のページの後は閉じてから終了処理
        if (page >= (_Pages == null ? 1 : _Pages.Count))
        {
            var onEnd = _OnEnd;
            // Cleared before it runs, so an onEnd that starts another tutorial keeps the new
            // callback.
            _OnEnd = null;
            _Image.enabled = false;
            if (onEnd != null)
            {
                onEnd();
            }
            return;
        }

        _Page = page;
        // Number 2, page 0 loads "Tutorial/tutorial2_1".
        _Image.sprite = Resources.Load<Sprite>("Tutorial/tutorial" + _Number + "_" + (page + 1));
        _Image.enabled = true;
        if (_Pages != null)
        {
            _Pages[page]();
        }
    }
}
