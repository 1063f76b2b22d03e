/*
 * Drives the player character: it pauses the game until the start button is pressed and then
 * slides the hero along x toward the last touch or click. Hits on the hero's own collider play
 * sounds and subtract damage from Hp, while ecstasy attacks caught by the aura child, or attacks
 * caught by the bomb child, add ecstasy and score. Awake caches the children and the animator
 * before calling Init, which rebuilds every stat from PlayerPrefs and resets the hero for a run.
 * Hp at or below zero marks death and freezes time, and other components reach the hero through
 * the static Instance.
 */
using System;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using UniRx.Triggers;

public class Hero : MonoBehaviour
{
    /// <summary>
    /// Child object whose trigger collects ecstasy attacks; its collider size grows with AuraPower.
    /// </summary>
    public GameObject _Aura { get; private set; }

    public GameObject _Bomb { get; private set; }

    public GameObject _HitCircle { get; private set; }

    public static Hero Instance;

    public LongReactiveProperty Hp;

    public LongReactiveProperty MaxHp;

    public LongReactiveProperty Mp_UpPercent;

    public LongReactiveProperty BombPower;

    /// <summary>
    /// AuraLevel times 0.001, added to the aura collider's base size of 0.04.
    /// </summary>
    public FloatReactiveProperty AuraPower;

    public BoolReactiveProperty IsDead;
    
    public IntReactiveProperty HPLevel;

    public IntReactiveProperty MLevel;

    public IntReactiveProperty AuraLevel;

    public IntReactiveProperty BombLevel;

    private Animator _Animator;

    private Button _StartWindow;

    /// <summary>
    /// Cleared when the bomb is used or the hero dies; Init sets it true except during the first
    /// tutorial.
    /// </summary>
    public BoolReactiveProperty IsBombable;

    public CV CV;

    public Sound Sound;

    /// <summary>
    /// World-space target; only its x drives movement.
    /// </summary>
    Vector3 touchPoint;

    /// <summary>
    /// Shared by the damage and aura handlers, so a voice line plays on every sixth damage hit or
    /// non-tutorial aura pickup, counted together.
    /// </summary>
    int Count;

    public bool FirstTutorial = false;

    /// <summary>
    /// Ecstasy attacks scored by the bomb since the last Init; bomb scoring stops once it reaches
    /// 20.
    /// </summary>
    public int BombCount;

    void OnGUI()
    {

    }

    void Awake()
    {
        // GameObject.Find only returns active objects, so the start window must be active at load;
        // its click plays the decision sound, sets timeScale to 1 and hides the window.
        _StartWindow = GameObject.Find("StartWindow").GetComponent<Button>();
        _StartWindow.OnClickAsObservable().Subscribe(_ =>
        {
            SingletonManager<SoundManager>.Instance.SEAudio.clip = Sound.Decision;
            SingletonManager<SoundManager>.Instance.SEAudio.Play();
            Time.timeScale = 1;
            _StartWindow.gameObject.SetActive(false);
        });

        // The stored flag defaults to 1, so a fresh install starts in tutorial mode.
        if (PlayerPrefs.GetInt("First_Tutorial", 1) == 1)
        {
            FirstTutorial = true;//チュートリアルかどうか
        }

        // Instance and the cached children and animator must be set before Init runs, because Init
        // reads Instance.HPLevel and all of these objects.
        Instance = this;

        // Finds the direct children named Aura, Bomb and HitCircle; Init and the trigger handlers
        // need all three.
        _Aura = transform.FindChild("Aura").gameObject;
        _Bomb = transform.FindChild("Bomb").gameObject;
        _HitCircle = transform.FindChild("HitCircle").gameObject;

        _Animator = GetComponent<Animator>();

        // Starting the target at the current position keeps the hero still until the first input.
        touchPoint = gameObject.transform.position;

        // The game stays paused until the start button restores timeScale 1; the movement stream
        // also idles while paused.
        Time.timeScale = 0;

        //初期化
        Init();

    }

    void Start()
    {
		//初期化
        IsDead.SetValueAndForceNotify(false);

        //TouchAndDrag
		this.UpdateAsObservable().Where(_ => IsDead.Value == false && Time.timeScale > 0 && FirstTutorial == false && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0)).Subscribe(x=> 
		{	
			// Runs each frame only while alive, unpaused, outside the first tutorial and with
			// pointer 0 not over UI. In the macOS editor the target updates on mouse release;
			// elsewhere the first touch updates it as it begins or moves.
			if (Application.platform == RuntimePlatform.OSXEditor)
			{
                if(Input.GetMouseButtonUp(0) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0))
				{
				    touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				}

			}
			else
			{
				if(Input.touchCount > 0)
				{
					Touch touch = Input.GetTouch(0);				
					if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
					{
						touchPoint = Camera.main.ScreenToWorldPoint(touch.position);
					}
				}
			}

           //Move
			if(touchPoint.x != gameObject.transform.position.x)
	        {
		        // Moves a fixed 0.1 units per frame, not scaled by deltaTime, and snaps to the
		        // target once within 0.1, also forcing y to -1 and z to 0. Example: from x 0
		        // toward 0.35 the hero goes to 0.1, 0.2, 0.3, then the 0.05 gap snaps it to 0.35.
		        if(Mathf.Abs(gameObject.transform.position.x - touchPoint.x) <= 0.1f)
		        {
			        //移動し終わる少し手間
			        gameObject.transform.position = new Vector3(touchPoint.x, -1, 0);

		        }
		        else if(gameObject.transform.position.x - touchPoint.x > 0)
		        {
			        gameObject.transform.Translate(new Vector3(-0.1f, 0, 0));
		        }
		        else
		        {
			        gameObject.transform.Translate(new Vector3(+0.1f, 0, 0));
		        }
	        }
        });

        // Only non-ecstasy attacks touching the hero's own collider count as damage; ecstasy
        // attacks are left to the aura handler.
        this.OnTriggerEnter2DAsObservable().Where(x => x.GetComponent<EnemyAttackBase>() != null && x.GetComponent<EnemyAttackBase>().AttackType != AttackType.ECSTACY).Select(x => x.GetComponent<EnemyAttackBase>()).Subscribe(x =>
        {
            // Single-hit attacks are removed on contact: pooled attachments return to the pool,
            // anything else is destroyed.
            if (x.CollisionType == CollisionType.SINGLE)
            {
                if (x is EnemyAttackUbhAttachment)
                {
                    UbhObjectPool.Instance.ReleaseGameObject(x.gameObject, true);
                }
                else
                {
                    Destroy(x.gameObject);
                }
            }
            
            //SE
            switch(x.AttackType)
            {
                // Attack types without a case here keep the previous clip, which is still played
                // below.
                case AttackType.HURT:
                    SingletonManager<SoundManager>.Instance.SEAudio.clip = Sound.Damage;
                    break;
                case AttackType.HOT:
                    SingletonManager<SoundManager>.Instance.SEAudio.clip = Sound.Fire;
                    break;
                case AttackType.COLD:
                    SingletonManager<SoundManager>.Instance.SEAudio.clip = Sound.Ice;
                    break;
                case AttackType.ELECTRIC:
                    SingletonManager<SoundManager>.Instance.SEAudio.clip = Sound.Electric;
                    break;
                case AttackType.ARROW:
                    SingletonManager<SoundManager>.Instance.SEAudio.clip = Sound.Damage;
                    break;
            }

            SingletonManager<SoundManager>.Instance.SEAudio.Play();

                        //voice
            Count++;

            if (Count > 5)
            {
                Count = 0;

                // Integer Random.Range excludes its upper bound, so HURT picks among three clips
                // and HOT, COLD and ELECTRIC among two each.
                switch (x.AttackType)
                {
                    case AttackType.HURT:
                        int dNum = UnityEngine.Random.Range(0, 3);
                        switch (dNum)
                        {
                            case 0:
                                SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Damage;
                                break;
                            case 1:
                                SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Damage2;
                                break;
                            case 2:
                                SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Damage3;
                                break;
                        }
                        break;
                    case AttackType.HOT:
                        int fNum = UnityEngine.Random.Range(0, 2);
                        switch (fNum)
                        {
                            case 0:
                                SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Fire;
                                break;
                            case 1:
                                SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Fire2;
                                break;
                        }
                        break;
                    case AttackType.COLD:
                        int iNum = UnityEngine.Random.Range(0, 2);
                        switch (iNum)
                        {
                            case 0:
                                SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Ice;
                                break;
                            case 1:
                                SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Ice2;
                                break;
                        }
                        break;
                    case AttackType.ELECTRIC:
                        int eNum = UnityEngine.Random.Range(0, 2);
                        switch (eNum)
                        {
                            case 0:
                                SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Electric;
                                break;
                            case 1:
                                SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Electric2;
                                break;
                        }
                        break;
                    case AttackType.ARROW:
                        SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Arrow;
                        break;
                }

                SingletonManager<SoundManager>.Instance.VoiceAudio.Play();
            }

            //ダメージ処理
            Hp.SetValueAndForceNotify(Hp.Value - x.Damage);
        });

        //エクスタシー回収処理
        _Aura.OnTriggerEnter2DAsObservable().Where(x => x.GetComponent<EnemyAttackBase>() != null && x.GetComponent<EnemyAttackBase>().AttackType == AttackType.ECSTACY).Select(x => x.GetComponent<EnemyAttackBase>()).Subscribe(x =>
        {
            // Aura handler for ecstasy attacks entering the aura child's trigger; the debug
            // counters update only when a DebugMode object exists.
            if (DebugMode.Instance != null)
            {
                DebugMode.Instance.HitCount++;
                DebugMode.Instance.HitCount2++;
            }

            SingletonManager<SoundManager>.Instance.SEAudio.clip = Sound.Ecstacy;
            SingletonManager<SoundManager>.Instance.SEAudio.Play();

            //チュートリアルの場合は一発で終了
            if (FirstTutorial)
            {
                SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Dead;
                SingletonManager<SoundManager>.Instance.VoiceAudio.Play();

                // In the first tutorial a single pickup ends the stage: the MP gauge is forced
                // full, the timer is flagged as up and the score is set to 100.
                MPUIManager_Fix.Instance.ForceMaxGauge = true;

                MPUIManager_Fix.Instance.Reload(0);

                TimerManager.TimeUp.Value = true;

                PointUIManager.Instance.Point.SetValueAndForceNotify(100);
            }
            else
            {
                // Ecstasy gained is the attack's value plus Mp_UpPercent tenths of it, truncated
                // to long; Ecstasy 100 with Mp_UpPercent 1 gives 110.
                AdventureManager_Fix.Instance.GetEcstacyPoint.Value += (long)(x.Ecstasy + x.Ecstasy * Mp_UpPercent.Value * 0.1f);

                // Points are the value times (1 + Mp_UpPercent), times (1 + _Sequence × 0.1),
                // divided by 100; Ecstasy 100, Mp_UpPercent 1 and _Sequence 0 give 2. A result of
                // 0 or less still awards 1 point.
                long po = (long)((x.Ecstasy + (x.Ecstasy * Mp_UpPercent.Value)) * (1 + (AdventureManager_Fix.Instance._Sequence * 0.1f)) * 0.01f);
                PointUIManager.Instance.Point.Value += po <= 0 ? 1 : po;

                //受け答え
                Count++;

                if (Count > 5)
                {
                    Count = 0;

                    // Picks uniformly among nine clips, since the upper bound 9 is excluded.
                    int pNum = UnityEngine.Random.Range(0, 9);

                    switch (pNum)
                    {
                        case 0:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Ecstacy;
                            break;
                        case 1:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Ecstacy2;
                            break;

                        case 2:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Ecstacy3;
                            break;

                        case 3:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Ecstacy4;
                            break;

                        case 4:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Ecstacy5;
                            break;

                        case 5:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Ecstacy6;
                            break;

                        case 6:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Ecstacy7;
                            break;
                        case 7:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Ecstacy8;
                            break;
                        case 8:
                            SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Ecstacy9;
                            break;

                    }

                    SingletonManager<SoundManager>.Instance.VoiceAudio.Play();
                    
                }
            }

            //クリア処理
            if (x.CollisionType == CollisionType.SINGLE)
            {
                if (x is EnemyAttackUbhAttachment)
                {
                    UbhObjectPool.Instance.ReleaseGameObject(x.gameObject, true);
                }
                else
                {
                    Destroy(x.gameObject);
                }
            }
        }).AddTo(_Aura);

        //ボム処理
        _Bomb.OnTriggerEnter2DAsObservable().Where(x => x.GetComponent<EnemyAttackBase>() != null).Select(x => x.GetComponent<EnemyAttackBase>()).Subscribe(x =>
        {
            // Bomb handler: every enemy attack touching the bomb's trigger is destroyed, but only
            // ecstasy attacks score, and only while fewer than 20 have scored since Init.
            if (x.AttackType == AttackType.ECSTACY && BombCount < 20)
            {
                //MP計算
                AdventureManager_Fix.Instance.GetEcstacyPoint.Value += (long)(x.Ecstasy + x.Ecstasy * BombPower.Value * 0.1f);

                // Same point formula as the aura, with BombPower in place of Mp_UpPercent, and
                // again at least 1 point per pickup.
                long po = (long)((x.Ecstasy + (x.Ecstasy * BombPower.Value)) * (1 + (AdventureManager_Fix.Instance._Sequence * 0.1f)) * 0.01f);
                PointUIManager.Instance.Point.Value += po <= 0 ? 1 : po;

                BombCount++;
            }

            Destroy(x.gameObject);

        });

        //死んだ時の処理
        Hp.Where(x => x <= 0).Scan((prev, current) => current < 0 ? 0 : current).Subscribe(x =>
        {
            // Runs on every Hp notification at or below zero; Scan passes the first value through
            // and clamps later negatives to 0, but the handler ignores the value either way.
            IsBombable.Value = false;
            IsDead.SetValueAndForceNotify(true);

            //HPのゲージが無くなった場合、animationのモードをアンスケする
            _Animator.SetTimeUpdateMode(UnityEngine.Experimental.Director.DirectorUpdateMode.UnscaledGameTime);

            // The animator's time mode and update mode both switch to unscaled time, so the death
            // animation keeps playing once timeScale drops to 0; Init sets the update mode back to
            // Normal.
            _Animator.SetBool("IsDead", true);

            _Animator.updateMode = AnimatorUpdateMode.UnscaledTime;

            //HPのゲージが無くなった場合、画面全体を止める
            Time.timeScale = 0;

        });

        // In the first tutorial the start window stays hidden until tutorial 1 reports completion;
        // otherwise the tutorial object is destroyed.
        if (FirstTutorial)
        {
            _StartWindow.gameObject.SetActive(false);

            TutorialManager.Instance.ShowTutorial(1, () =>
            {
                _StartWindow.gameObject.SetActive(true);//チュートリアルを終わらせてから処理
            });
        }
        else
        {
            Destroy(TutorialManager.Instance.gameObject);
        }
    }

    /// <summary>
    /// ボタンクリック処理（ボムを使う）
    /// </summary>
    public void OnClickBomb()
    {
        // Clears IsBombable, starts the bomb child's Hero_Bomb animation and plays one of three
        // voice clips chosen at random.
        var image = _Bomb.GetComponent<Animator>();
        IsBombable.SetValueAndForceNotify(false);
        image.Play("Hero_Bomb");

        int Num = UnityEngine.Random.Range(0, 3);

        switch (Num)
        {
            case 0:
                SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Bomb;
                break;

            case 1:
                SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Bomb2;
                break;

            case 2:
                SingletonManager<SoundManager>.Instance.VoiceAudio.clip = CV.Bomb3;
                break;
        }

        SingletonManager<SoundManager>.Instance.VoiceAudio.Play();
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Init()
    {
		//バグ防止
        var TimerObj = GameObject.Find("UbhTimer");

        // Removes leftover UbhTimer and UbhBulletManager objects, if present, before the run
        // starts.
        if (TimerObj != null)
        {
            Destroy(TimerObj);
        }

        var BulletObj = GameObject.Find("UbhBulletManager");

        if (BulletObj != null)
        {
            Destroy(BulletObj);
        }

        // Undoes the unscaled update mode set on death, so after a repeated Init animation follows
        // timeScale again.
        _Animator.updateMode = AnimatorUpdateMode.Normal;

        //BGM再生
        var clip = Resources.Load<AudioClip>("Sounds/battle_01");

        SingletonManager<SoundManager>.Instance.BGMAudio.clip = clip;
        SingletonManager<SoundManager>.Instance.BGMAudio.loop = true;
        SingletonManager<SoundManager>.Instance.BGMAudio.Play();

        //Voice読み込み（VoiceChangerで変えられるやつ）
        var Voicefab = Resources.Load<GameObject>("Prefabs/Voices/" + PlayerPrefs.GetString("Voice", "Default"));
        // The voice prefab is chosen by the stored Voice name, defaulting to Default.
        CV = Voicefab.GetComponent<CV>();

        //SE読み込み(固定)
        var Soundfab = Resources.Load<GameObject>("Prefabs/Sound/SE");
        Sound = Soundfab.GetComponent<Sound>();

        foreach (var child in this.gameObject.GetComponentsInChildren<SpriteRenderer>())
        {
            child.gameObject.SetActive(true);
        }

        // Each level is rebuilt from scratch: stored base level (default 1), plus 10 per point of
        // its own bonus key, plus 10 per point of ALL_P. Example: HPLevel 3, HPLevel_P 1 and ALL_P
        // 0 give 13.
        HPLevel.SetValueAndForceNotify(PlayerPrefs.GetInt("HPLevel", 1));
        MLevel.SetValueAndForceNotify(PlayerPrefs.GetInt("MLevel", 1));
        AuraLevel.SetValueAndForceNotify(PlayerPrefs.GetInt("AuraLevel", 1));
        BombLevel.SetValueAndForceNotify(PlayerPrefs.GetInt("BombLevel", 1));

        HPLevel.Value += PlayerPrefs.GetInt("HPLevel_P", 0) * 10;//強化値
        MLevel.Value += PlayerPrefs.GetInt("MLevel_P", 0) * 10;//強化値
        AuraLevel.Value += PlayerPrefs.GetInt("AuraLevel_P", 0) * 10;//強化値
        BombLevel.Value += PlayerPrefs.GetInt("BombLevel_P", 0) * 10;//強化値

        HPLevel.Value += PlayerPrefs.GetInt("ALL_P", 0) * 10;
        MLevel.Value += PlayerPrefs.GetInt("ALL_P", 0) * 10;
        AuraLevel.Value += PlayerPrefs.GetInt("ALL_P", 0) * 10;
        BombLevel.Value += PlayerPrefs.GetInt("ALL_P", 0) * 10;

        Debug.Log("HP -> " + PlayerPrefs.GetInt("HPLevel_P", 0) + " x 10");
        Debug.Log("M -> " + PlayerPrefs.GetInt("MLevel_P", 0) + " x 10");
        Debug.Log("Aura -> " + PlayerPrefs.GetInt("AuraLevel_P", 0) + " x 10");
        Debug.Log("Bomb -> " + PlayerPrefs.GetInt("BombLevel_P", 0) + " x 10");
        Debug.Log("ALL -> " + PlayerPrefs.GetInt("ALL_P", 0) + " x 10");

        // MaxHp is 8 + 2 × HPLevel, so level 1 gives 10 and level 13 gives 34; Hp then refills to
        // the new maximum.
        MaxHp.Value = 10 + (Instance.HPLevel.Value * 2) - 2;
        Hp.Value = MaxHp.Value;

        // Mp_UpPercent equals MLevel and BombPower equals BombLevel; they scale aura and bomb
        // rewards in the trigger handlers.
        Mp_UpPercent.Value = (MLevel.Value * 1);

        AuraPower.Value = (AuraLevel.Value * 0.001f);

        BombPower.Value = (BombLevel.Value * 1);

        // The death flag and animator bool are reset only if the hero was dead, so a first Init
        // sends no IsDead notification.
        if (IsDead.Value == true)
        {
            IsDead.SetValueAndForceNotify(false);
            _Animator.SetBool("IsDead", false);
        }

        _Bomb.SetActive(true);
        // Resetting BombCount reopens the 20-pickup bomb scoring limit.
        BombCount = 0;

		//ボムのゲージ全体を表示
        foreach (Transform child in _Bomb.transform)
        {
            child.gameObject.SetActive(true);
        }

		//ボム演出停止
        var animator = _Bomb.GetComponent<Animator>();
        // Playing the Empty state cancels any bomb animation left over from a previous run.
        animator.Play("Empty");
        
        //スタートボタン戻す
        _StartWindow.gameObject.SetActive(true);
        IsBombable.SetValueAndForceNotify(FirstTutorial == false ? true : false);

		//オーラの色を戻す
        _Aura.SetActive(true);
        // Restores the aura tint, then sizes the square collider from AuraPower: AuraLevel 10
        // gives 0.04 + 0.01 = 0.05 per side.
        _Aura.GetComponent<SpriteRenderer>().color = Color.white;
        _HitCircle.SetActive(true);

		//オーラの範囲広がる
        _Aura.GetComponent<BoxCollider2D>().size = new Vector2(0.04f + AuraPower.Value, 0.04f + AuraPower.Value);

        //デバッグ表記
        if(DebugMode.Instance != null)
        {
            // Debug labels show the final levels after bonuses and the stored Point string.
            DebugMode.Instance.HP.text = HPLevel.Value.ToString();
            DebugMode.Instance.M.text = MLevel.Value.ToString();
            DebugMode.Instance.Aura.text = AuraLevel.Value.ToString();
            DebugMode.Instance.Bomb.text = BombLevel.Value.ToString();
            DebugMode.Instance.Pts.text = PlayerPrefs.GetString("Point","0");
        }

    }

    /// <summary>
    /// Recomputes AuraPower from the current AuraLevel and applies the same collider size formula
    /// as Init, for use after AuraLevel changes outside Init.
    /// </summary>
    public void AuraSizeChange()
    {
        //レベルを上げたときに拡張
        AuraPower.Value = (AuraLevel.Value * 0.001f);

		//オーラの範囲広がる
        _Aura.GetComponent<BoxCollider2D>().size = new Vector2(0.04f + AuraPower.Value, 0.04f + AuraPower.Value);
    }
}
