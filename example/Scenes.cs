// Builds the game's scenes in code, as Unity's scene files would, setting serialized fields by name.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Registers each scene with Engine as a builder that creates its objects. The helpers below make
/// objects, colliders, clips and components and fill serialized fields by name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are layer numbers, and masks shift 1 by them, so the ground mask is 1 &lt;&lt; 6 = 64
    /// and the wall mask is 128.
    /// </summary>
    const int GroundLayer = 6, WallLayer = 7;
    /// <summary>
    /// One mixer instance serves every scene, so the volume settings in the main menu and in the
    /// levels all read and write the same values.
    /// </summary>
    public static AudioMixer Mixer = new AudioMixer();

    public static void Register()
    {
        Engine.AddScene("Levels/MainMenu", MainMenuScene);
        for (int n = 1; n <= 5; n++)
        {
            // The for variable is shared by all iterations, so each lambda captures its own copy;
            // capturing n would make every scene build level 6, its value after the loop.
            int level = n;
            Engine.AddScene("Levels/Level" + n, () => LevelScene(level));
        }
    }

    static void MainMenuScene()
    {
        Common();
        var loader = Loader();
        var menu = Obj("Menu");
        var wood = Obj("WoodPanel");
        var settings = Obj("SettingsPanel");
        // SettingsAnimator gets an Animator on the Menu object, while Menu fills WoodPanel and
        // SettingsPanel.
        var main = Menu<MainMenu>(menu, wood, settings, "SettingsAnimator", menu.AddComponent<Animator>());
        AddButton(wood, "Options", main.OptionLogic);
        AddButton(wood, "Quit", main.Quit);
        for (int n = 1; n <= 5; n++)
        {
            var level = Obj("Level" + n, wood);
            var scene = "Level" + n;
            AddButton(level, "Button", () => loader.LoadLevel(scene));
            Obj("LevelLock", level);
            var stars = Obj("Stars", level);
            // The three stars start inactive, and LevelButton gets the zero-based index, which is
            // 0 for Level1.
            for (int s = 1; s <= 3; s++) Obj("Star" + s, stars).SetActive(false);
            Add<LevelButton>(level, "levelIndex", n - 1);
        }
        AddButton(settings, "Back", main.OptionLogic);
        Add<MainMenuVolumeSettings>(menu, "myMixer", Mixer, "musicSlider", AddSlider(settings, "MenuMusic"), "sfxSlider", AddSlider(settings, "MenuSFX"));
    }

    static void LevelScene(int n)
    {
        Common();
        var loader = Loader();
        LayerMask ground = 1 << GroundLayer;
        Obj("SpawnPoint", null, 0, 0.5f, "SpawnPoint");
        // The ground is centred at x 10 with width 40, so it spans x -10 to 30 and its top is at y
        // 0. The player and the spawn point, at y 0.5 with height 1, rest exactly on it.
        Box(Obj("Ground", null, 10, -0.5f), 40, 1).layer = GroundLayer;
        // The wall spans x -6 to -5 and y 0 to 6. The spikes span x 5 to 6 up to y 0.5, and the
        // portal spans x 11.5 to 12.5 up to y 2, both as triggers.
        Box(Obj("Wall", null, -5.5f, 3), 1, 6).layer = WallLayer;
        Box(Obj("Spikes", null, 5.5f, 0.25f, "KillPlayer"), 1, 0.5f, true);
        Box(Obj("Portal", null, 12, 1, "Portal"), 1, 2, true).AddComponent<LevelMove>();

        var player = Box(Obj("Player", null, 0, 0.5f, "Player"), 1, 1);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        // A one-second EnterPortal clip whose event calls levelEnded on the player when the clip
        // ends.
        player.AddComponent<Animation>().AddClip(Clip(1, "levelEnded"), "EnterPortal");
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<TrailRenderer>();
        // The wall mask is cast because the pair list holds objects: a boxed int would not go into
        // a LayerMask field through reflection.
        Add<PlayerMovement>(player, "moveSpeed", 5f, "jumpForce", 6f, "jumpTime", 0.25f, "lerpTime", 5f, "dashingPower", 15f,
            "wallJumpVerticalForce", 7f, "wallJumpHorizontalForce", 5f, "groundLayer", ground, "wallLayer", (LayerMask)(1 << WallLayer));
        player.AddComponent<KillPlayer>();

        var particles = Obj("Particles", null, 0, 0, "Particle");
        foreach (var kind in new[] { "TurnParticles", "JumpParticles", "DeathParticles", "SpawnParticles" })
            Obj(kind, particles).AddComponent<ParticleSystem>();
        Add<ParticleController>(particles, "playerTransform", player.transform, "groundLayer", ground, "boxCollider2D", player.GetComponent<BoxCollider2D>());
        var camera = Obj("Main Camera");
        Add<CameraController>(camera, "target", player.transform);
        var background = Obj("Background");
        background.AddComponent<SpriteRenderer>().size = new Vector2(20, 10);
        Add<Parallax>(background, "cam", camera, "parallexEffect", 0.5f);

        var manager = Obj("LevelManager", null, 0, 0, "LevelManager");
        var (gameOver, pause, win, wood, settings) = (Obj("GameOver"), Obj("PauseMenu"), Obj("WinMenu"), Obj("WoodPanel"), Obj("SettingsPanel"));
        Add<Timer>(manager, "timeText", Obj("Time").AddComponent<TMP_Text>());
        Add<LevelManager>(manager, "levelIndex", n - 1);
        var stars = Obj("StarContainer", win);
        Obj("Timer", stars).AddComponent<TMP_Text>();
        var starAnimator = stars.AddComponent<Animator>();
        string[] clips = { "OneStar", "TwoStar", "ThreeStar" };
        // OneStar, TwoStar and ThreeStar last 0.5, 1 and 1.5 seconds, and each calls
        // PlaySoundWithAnimation at its end.
        for (int i = 0; i < 3; i++) starAnimator.AddClip(Clip(0.5f * (i + 1), "PlaySoundWithAnimation"), clips[i]);
        stars.AddComponent<SyncStarSFXAnimation>();
        // WinMenu, PauseMenu and GameOverMenu all derive from MainMenu, as Menu requires, and each
        // shares this scene's WoodPanel and SettingsPanel.
        Menu<WinMenu>(manager, wood, settings, "winMenu", win, "starAnimator", starAnimator);
        var pauseMenu = Menu<PauseMenu>(manager, wood, settings, "pauseMenu", pause);
        Add<GameVolumeSettings>(manager, "myMixer", Mixer, "musicSliderPause", AddSlider(pause, "PauseMusic"), "sfxSliderPause", AddSlider(pause, "PauseSFX"),
            "musicSliderWin", AddSlider(win, "WinMusic"), "sfxSliderWin", AddSlider(win, "WinSFX"));
        var deathMenu = Obj("DeathMenu", gameOver);
        AddButton(deathMenu, "Restart", Menu<GameOverMenu>(gameOver, wood, settings, "deathMenu", deathMenu).RestartLevel);
        AddButton(pause, "Resume", pauseMenu.ResumeGame);
        AddButton(pause, "Menu", () => pauseMenu.GoToScene("MainMenu"));
        // Next goes to the following level, for example from Level3 to Level4, and from Level5
        // back to the main menu.
        AddButton(win, "Next", () => loader.LoadLevel(n < 5 ? "Level" + (n + 1) : "MainMenu"));
        AddButton(win, "Menu", () => loader.LoadLevel("MainMenu"));
    }

    static void Common()
    {
        Add<GameManager>(Obj("GameManager"));
        var audio = Obj("AudioManager", null, 0, 0, "Audio");
        var manager = Add<AudioManager>(audio, "musicSource", Obj("Music", audio).AddComponent<AudioSource>(), "SFXSource", Obj("SFX", audio).AddComponent<AudioSource>());
        // Each clip is set into the AudioManager field with the same name as the clip, so these
        // names must match its fields.
        foreach (var (clip, length) in new[] { ("background", 60f), ("death", 1f), ("jump", 0.3f), ("dash", 0.3f), ("land", 0.2f), ("spawn", 1f), ("star", 1f), ("UI", 0.2f) })
            Set(manager, clip, new AudioClip(clip, length));
        Obj("EventSystem").AddComponent<EventSystem>();
    }

    static LevelLoader Loader()
    {
        var loader = Obj("LevelLoader");
        var screen = Obj("LoadingScreen", loader);
        // The loading screen starts hidden; LevelLoader holds the screen, its progress slider and
        // its text.
        screen.SetActive(false);
        return Add<LevelLoader>(loader, "LoadingScreen", screen, "slider", AddSlider(screen, "Progress"), "ProgressText", Obj("ProgressText", screen).AddComponent<TMP_Text>());
    }

    static T Menu<T>(GameObject o, GameObject wood, GameObject settings, params object[] fields) where T : MainMenu, new()
    {
        var menu = Add<T>(o, fields);
        // The panels are set after the component's own fields, so a panel passed in fields would
        // be overwritten here.
        Set(menu, "WoodPanel", wood);
        Set(menu, "SettingsPanel", settings);
        return menu;
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        // Positions are world coordinates and parenting does not move them; an object with no
        // parent stays a scene root.
        o.transform.position = new Vector3(x, y, 0);
        o.transform.SetParent(parent?.transform);
        return o;
    }

    static GameObject Box(GameObject o, float width, float height, bool trigger = false)
    {
        var box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return o;
    }

    static AnimationClip Clip(float time, string function)
    {
        var clip = new AnimationClip { length = time };
        clip.AddEvent(new AnimationEvent { time = time, functionName = function });
        return clip;
    }

    static void AddButton(GameObject parent, string name, Action onClick) => Obj(name, parent).AddComponent<Button>().onClick.AddListener(onClick);
    static Slider AddSlider(GameObject parent, string name) => Obj(name, parent).AddComponent<Slider>();

    /// <summary>
    /// The fields alternate name and value, as in ("levelIndex", 0), and each pair is set through
    /// Set in order.
    /// </summary>
    static T Add<T>(GameObject o, params object[] fields) where T : Component, new()
    {
        var component = o.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    // as Unity's scene loading does: a serialized field, private or inherited, is set by its name
    static void Set(object target, string field, object value)
    {
        // Starts at the runtime type and climbs through the base types, searching each level alone
        // so that private fields of base classes are found. A name that no class declares climbs
        // past object, where type becomes null and GetField throws; a value of the wrong type
        // makes SetValue throw.
        for (var type = target.GetType(); ; type = type.BaseType)
            if (type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f)
            {
                f.SetValue(target, value);
                return;
            }
    }
}
