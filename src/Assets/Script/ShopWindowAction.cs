/*
 * Runs an upgrade shop for four stats whose prices rise with each purchase, along with voice
 * selection and a button that opens the item store. Awake wires every button and sets up a
 * per-frame loop. While the parent Animator's IsShopping flag is true, that loop recomputes prices
 * and level labels and enables only the affordable buttons. Purchase handlers charge the prices
 * that loop last wrote, so they spend what the labels show. Purchase counts, price bases, levels
 * and the point balance are kept in PlayerPrefs and saved on each purchase, while a tutorial
 * drives the shop through the callbacks from CreateCallback and CreateEndCallback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine.UI;

public class ShopWindowAction : MonoBehaviour {

	/// <summary>
	/// Set in Awake; the last shop to wake is the one reachable here.
	/// </summary>
	public static ShopWindowAction Instance;

	Button _BackButton;
	Button _CoinButton;

	public GameObject ShopContent;

	Animator _Animator;

	//消費ポイントマネージャー
	MinePointManager _MinePointManager;
	//テキストMinePoint
	Text _MinePointText;
	Button _LvButton;
	Button _MButton;
	Button _AuraButton;
	Button _BombButton;
	Text _HPText;
	Text _MText;
	Text _AuraText;
	Text _BombText;
	Text _HPPtText;
	Text _MPtText;
	Text _AuraPtText;
	Text _BombPtText;
	Text _V1;
	Text _V2;
	/// <summary>
	/// Current price of one HP upgrade. It starts at 100 and is overwritten each shop frame from
	/// the stored base and purchase count, then read by the HP purchase handler; the other three
	/// prices follow the same pattern.
	/// </summary>
	int HPBuyPoint = 100;
	int MBuyPoint = 100;
	int AuraBuyPoint = 100;
	int BombBuyPoint = 100;

	/// <summary>
	/// Purchases made so far per stat, mirrored from PlayerPrefs. They raise prices, cap buying at
	/// 998, and unlock the back button once any of them is above zero.
	/// </summary>
	int HPBuyCount;
	int MBuyCount;
	int AuraBuyCount;
	int BombBuyCount;

	/// <summary>
	/// True while the tutorial demo runs, which stops the per-frame loop from setting stat and back
	/// button states so the tutorial callbacks keep control.
	/// </summary>
	bool IsDemo;

	public void Start(){

		//不正チェック用
		if (!Hero.Instance.FirstTutorial) {
			// Start runs after Awake, so these counts are in place before the first shop frame;
			// during the first tutorial they start from zero instead of the stored values.
			HPBuyCount = PlayerPrefs.GetInt ("HPPtsBuyCount", 0);
			MBuyCount = PlayerPrefs.GetInt ("MPtsBuyCount", 0);
			AuraBuyCount = PlayerPrefs.GetInt ("AuraPtsBuyCount", 0);
			BombBuyCount = PlayerPrefs.GetInt ("BombPtsBuyCount", 0);
		}
		else{
			HPBuyCount = 0;
			MBuyCount = 0;
			AuraBuyCount = 0;
			BombBuyCount = 0;
		}

	}


	/// <summary>
	/// Its movement type is switched to Unrestricted when the tutorial demo starts and back to
	/// Elastic when it ends.
	/// </summary>
	ScrollRect Scroller;

	void Awake () {

		Instance = this;
		
		// Single throws unless exactly one child Button is named Back.
		_BackButton = GetComponentsInChildren<Button>().Where(x => x.name == "Back").Single();
		_Animator = GetComponentInParent<Animator>();
		Scroller = GetComponentInChildren<ScrollRect>();
		
		// Closing clears IsShopping, which also stops the per-frame loop below.
		_BackButton.OnClickAsObservable().Subscribe (_ => {
			SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Cancel;
			SingletonManager<SoundManager>.Instance.SEAudio.Play();
			_Animator.SetBool("IsShopping", false);

			// In the first tutorial, leaving the shop enables the item store button and hides the
			// back button's image. After 1.5 seconds that ignore time scale, it shows the retry
			// button's image.
			if(Hero.Instance.FirstTutorial)
			{
				_CoinButton.interactable = true;
				_BackButton.GetComponentInChildren<RawImage>().color = new Color(1,1,1,0);

				Observable.Timer(TimeSpan.FromSeconds(1.5),Scheduler.MainThreadIgnoreTimeScale).Subscribe(__ => {
					MenuAction.Instance._RetryButton.GetComponentInChildren<RawImage>().color = new Color(1,1,1,1);
				});
			}
		});

		_MinePointText = GetComponentsInChildren<Text>().Where(x => x.name == "MinePoints").Single();
		_MinePointManager = GameObject.Find ("HUDUI").GetComponent<MinePointManager>();
		//値が変化したら表示変更
		_MinePointManager.Point.Subscribe (x => {
			_MinePointText.text = x.ToString();
		});


		//HP
		var HPRoot = ShopContent.transform.FindChild("HP");
		// Each stat row is expected to hold its level label as the first Text, its price label as
		// the second, and its purchase button as the first Button.
		_HPText = HPRoot.GetComponentInChildren<Text>();
		_HPPtText = HPRoot.GetComponentsInChildren<Text>()[1];
		_LvButton = HPRoot.GetComponentInChildren<Button>();
		// A purchase stores the price just paid as the new price base before counting it, so the
		// next price compounds. Example for HP: base 100 and count 0 give 100; after buying, base
		// 100 and count 1 give 102; after another, base 102 and count 2 give 106. The handler does
		// not check the balance itself; the per-frame loop disables the button when Point is below
		// the price.
		_LvButton.OnClickAsObservable().Subscribe (x => {
			//常に決定
			SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Decision;
			SingletonManager<SoundManager>.Instance.SEAudio.Play();
			PlayerPrefs.SetInt("ParentBuyHPPoint", HPBuyPoint);
			// Hero level and stored level are raised separately; the shop label reads only the
			// stored one.
			Hero.Instance.HPLevel.SetValueAndForceNotify (Hero.Instance.HPLevel.Value + 1);
			PlayerPrefs.SetInt ("HPLevel", PlayerPrefs.GetInt ("HPLevel", 1) + 1);
			PlayerPrefs.SetInt ("HPPtsBuyCount", PlayerPrefs.GetInt ("HPPtsBuyCount", 0) + 1);
			HPBuyCount = PlayerPrefs.GetInt ("HPPtsBuyCount", 0);
			// Forced notify updates the point label even if the value repeats, and the new balance
			// is stored as a string under Point.
			_MinePointManager.Point.SetValueAndForceNotify (_MinePointManager.Point.Value - HPBuyPoint);
			PlayerPrefs.SetString ("Point", _MinePointManager.Point.Value.ToString());

			PlayerPrefs.Save();

			// Runs after the count rises while the back button may still be disabled, so the first
			// tutorial purchase can trigger the follow-up step.
			ShowTutorial5();
		});

		//M
		var MRoot = ShopContent.transform.FindChild("M");
		_MText = MRoot.GetComponentInChildren<Text>();
		_MPtText = MRoot.GetComponentsInChildren<Text>()[1];
		_MButton = MRoot.GetComponentInChildren<Button>();
		// Same flow as the HP row, using the M keys and price.
		_MButton.OnClickAsObservable().Subscribe (x => {
			//常に決定
			SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Decision;
			SingletonManager<SoundManager>.Instance.SEAudio.Play();
			PlayerPrefs.SetInt("ParentBuyMPoint", MBuyPoint);
			Hero.Instance.MLevel.SetValueAndForceNotify (Hero.Instance.MLevel.Value + 1);
			PlayerPrefs.SetInt ("MLevel", PlayerPrefs.GetInt ("MLevel", 1) + 1);
			PlayerPrefs.SetInt ("MPtsBuyCount", PlayerPrefs.GetInt ("MPtsBuyCount", 0) + 1);
			MBuyCount = PlayerPrefs.GetInt ("MPtsBuyCount", 0);
			_MinePointManager.Point.SetValueAndForceNotify (_MinePointManager.Point.Value - MBuyPoint);
			PlayerPrefs.SetString ("Point", _MinePointManager.Point.Value.ToString());

			PlayerPrefs.Save();

			ShowTutorial5();
		});

		//Aura
		var AuraRoot = ShopContent.transform.FindChild("Aura");
		_AuraText = AuraRoot.GetComponentInChildren<Text>();
		_AuraPtText = AuraRoot.GetComponentsInChildren<Text>()[1];
		_AuraButton = AuraRoot.GetComponentInChildren<Button>();
		// Same flow as the HP row, but its price grows by 1.5 per purchase, truncated.
		_AuraButton.OnClickAsObservable().Subscribe (x => {
			//常に決定
			SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Decision;
			SingletonManager<SoundManager>.Instance.SEAudio.Play();
			PlayerPrefs.SetInt("ParentBuyAuraPoint", AuraBuyPoint);
			Hero.Instance.AuraLevel.SetValueAndForceNotify (Hero.Instance.AuraLevel.Value + 1);
			PlayerPrefs.SetInt ("AuraLevel", PlayerPrefs.GetInt ("AuraLevel", 1) + 1);
			PlayerPrefs.SetInt ("AuraPtsBuyCount", PlayerPrefs.GetInt ("AuraPtsBuyCount", 0) + 1);
			AuraBuyCount = PlayerPrefs.GetInt ("AuraPtsBuyCount", 0);
			_MinePointManager.Point.SetValueAndForceNotify (_MinePointManager.Point.Value - AuraBuyPoint);
			PlayerPrefs.SetString ("Point", _MinePointManager.Point.Value.ToString());

			PlayerPrefs.Save();

			ShowTutorial5();
		});

		//Bomb
		var BombRoot = ShopContent.transform.FindChild("Bomb");
		_BombText = BombRoot.GetComponentInChildren<Text>();
		_BombPtText = BombRoot.GetComponentsInChildren<Text>()[1];
		_BombButton = BombRoot.GetComponentInChildren<Button>();
		// Same flow as the Aura row, using the Bomb keys.
		_BombButton.OnClickAsObservable().Subscribe (x => {
			//常に決定
			SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Decision;
			SingletonManager<SoundManager>.Instance.SEAudio.Play();
			PlayerPrefs.SetInt("ParentBuyBombPoint", BombBuyPoint);
			Hero.Instance.BombLevel.SetValueAndForceNotify (Hero.Instance.BombLevel.Value + 1);
			PlayerPrefs.SetInt ("BombLevel", PlayerPrefs.GetInt ("BombLevel", 1) + 1);
			PlayerPrefs.SetInt ("BombPtsBuyCount", PlayerPrefs.GetInt ("BombPtsBuyCount", 0) + 1);
			BombBuyCount = PlayerPrefs.GetInt ("BombPtsBuyCount", 0);
			_MinePointManager.Point.SetValueAndForceNotify (_MinePointManager.Point.Value - BombBuyPoint);
			PlayerPrefs.SetString ("Point", _MinePointManager.Point.Value.ToString());

			PlayerPrefs.Save();

			ShowTutorial5();
		});

		//アイテムショップへ
		_CoinButton = ShopContent.transform.FindChild("PhsWindow").gameObject.GetComponentInChildren<Button> ();
		_CoinButton.OnClickAsObservable().Subscribe (_ => {
			SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Decision;
			SingletonManager<SoundManager>.Instance.SEAudio.Play();
			AppC.ItemStore.OpenItemStoreView();
		});

		//Voice (Default)
		var vc = ShopContent.transform.FindChild("Voice").gameObject.GetComponentInChildren<Button> ();
		_V1 = vc.GetComponentsInChildren<Text>()[1];
		// Choosing a voice only stores its key; the per-frame loop marks the stored choice by
		// enabling that row's second Text.
		vc.OnClickAsObservable().Subscribe (x => {
			//常に決定
			SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Decision;
			SingletonManager<SoundManager>.Instance.SEAudio.Play();
			PlayerPrefs.SetString("Voice", "Default");
			PlayerPrefs.Save();
		});
		//voice2
		var vc2 = ShopContent.transform.FindChild("Voice2").gameObject.GetComponentInChildren<Button> ();
		_V2 = vc2.GetComponentsInChildren<Text> ()[1];
		// This button's row is shown only while the t_voice item count is above zero.
		vc2.OnClickAsObservable ().Subscribe (x => {
			//常に決定
			SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Decision;
			SingletonManager<SoundManager>.Instance.SEAudio.Play();
			PlayerPrefs.SetString ("Voice", "Voice1");
			PlayerPrefs.Save();
		});

		//ショップ表示中は常に監視
		this.UpdateAsObservable().Where(_ => _Animator.GetBool("IsShopping")).Subscribe (_ => {

			var P = _MinePointManager.Point.Value;
			var LvB = PlayerPrefs.GetInt("ParentBuyHPPoint", 100) + HPBuyCount * 2;
			var MB = PlayerPrefs.GetInt("ParentBuyMPoint", 100) + MBuyCount * 2;
			// Aura and Bomb add 1.5 per purchase, truncated toward zero: 3 purchases add (int)4.5,
			// which is 4.
			var AB = PlayerPrefs.GetInt("ParentBuyAuraPoint", 100) + (int)(AuraBuyCount * 1.5f);
			var BB = PlayerPrefs.GetInt("ParentBuyBombPoint", 100) + (int)(BombBuyCount * 1.5f);

			var hplv = 0;
			var mlv = 0;
			var auralv = 0;
			var bomblv = 0;
			
			// Each owned status item adds 10 to the displayed level of its stat, and each
			// status_all item adds 10 to all four. Example: stored HPLevel 3 with two status_hp
			// and one status_all shows Lv:33. These bonuses change only the labels, not the stored
			// levels.
			if(AppC.ItemStore.GetItemCount("status_hp") >= 0) {
				hplv += AppC.ItemStore.GetItemCount("status_hp") * 10;
			}
			if(AppC.ItemStore.GetItemCount("status_m") >= 0) {
				mlv += AppC.ItemStore.GetItemCount("status_m") * 10;
			}
			if(AppC.ItemStore.GetItemCount("status_aura") >= 0) {
				auralv += AppC.ItemStore.GetItemCount("status_aura") * 10;
			}
			if(AppC.ItemStore.GetItemCount("status_bomb") >= 0) {
				bomblv += AppC.ItemStore.GetItemCount("status_bomb") * 10;
			}
			
			if(AppC.ItemStore.GetItemCount("status_all") >= 0) {
				hplv += AppC.ItemStore.GetItemCount("status_all") * 10;
				mlv += AppC.ItemStore.GetItemCount("status_all") * 10;
				auralv += AppC.ItemStore.GetItemCount("status_all") * 10;
				bomblv += AppC.ItemStore.GetItemCount("status_all") * 10;
			}

			_HPText.text = String.Format("Lv:{0:D}", PlayerPrefs.GetInt("HPLevel", 1) + hplv);
			_MText.text = String.Format("Lv:{0:D}",  PlayerPrefs.GetInt("MLevel", 1) + mlv);
			_AuraText.text = String.Format("Lv:{0:D}", PlayerPrefs.GetInt("AuraLevel", 1) + auralv);
			_BombText.text = String.Format("Lv:{0:D}",  PlayerPrefs.GetInt("BombLevel", 1) + bomblv);
			// Written back so the purchase handlers charge exactly the price being shown.
			HPBuyPoint = LvB;
			MBuyPoint = MB;
			AuraBuyPoint = AB;
			BombBuyPoint = BB;
			_HPPtText.text = (LvB) + "pt";
			_MPtText.text = (MB) + "pt";
			_AuraPtText.text = (AB) + "pt";
			_BombPtText.text = (BB) + "pt";

			if(!IsDemo)
			{

				// A stat button is enabled only when the balance covers its price and fewer than
				// 998 of that stat have been bought.
				_MButton.interactable = (P >= MB && MBuyCount < 998)? true : false; 
				_LvButton.interactable = (P >= LvB && HPBuyCount <998)? true : false;
				_AuraButton.interactable = (P >= AB && AuraBuyCount < 998)? true : false;
				_BombButton.interactable = (P >= BB && BombBuyCount < 998)? true : false;

				// Outside the first tutorial, back stays disabled until at least one stat has been
				// bought. During it, the item store and default voice buttons are disabled.
				if(!Hero.Instance.FirstTutorial)
				{
					vc.interactable = true;
					//強化を行っていない場合は戻るが使えない
					if(HPBuyCount > 0 || MBuyCount > 0 || AuraBuyCount > 0 || BombBuyCount > 0)
					{
						_BackButton.interactable = true;
					}
					else
					{
						_BackButton.interactable = false;
					}
				}
				else
				{
					_CoinButton.interactable = false;
					vc.interactable = false;
				}
			}
			else
			{
				vc.interactable = false;
			}

			//Voice
			vc2.gameObject.SetActive (AppC.ItemStore.GetItemCount ("t_voice") > 0);

			// Any stored value other than Default or Voice1 leaves both marks as they were.
			if(PlayerPrefs.GetString("Voice", "Default") == "Default")
			{
				_V1.enabled = true;
				_V2.enabled = false;
			}
			else if(PlayerPrefs.GetString("Voice", "Default") == "Voice1")
			{
				_V1.enabled = false;
				_V2.enabled = true;
			}
		   

		});
		_MinePointManager.Point.Subscribe (x => {
		});
	}

	/// <summary>
	/// Returns the callback that ends the demo: elastic scrolling comes back and the per-frame loop
	/// again sets button states.
	/// </summary>
	public TutorialManager.TutorialCallback CreateEndCallback()
	{
		var info = new TutorialManager.TutorialCallback(() => {
			Scroller.movementType = ScrollRect.MovementType.Elastic;
			IsDemo = false;
		});
		
		return info;
	}

	/// <summary>
	/// Returns seven callbacks in order: demo start, then one step each for HP, M, Aura, Bomb and
	/// the item store button, then a final step enabling all four stats. Steps three to six each
	/// move the content up 100 and the last moves it down 400, so after all seven it is back where
	/// it started.
	/// </summary>
	public List<TutorialManager.TutorialCallback> CreateCallback()
	{
		List<TutorialManager.TutorialCallback> list = new List<TutorialManager.TutorialCallback>();
		//デモ中
		list.Add(new TutorialManager.TutorialCallback(() => {
			_BackButton.interactable = false;
			_CoinButton.interactable = false;
			IsDemo = true;
			Scroller.movementType = ScrollRect.MovementType.Unrestricted;
		}));
		//HP
		list.Add(new TutorialManager.TutorialCallback(() => {
			_LvButton.interactable = true;
			_MButton.interactable = false;
			_AuraButton.interactable = false;
			_BombButton.interactable = false;
			_CoinButton.interactable = false;
		}));
		//M
		list.Add(new TutorialManager.TutorialCallback(() => {
			_LvButton.interactable = false;
			_MButton.interactable = true;
			_AuraButton.interactable = false;
			_BombButton.interactable = false;
			_CoinButton.interactable = false;
			ShopContent.transform.Translate(new Vector3(0,100,0));
		}));
		//Aura
		list.Add(new TutorialManager.TutorialCallback(() => {
			_LvButton.interactable = false;
			_MButton.interactable = false;
			_AuraButton.interactable = true;
			_BombButton.interactable = false;
			_CoinButton.interactable = false;
			ShopContent.transform.Translate(new Vector3(0,100,0));
		}));
		//Bomb
		list.Add(new TutorialManager.TutorialCallback(() => {
			_LvButton.interactable = false;
			_MButton.interactable = false;
			_AuraButton.interactable = false;
			_BombButton.interactable = true;
			_CoinButton.interactable = false;
			ShopContent.transform.Translate(new Vector3(0,100,0));
		}));
		//アイテムショップ
		list.Add(new TutorialManager.TutorialCallback(() => {
			_LvButton.interactable = false;
			_MButton.interactable = false;
			_AuraButton.interactable = false;
			_BombButton.interactable = false;
			_CoinButton.interactable = true;
			ShopContent.transform.Translate(new Vector3(0,100,0));
		}));
		//Total
		list.Add(new TutorialManager.TutorialCallback(() => {
			_LvButton.interactable = true;
			_MButton.interactable = true;
			_AuraButton.interactable = true;
			_BombButton.interactable = true;
			_CoinButton.interactable = false;
			ShopContent.transform.Translate(new Vector3(0,-400,0));
		}));

		return list;
	}


	/// <summary>
	/// Shows tutorial 5 only during the first tutorial and only while back is disabled; enabling
	/// back here makes later purchases skip it. It also makes the retry button interactable and
	/// shows the back button's image after 1.5 unscaled seconds.
	/// </summary>
	void ShowTutorial5()
	{
		if(Hero.Instance.FirstTutorial && !_BackButton.interactable)
		{
			TutorialManager.Instance.DontDismissTutorial(true);
			TutorialManager.Instance.ShowTutorial(5, null);
			Observable.Timer(TimeSpan.FromSeconds(1.5),Scheduler.MainThreadIgnoreTimeScale).Subscribe(_ => {
				_BackButton.GetComponentInChildren<RawImage>().color = new Color(1,1,1,1);
			});
			MenuAction.Instance._RetryButton.interactable = true;
			_BackButton.interactable = true;
		}
	}
}
