/*
 * Fills a six-slot library of stages and replays the last dialogue section of each stage. Every
 * frame while the Animator's IsLibrary flag is set, each slot is refreshed from its StageNClear
 * preference. Cleared stages show a name, an untinted image and a live button, while the others
 * show ??? on black with the button disabled. A slot's button loads that stage's message file,
 * hands a section and a boss sprite to InAdventureManager, and starts the adventure animation. A
 * shared frame counter blocks repeat clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;


public class LibraryWindowAction : MonoBehaviour {

  Button _BackButton;
  Animator _Animator;

  /// <summary>
  /// LibraryContent needs children named Stage1 to Stage6, each with a Text, a RawImage and a
  /// Button below it, or the lookups below throw during Awake.
  /// </summary>
  public GameObject LibraryContent;

  void Awake()
  {
    this._BackButton = GetComponentInChildren<Button>();
    // The IsLibrary flag on this Animator gates the per-frame refresh below, and clearing it on
    // back stops that refresh.
    _Animator = GetComponentInParent<Animator>();

    this._BackButton.OnClickAsObservable()
      .Subscribe(_ =>
      {
        // The clip is assigned before Play because the same sound player is also used by
        // InAdventureManager.
        SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Cancel;
        SingletonManager<SoundManager>.Instance.SEAudio.Play();

        _Animator.SetBool("IsLibrary", false);
      });

    var stage1Panel = LibraryContent.transform.FindChild("Stage1");
    var s1tx = stage1Panel.GetComponentInChildren<Text>();
    var s1img = stage1Panel.GetComponentInChildren<RawImage>();
    var s1btn = stage1Panel.GetComponentInChildren<Button>();

    var stage2Panel = LibraryContent.transform.FindChild("Stage2");
    var s2tx = stage2Panel.GetComponentInChildren<Text>();
    var s2img = stage2Panel.GetComponentInChildren<RawImage>();
    var s2btn = stage2Panel.GetComponentInChildren<Button>();

    var stage3Panel = LibraryContent.transform.FindChild("Stage3");
    var s3tx = stage3Panel.GetComponentInChildren<Text>();
    var s3img = stage3Panel.GetComponentInChildren<RawImage>();
    var s3btn = stage3Panel.GetComponentInChildren<Button>();

    var stage4Panel = LibraryContent.transform.FindChild("Stage4");
    var s4tx = stage4Panel.GetComponentInChildren<Text>();
    var s4img = stage4Panel.GetComponentInChildren<RawImage>();
    var s4btn = stage4Panel.GetComponentInChildren<Button>();

    var stage5Panel = LibraryContent.transform.FindChild("Stage5");
    var s5tx = stage5Panel.GetComponentInChildren<Text>();
    var s5img = stage5Panel.GetComponentInChildren<RawImage>();
    var s5btn = stage5Panel.GetComponentInChildren<Button>();

    var stage6Panel = LibraryContent.transform.FindChild("Stage6");
    var s6tx = stage6Panel.GetComponentInChildren<Text>();
    var s6img = stage6Panel.GetComponentInChildren<RawImage>();
    var s6btn = stage6Panel.GetComponentInChildren<Button>();


    // This runs every frame rather than once, so a stage cleared while the scene is open shows as
    // unlocked while the library is visible.
    this.UpdateAsObservable()
                  .Where(_ => _Animator.GetBool("IsLibrary"))
                    .Subscribe(_ =>
    {
      // GetInt defaults to 0, so a stage never recorded counts as locked; only the value 1 unlocks
      // it.
      if (PlayerPrefs.GetInt("Stage1Clear", 0) == 1)
      {
        s1tx.text = "魔王ビンカーン";
        s1img.color = Color.white;
        s1btn.interactable = true;
      }
      else
      {
        s1tx.text = "???";
        // A black tint leaves only the image's shape, while white shows it unchanged.
        s1img.color = Color.black;
        s1btn.interactable = false;
      }

      if (PlayerPrefs.GetInt("Stage2Clear", 0) == 1)
      {
        s2tx.text = "側近フカーン";
        s2img.color = Color.white;
        s2btn.interactable = true;
      }
      else
      {
        s2tx.text = "???";
        s2img.color = Color.black;
        s2btn.interactable = false;
      }

      if (PlayerPrefs.GetInt("Stage3Clear", 0) == 1)
      {
        s3tx.text = "ロシューツドラゴン";
        s3img.color = Color.white;
        s3btn.interactable = true;
      }
      else
      {
        s3tx.text = "???";
        s3img.color = Color.black;
        s3btn.interactable = false;
      }

      if (PlayerPrefs.GetInt("Stage4Clear", 0) == 1)
      {
        s4tx.text = "キンバックゴーレム";
        s4img.color = Color.white;
        s4btn.interactable = true;
      }
      else
      {
        s4tx.text = "???";
        s4img.color = Color.black;
        s4btn.interactable = false;
      }

      if (PlayerPrefs.GetInt("Stage5Clear", 0) == 1)
      {
        s5tx.text = "ミクダシアクマ";
        s5img.color = Color.white;
        s5btn.interactable = true;
      }
      else
      {
        s5tx.text = "???";
        s5img.color = Color.black;
        s5btn.interactable = false;
      }

      if (PlayerPrefs.GetInt("Stage6Clear", 0) == 1)
      {
        s6tx.text = "サゲスミスライム";
        s6img.color = Color.white;
        s6btn.interactable = true;
      }
      else
      {
        s6tx.text = "???";
        s6img.color = Color.black;
        s6btn.interactable = false;
      }


    });

    

    s1btn.OnClickAsObservable().Subscribe(_ => 
    {
      // wait stays nonzero for about 100 frames after any slot click, so a second click on this or
      // any other slot is ignored. At the 30 frames per second that Logo asks for, that is roughly
      // three seconds.
      if (this.wait > 0) return;
      this.wait = 100;

      var textAssets = Resources.Load("Prefabs/Stage/stage1_message") as TextAsset;
      // The text is split on the six markers with empty parts dropped, so for a file that begins
      // with $wave1, index 5 is the text after $wave6. A file with fewer than six non-empty parts
      // makes this index throw.
      var messages = textAssets.text.Split(new string[] { "$wave1", "$wave2", "$wave3", "$wave4", "$wave5", "$wave6" }, System.StringSplitOptions.RemoveEmptyEntries);
      // Graphic is set first because InAdventureManager's subscriber reads it as soon as the value
      // is pushed.
      InAdventureManager.Graphic = Resources.Load<Sprite>("CharaGraphic/Boss1");
      // ForceNotify pushes the section even when it equals the current value, so replaying the
      // same stage still queues its pages.
      InAdventureManager.textMessage.SetValueAndForceNotify(messages[5]);


      // Both the flag and the direct Play start the adventure view; InAdventureManager clears a
      // flag of this name when its pages run out or its back button is pressed.
      _Animator.SetBool("IsAdventureInLibrary", true);

      _Animator.Play("AdventureInLibraryClip");

    });

    // This button takes the same steps as Stage 1 with the stage2 message file and the Boss2
    // sprite, and the buttons for Stages 3 to 6 follow the same pattern.
    s2btn.OnClickAsObservable().Subscribe(_ => 
    {
      if (this.wait > 0) return;
      this.wait = 100;

      var textAssets = Resources.Load("Prefabs/Stage/stage2_message") as TextAsset;
      var messages = textAssets.text.Split(new string[] { "$wave1", "$wave2", "$wave3", "$wave4", "$wave5", "$wave6" }, System.StringSplitOptions.RemoveEmptyEntries);
      InAdventureManager.Graphic = Resources.Load<Sprite>("CharaGraphic/Boss2");
      InAdventureManager.textMessage.SetValueAndForceNotify(messages[5]);

      _Animator.SetBool("IsAdventureInLibrary", true);

      _Animator.Play("AdventureInLibraryClip");
    });

    s3btn.OnClickAsObservable().Subscribe(_ => 
    {
      if (this.wait > 0) return;
      this.wait = 100;

      var textAssets = Resources.Load("Prefabs/Stage/stage3_message") as TextAsset;
      var messages = textAssets.text.Split(new string[] { "$wave1", "$wave2", "$wave3", "$wave4", "$wave5", "$wave6" }, System.StringSplitOptions.RemoveEmptyEntries);
      InAdventureManager.Graphic = Resources.Load<Sprite>("CharaGraphic/Boss3");
      InAdventureManager.textMessage.SetValueAndForceNotify(messages[5]);

      _Animator.SetBool("IsAdventureInLibrary", true);

      _Animator.Play("AdventureInLibraryClip");

    });
    s4btn.OnClickAsObservable().Subscribe(_ => 
    {
      if (this.wait > 0) return;
      this.wait = 100;

      var textAssets = Resources.Load("Prefabs/Stage/stage4_message") as TextAsset;
      var messages = textAssets.text.Split(new string[] { "$wave1", "$wave2", "$wave3", "$wave4", "$wave5", "$wave6" }, System.StringSplitOptions.RemoveEmptyEntries);
      InAdventureManager.Graphic = Resources.Load<Sprite>("CharaGraphic/Boss4");
      InAdventureManager.textMessage.SetValueAndForceNotify(messages[5]);

      _Animator.SetBool("IsAdventureInLibrary", true);

      _Animator.Play("AdventureInLibraryClip");

    });
    s5btn.OnClickAsObservable().Subscribe(_ => 
    {
      if (this.wait > 0) return;
      this.wait = 100;

      var textAssets = Resources.Load("Prefabs/Stage/stage5_message") as TextAsset;
      var messages = textAssets.text.Split(new string[] { "$wave1", "$wave2", "$wave3", "$wave4", "$wave5", "$wave6" }, System.StringSplitOptions.RemoveEmptyEntries);
      InAdventureManager.Graphic = Resources.Load<Sprite>("CharaGraphic/Boss5");
      InAdventureManager.textMessage.SetValueAndForceNotify(messages[5]);

      _Animator.SetBool("IsAdventureInLibrary", true);

      _Animator.Play("AdventureInLibraryClip");

    });
    s6btn.OnClickAsObservable().Subscribe(_ => 
    {
      if (this.wait > 0) return;
      this.wait = 100;

      var textAssets = Resources.Load("Prefabs/Stage/stage6_message") as TextAsset;
      var messages = textAssets.text.Split(new string[] { "$wave1", "$wave2", "$wave3", "$wave4", "$wave5", "$wave6" }, System.StringSplitOptions.RemoveEmptyEntries);
      InAdventureManager.Graphic = Resources.Load<Sprite>("CharaGraphic/Boss6");
      InAdventureManager.textMessage.SetValueAndForceNotify(messages[5]);

      _Animator.SetBool("IsAdventureInLibrary", true);

      _Animator.Play("AdventureInLibraryClip");

    });

    // Counts the click lock down by one per frame until it reaches 0.
    this.UpdateAsObservable().Where(_=>wait > 0)
      .Subscribe(_ =>
    {
      wait--;
    });

  }


  /// <summary>
  /// Frames left before a slot click is accepted again; all six buttons share it.
  /// </summary>
  private int wait;


}
