/*
 * A debug panel that writes typed upgrade levels straight into the Hero singleton and saves them
 * to PlayerPrefs. It also shows a per-frame status line and has a reset button. Each input field
 * gets its own value-changed subscription in Start. Each subscription sets a level, derives the
 * matching stat, then saves the level and a purchase count of level minus one. The Init button
 * sets every level back to 1 and zeroes the saved progress keys.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class DebugMode : MonoBehaviour
{
    public static DebugMode Instance;

    public InputField HP;
    public InputField M;
    public InputField Aura;
    public InputField Bomb;
    public InputField Pts;
    public InputField Wave;
    public InputField Stage;
    public InputField Hits;
    public Button Init;

    public int HitCount;
    public int HitCount2;

    private void Awake()
    {
        // Set in Awake so other scripts can reach the panel from their own Start; if several
        // exist, the last one to wake wins.
        Instance = this;
    }

    // Start is called before the first frame update
    private void Start()
    {
        HP.OnValueChangedAsObservable()
            .Subscribe(x =>
            {
                int level;
                // Empty or non-numeric text is ignored, so clearing the field leaves the current
                // level and saved values untouched.
                if (!int.TryParse(x, out level)) return;
                Hero.Instance.HPLevel.Value = level;
                // Max HP grows by 2 per level from a base of 10; for example, level 3 gives 10 + 6
                // - 2 = 14, and HP is refilled to that value.
                Hero.Instance.MaxHp.Value = 10 + Hero.Instance.HPLevel.Value * 2 - 2;
                Hero.Instance.Hp.Value = Hero.Instance.MaxHp.Value;

                PlayerPrefs.SetInt("HPLevel", Hero.Instance.HPLevel.Value);
                // The purchase count is level minus one, so level 1 stores 0, matching what Init
                // writes.
                PlayerPrefs.SetInt("HPPtsBuyCount", Hero.Instance.HPLevel.Value - 1);
                PlayerPrefs.Save();
            });

        M.OnValueChangedAsObservable()
            .Subscribe(x =>
            {
                int level;
                if (!int.TryParse(x, out level)) return;
                Hero.Instance.MLevel.Value = level;
                // The M level is copied directly into the percentage stat.
                Hero.Instance.Mp_UpPercent.Value = Hero.Instance.MLevel.Value;

                PlayerPrefs.SetInt("MLevel", Hero.Instance.MLevel.Value);
                PlayerPrefs.SetInt("MPtsBuyCount", Hero.Instance.MLevel.Value - 1);
                PlayerPrefs.Save();
            });

        Aura.OnValueChangedAsObservable()
            .Subscribe(x =>
            {
                int level;
                if (!int.TryParse(x, out level)) return;
                Hero.Instance.AuraLevel.Value = level;
                // Runs only after the level is assigned, so the size change reads the new value.
                Hero.Instance.AuraSizeChange();

                PlayerPrefs.SetInt("AuraLevel", Hero.Instance.AuraLevel.Value);
                PlayerPrefs.SetInt("AuraPtsBuyCount", Hero.Instance.AuraLevel.Value - 1);
                PlayerPrefs.Save();
            });

        Bomb.OnValueChangedAsObservable()
            .Subscribe(x =>
            {
                int level;
                if (!int.TryParse(x, out level)) return;
                Hero.Instance.BombLevel.Value = level;
                Hero.Instance.BombPower.Value = Hero.Instance.BombLevel.Value;

                PlayerPrefs.SetInt("BombLevel", Hero.Instance.BombLevel.Value);
                PlayerPrefs.SetInt("BombPtsBuyCount", Hero.Instance.BombLevel.Value - 1);
                PlayerPrefs.Save();
            });

        Pts.OnValueChangedAsObservable()
            .Subscribe(x =>
            {
                // Saved as raw text without parsing, so any input, even an empty string, is stored
                // as the point value.
                PlayerPrefs.SetString("Point", x);
                PlayerPrefs.Save();
            });

        this.UpdateAsObservable()
            .Subscribe(_ =>
            {
                // Example output: stage "2", wave "3" and counts 5 and 7 give "St:2Wav:3 5/7".
                // There is no space before "Wav".
                Hits.text = "St:" + Stage.text + "Wav:" + Wave.text + " " + HitCount + "/" + HitCount2;
            });

        Init.OnClickAsObservable().Subscribe(x =>
            {
                Hero.Instance.HPLevel.Value = 1;
                // Changing a field's text can also raise that field's value-changed handler above,
                // which writes the level and PlayerPrefs again.
                HP.text = "1";
                Hero.Instance.MLevel.Value = 1;
                M.text = "1";
                Hero.Instance.AuraLevel.Value = 1;
                Aura.text = "1";
                Hero.Instance.BombLevel.Value = 1;
                Bomb.text = "1";

                PlayerPrefs.SetInt("HPLevel", 1);
                PlayerPrefs.SetInt("MLevel", 1);
                PlayerPrefs.SetInt("AuraLevel", 1);
                PlayerPrefs.SetInt("BombLevel", 1);
                PlayerPrefs.SetString("Point", "0");

                PlayerPrefs.SetInt("HPPtsBuyCount", 0);
                PlayerPrefs.SetInt("MPtsBuyCount", 0);
                PlayerPrefs.SetInt("AuraPtsBuyCount", 0);
                PlayerPrefs.SetInt("BombPtsBuyCount", 0);

                // Also resets the stored clear progress, which the level fields above do not
                // cover.
                PlayerPrefs.SetInt(KEY.CLEAR_SEQUENCE.ToString(), 0);
                PlayerPrefs.Save();
            });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
