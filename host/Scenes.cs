// The game's five scenes, registered by build index as Unity's build settings would: 0 boot
// (managers, camera, EventSystem, UI), 1 the customisation room, 2-4 the arenas Forest, Mountains,
// Desert. Each builder makes its roots inactive, adds components, sets the inspector's fields and
// wires UI events, then activates the roots so every Awake sees its fields set.
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static readonly string[] Names = { "Boot", "Customization", "Forest", "Mountains", "Desert" };

    /// <summary>Build indexes loaded since the host last looked (Commands reports them).</summary>
    public static readonly List<int> Loaded = new List<int>();

    /// <summary>
    /// Starts a world the way the player does: registers the scenes, builds the prefabs, loads scene
    /// 0 and runs its first frame. Call StandIn.Reset() first when a world already exists.
    /// </summary>
    public static void Boot(bool development)
    {
        StandIn.DebugBuild = development;
        Kit.Clear();
        Loaded.Clear();
        SceneManager.sceneLoaded += (scene, mode) => Loaded.Add(scene.buildIndex);
        StandIn.AddScene(BuildBoot);
        StandIn.AddScene(BuildCustomization);
        StandIn.AddScene(BuildForest);
        StandIn.AddScene(BuildMountains);
        StandIn.AddScene(BuildDesert);
        Prefabs.Build();
        SceneManager.LoadSceneAsync(0);
        StandIn.Frame();
    }

    /// <summary>Scene 0: the objects that live for the whole session, each kept by a Preserver.</summary>
    public static void BuildBoot()
    {
        GameObject managers = Kit.Root("Managers");
        managers.AddComponent<Preserver>();
        managers.AddComponent<ManagerSettings>();
        ManagerAudio audio = managers.AddComponent<ManagerAudio>();
        // Hides the unlocks panel on a load before ManagerContent may show it for an unlock at that load.
        ManagerUserInterface ui = managers.AddComponent<ManagerUserInterface>();
        managers.AddComponent<ManagerData>();
        ManagerContent content = managers.AddComponent<ManagerContent>();
        ManagerTime time = managers.AddComponent<ManagerTime>();
        ManagerScene scene = managers.AddComponent<ManagerScene>();
        managers.AddComponent<ManagerGameplay>();
        ManagerInput input = managers.AddComponent<ManagerInput>();
        ManagerAds ads = managers.AddComponent<ManagerAds>();

        audio.soundsSource = Kit.Child(managers, "Sounds").AddComponent<AudioSource>();
        audio.musicSource = Kit.Child(managers, "Music").AddComponent<AudioSource>();
        audio.musicTracks.AddRange(new[] { Kit.Clip("Track 1"), Kit.Clip("Track 2"), Kit.Clip("Track 3") });

        content.itemsPrefabs.AddRange(Prefabs.Items);
        content.itemsSprites.AddRange(Prefabs.ItemSprites);
        content.skinsSprites = new ManagerContent.SpriteArray[Prefabs.Skins.Length];
        for (int i = 0; i < Prefabs.Skins.Length; i++) content.skinsSprites[i] = new ManagerContent.SpriteArray { skin = Prefabs.Skins[i] };
        content.characterPrefab = Prefabs.Character;
        content.destructiblesPrefabs.Add(Prefabs.Destructible);
        ads.isTesting = true;

        // Camera with the tint ManagerScene colours per arena.
        GameObject cameraObject = Kit.Root("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera camera = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<ProCamera2D>();
        cameraObject.AddComponent<ProCamera2DShake>();
        cameraObject.AddComponent<Preserver>();
        GameObject tintObject = Kit.Child(cameraObject, "Tint");
        tintObject.transform.localPosition = new Vector3(0, 0, 1);
        SpriteRenderer tint = Kit.Sprite(tintObject, "Tint", 40, 40, 5000, Color.clear);

        GameObject events = Kit.Root("EventSystem");
        events.AddComponent<EventSystem>();
        events.AddComponent<Preserver>();

        // The joystick's arrow: the world point the player's gem is pulled to.
        GameObject arrow = Kit.Root("Joystick Arrow");
        Kit.Sprite(arrow, "Joystick Arrow", 0.3f, 0.3f, 3000, Color.green);
        arrow.AddComponent<StayInsideOfScreen>();
        arrow.AddComponent<Preserver>();

        GameObject fadeObject = Kit.Root("Fade Canvas");
        Canvas fadeCanvas = fadeObject.AddComponent<Canvas>();
        fadeObject.AddComponent<Preserver>();
        Image fade = Kit.Image(fadeObject, "Fade", 960, 540, Color.black);

        GameObject demo = Kit.Root("Demo");
        Canvas demoCanvas = demo.AddComponent<Canvas>();
        demo.AddComponent<UIDemo>();
        demo.AddComponent<Preserver>();
        Kit.Button(demo, "Play Button", 960, 540);

        GameObject canvas = Kit.Root("UI");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<Preserver>();

        GameObject joystick = Kit.Child(canvas, "Joystick", 250, 250);
        joystick.AddComponent<Image>();
        Kit.Image(joystick, "Stick", 0, 0);
        joystick.SetActive(false);
        input.joystick = joystick;
        input.joystickDrag = arrow;
        input.joystickForce = 0.2f;

        ui.uiDemo = demo;
        ui.uiGameplay = BuildGameplayPanel(canvas);
        ui.uiControls = BuildControlsPanel(canvas);
        ui.uiPause = BuildPausePanel(canvas);
        ui.uiUnlocks = BuildUnlocksPanel(canvas);
        ui.uiTutorial = BuildTutorialPanel(canvas);

        Kit.Set(scene, "fade", fade);
        Kit.Set(scene, "fadeTimeInSeconds", 0.5f);
        Kit.Set(scene, "tint", tint);
        Kit.Set(scene, "tintTransparency", 40f);
        scene.fadeCanvas = fadeCanvas;
        scene.demoCanvas = demoCanvas;

        // Panels that must not run before they are used start hidden.
        ui.uiGameplay.SetActive(false);
        ui.uiControls.SetActive(false);
        ui.uiPause.SetActive(false);
        ui.uiUnlocks.SetActive(false);

        foreach (GameObject root in new[] { managers, cameraObject, events, arrow, fadeObject, demo, canvas }) root.SetActive(true);
    }

    static GameObject BuildGameplayPanel(GameObject canvas)
    {
        GameObject panel = Kit.Child(canvas, "Gameplay");
        UIGameplay gameplay = panel.AddComponent<UIGameplay>();
        gameplay.pause = Kit.Button(panel, "Pause Button", 1840, 1000).gameObject;
        gameplay.souls = Kit.Text(panel, "Souls", "0", 80, 1000);
        gameplay.goal = Kit.Text(panel, "Goal", "", 160, 1000);
        gameplay.goalDescription = Kit.Text(panel, "Goal Description", "", 400, 950);
        gameplay.goalResetButton = Kit.Button(panel, "Goal Reset Button", 80, 900).gameObject;

        CharacterFinder player = Finder(panel, "Player Finder", true, 600);
        CharacterFinder enemy = Finder(panel, "Enemy Finder", false, 1300);
        player.otherFinder = enemy;
        enemy.otherFinder = player;
        return panel;
    }

    static CharacterFinder Finder(GameObject panel, string name, bool isPlayerFinder, float x)
    {
        GameObject go = Kit.Child(panel, name, x, 860);
        CharacterFinder finder = go.AddComponent<CharacterFinder>();
        finder.isPlayerFinder = isPlayerFinder;
        finder.name = Kit.Text(go, "Name", "", 0, 0).transform;
        // The arrow points at the fighter under its name, so it moves and hides with it.
        finder.arrow = Kit.Image(finder.name.gameObject, "Arrow", 0, -40);
        return finder;
    }

    static GameObject BuildControlsPanel(GameObject canvas)
    {
        GameObject panel = Kit.Child(canvas, "Controls");
        UIControls controls = panel.AddComponent<UIControls>();
        GameObject jump = Kit.Child(panel, "Jump Buttons");
        Kit.Button(jump, "Jump Left", 100, 100);
        Kit.Button(jump, "Jump Right", 1820, 100);
        controls.jumpButtons = jump;
        return panel;
    }

    static GameObject BuildPausePanel(GameObject canvas)
    {
        GameObject panel = Kit.Child(canvas, "Pause");
        Kit.Image(panel, "Pause Background", 960, 540, new Color(0, 0, 0, 0.8f));
        UIPause pause = panel.AddComponent<UIPause>();

        GameObject credits = Kit.Child(panel, "Credits", 960, 540);
        Kit.Image(credits, "Credits Background", 0, 0, Color.black);
        Kit.Label(credits, "Credits Text", Localization.Word.Credits_text, 0, 100);
        Kit.Button(credits, "Close Credits", 0, -400, null, Localization.Word.Credits_close);
        credits.SetActive(false);
        pause.credits = credits;

        Kit.Button(panel, "Continue", 960, 900, null, Localization.Word.Continue);
        Kit.Button(panel, "Change Language", 960, 820, null, Localization.Word.Change_language);
        pause.shaking = Kit.Button(panel, "Shaking", 960, 740, null, Localization.Word.Turn_on_off_shaking).transform.Find("Text").GetComponent<Text>();
        Kit.Button(panel, "Show Tutorial", 960, 660, null, Localization.Word.Show_tutorial);
        Kit.Button(panel, "Edit Character", 960, 580, null, Localization.Word.Edit_character);
        Kit.Button(panel, "Credits Button", 960, 500, null, Localization.Word.Credits);
        Kit.Button(panel, "Watch Video Ad", 960, 420, null, Localization.Word.Watch_video_ad);
        Kit.Button(panel, "Quit", 960, 100, null, Localization.Word.Quit);
        Kit.Button(panel, "Twitter", 1700, 100, "Twitter");
        pause.blogButton = Kit.Button(panel, "Blog", 1800, 100, "VK").gameObject;
        Kit.Button(panel, "Previous Track", 1500, 900, "<");
        Kit.Button(panel, "Next Track", 1700, 900, ">");
        Kit.Label(panel, "Support", Localization.Word.Support, 960, 40);

        pause.sliderAds = Kit.Slider(panel, "Ads Slider", 1, 10, 5, pause.AdsSliderValueChange, 300, 900);
        Kit.Label(panel, "Ads Slider Label", Localization.Word.Ads_slider, 300, 940);
        pause.sliderAdsText = Kit.Text(panel, "Ads Slider Value", "", 450, 900);
        pause.sliderHealth = Kit.Slider(panel, "Health Slider", 1, 10, 4, pause.SliderHealthChange, 300, 780);
        Kit.Label(panel, "Health Slider Label", Localization.Word.Slider_health, 300, 820);
        pause.sliderHealthText = Kit.Text(panel, "Health Slider Value", "", 450, 780);
        pause.sliderBounce = Kit.Slider(panel, "Bounce Slider", 1, 3, 3, pause.SliderBounceChange, 300, 660);
        Kit.Label(panel, "Bounce Slider Label", Localization.Word.Slider_bounce, 300, 700);
        pause.sliderBounceText = Kit.Text(panel, "Bounce Slider Value", "", 450, 660);
        pause.sliderDifficulty = Kit.Slider(panel, "Difficulty Slider", 0, 2, 1, pause.SliderDifficultyChange, 300, 540);
        Kit.Label(panel, "Difficulty Slider Label", Localization.Word.Difficulty, 300, 580);
        pause.difficulty = Kit.Text(panel, "Difficulty Value", "", 450, 540);

        pause.joystickToggle = Kit.Toggle(panel, "Joystick Toggle", true, pause.SwitchJoystick, Localization.Word.Use_joystick, 300, 420);
        pause.soundsToggle = Kit.Toggle(panel, "Sounds Toggle", true, pause.SwitchSounds, Localization.Word.Sounds_option, 300, 340);
        pause.musicToggle = Kit.Toggle(panel, "Music Toggle", true, pause.SwitchMusic, Localization.Word.Music_option, 300, 260);
        pause.versionText = Kit.Text(panel, "Version", "", 1700, 40);
        return panel;
    }

    static GameObject BuildUnlocksPanel(GameObject canvas)
    {
        GameObject panel = Kit.Child(canvas, "Unlocks", 960, 540);
        UIUnlocks unlocks = panel.AddComponent<UIUnlocks>();
        unlocks.title = Kit.Text(panel, "Unlock Title", "", 0, 100);
        unlocks.itemName = Kit.Text(panel, "Unlock Name", "", 0, 0);
        Kit.Button(panel, "Unlocks Continue", 0, -200, null, Localization.Word.Continue);
        return panel;
    }

    static GameObject BuildTutorialPanel(GameObject canvas)
    {
        GameObject panel = Kit.Child(canvas, "Tutorial", 960, 540);
        UITutorial tutorial = panel.AddComponent<UITutorial>();
        tutorial.blackScreen = Kit.Image(panel, "Black Screen", 0, 0, new Color(0, 0, 0, 0.7f)).gameObject;
        tutorial.blackScreen.SetActive(false);
        tutorial.greeting = Hint(panel, "Greeting", Localization.Word.Tutorial_greeting);
        tutorial.shooting = Hint(panel, "Shooting", Localization.Word.Tutorial_shooting);
        tutorial.jumping = Hint(panel, "Jumping", Localization.Word.Tutorial_jumping);
        tutorial.slowmotion = Hint(panel, "Slow Motion", Localization.Word.Tutorial_slowmotion);
        tutorial.goal = Hint(panel, "Goal", Localization.Word.Tutorial_goal);
        tutorial.soulsCollection = Hint(panel, "Souls Collection", Localization.Word.Tutorial_souls_collection);
        tutorial.firstCollectedSoul = Hint(panel, "First Soul", Localization.Word.Tutorial_first_soul);
        tutorial.flying = Hint(panel, "Flying", Localization.Word.Tutorial_flying);
        tutorial.losing = Hint(panel, "Losing", Localization.Word.Tutorial_losing);
        tutorial.unlocks = Hint(panel, "Unlocks", Localization.Word.Tutorial_unlocks);
        tutorial.unlockedEverything = Hint(panel, "Unlocked Everything", Localization.Word.Tutorial_unlocked_everything);
        tutorial.unlockedBugs = Hint(panel, "Unlocked Bugs", Localization.Word.Tutorial_unlocked_bugs);
        return panel;
    }

    /// <summary>One tutorial panel "Tutorial X": its text and a button closing it (the greeting has
    /// accept and decline). The accept words follow each text word in Localization.Word.</summary>
    static GameObject Hint(GameObject parent, string name, Localization.Word word)
    {
        GameObject panel = Kit.Child(parent, "Tutorial " + name);
        Kit.Label(panel, "Tutorial " + name + " Text", word, 0, 100);
        if (word == Localization.Word.Tutorial_greeting)
        {
            Kit.Button(panel, "Tutorial Accept", -300, -400, null, word + 1);
            Kit.Button(panel, "Tutorial Decline", 300, -400, null, word + 2);
        }
        else
        {
            Kit.Button(panel, "Tutorial " + name + " Button", 0, -400, null, word + 1);
        }
        panel.SetActive(false);
        return panel;
    }

    /// <summary>Scene 1: the customisation room, its "Spawn Point" and the UICustomization panel.</summary>
    public static void BuildCustomization()
    {
        List<GameObject> roots = Room("Customization", -3, new Color(0.3f, 0.3f, 0.35f), new Color(0.15f, 0.15f, 0.2f), "Floor");
        roots.Add(Kit.Root("Spawn Point", -3, -3));

        GameObject panel = Kit.Root("Customization");
        panel.AddComponent<Canvas>();
        UICustomization ui = panel.AddComponent<UICustomization>();
        ui.inactiveColor = new Color(1, 1, 1, 0.35f);
        float y = 1000;
        ui.backWeaponName = Row(panel, "Back Weapon", Localization.Word.Back_arm, y -= 80, out _, out _);
        ui.frontWeaponName = Row(panel, "Front Weapon", Localization.Word.Front_arm, y -= 80, out ui.frontWeaponArrowLeftButton, out ui.frontWeaponArrowRightButton);
        ui.poseName = Row(panel, "Pose", Localization.Word.Pose, y -= 80, out _, out _);
        ui.headName = Row(panel, "Head", Localization.Word.Hair, y -= 80, out _, out _);
        ui.faceName = Row(panel, "Face", Localization.Word.Face, y -= 80, out _, out _);
        ui.torsoName = Row(panel, "Torso", Localization.Word.Torso, y -= 80, out _, out _);
        ui.handsName = Row(panel, "Hands", Localization.Word.Hands, y -= 80, out _, out _);
        ui.legsName = Row(panel, "Legs", Localization.Word.Legs, y -= 80, out _, out _);
        ui.feetName = Row(panel, "Feet", Localization.Word.Feet, y -= 80, out _, out _);

        Kit.Label(panel, "Name Label", Localization.Word.Name_label, 1400, 300);
        GameObject field = Kit.Child(panel, "Name Input", 1400, 240);
        field.AddComponent<Image>();
        ui.nameInput = field.AddComponent<InputField>();
        ui.nameInput.onEndEdit.AddListener(text => ui.SaveCharacterName());
        Kit.Button(panel, "Apply", 1400, 100, null, Localization.Word.Apply);

        roots.Add(panel);
        foreach (GameObject root in roots) root.SetActive(true);
    }

    /// <summary>One customisation row: label, value text and the two arrow buttons (`call` passes their step, -1 or 1).</summary>
    static Text Row(GameObject panel, string name, Localization.Word word, float y, out Text left, out Text right)
    {
        Kit.Label(panel, name + " Label", word, 1400, y + 30);
        left = Kit.Button(panel, name + " Left", 1250, y, "<").transform.Find("Text").GetComponent<Text>();
        right = Kit.Button(panel, name + " Right", 1550, y, ">").transform.Find("Text").GetComponent<Text>();
        return Kit.Text(panel, name + " Name", "", 1400, y);
    }

    public static void BuildForest()
    {
        Arena("Forest", -3, new Color(0.25f, 0.45f, 0.2f), new Color(0.55f, 0.75f, 0.6f), -4);
    }

    public static void BuildMountains()
    {
        Arena("Mountains", -2.6f, new Color(0.5f, 0.5f, 0.55f), new Color(0.7f, 0.8f, 0.95f), 4.5f);
    }

    public static void BuildDesert()
    {
        Arena("Desert", -3.2f, new Color(0.85f, 0.7f, 0.4f), new Color(0.95f, 0.85f, 0.6f), 5);
    }

    /// <summary>Scenes 2-4: the room plus the surface effect and a breakable prop.</summary>
    static void Arena(string name, float surfaceY, Color ground, Color sky, float propX)
    {
        List<GameObject> roots = Room(name, surfaceY, ground, sky, "Surface");
        ProjectileHitsSurfaceCollisionEffect effect = roots[0].AddComponent<ProjectileHitsSurfaceCollisionEffect>();
        Kit.Set(effect, "particlesPrefab", Prefabs.SurfaceParticles);
        Kit.Set(effect, "graphicsPrefab", Prefabs.BulletHole);
        Kit.Set(effect, "graphicsColor", new Color(0.1f, 0.1f, 0.1f, 0.8f));
        Kit.Set(effect, "penetrationSounds", Kit.Clips("Surface Hit"));
        foreach (GameObject root in roots) root.SetActive(true);

        // The prop is a prefab instance placed in the scene.
        GameObject prop = Object.Instantiate(Prefabs.Destructible, new Vector3(propX, surfaceY + 0.4f, 0), Quaternion.identity);
        prop.name = Prefabs.Destructible.name;
    }

    /// <summary>Floor (tag Arena) whose top is at floorY, screen boundaries and a stretched background.
    /// The floor is the first root returned.</summary>
    static List<GameObject> Room(string name, float floorY, Color ground, Color sky, string floorName)
    {
        int arena = LayerMask.NameToLayer("Arena");
        GameObject floor = Kit.Root(floorName, 0, floorY);
        floor.tag = "Arena";
        floor.layer = arena;
        Kit.Sprite(floor, name + " Surface", 40, 2, -50, ground);
        Kit.Box(floor, 40, 2, 0, -1);

        GameObject background = Kit.Root("Background");
        Kit.Sprite(background, name + " Background", 2, 2, -100, sky);
        background.AddComponent<SpriteStretcher>();

        GameObject bounds = Kit.Root("Screen Boundaries");
        ScreenBoundaries sb = bounds.AddComponent<ScreenBoundaries>();
        Transform[] walls = new Transform[3];
        string[] wallNames = { "Top", "Left", "Right" };
        for (int i = 0; i < 3; i++)
        {
            GameObject wall = Kit.Child(bounds, wallNames[i]);
            wall.tag = "Arena";
            wall.layer = arena;
            Kit.Box(wall, i == 0 ? 40 : 1, i == 0 ? 1 : 20, i == 1 ? -0.5f : i == 2 ? 0.5f : 0, i == 0 ? 0.5f : 0).sharedMaterial = Prefabs.Boundaries;
            walls[i] = wall.transform;
        }
        Kit.Body(walls[1].gameObject, RigidbodyType2D.Static);
        Kit.Set(sb, "topBoundary", walls[0]);
        Kit.Set(sb, "leftBoundary", walls[1]);
        Kit.Set(sb, "rightBoundary", walls[2]);
        return new List<GameObject> { floor, background, bounds };
    }
}
