/*
 * Shows a dialogue script page by page with a speaker name, a character image and sound or shake
 * cues. Setting the static textMessage splits the script on blank lines into the messages queue
 * and shows the first page. Each tap while the parent Animator's IsLibrary flag is set shows the
 * next page. An empty queue or the back button clears IsAdventureInLibrary.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System;
using UniRx;
using UniRx.Triggers;
using System.Collections.Generic;
using System.Text;

public class InAdventureManager : MonoBehaviour {

  private Animator _Animator; //親のAnimatorを指す用
  private Animator _Shaker; //揺れ用のAnimator
  public  Image    _Graphic; //キャラの画像
  private Text     _Text,_Name;  //テキスト表示Text

  public static Sprite Graphic;
  public static StringReactiveProperty textMessage = new StringReactiveProperty();

  private Image _Fader; //フェードに使うパネル

  public Button _Back;

  string _SpeakerName = string.Empty;

  public List<string> messages = new List<string>();

  void Awake()
  {
    this._Animator = GetComponentInParent<Animator>();

    this._Fader    = this._Animator.transform.FindChild("ScreenFader").GetComponent<Image>();
    this._Text     = GetComponentsInChildren<Text>()[0];
    this._Name     = GetComponentsInChildren<Text>()[1];
    this._Shaker   = GetComponentInChildren<Animator>();

    // The inner grouping is (touch began) or (mouse down), and both are gated on IsLibrary.
    this.UpdateAsObservable()
        .Where(_ => (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0)) && _Animator.GetBool("IsLibrary"))
        .Subscribe(x =>
    {
      switch (messages.Any())
      {
        //残りがあるなら次のメッセージを読む
        case true : this._ShowMessage();                    break;
        //ないなら帰る
        case false: this._Animator.SetBool("IsAdventureInLibrary", false); break;
      }
    });

    this._Back.OnClickAsObservable()
              .Subscribe(_ =>
    {
      textMessage.Value = string.Empty;
      messages.Clear();
      _Animator.SetBool("IsAdventureInLibrary", false);

      SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Cancel;
      SingletonManager<SoundManager>.Instance.SEAudio.Play();
    });

    textMessage.Where(x => !string.IsNullOrEmpty(x))
               .Subscribe(x =>
    {
      // Splitting on blank lines turns "A\nB\n\nC" into two pages, "A\nB" and "C", appended after
      // any pages still queued.
      this.messages.AddRange(textMessage.Value.Split(new string[] { "\n\n" }, System.StringSplitOptions.RemoveEmptyEntries).ToList());

      //キャラの画像を出現させる
      _Graphic.sprite = Graphic;
      // Graphic is read here, so it must be set before textMessage changes.
      _ShowMessage();
    }).AddTo(this);
  }

  private void _ShowMessage()
  {
    //メッセージガ残っていたら表示
    var textLine = this.messages.FirstOrDefault();
    this.messages.RemoveAt(0);

    var sb = new StringBuilder();

    foreach (var value in textLine.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries))
    {
      //入力された文がnameで始まっていたら
      if (value.StartsWith("@"))
      {
        // The speaker is kept in a field, so later pages with no "@" line keep the last speaker.
        this._SpeakerName = value.Substring(1);
      }
      else if (value.StartsWith("#big "))
      {
        sb.Append("<size=50>").Append(value.Substring(5)).Append("</size>").Append("\n");
      }
      else if (value.StartsWith("#se "))
      {
        var clip = Resources.Load("Sounds/" + value.Substring(4)) as AudioClip;
        SingletonManager<SoundManager>.Instance.SEAudio.clip = clip;
        // An alpha under 0.1 counts as no fade; otherwise the sound waits 0.5 seconds.
        if (this._Fader.color.a < 0.1f)
        {
          SingletonManager<SoundManager>.Instance.SEAudio.Play();
        }
        else
        {
          SingletonManager<SoundManager>.Instance.SEAudio.PlayDelayed(0.5f);
        }
      }
      else if (value.StartsWith("#shake"))
      {
        if (_Fader.color.a < 0.1f)
        {
          _Shaker.Play("Shake");
        }
        else
        {
          //フェードアウト中なら半秒後に
          Observable.Timer(TimeSpan.FromSeconds(0.5), Scheduler.MainThreadIgnoreTimeScale)
                    .Subscribe(_ =>
          {
            _Shaker.Play("Shake");
          });
        }
      }
      else
      {
        sb.Append(value).Append("\n");
      }
    }
    this._Text.text = sb.ToString();

    this._Name.text = _SpeakerName;
  }

}
