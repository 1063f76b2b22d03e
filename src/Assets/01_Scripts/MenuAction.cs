/*
 * Connects the menu's Retry, Shop, Library and Present buttons to the parent Animator's bool
 * parameters and to sound effects. Every click is ignored while MinePointManager still holds a
 * non-zero SubtractionPoint, meaning earned points are still counting up. Retry can end the first
 * tutorial and copies purchased status item counts into PlayerPrefs. It then resets the timer,
 * Hero and AdventureManager_Fix and leaves the menu state. ShowPresent raises a stored chance by
 * 20 on each call and uses it to decide whether to offer a present. The offered present is worth
 * five times the pending point count plus 100.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class MenuAction : MonoBehaviour {

	/// <summary>
	/// Set in Awake; PresentWindowAction reaches _PresentButton through this reference.
	/// </summary>
	public static MenuAction Instance;

	private Animator _Animator;
	
	private Text _MinePointText;

	private MinePointManager _MinePointManager;

	public	Button _RetryButton;

	public	Button _ShopButton;

	public	Button _LibraryButton;

	public	Button _PresentButton;

	private void Awake () {

		Instance = this;

		_Animator = GetComponentInParent<Animator>();

		// The MinePointManager must sit on the same GameObject as the parent Animator.
		_MinePointManager = _Animator.gameObject.GetComponent<MinePointManager>();
		
		// Single throws unless exactly one child Text is named "MinePoints"; the button lookups
		// below follow the same rule.
		_MinePointText = GetComponentsInChildren<Text>().Where(x => x.name == "MinePoints").Single();

		_RetryButton = GetComponentsInChildren<Button>().Where(x => x.name == "Retry").Single();

		_RetryButton.OnClickAsObservable()
			.Subscribe(_ => 
			{
				// Points still pending in SubtractionPoint make the click do nothing, so Retry
				// cannot interrupt the count-up.
				if(_MinePointManager.SubtractionPoint.Value == 0)
				{
					// Counts retries in PlayerPrefs, starting from 0 when the key is absent.
					PlayerPrefs.SetInt("ShowResult", PlayerPrefs.GetInt("ShowResult",0) + 1);

					MPUIManager_Fix.Instance.ForceMaxGauge = false;

					if(Hero.Instance.FirstTutorial)
					{
						// Alpha 0 makes the button's child RawImage fully transparent.
						_RetryButton.GetComponentInChildren<RawImage>().color = new Color(1,1,1,0);
						
						MPUIManager_Fix.Instance.Reload(0f);

						Hero.Instance.FirstTutorial = false;

						PlayerPrefs.SetInt("First_Tutorial", 0);

						// The first tutorial ends here, so Library and Shop are unlocked again
						// after Start or the shop tutorial disabled them.
						_LibraryButton.interactable = true;
						_ShopButton.interactable = true;

						// TutorialManager is destroyed, so later tutorial calls happen only while
						// FirstTutorial is still true.
						Destroy(TutorialManager.Instance.gameObject);
					}

					Screen.orientation = ScreenOrientation.Portrait;

					Screen.autorotateToPortrait = true;

					// Each level key is written only when the item count is above zero, so a zero
					// count keeps the earlier stored value. For example, a status_hp count of 3
					// stores HPLevel_P = 3.
					if(AppC.ItemStore.GetItemCount("status_hp") > 0)
					{
						PlayerPrefs.SetInt("HPLevel_P", AppC.ItemStore.GetItemCount("status_hp"));
					}

					if(AppC.ItemStore.GetItemCount("status_m") > 0)
					{
						PlayerPrefs.SetInt("MLevel_P", AppC.ItemStore.GetItemCount("status_m"));
					}

					if(AppC.ItemStore.GetItemCount("status_aura") > 0)
					{
						PlayerPrefs.SetInt("AuraLevel_P", AppC.ItemStore.GetItemCount("status_aura"));
					}

					if(AppC.ItemStore.GetItemCount("status_bomb") > 0)
					{
						PlayerPrefs.SetInt("BombLevel_P", AppC.ItemStore.GetItemCount("status_bomb"));
					}

					if(AppC.ItemStore.GetItemCount("status_all") > 0)
					{
						PlayerPrefs.SetInt("ALL_P", AppC.ItemStore.GetItemCount("status_all"));
					}
					
					
					SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Decision;
					SingletonManager<SoundManager>.Instance.SEAudio.Play();

					// SetValueAndForceNotify makes subscribers react even when the value already
					// equals INIT or false.
					TimerManager.Time.SetValueAndForceNotify(TimerManager.INIT);
					TimerManager.TimeUp.SetValueAndForceNotify(false);

					Hero.Instance.Init();

					AdventureManager_Fix.Instance.Init();

					// Clearing both flags moves the Animator out of the menu and adventure states.
					_Animator.SetBool("IsMenu", false);
					_Animator.SetBool("IsAdventure", false);

					// Writes all PlayerPrefs changes made above to disk in one step.
					PlayerPrefs.Save();
				}

			});

		_ShopButton = GetComponentsInChildren<Button>().Where(x => x.name == "Shop").Single();
		_ShopButton.OnClickAsObservable()
			.Subscribe(_ => 
			{
				if(_MinePointManager.SubtractionPoint.Value == 0)
				{
					_Animator.SetBool("IsShopping", true);
					
					SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Decision;
					SingletonManager<SoundManager>.Instance.SEAudio.Play();

					if(Hero.Instance.FirstTutorial)
					{
						Instance._ShopButton.GetComponentInChildren<RawImage>().color = new Color(1,1,1,0);

						_ShopButton.interactable = false;

						// Shows tutorial step 4 and passes the shop window's callbacks, so the
						// tutorial can drive the shop window.
						TutorialManager.Instance.ShowTutorial(4, ShopWindowAction.Instance.CreateEndCallback(), ShopWindowAction.Instance.CreateCallback());
					}
				}
			});

		_LibraryButton = GetComponentsInChildren<Button>().Where(x => x.name == "Library").Single();
		_LibraryButton.OnClickAsObservable()
			.Subscribe(_ => 
			{
				if(_MinePointManager.SubtractionPoint.Value == 0)
				{
					_Animator.SetBool("IsLibrary", true);
					
					SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Decision;
					SingletonManager<SoundManager>.Instance.SEAudio.Play();
				}
			});

		_PresentButton = GetComponentsInChildren<Button>().Where(x => x.name == "Present").Single();
		_PresentButton.OnClickAsObservable()
			.Subscribe(_ => 
			{
				if(_MinePointManager.SubtractionPoint.Value == 0)
				{
					_Animator.SetBool("IsPresent", true);
					
					SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Decision;
					SingletonManager<SoundManager>.Instance.SEAudio.Play();
				}
			});


		// A ReactiveProperty emits its current value on subscribe, so the text is correct from the
		// start.
		_MinePointManager.Point
			.Subscribe(x => 
			{
				_MinePointText.text = x.ToString();
			});


	}

	private void Start () 
	{
		// During the first tutorial only Shop stays usable at the start.
		if(Hero.Instance.FirstTutorial)
		{
			_RetryButton.interactable = false;
			_LibraryButton.interactable = false;
		}
	}

	public void ShowPresent()
	{
		// For example, a stored 80 becomes 100, which is not over 100, so the offer always
		// succeeds because r is 0 to 99. The next call gives 120, which resets to 0, so the offer
		// succeeds only when r is 0.
		int p = PlayerPrefs.GetInt("RewordShowPercent",0);
		p += 20;
		if(p > 100)
		{
			p = 0;
		}
		int r = Random.Range(0, 100);
		Debug.Log("-------- Percent ---------");
		Debug.Log(p + " / " + r);
		PlayerPrefs.SetInt("RewordShowPercent", p);
		PlayerPrefs.Save();

		if(p >= r && !Hero.Instance.FirstTutorial)
		{
			// PointUIManager's Point holds the remaining pending count, so 40 pending points gives
			// 40 × 5 + 100 = 300.
			PresentWindowAction.Instance.Point.SetValueAndForceNotify(PointUIManager.Instance.Point.Value * 5 + 100);
			_PresentButton.interactable = true;
		}
		else
		{
			// Setting 0 also clears PresentWindowAction's IsGot through that class's subscription.
			PresentWindowAction.Instance.Point.SetValueAndForceNotify(0);
			_PresentButton.interactable = false;
		}
	}
}
