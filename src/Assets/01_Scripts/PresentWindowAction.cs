/*
 * Runs the present window. Back closes it, and Movie plays a reward movie once per offered amount.
 * When the network is reachable, the amount is added to the stored "Point" string and queued into
 * MinePointManager's SubtractionPoint to count up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class PresentWindowAction : MonoBehaviour {

	public static PresentWindowAction Instance;

	private Button _BackButton;

	private Button _GetButton;

	public LongReactiveProperty Point = new LongReactiveProperty(0);

	public BoolReactiveProperty IsGot = new BoolReactiveProperty();

	private Animator _Animator;

	private Text _MinePointText;

	public	GameObject	_AdfuriMovieCallback;

	private void Awake () {

		Instance = this;

		_BackButton = GetComponentsInChildren<Button>().Where(x => x.name == "Back").Single();

		_Animator = GetComponentInParent<Animator>();

		_BackButton.OnClickAsObservable()
			.Subscribe(_ => 
			{
				SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Cancel;
				SingletonManager<SoundManager>.Instance.SEAudio.Play();
				
				_Animator.SetBool("IsPresent", false);
			});
		
		_MinePointText = GetComponentsInChildren<Text>().Where(x => x.name == "PresentPoints").Single();

		// Each new offer, even one equal to the last because of forced notify, clears IsGot so it
		// can be claimed once.
		Point.Subscribe(x => {
			_MinePointText.text = x.ToString();
			IsGot.SetValueAndForceNotify(false);
		});

		_GetButton = GetComponentsInChildren<Button>().Where(x => x.name == "Movie").Single();

		// Clicks are dropped after a claim until Point is set again.
		_GetButton.OnClickAsObservable()
			.Where(_ => !IsGot.Value)
			.Subscribe(_ =>
			{
				SingletonManager<SoundManager>.Instance.SEAudio.clip = Hero.Instance.Sound.Decision;
				SingletonManager<SoundManager>.Instance.SEAudio.Play();

				_Animator.SetBool("IsPresent", false);

				MenuAction.Instance._PresentButton.interactable = false;

						AdfurikunMovieRewardUtility.instance.playMovieReward("YOUR_ADFURIKUN_APP_ID");

					IsGot.SetValueAndForceNotify(true);

					// The movie plays and IsGot is set either way; the reward is recorded only
					// when the network is reachable.
					if(Application.internetReachability != NetworkReachability.NotReachable)
					{
						// long.Parse throws if the stored "Point" string is not a number; the
						// default is "0".
						long point = long.Parse(PlayerPrefs.GetString("Point", "0"));
						// Resetting to 0 makes the next ShowPresent call start at 20.
						PlayerPrefs.SetInt("RewordShowPercent", 0);
						PlayerPrefs.SetString("Point", (point + PresentWindowAction.Instance.Point.Value).ToString());
						PlayerPrefs.Save();
						// Queuing the reward in SubtractionPoint makes it count up and keeps menu
						// buttons blocked until it finishes.
						MinePointManager.Instance.SubtractionPoint.SetValueAndForceNotify(PresentWindowAction.Instance.Point.Value);
					}
			});
	}
}
