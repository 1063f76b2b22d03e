/*
 * Counts down a shared frame timer from 1800, once per frame while unpaused and the hero is alive,
 * and shows it in 30-frame units rounded up. It raises the shared TimeUp flag at zero or when
 * TimeUpForce turns true.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using UniRx.Triggers;

public class TimerManager : MonoBehaviour {

	public const int INIT = 1800;

	private Hero _Hero;
	private Text _Text;
	public BoolReactiveProperty TimeUpForce = new BoolReactiveProperty();


	public static BoolReactiveProperty TimeUp = new BoolReactiveProperty();
 
	public static IntReactiveProperty Time = new IntReactiveProperty(INIT);

	void Awake () {
		_Hero = GameObject.Find("Hero").GetComponent<Hero>();
		_Text = this.gameObject.GetComponent<Text>();
		
		this.UpdateAsObservable().Where(_ => Time.Value > 0 && UnityEngine.Time.timeScale > 0 && _Hero.IsDead.Value == false).Subscribe(_ =>
        {
			Time.Value--;
        }).AddTo(gameObject);
		
		//通常の経過時間
		Time.Subscribe(x => {
			// Example: 1800 shows 60, 31 shows 2, 1 shows 1.
			_Text.text = Mathf.CeilToInt(x / 30f).ToString();
		}).AddTo(gameObject);
		
		//制限時間切れ
		Time.Where(x => x == 0).Delay(System.TimeSpan.FromSeconds(0)).Subscribe (_ => {
			TimeUp.SetValueAndForceNotify (true);
		}).AddTo(gameObject);
		
		TimeUpForce.Where (x => x).Subscribe (_ => {
			TimeUp.SetValueAndForceNotify (true);	
		});
	}
}
