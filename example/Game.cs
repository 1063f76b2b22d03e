// The host: Unity's part of the game and no more. It registers the scenes and prefabs, starts "Logo", calls the
// logo animation's end event, runs frames at 30 fps game time, feeds taps, clicks and typing, and prints the screen.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from outside the engine. Start builds a fresh run. Wait, Tap, Click and Type
/// advance EngineHost by frames. Show renders the current state as text and clears the sound and
/// animation logs, so each Show reports only what happened since the one before.
/// </summary>
public static class Game
{
    /// the HUD's windows and the HUD animator's bool that shows each, in the order one covers another
    static readonly (string window, string flag)[] Windows =
    {
        ("LibraryStory", "IsAdventureInLibrary"), ("Library", "IsLibrary"), ("Shop", "IsShopping"),
        ("Present", "IsPresent"), ("Menu", "IsMenu"), ("Adventure", "IsAdventure")
    };
    /// <summary>
    /// Collects every animator state played, separated by spaces; Start and Show both clear it.
    /// </summary>
    static readonly StringBuilder _Played = new StringBuilder();

    /// <summary>
    /// Static constructor, so the handler is attached once, before Game is first used, however many
    /// times Start runs.
    /// </summary>
    static Game()
    {
        EngineHost.AnimatorPlayed += (animator, state) =>
        {
            _Played.Append(state).Append(' ');
            // Forwards the state to every script on the animator's object, which is how
            // BombAnimation and LaserAnimation learn that "Hero_Bomb" or "Fire" began.
            animator.SendMessage("OnStatePlayed", state);
        };
    }

    /// a fresh start of the app: PlayerPrefs come from prefsPath; the logo plays, then the game scene loads
    public static void Start(string prefsPath, bool debug = false)
    {
        // Both paths are set before Reset and before any scene is registered or loaded.
        EngineHost.PlayerPrefsPath = prefsPath;
        EngineHost.ResourcesPath = FindResources();
        EngineHost.Reset();
        // Static fields of the game's scripts keep their values from one run to the next in the
        // same process. Replacing them here keeps a second Start from inheriting the previous
        // run's timer, time-up flag, story message and bullet-hell object.
        TimerManager.Time = new IntReactiveProperty(TimerManager.INIT);
        TimerManager.TimeUp = new BoolReactiveProperty();
        InAdventureManager.textMessage = new StringReactiveProperty();
        EnemyBase.CurrentBulletHellObject = null;
        _Played.Clear();
        // Prefabs and scene builders must be registered before LoadScene asks for them; the
        // Untitled lambda captures debug for later.
        Prefabs.Register();
        EngineHost.RegisterScene("Logo", Scenes.Logo);
        EngineHost.RegisterScene("Untitled", () => Scenes.Untitled(debug));
        SceneManager.LoadScene("Logo");
        // Five frames let the Logo scene's objects start before their end event is called
        // directly. If no Logo exists by then, the call throws a NullReferenceException.
        Wait(5);
        UnityEngine.Object.FindObjectOfType<Logo>().OnEndAnimation();
        Wait(1);
    }

    /// <summary>
    /// Climbs from the executable's folder through each parent to the first one containing
    /// src/Assets/Resources; it throws once it passes the filesystem root.
    /// </summary>
    static string FindResources()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            var path = Path.Combine(dir.FullName, "src", "Assets", "Resources");
            if (Directory.Exists(path))
            {
                return path;
            }
        }
        throw new DirectoryNotFoundException("src/Assets/Resources");
    }

    public static void Wait(int frames)
    {
        // A count of zero or less runs no frame.
        for (int i = 0; i < frames; i++)
        {
            EngineHost.Frame();
        }
    }

    /// a touch on the field at world position (x, y), then one frame
    public static void Tap(float x = 0, float y = 0)
    {
        // Converts with Camera.main, so Tap works only once the Untitled scene's Main Camera
        // exists; with its orthographic size of 3.2, world y runs from -3.2 to 3.2.
        EngineHost.Touch(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)));
        EngineHost.Frame();
    }

    /// clicks a button (path: its name or the end of its path) if it is shown and interactable, then one frame
    public static string Click(string path)
    {
        var go = Find(path);
        var button = go == null ? null : go.GetComponent<Button>();
        // A missing object and an object without a Button both give a message here instead of
        // throwing.
        if (button == null)
        {
            return "no button " + path;
        }
        var window = WindowOf(go);
        // A button inside a HUD window counts only while that window is the one Window() reports.
        // Buttons outside every window, such as HUDUI/BombButton, need only be active and
        // interactable. Example: Menu/Retry is refused while IsLibrary is also set, because
        // Library comes first in Windows.
        if (!go.activeInHierarchy || !button.interactable || (window != null && window != Window()))
        {
            return path + " is not clickable";
        }
        // The listeners are invoked directly, not through a raycast, so the fader's raycastTarget
        // never blocks this; only the window check above keeps covered buttons out.
        button.onClick.Invoke();
        EngineHost.Frame();
        return "clicked " + path;
    }

    public static string Type(string path, string text)
    {
        var go = Find(path);
        var field = go == null ? null : go.GetComponent<InputField>();
        if (field == null)
        {
            return "no input field " + path;
        }
        // Unlike Click, Type checks neither whether the field is active nor which window it
        // belongs to.
        field.text = text;
        EngineHost.Frame();
        return "typed " + text + " into " + path;
    }

    public static GameObject Find(string path)
    {
        // Adds a leading slash to both sides, so "Back" matches ".../Shop/Back" but not
        // "FeedBack". The first match in EngineHost.Objects wins, so names used in several windows
        // need a longer path such as "Shop/Back". Returns null when nothing matches.
        return EngineHost.Objects.FirstOrDefault(x => x != null && ("/" + PathOf(x)).EndsWith("/" + path));
    }

    static string PathOf(GameObject go)
    {
        var parent = go.transform.parent;
        // Builds the path root first, for example "HUDUI/Shop/Back".
        return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
    }

    /// the window a player sees, from the HUD animator's bools
    public static string Window()
    {
        var hud = GameObject.Find("HUDUI").GetComponent<Animator>();
        // When no flag is set, FirstOrDefault gives a default tuple whose window is null, which
        // becomes "Field". The order of Windows decides priority: with IsMenu and IsAdventure both
        // true, the result is "Menu".
        return Windows.FirstOrDefault(x => hud.GetBool(x.flag)).window ?? "Field";
    }

    static string WindowOf(GameObject go)
    {
        for (var t = go.transform; t != null; t = t.parent)
        {
            // Only a window name directly under HUDUI counts, so an object that merely shares a
            // window's name elsewhere is not mistaken for one. Objects outside every window give
            // null.
            if (Windows.Any(x => x.window == t.name) && t.parent != null && t.parent.name == "HUDUI")
            {
                return t.name;
            }
        }
        return null;
    }

    public static string Text(string path)
    {
        // Throws if the path is not found or the object has no Text.
        return Find(path).GetComponent<Text>().text;
    }

    /// the screen as text: state line, HUD, field, the open window's texts and buttons, sounds and animations since last time
    public static string Show()
    {
        var sb = new StringBuilder();
        var hero = Hero.Instance;
        var adventure = AdventureManager_Fix.Instance;
        string window = Window();
        sb.AppendLine("-- frame " + Time.frameCount + (Time.timeScale > 0 ? ", running" : ", paused") + ", window: " + window);
        // Reads Hero, AdventureManager_Fix and the HUD labels without null checks, so Show can
        // only run after the Untitled scene is loaded.
        sb.AppendLine("time " + Text("HUDUI/Timer") + " | " + Text("HUDUI/Point") + " | HP " + hero.Hp.Value + "/" + hero.MaxHp.Value
            + " (" + Find("HPGauge/GaugeFilter").GetComponent<Image>().fillAmount.ToString("0.00") + ")"
            + " | ecstasy " + adventure.GetEcstacyPoint.Value + " (" + Find("EcstacyGauge/GaugeFilter").GetComponent<Image>().fillAmount.ToString("0.00") + ")"
            + " | stage " + adventure.Stage + " wave " + adventure.Wave);
        // Counts every active object carrying an EnemyAttackBase, across all enemies and patterns.
        var bullets = EngineHost.Objects.Where(x => x.activeInHierarchy).Select(x => x.GetComponent<EnemyAttackBase>()).Where(x => x != null).ToList();
        sb.AppendLine("hero x " + hero.transform.position.x.ToString("0.00") + (hero.IsDead.Value ? " (dead)" : "")
            + " | bullets " + bullets.Count + " (ecstasy " + bullets.Count(x => x.AttackType == AttackType.ECSTACY) + ")"
            + " | enemy " + string.Join(",", adventure.Enemies.GetComponentsInChildren<EnemyBase>().Select(x => x.name))
            + " | background " + string.Join(",", adventure.Stages.transform.Cast<Transform>().Where(x => x.gameObject.activeSelf).Select(x => x.name)));
        sb.AppendLine("decorations: RotateOptions " + Find("RotateOptions").transform.rotation.eulerAngles.z.ToString("0.0")
            + " | RotateOptions2 " + Find("RotateOptions2").transform.rotation.eulerAngles.z.ToString("0.0")
            + " | SlideOption x " + Find("SlideOption").transform.position.x.ToString("0.00"));
        var tutorial = TutorialManager.Instance == null ? null : TutorialManager.Instance.GetComponent<Image>();
        if (tutorial != null && tutorial.enabled)
        {
            sb.AppendLine("tutorial " + tutorial.sprite.name);
        }
        // When the window is "Field", HUDUI/Field does not exist and is skipped; DebugMode exists
        // only in debug runs.
        foreach (var go in new[] { Find("HUDUI/StartWindow"), Find("HUDUI/BombButton"), Find("HUDUI/" + window), Find("DebugMode") })
        {
            if (go != null && go.activeInHierarchy)
            {
                sb.AppendLine(go.name + ":" + Describe(go));
            }
        }
        sb.AppendLine("sounds: " + string.Join(" ", EngineHost.SoundLog) + " | animations: " + _Played);
        // Clearing after reading makes the next Show report only new sounds and animations.
        EngineHost.SoundLog.Clear();
        _Played.Clear();
        return sb.ToString();
    }

    /// <summary>
    /// Depth first. A child that is itself inactive is skipped together with its whole subtree.
    /// Texts lose trailing newlines and show the others as " / ", so "A\nB\n" prints as "A / B".
    /// One child can add a text, a field and a button part.
    /// </summary>
    static string Describe(GameObject go)
    {
        var sb = new StringBuilder();
        foreach (Transform child in go.transform)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            var text = child.GetComponent<Text>();
            var field = child.GetComponent<InputField>();
            var button = child.GetComponent<Button>();
            if (text != null && text.enabled)
            {
                sb.Append(" " + child.name + " \"" + text.text.TrimEnd('\n').Replace("\n", " / ") + "\"");
            }
            if (field != null)
            {
                sb.Append(" " + child.name + " [" + field.text + "]");
            }
            if (button != null)
            {
                sb.Append(" <" + child.name + (button.interactable ? "" : " off") + ">");
            }
            sb.Append(Describe(child.gameObject));
        }
        return sb.ToString();
    }
}
