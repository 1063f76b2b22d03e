/*
 * Runs the story and progression layer of a shooting game. At startup it parses text resources
 * into talk pages and builds the stage and enemy objects. As the gauge value passes thresholds in
 * Waves, it advances the stage and wave and swaps the active children. When TimerManager reports
 * time up, it queues newly reached story pages or one random game-over page, then shows one page
 * per tap. Awake must run first, because it sets Instance, fills Talks and wires the tap, gauge
 * and time-up subscriptions. Once the queue is empty, a tap saves the clear flags and ends the run
 * through _GameEnd, which stores points and returns to the menu.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

/// <summary>
/// One parsed talk page with its speaker name, body text, portrait, optional sound and shake flag.
/// The reader methods below fill it in, and ShowMessage displays it.
/// </summary>
[Serializable]
public class Adventure_Command_Talk : MonoBehaviour
{
    /// <summary>
    /// 1-based position that is compared with the count of passed thresholds. Stage s, wave w pages
    /// get (s-1)*6+w, game-over pages get 0 and ending pages get 36.
    /// </summary>
    public int Sequence;
    public string Name;
    /// <summary>
    /// Body lines joined with newlines, including Unity rich-text size tags produced from "#big "
    /// lines.
    /// </summary>
    public string Message;
    public Sprite Graphic;
    public AudioClip Sound;
    /// <summary>
    /// Set by a "#shake" line; ShowMessage then plays the "Shake" state on _Shaker.
    /// </summary>
    public bool IsShake;
}

/// <summary>
/// アドベンチャーシナリオ管理クラス
/// </summary>
public class AdventureManager_Fix : MonoBehaviour
{
    /// <summary>
    /// クラスのインスタンス
    /// </summary>
	public static AdventureManager_Fix Instance;
    /// <summary>
    /// アニメーターへの参照
    /// </summary>
    Animator _Animator;
    /// <summary>
    /// 画面シェイク用アニメーター
    /// </summary>
    Animator _Shaker;
    /// <summary>
    /// テキスト描画用
    /// </summary>
    Text _Text;
    /// <summary>
    /// 名前テキスト描画用
    /// </summary>
    Text _Name;
    /// <summary>
    /// フェード用イメージ
    /// </summary>
    Image _Fader;
    /// <summary>
    /// グラフィック描画用
    /// </summary>
    public Image _Graphic;
    /// <summary>
    /// セリフ格納
    /// </summary>
    GameObject _Node;
    /// <summary>
    /// シナリオがスキップされる時間格納用。ここで指定した時間までエクスタシーゲージを加算する。
    /// </summary>
    public List<long> Waves;
    /// <summary>
    /// シナリオキューブジェクト格納用
    /// </summary>
    public List<Adventure_Command_Talk> Talks;
    /// <summary>
    /// シナリオ順序処理キュー
    /// </summary>
    List<Adventure_Command_Talk> _Queue;

    /// <summary>
    /// エクスタシーゲージが指定の値より大きくなったらシナリオを再生する用
    /// </summary>
    public long RequireWave;
    /// <summary>
    /// 前回のシナリオイベントの時間格納用
    /// </summary>
    public long ParentWave;
    /// <summary>
    /// 敵管理オブジェクト
    /// </summary>
    public GameObject Enemies;
    /// <summary>
    /// ステージ管理オブジェクト
    /// </summary>
    public GameObject Stages;
    /// <summary>
    /// エクスタシーゲージアニメーター
    /// </summary>
    Animator _Ecstacy;
    /// <summary>
    /// ゲームオーバーシナリオ制御アニメーター
    /// </summary>
    Animator _GameOver;

    /// <summary>
    /// エクスタシーゲージ制御
    /// </summary>
    public LongReactiveProperty GetEcstacyPoint = new LongReactiveProperty(0);
    /// <summary>
    /// ステージカウンタ
    /// </summary>
    public int Stage = 1;
    /// <summary>
    /// レベルカウンタ
    /// </summary>
    public int Wave = 1;
    /// <summary>
    /// 1-based index of the next threshold in Waves; after an update, RequireWave equals
    /// Waves[_Sequence - 1].
    /// </summary>
    public int _Sequence = 1;

    // AdfurkunSDKへのコールバック設定用
    GameObject _AdfuriCallback;

    /// <summary>
    /// Sets up references, parses every talk resource, wires the tap, gauge and time-up
    /// subscriptions, then calls Init. Waves.Min throws on an empty list, so Waves must hold at
    /// least one value.
    /// </summary>
    void Awake()
    {
        // クラスインスタンスの初期化
        Instance = this;

        // エクスタシーゲージ加算シナリオイベント最小値を取得
        RequireWave = Waves.Min();

        // 各種クラスのセット
        _Animator = GetComponentInParent<Animator>();
        // GetComponentInChildren also searches this object itself, so the first Animator found
        // here or below becomes the shaker.
        _Shaker = GetComponentInChildren<Animator>();
        _Fader = _Animator.transform.FindChild("ScreenFader").GetComponent<Image>();
        // Hierarchy order decides the roles: the first Text is the message and the second is the
        // name, so reordering these children swaps them.
        _Text = GetComponentsInChildren<Text>()[0];
        _Name = GetComponentsInChildren<Text>()[1];
        _AdfuriCallback = this.gameObject;
        // Parent object for the parsed stage and ending talk objects.
        _Node = this.transform.Find("AdventureNodes").gameObject;
        ParentWave = 0;
        _Queue = new List<Adventure_Command_Talk>();
        _Ecstacy = _Animator.transform.FindChild("Ecstacy").GetComponent<Animator>();
        _GameOver = _Animator.transform.FindChild("GameOver").GetComponent<Animator>();

        // シナリオ初期化
        ReadMessage(Resources.Load("Prefabs/Stage/stage1_message") as TextAsset, Resources.Load<Sprite>("CharaGraphic/boss1"), 1);
        // Calls run in stage order because Talks is filled in call order, and the time-up
        // handler's SkipWhile/TakeWhile expect ascending Sequence. For example, stage 2 pages get
        // 7–12 and stage 6 pages get 31–36.
        ReadMessage(Resources.Load("Prefabs/Stage/stage2_message") as TextAsset, Resources.Load<Sprite>("CharaGraphic/boss2"), 2);
        ReadMessage(Resources.Load("Prefabs/Stage/stage3_message") as TextAsset, Resources.Load<Sprite>("CharaGraphic/boss3"), 3);
        ReadMessage(Resources.Load("Prefabs/Stage/stage4_message") as TextAsset, Resources.Load<Sprite>("CharaGraphic/boss4"), 4);
        ReadMessage(Resources.Load("Prefabs/Stage/stage5_message") as TextAsset, Resources.Load<Sprite>("CharaGraphic/boss5"), 5);
		ReadMessage(Resources.Load("Prefabs/Stage/stage6_message") as TextAsset, Resources.Load<Sprite>("CharaGraphic/boss6"), 6);
        // Game-over pages are parented under _GameOver and are not added to Talks.
        ReadGameOverMessage();
        // Ending pages carry Sequence 36, so they come after the stage 6 wave 6 pages and are
        // queued with them once the 36th threshold is passed.
        ReadEnding();

        // 画面がタップされたらシナリオ再生
        this.UpdateAsObservable()
            .Where(_ => (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
            .Where(_ => _Fader.raycastTarget == true && _Fader.color.a > 0.2f)
            .Subscribe(x =>
            {
                // This runs only while the fader catches raycasts and its alpha is above 0.2. If
                // pages remain, the next one is shown; otherwise the clear flags are saved and the
                // run ends.
                if (_Queue.Count > 0)
                {
                    ShowMessage();
                }
                else
                {
                    MenuAction.Instance._RetryButton.GetComponentInChildren<UnityEngine.UI.RawImage>().color = new Color(1f, 1f, 1f, 0f);
                    MPUIManager_Fix.Instance.Reload(GetEcstacyPoint.Value);
                    // Each flag is set for every stage below Stage. For example, Stage 3 sets
                    // Stage2Clear and Stage1Clear, and Stage 7, set after the last threshold, sets
                    // all six.
                    if (Stage > 6)
                    {
                        PlayerPrefs.SetInt("Stage6Clear", 1);
                    }
                    if (Stage > 5)
                    {
                        PlayerPrefs.SetInt("Stage5Clear", 1);
                    }
                    if (Stage > 4)
                    {
                        PlayerPrefs.SetInt("Stage4Clear", 1);
                    }
                    if (Stage > 3)
                    {
                        PlayerPrefs.SetInt("Stage3Clear", 1);
                    }
                    if (Stage > 2)
                    {
                        PlayerPrefs.SetInt("Stage2Clear", 1);
                    }
                    if (Stage > 1)
                    {
                        PlayerPrefs.SetInt("Stage1Clear", 1);
                    }
                    // Writes the flags to disk before _GameEnd tears down the scene.
                    PlayerPrefs.Save();
                    _GameEnd();
                }
            });

        // エクスタシーゲージが加算イベントより大きくなったらシーケンスを進める。
        GetEcstacyPoint.Where(x => x >= RequireWave)
            .Subscribe(x =>
            {
                // This fires for every value at or above RequireWave. A value exactly equal to the
                // threshold reaches here, but _SequenceUpdate counts only thresholds strictly
                // below the value, so nothing advances until the value exceeds it.
                _SequenceUpdate();
                MPUIManager_Fix.Instance.Reload(GetEcstacyPoint.Value);
            });

        // タイムアップイベントを監視してイベント発生させる。
        TimerManager.TimeUp.Where(x => x == true).Subscribe(x =>
        {
            // Freezes scaled-time gameplay, which is why the later timers use
            // MainThreadIgnoreTimeScale.
            Time.timeScale = 0f;
            // Tutorial run: plays the gauge animation and a voice clip, then tutorial 2. Its
            // callback ends the game and opens tutorial 3.
            if (Hero.Instance.FirstTutorial)
            {
                _Ecstacy.Play("Ecstacy");
                // The integer Random.Range excludes its maximum, so this picks 0, 1 or 2, one per
                // clip.
                switch (UnityEngine.Random.Range(0, 3))
                {
                    case 0:
                        SingletonManager<SoundManager>.Instance.VoiceAudio.clip = Hero.Instance.CV.EcstasyMax;
                        break;
                    case 1:
                        SingletonManager<SoundManager>.Instance.VoiceAudio.clip = Hero.Instance.CV.EcstasyMax2;
                        break;
                    case 2:
                        SingletonManager<SoundManager>.Instance.VoiceAudio.clip = Hero.Instance.CV.EcstasyMax3;
                        break;
                }
                SingletonManager<SoundManager>.Instance.VoiceAudio.Play();
                TutorialManager.Instance.ShowTutorial(2, () =>
                {
                    _GameEnd();
                    // Three callbacks are passed with tutorial 3; only the third has an effect,
                    // making the shop button's RawImage fully opaque.
                    List<TutorialManager.TutorialCallback> Skippers = new List<TutorialManager.TutorialCallback>();
                    Skippers.Add(() => { });
                    Skippers.Add(() => { });
                    Skippers.Add(() => { MenuAction.Instance._ShopButton.GetComponentInChildren<UnityEngine.UI.RawImage>().color = new Color(1f, 1f, 1f, 1f); });
                    TutorialManager.Instance.ShowTutorial(3, () => { }, Skippers);
                }, null, 0f);
            }
            else
            {
                // Counts thresholds strictly below the gauge value. For example, with Waves {100,
                // 200, 300} and a value of 250, this gives 2.
                int clearSeq = Waves.Where(y => y < GetEcstacyPoint.Value).Count(); // クリアしたシーケンス
                // Count saved by an earlier run, so pages already seen are not queued again.
                int clearedSeq = PlayerPrefs.GetInt(KEY.CLEAR_SEQUENCE.ToString(), 0);  // 前回クリアしたシーケンス

                // BombAction hides the bomb button when this becomes false.
                Hero.Instance.IsBombable.Value = false;

                if (clearSeq > clearedSeq)
                {
                    // With clearedSeq 2 and clearSeq 4, this queues the pages with Sequence 3 and
                    // 4. It assumes Talks is ordered by Sequence.
                    _Queue.AddRange(Talks
                            .SkipWhile(k => k.Sequence <= clearedSeq)
                            .TakeWhile(k => k.Sequence <= clearSeq)
                            .ToList());

                    // The first queued page appears at once; taps show the rest.
                    ShowMessage();
                    _Ecstacy.Play("Ecstacy");
                    _Animator.SetBool("IsAdventure", true);
                    switch (UnityEngine.Random.Range(0, 3))
                    {
                        case 0:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = Hero.Instance.CV.EcstasyMax;
                            break;
                        case 1:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = Hero.Instance.CV.EcstasyMax2;
                            break;
                        case 2:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = Hero.Instance.CV.EcstasyMax3;
                            break;
                    }
                    SingletonManager<SoundManager>.Instance.VoiceAudio.Play();
                    // Saves the new count so a later time-up queues only pages beyond it.
                    PlayerPrefs.SetInt(KEY.CLEAR_SEQUENCE.ToString(), clearSeq);
                    PlayerPrefs.Save();

                }
                else if (Hero.Instance.IsDead.Value)
                {

                    // Picks one of the _GameOver children, where ReadGameOverMessage placed the
                    // parsed game-over pages.
                    int _RandomIndex = UnityEngine.Random.Range(0, _GameOver.transform.childCount);
                    _Queue.Add(_GameOver.transform.GetChild(_RandomIndex).GetComponent<Adventure_Command_Talk>());
                    switch (UnityEngine.Random.Range(0, 3))
                    {
                        case 0:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = Hero.Instance.CV.Dead;
                            break;
                        case 1:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = Hero.Instance.CV.Dead2;
                            break;
                        case 2:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = Hero.Instance.CV.Dead3;
                            break;
                    }
                    SingletonManager<SoundManager>.Instance.VoiceAudio.Play();
                    ShowMessage();
                    _GameOver.Play("GameOver");
                    _Animator.SetBool("IsAdventure", true);

                }
                else
                {
                    // No new pages and not dead: go straight to the menu.
                    _GameEnd();
                }
            }

        }).AddTo(this);

        // Resets the counters and builds the first stage and enemy objects.
        Init();

    }

    /// <summary>
    /// Tears down the run: it stops the BGM, destroys the enemies, bullet pool and current bullet
    /// object, hides the hero's sprites and switches the animator to the menu. It then adds this
    /// run's points to the saved total.
    /// </summary>
    public void _GameEnd()
    {
        SingletonManager<SoundManager>.Instance.BGMAudio.Stop();
        GameObject.Destroy(Enemies);
        GameObject.Destroy(UbhObjectPool.Instance.gameObject);
        GameObject.Destroy(EnemyBase.CurrentBulletHellObject);
        foreach (var v in Hero.Instance.gameObject.GetComponentsInChildren<SpriteRenderer>())
        {
            v.gameObject.SetActive(false);
        }
        var action =this._Animator.gameObject.GetComponentInChildren<MenuAction>();
        action.ShowPresent();

        this._Animator.Play("MenuClip");
        this._Animator.SetBool("IsMenu", true);
		int showResult = PlayerPrefs.GetInt ("ShowResult", 0);
        // Shows an interstitial ad only when the ShowResult count mod 5 is 2 (2, 7, 12, …) outside
        // the first tutorial; the count is not changed here.
        if (showResult % 5 == 2 && Hero.Instance.FirstTutorial == false)
        {
            AdfurikunUtility.instance.showIntersAd(_AdfuriCallback, 0);
        }

        // The saved total is a string parsed as a long and capped at 999999999. For example, a
        // saved 999999000 plus 2000 from this run is stored as 999999999.
        var point = long.Parse( PlayerPrefs.GetString("Point", "0"));
        if (point + PointUIManager.Instance.Point.Value > 999999999)
        {
            PlayerPrefs.SetString("Point", 999999999.ToString());
            if (DebugMode.Instance != null)
            {
                DebugMode.Instance.Pts.text = 999999999.ToString();
            }
        }
        else
        {
            PlayerPrefs.SetString("Point", (point + PointUIManager.Instance.Point.Value).ToString());
            if (DebugMode.Instance != null)
            {
                DebugMode.Instance.Pts.text = (point + PointUIManager.Instance.Point.Value).ToString();
            }
        }
        PlayerPrefs.Save ();
        // MinePointManager receives the total from before this run. Two seconds later it receives
        // this run's points as SubtractionPoint.
        MinePointManager.Instance.Point.SetValueAndForceNotify(point);
        // Uses real time because the time-up handler sets timeScale to 0.
        Observable.Timer(System.TimeSpan.FromSeconds(2), Scheduler.MainThreadIgnoreTimeScale)
            .Subscribe(_ =>
            {
                MinePointManager.Instance.SubtractionPoint.SetValueAndForceNotify(PointUIManager.Instance.Point.Value);
            });
    }

    /// <summary>
    /// シーケンスを進める
    /// </summary>
    void _SequenceUpdate()
    {

        // Nothing changes until at least one threshold lies strictly below the gauge value.
        int Check = Waves.Where(y => y < GetEcstacyPoint.Value).Count();

        if (Check > 0)
        {
            long LatestWave = Waves.Where(y => y < GetEcstacyPoint.Value).Max();

            // The highest passed threshold must have reached the current requirement, assuming
            // Waves is in ascending order.
            if (LatestWave >= RequireWave)
            {
                // The next threshold index is the passed count plus one. For example, if seven are
                // passed, _Sequence is 8, RequireWave is Waves[7], ParentWave is Waves[6], Stage
                // is 7/6+1 = 2 and Wave is 7%6+1 = 2.
                _Sequence = Waves.Where(y => y < GetEcstacyPoint.Value).Count();
                _Sequence += 1;

                // Once every threshold is passed, the gauge is forced full and both limits are
                // raised to 9999999999 so the gauge subscription stops firing. Stage 7 makes the
                // tap handler set every clear flag, and setting TimeUp runs the time-up handler.
                if (_Sequence > Waves.Count)
                {
                    MPUIManager_Fix.Instance.ForceMaxGauge = true;
                    RequireWave = 9999999999;
                    ParentWave = 9999999999;
                    Stage = 7;
                    Wave = 7;
                    TimerManager.TimeUp.Value = true;
                }
                else
                {
                    RequireWave = Waves[_Sequence - 1];
                    // _Sequence is at least 2 here because Check > 0, so the index is never
                    // negative.
                    ParentWave = Waves[_Sequence - 2];
                    Stage = ((_Sequence - 1) / 6) + 1;
                    Wave = ((_Sequence - 1) % 6) + 1;
                    if (DebugMode.Instance != null)
                    {
                        DebugMode.Instance.Wave.text = Wave.ToString();
                        DebugMode.Instance.Stage.text = Stage.ToString();
                        DebugMode.Instance.HitCount = 0;
                    }

                    // Hides every stage and enemy child, then shows the one at index Stage-1; each
                    // parent needs at least one child per stage.
                    foreach ( var enemies in Enemies.transform )
                    {
                        ((Transform)enemies).gameObject.SetActive(false);
                    }
                    foreach ( var stage in Stages.transform )
                    {
                        ((Transform)stage).gameObject.SetActive(false);
                    }
                    this.Stages.transform.GetChild(Stage - 1).gameObject.SetActive(true);
                    this.Enemies.transform.GetChild(Stage - 1).gameObject.SetActive(true);
                }

            }
        }
    }

    /// <summary>
    /// Startメソッド
    /// </summary>
    void Start()
    {
        //ゲームオーバー時に自機撃墜したらタイマーストップ
        Hero.Instance.IsDead.Where(x => x == true)
            .Subscribe(x =>
            {
                // Dying sets TimeUp, so the same time-up path runs. It takes the game-over branch
                // only if no new story pages were reached.
                TimerManager.TimeUp.Value = true;

            });
    }

    /// <summary>
    /// 各常数の初期化
    /// </summary>
    public void Init()
    {
        // Resets the counters and rebuilds the stage and enemy objects. It is also called from
        // Awake after the subscriptions exist.
        Stage = 1;
        Wave = 1;
        _Sequence = 1;
        ParentWave = 0;
        RequireWave = Waves.Min();
        // Forces a notification even if the value is already 0. The gauge filter passes 0 only if
        // the smallest threshold is 0 or below.
        GetEcstacyPoint.SetValueAndForceNotify(0);

        if (Stages != null)
        {
            Destroy(Stages);
        }
        if (Enemies != null)
        {
            Destroy(Enemies);
        }

        // Fresh copies replace the references. Only child 0 is switched on for stage 1; the other
        // children keep their prefab state.
        Enemies = Instantiate(Resources.Load("Prefabs/Enemies"), Vector3.zero, Quaternion.identity) as GameObject;
        Enemies.transform.GetChild(0).gameObject.SetActive(true);
        Stages = Instantiate(Resources.Load("Prefabs/BackGround"), Vector3.zero, Quaternion.identity) as GameObject;
        Stages.transform.GetChild(0).gameObject.SetActive(true);

        if (DebugMode.Instance != null)
        {
            DebugMode.Instance.Wave.text = AdventureManager_Fix.Instance.Wave.ToString();
            DebugMode.Instance.Stage.text = AdventureManager_Fix.Instance.Stage.ToString();
        }

    }

    /// <summary>
    /// Splits a stage text on "$wave1"–"$wave6" into chunks, and each chunk's blank-line-separated
    /// blocks become pages sharing one Sequence. Empty pieces are dropped, so the order of the
    /// chunks, not the marker digit, decides the number. For example, stage 2 chunks get 7, 8, and
    /// so on up to 12.
    /// </summary>
    void ReadMessage(TextAsset asset, Sprite graphic, int stage)
    {
        // プレハブ読み込み
        var node = Resources.Load("Prefabs/Adventure/AdventureNode") as GameObject;
        int i = (stage - 1) * 6 + 1;
        asset.text.Split(new string[] { "$wave1", "$wave2", "$wave3", "$wave4", "$wave5", "$wave6" }, StringSplitOptions.RemoveEmptyEntries).ToList()
            .ForEach(x =>
            {
                x.Split(new string[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries).ToList()
                .ForEach(x2 =>
                {
                    GameObject obj = Instantiate(node, Vector3.zero, Quaternion.identity) as GameObject;
                    var comp = obj.GetComponent<Adventure_Command_Talk>();
                    comp.Sequence = i;
                    comp.Graphic = graphic;
                    StringBuilder sb = new StringBuilder();
                    x2.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList()
                        .ForEach(y =>
                        {
                            // Line prefixes: "@" sets the name, "#big " adds size-50 text, "#se "
                            // loads Sounds/<name>, "#shake" sets the flag, and any other line is
                            // body text. A later "@" or "#se " line in the same block replaces the
                            // earlier value.
                            if (y.StartsWith("@"))
                            {
                                comp.Name = y.Substring(1);
                            }
                            else if (y.StartsWith("#big "))
                            {
                                sb.Append("<size=50>").Append(y.Substring(5)).Append("</size>").Append("\n");
                            }
                            else if (y.StartsWith("#se "))
                            {
                                AudioClip sound = Resources.Load("Sounds/" + y.Substring(4)) as AudioClip;
                                comp.Sound = sound;
                            }
                            else if (y.StartsWith("#shake"))
                            {
                                comp.IsShake = true;
                            }
                            else
                            {
                                sb.Append(y).Append("\n");
                            }
                        });
                    comp.Message = sb.ToString();
                    // Pages are appended in parse order, which keeps Talks ascending by Sequence.
                    Talks.Add(comp);
                    comp.transform.SetParent(_Node.transform);
                });
                i++;
            });
    }

    /// <summary>
    /// Splits on "$" only, so each piece becomes one page (blank lines stay inside it). Pages get
    /// Sequence 0 and the ex1 portrait, and are parented under _GameOver for random selection.
    /// </summary>
    public void ReadGameOverMessage()
    {
        // プレハブ読み込み
        var node = Resources.Load("Prefabs/Adventure/AdventureNode") as GameObject;
        var asset = Resources.Load("Prefabs/GameOver/gameover_message") as TextAsset;
        asset.text.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries).ToList()
            .ForEach(x =>
            {
                GameObject obj = Instantiate(node, Vector3.zero, Quaternion.identity) as GameObject;
                var comp = obj.GetComponent<Adventure_Command_Talk>();
                comp.Sequence = 0;
                StringBuilder sb = new StringBuilder();
                x.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList()
                    .ForEach(y =>
                    {
                        if (y.StartsWith("@"))
                        {
                            comp.Name = y.Substring(1);
                        }
                        else if (y.StartsWith("#big "))
                        {
                            sb.Append("<size=50>").Append(y.Substring(5)).Append("</size>").Append("\n");
                        }
                        else if (y.StartsWith("#se "))
                        {
                            AudioClip sound = Resources.Load("Sounds/" + y.Substring(4)) as AudioClip;
                            comp.Sound = sound;
                        }
                        else if (y.StartsWith("#shake"))
                        {
                            comp.IsShake = true;
                        }
                        else
                        {
                            sb.Append(y).Append("\n");
                        }
                    });
                comp.Graphic = Resources.Load<Sprite>("CharaGraphic/ex1");
                comp.Message = sb.ToString();
                comp.transform.SetParent(this._GameOver.gameObject.transform);
            });
    }

    /// <summary>
    /// Splits on "$", then on blank lines; every page gets Sequence 36 and is appended to Talks
    /// after the stage pages.
    /// </summary>
    public void ReadEnding()
    {
        GameObject node = Resources.Load("Prefabs/Adventure/AdventureNode") as GameObject;
        var asset = Resources.Load("Prefabs/Stage/stage_allclear_message") as TextAsset;
        asset.text.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries).ToList()
            .ForEach(x =>
            {
                Sprite graphic = Resources.Load<Sprite>("CharaGraphic/ex1");
                x.Split(new string[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries).ToList()
                    .ForEach(x2 =>
                    {
                        GameObject obj = Instantiate(node, Vector3.zero, Quaternion.identity) as GameObject;
                        var comp = obj.GetComponent<Adventure_Command_Talk>();
                        comp.Sequence = 36;
                        StringBuilder sb = new StringBuilder();
                        x2.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList()
                            .ForEach(y =>
                            {
                                if (y.StartsWith("@"))
                                {
                                    comp.Name = y.Substring(1);
                                }
                                else if (y.StartsWith("#big "))
                                {
                                    sb.Append("<size=50>").Append(y.Substring(5)).Append("</size>").Append("\n");
                                }
                                else if (y.StartsWith("#se "))
                                {
                                    AudioClip sound = Resources.Load("Sounds/" + y.Substring(4)) as AudioClip;
                                    comp.Sound = sound;
                                }
                                else if (y.StartsWith("#shake"))
                                {
                                    comp.IsShake = true;
                                }
                                else
                                {
                                    sb.Append(y).Append("\n");
                                }
                            });
                        // A page with no name gets the transparent sprite, so no character shows.
                        if (string.IsNullOrEmpty(comp.Name))
                        {
                            comp.Graphic = Resources.Load<Sprite>("CharaGraphic/transparent");
                        }else
                        {
                            comp.Graphic = Resources.Load<Sprite>("CharaGraphic/ex1");
                        }
                        comp.Message = sb.ToString();
                        Talks.Add(comp);
                        comp.transform.SetParent(_Node.gameObject.transform);
                    });
            });
    }

    /// <summary>
    /// Removes and displays the first queued page; it expects at least one page in the queue.
    /// </summary>
    void ShowMessage()
    {
        Adventure_Command_Talk com = _Queue.First();
        _Queue.Remove(com);

        _Graphic.sprite = com.Graphic;

        if (!string.IsNullOrEmpty(com.Name))
        {
            // A whitespace-only name hides the name box but leaves the fader as it is.
            if (!string.IsNullOrEmpty(com.Name.Trim()))
            {
                _Name.transform.parent.gameObject.SetActive(true);
                _Name.text = com.Name;
            }
            else
            {
                _Name.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            // A page with no name also makes the fader fully transparent, so the tap handler,
            // which needs alpha above 0.2, stops advancing until something raises the alpha again.
            _Fader.color = new Color(0, 0, 0, 0);
            _Name.transform.parent.gameObject.SetActive(false);
        }

        if (!string.IsNullOrEmpty(com.Name))
        {
            _Name.text = com.Name;
        }
        _Text.text = com.Message;

        if (com.Sound != null)
        {
            SingletonManager<SoundManager>.Instance.SEAudio.clip = com.Sound;
            // While the portrait is nearly transparent (alpha 0.2 or below), the sound waits 3
            // seconds and the shake waits 3.5 seconds of real time.
            if (_Graphic.color.a > 0.2f)
            {
                SingletonManager<SoundManager>.Instance.SEAudio.Play();
            }
            else
            {
                SingletonManager<SoundManager>.Instance.SEAudio.PlayDelayed(3f);
            }
        }
        if (com.IsShake)
        {
            if (_Graphic.color.a > 0.2f)
            {
                _Shaker.Play("Shake");
            }
            else
            {
                Observable.Timer(System.TimeSpan.FromSeconds(3.5), Scheduler.MainThreadIgnoreTimeScale)
                    .Subscribe(_ =>
                    {
                        _Shaker.Play("Shake");
                    });
            }
        }
    }

    /// <summary>
    /// _AdfuriCallback, which is this object, is passed to showIntersAd; these handlers only log.
    /// </summary>
    void AdfurikunIntersAdClose(int index)
    {
        UnityEngine.Debug.Log("AdfurikunIntersAdClose");
    }

    void AdfurikunIntersAdCustomClose(int index)
    {
        UnityEngine.Debug.Log("AdfurikunIntersAdCustomClose");
    }

    void AdfurikunIntersAdNotDisplayed(int index)
    {
        UnityEngine.Debug.Log("AdfurikunIntersAdNotDisplayed");
    }
}
