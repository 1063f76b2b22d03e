// The host's part: the scenes "Logo" and "Untitled" (Unity's .unity files are not in the project), built from the
// project's real components with just the objects and names that the scripts look up.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Called by EngineHost when the scene of that name loads. The object names matter, because the
/// scripts and Game look objects up by name and path.
/// </summary>
public static class Scenes
{
    public static void Logo()
    {
        Node("Logo").AddComponent<Logo>();
        var go = Node("SoundManager");
        var sound = go.AddComponent<SoundManager>();
        // One object carries three AudioSources: background music, effects and voice.
        sound.BGMAudio = go.AddComponent<AudioSource>();
        sound.SEAudio = go.AddComponent<AudioSource>();
        sound.VoiceAudio = go.AddComponent<AudioSource>();
    }

    public static void Untitled(bool debug)
    {
        // Orthographic size 3.2 makes the view span y from -3.2 to 3.2, the same range
        // BombAnimation sweeps (-3.2 + 6.4).
        Node("Main Camera", null, new Vector3(0, 0, -10)).AddComponent<Camera>().orthographicSize = 3.2f;
        Node("EventSystem").AddComponent<EventSystem>();
        if (debug)
        {
            DebugPanel();
        }

        // The HUDUI animator holds the bools that Game.Window reads and that HudAnimation turns
        // into the fader's state.
        var hud = Node("HUDUI");
        hud.AddComponent<Animator>();
        hud.AddComponent<MinePointManager>();
        hud.AddComponent<HudAnimation>();
        var fader = Node("ScreenFader", hud).AddComponent<Image>();
        // Starts transparent and not catching taps, which matches HudAnimation's non-story state
        // before its first Update.
        fader.color = new Color(0, 0, 0, 0);
        fader.raycastTarget = false;
        Node("Ecstacy", hud).AddComponent<Animator>();
        Node("GameOver", hud).AddComponent<Animator>();
        var gauge = Node("EcstacyGauge", hud);
        // Game.Show reads the fill of EcstacyGauge/GaugeFilter and HPGauge/GaugeFilter by these
        // names.
        Node("GaugeFilter", gauge).AddComponent<Image>();
        Node("Max", gauge).AddComponent<Image>();
        gauge.AddComponent<MPUIManager_Fix>();
        var hp = Node("HPGauge", hud);
        Node("GaugeFilter", hp).AddComponent<Image>();
        hp.AddComponent<HPUIManager>();
        Label("Point", hud).gameObject.AddComponent<PointUIManager>();
        Label("Timer", hud).gameObject.AddComponent<TimerManager>();
        // StartWindow and BombButton are direct children of HUDUI and belong to no window, so
        // Game.Click accepts them whichever window is on top.
        Button("StartWindow", hud);
        Button("BombButton", hud).gameObject.AddComponent<BombAction>();

        var adventure = Node("Adventure", hud);
        adventure.AddComponent<AdventureManager_Fix>()._Graphic = Story(adventure);
        // Wave thresholds are 10·i·(i+1) for i = 1…36: 20, 60, 120 and so on, up to 13320.
        adventure.GetComponent<AdventureManager_Fix>().Waves = Enumerable.Range(1, 36).Select(i => 10L * i * (i + 1)).ToList();
        Node("AdventureNodes", adventure);

        var menu = Node("Menu", hud);
        Label("MinePoints", menu);
        foreach (var name in new[] { "Retry", "Shop", "Library", "Present" })
        {
            // Each menu button gets a hidden Pointer child for the tutorial's hand.
            Button(name, menu, true);
        }
        menu.AddComponent<MenuAction>();

        var shop = Node("Shop", hud);
        Label("MinePoints", shop);
        Button("Back", shop, true);
        var scroll = Node("Scroll", shop);
        scroll.AddComponent<ScrollRect>();
        var content = Node("Content", scroll);
        foreach (var name in new[] { "HP", "M", "Aura", "Bomb" })
        {
            // Each item gets Level and Price labels and a Buy button, reachable in Game as
            // "HP/Buy". DebugMode/HP has no Buy child, so the match is unique.
            var item = Node(name, content);
            Label("Level", item);
            Label("Price", item);
            Button("Buy", item);
        }
        Button("Coin", Node("PhsWindow", content));
        foreach (var name in new[] { "Voice", "Voice2" })
        {
            var select = Button("Select", Node(name, content)).gameObject;
            // The labels give the names of the voice sets that Prefabs registers: Default and
            // Voice1.
            Label("Label", select).text = name == "Voice" ? "Default" : "Voice1";
            Label("Selected", select).text = "*";
        }
        shop.AddComponent<ShopWindowAction>().ShopContent = content;

        var library = Node("Library", hud);
        Button("Back", library);
        var stages = Node("Content", library);
        // Stage1 to Stage6 each get a Name label, a Picture and a Play button.
        for (int i = 1; i <= 6; i++)
        {
            var stage = Node("Stage" + i, stages);
            Label("Name", stage);
            Node("Picture", stage).AddComponent<RawImage>();
            Button("Play", stage);
        }
        library.AddComponent<LibraryWindowAction>().LibraryContent = stages;

        var libraryStory = Node("LibraryStory", hud);
        // The library reader has its own shaker, graphic and texts, separate from those of
        // Adventure, and owns this window's Back button.
        var reader = libraryStory.AddComponent<InAdventureManager>();
        reader._Graphic = Story(libraryStory);
        reader._Back = Button("Back", libraryStory);

        var present = Node("Present", hud);
        Label("PresentPoints", present);
        Button("Movie", present);
        Button("Back", present);
        present.AddComponent<PresentWindowAction>();

        var tutorial = Node("TutorialManager");
        // The Image comes first because TutorialManager's Awake reads it with
        // GetComponent<Image>(). Sitting outside HUDUI, it belongs to no window.
        tutorial.AddComponent<Image>();
        tutorial.AddComponent<TutorialManager>();

        var hero = Node("Hero", null, new Vector3(0, -1, 0));
        hero.AddComponent<Animator>();
        // The hero stands at y -1 with a 0.1 × 0.1 hitbox; the Aura child's collider is scaled ten
        // times.
        hero.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
        var aura = Node("Aura", hero);
        aura.transform.localScale = new Vector3(10, 10, 1);
        aura.AddComponent<SpriteRenderer>();
        aura.AddComponent<BoxCollider2D>();
        var bomb = Node("Bomb", hero);
        bomb.AddComponent<Animator>();
        var sweep = bomb.AddComponent<BoxCollider2D>();
        sweep.size = new Vector2(3.6f, 0.5f);
        // The bomb's 3.6 × 0.5 sweep stays off until BombAnimation enables it when "Hero_Bomb"
        // plays.
        sweep.enabled = false;
        bomb.AddComponent<BombAnimation>();
        Node("HitCircle", hero).AddComponent<SpriteRenderer>();
        hero.AddComponent<Hero>();

        // These are the decorations Game.Show reports: two rotating ones at y 2.8 and a sliding
        // one at y 3.
        Node("RotateOptions", null, new Vector3(-1.2f, 2.8f, 0)).AddComponent<RotateOptions>();
        Node("RotateOptions2", null, new Vector3(1.2f, 2.8f, 0)).AddComponent<RotateOptions2>();
        Node("SlideOption", null, new Vector3(0, 3, 0)).AddComponent<SlideOption>();
    }

    /// the story window's parts: shaker, character graphic, message, name box (texts in that order)
    static Image Story(GameObject window)
    {
        var shaker = Node("Shaker", window);
        shaker.AddComponent<Animator>();
        var graphic = Node("Graphic", shaker).AddComponent<Image>();
        Label("Message", shaker);
        Label("Name", Node("NameBox", shaker));
        return graphic;
    }

    /// <summary>
    /// Creates eight input fields named after the DebugMode members they fill, plus the Init
    /// button.
    /// </summary>
    static void DebugPanel()
    {
        var go = Node("DebugMode");
        var fields = new Dictionary<string, InputField>();
        foreach (var name in new[] { "HP", "M", "Aura", "Bomb", "Pts", "Wave", "Stage", "Hits" })
        {
            fields[name] = Node(name, go).AddComponent<InputField>();
        }
        var panel = go.AddComponent<DebugMode>();
        panel.HP = fields["HP"];
        panel.M = fields["M"];
        panel.Aura = fields["Aura"];
        panel.Bomb = fields["Bomb"];
        panel.Pts = fields["Pts"];
        panel.Wave = fields["Wave"];
        panel.Stage = fields["Stage"];
        panel.Hits = fields["Hits"];
        panel.Init = Button("Init", go);
    }

    static GameObject Node(string name, GameObject parent = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the local transform, so the position set next is always relative
            // to the parent; it defaults to zero.
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = position;
        return go;
    }

    static Text Label(string name, GameObject parent)
    {
        return Node(name, parent).AddComponent<Text>();
    }

    /// a button; with a pointer, the tutorial's hand (a RawImage child, hidden)
    static Button Button(string name, GameObject parent, bool pointer = false)
    {
        var button = Node(name, parent).AddComponent<Button>();
        if (pointer)
        {
            // A pointer starts fully transparent (alpha 0).
            Node("Pointer", button.gameObject).AddComponent<RawImage>().color = new Color(1, 1, 1, 0);
        }
        return button;
    }
}
