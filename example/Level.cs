/*
 * Builds the level in code. It makes the event assets, mixers and materials first, then the
 * prefabs, then the scene objects in a fixed order, and sets each component's serialized fields by
 * name through EngineHost.Set. Load wraps the build between EngineHost.BeginLoad and
 * EngineHost.EndLoad and returns the Level, whose public fields expose the objects a caller needs
 * afterwards. The Drive, Build and Play Again event assets are the shared state. Buttons invoke
 * them, and BuildGrid, BuildRoad, the car controller, the camera switcher and the button manager
 * all receive the same three instances. The finish trigger raises FinishEvent for the controller
 * and the leaderboard.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Level1 built in code: what the Unity scene and its prefabs hold (objects, components, inspector
/// values and button wiring).
/// </summary>
public class Level
{
    /// <summary>
    /// Layer numbers become bit masks by shifting, as in 1 &lt;&lt; GRID_LAYER = 512 and 1 &lt;&lt;
    /// ROAD_LAYER = 1024. The grid item, road and platforms are put on these layers so that those
    /// masks match them.
    /// </summary>
    public const int TERRAIN_LAYER = 8;
    public const int GRID_LAYER = 9;
    public const int ROAD_LAYER = 10;
    public const float GRID_INTERVAL = 0.5f;
    public const int START_MONEY = 1000;

    public GameObject RoadPrefab, GlobalUI, GridPoints, Car, EscMenu, EndScreen, Leaderboard, Rows, Camera, Boat, Water, Obstacle;
    public Resource Resource;
    public BuildRoad BuildRoad;
    public RigidbodyController CarController;
    public AudioSource Engine;
    public AudioMixer MusicMixer, EffectsMixer;
    public GameObject[] HudStars, EndStars, Wheels;
    public EventObject DriveEvent, BuildEvent, PlayAgainEvent, FinishEvent, LevelResetEvent;
    public EventObjectFloat ZoomEvent;
    /// <summary>
    /// Build reads this for the grid's position right after construction inside Load, so the grid
    /// is placed at the initializer's value, the origin.
    /// </summary>
    public Vector3 GridOrigin = Vector3.zero;

    /// <summary>
    /// Creates an in-memory ScriptableObject of T and names it. Used for the event assets and the
    /// difficulty asset.
    /// </summary>
    private static T Asset<T>(string name) where T : ScriptableObject, new()
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the new object's transform values as local
    /// ones under the parent. Deactivation happens only after parenting. Layer 0 is the default;
    /// the car keeps it.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, bool active = true, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// fields alternates names and values, so ("text", "Score") sets one field, and an odd count
    /// throws on the missing value. An existing component of T is reused, so Box's renderer and a
    /// later Add&lt;MeshRenderer&gt; on that object configure one instance.
    /// </summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var c = go.GetComponent<T>() ?? go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) EngineHost.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    /// <summary>
    /// Position is in world space, and size becomes the local scale. Without a material no renderer
    /// is added, which leaves the finish trigger invisible. The collider is returned so that
    /// callers can make it a trigger.
    /// </summary>
    private static BoxCollider Box(GameObject go, Vector3 position, Vector3 size, Material material = null)
    {
        go.transform.position = position;
        go.transform.localScale = size;
        if (material != null) Add<MeshRenderer>(go).material = material;
        return Add<BoxCollider>(go);
    }

    private static Text Label(string name, Transform parent, string text = "") => Add<Text>(Make(name, parent), "text", text);

    private static AudioSource Sound(GameObject go, string clip, float length) =>
        Add<AudioSource>(go, "clip", new AudioClip(clip, length));

    /// <summary>
    /// With a null onClick no listener is added. The Exit button relies on this, because its
    /// listener is a component added to the button's own object afterwards.
    /// </summary>
    private static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var button = Add<Button>(Make(name, parent));
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Loads Level1 as a scene load does: builds every object, then runs Awake and OnEnable. The car's
    /// controller is "xbox" (XboxController in place of the keyboard's), "simple" (SimpleCarController
    /// beside it) or null (the keyboard's alone).
    /// </summary>
    public static Level Load(bool withSteamManager = true, string controller = null)
    {
        EngineHost.BeginLoad("Level1", 1);
        var level = new Level();
        level.Build(withSteamManager, controller);
        EngineHost.EndLoad();
        return level;
    }

    private void Build(bool withSteamManager, string controller)
    {
        // Each event is made once here and passed everywhere, since the buttons that invoke an
        // event and the components that listen must share one instance.
        DriveEvent = Asset<EventObject>("Button Drive Event");
        BuildEvent = Asset<EventObject>("Button Build Event");
        PlayAgainEvent = Asset<EventObject>("Button Play Again Event");
        FinishEvent = Asset<EventObject>("Finish Event");
        LevelResetEvent = Asset<EventObject>("Level Reset Event");
        ZoomEvent = Asset<EventObjectFloat>("Camera Zoom Event");
        MusicMixer = new AudioMixer { name = "Music" };
        EffectsMixer = new AudioMixer { name = "Effects" };
        var difficulty = Asset<MenuDifficultyAndSettings>("Easy Levels");
        difficulty.NameOfLevels = "Easy";
        var gridMaterial = new Material("Grid");
        var gridSelected = new Material("Grid Selected");
        // Alpha 0.3 makes the car see-through. This one material instance goes on the body and on
        // all four wheels.
        var carMaterial = new Material("Car") { color = new Color(1, 1, 1, 0.3f) };

        // Prefabs.
        var gridItem = EngineHost.Prefab("GridItem");
        // On GRID_LAYER, so BuildRoad's gridMask and the obstacle's removal mask both match it.
        gridItem.layer = GRID_LAYER;
        Box(gridItem, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f), gridMaterial);
        var background = Make("Background", gridItem.transform);
        Add<MeshRenderer>(background).material = new Material("Grid Background");
        var selector = Make("Selector", gridItem.transform, false);
        Add<RotateDottedSelector>(selector);
        Add<GridItem>(gridItem, "gridBackground", background, "gridSelector", selector);
        // Swaps the grid item's renderer between the plain and the selected grid material. The
        // renderer is the one Box added above.
        Add<OnMouseHoverAndExit>(gridItem, "renderer", gridItem.GetComponent<MeshRenderer>(), "unselected", gridMaterial, "selected", gridSelected);

        var road = RoadPrefab = EngineHost.Prefab("Road");
        // ROAD_LAYER puts built roads inside BuildRoad's roadMask, the car controllers' ground
        // mask and the obstacle's removal mask.
        road.layer = ROAD_LAYER;
        Box(road, Vector3.zero, new Vector3(2, 0.1f, 1), new Material("Road"));
        Add<RoadCostContainer>(road);
        var preview = EngineHost.Prefab("Road Preview");
        preview.transform.localScale = new Vector3(2, 0.1f, 1);
        Add<MeshRenderer>(preview).material = new Material("Road Preview");
        var costLabel = EngineHost.Prefab("Cost Label");
        Add<ResourcePreviewUI>(costLabel, "text", Label("Cost Text", costLabel.transform));
        var floatingText = EngineHost.Prefab("Floating Text");
        Add<Text>(floatingText);
        Add<AnimateText>(floatingText, "destroyAfterSeconds", 1.5f);
        var scoreBar = EngineHost.Prefab("Score Bar");
        Add<SetScoreBarUI>(scoreBar, "textfieldNumber", Label("Position", scoreBar.transform),
            "textfieldName", Label("Name", scoreBar.transform), "textfieldScore", Label("Score", scoreBar.transform));

        // The money, first in the scene so that every script that finds it finds it awake.
        GlobalUI = Make("__GLOBAL UI__");
        Resource = Add<Resource>(GlobalUI, "startAmount", START_MONEY);
        var canvas = Make("Canvas");
        var startPanel = Make("Start Panel", canvas.transform);
        // The money display is a component on GlobalUI, but its label sits in the canvas's start
        // panel.
        Add<ResourceUI>(GlobalUI, "ValueDisplay", Label("Money", startPanel.transform));
        Add<AnimateResource>(GlobalUI, "textField", floatingText, "startPanel", startPanel);

        var hudStars = Make("HUD Stars", canvas.transform);
        // Only stars two and three get HUD objects, and both start inactive. SetStarsUI is told to
        // refresh them whenever the resource changes.
        HudStars = new[] { Make("HUD Star2", hudStars.transform, false), Make("HUD Star3", hudStars.transform, false) };
        Add<AnimateStar>(HudStars[0]);
        Add<AnimateStar>(HudStars[1]);
        Add<SetStarsUI>(hudStars, "star2", HudStars[0], "star3", HudStars[1], "resource", Resource, "refreshWhenResourceChange", true);

        // ESC menu.
        EscMenu = Make("ESC Menu", canvas.transform, false);
        Add<Animator>(EscMenu);
        Add<AnimateOnEnabled>(EscMenu);
        var title = Label("Title", EscMenu.transform);
        Add<SetLevelESCMenuUI>(title.gameObject, "menuText", title);
        var ratings = Make("Star Ratings", EscMenu.transform);
        Add<SetStarRatingOnMenu>(ratings, "star1Text", Label("Star1 Requirement", ratings.transform),
            "star2Text", Label("Star2 Requirement", ratings.transform), "star3Text", Label("Star3 Requirement", ratings.transform));
        var music = Make("Music", EscMenu.transform);
        // The Slider is added before SetVolumeMixerUI because arguments are evaluated left to
        // right. Music and effects each drive their own mixer.
        Add<SetVolumeMixerUI>(music, "slider", Add<Slider>(music), "overalSound", MusicMixer);
        var effects = Make("Effects", EscMenu.transform);
        Add<SetVolumeMixerUISFX>(effects, "slider", Add<Slider>(effects), "overalSound", EffectsMixer);
        var difficultyText = Label("Difficulty", EscMenu.transform);
        Add<SetText>(difficultyText.gameObject, "mdas", difficulty, "text", difficultyText);
        var exit = Button("Exit", EscMenu.transform, null);
        exit.onClick.AddListener(Add<ExitGame>(exit.gameObject).Exit);
        Button("Resume", EscMenu.transform, () => EscMenu.SendMessage("CloseMenu"));
        // Menu sits on the canvas rather than in the menu, so it stays visible while the menu is
        // closed.
        Button("Menu", canvas.transform, () => EscMenu.SetActive(true));

        // End screen with the leaderboard panel.
        EndScreen = Make("End Screen", canvas.transform, false);
        var counting = Sound(EndScreen, "Counting", 1f);
        var scoreText = Label("Score", EndScreen.transform);
        Add<AnimateScoreTextCounter>(scoreText.gameObject, "scoreText", scoreText, "resource", Resource, "countingSound", counting);
        var endStars = Make("End Stars", EndScreen.transform);
        EndStars = new[] { Make("End Star1", endStars.transform, false), Make("End Star2", endStars.transform, false), Make("End Star3", endStars.transform, false) };
        Add<AnimateStarsOnEndScreen>(endStars, "star1", Add<Animator>(EndStars[0]), "star2", Add<Animator>(EndStars[1]),
            "star3", Add<Animator>(EndStars[2]), "resource", Resource, "starSound", Sound(endStars, "Star", 0.5f));
        // Starts inactive inside the end screen. Rows is passed as the scrollView and the Score
        // Bar prefab as scoreBar.
        Leaderboard = Make("Leaderboard", EndScreen.transform, false);
        Rows = Make("Rows", Leaderboard.transform);
        var leaderboardUI = Add<SetSteamLeaderboardsUI>(Leaderboard, "scoreBar", scoreBar, "scrollView", Rows);
        var friends = Make("Friends", Leaderboard.transform);
        var toggleLogic = Add<ToggleLogic>(friends, "friendsToggle", Add<Toggle>(friends));

        // Build road, with the command invoker.
        var buildRoadObject = Make("Build Road");
        // The invoker and BuildRoad refer to each other. The invoker is made first so that
        // BuildRoad can take it, then its buildRoad field is set once BuildRoad exists.
        var invoker = Add<CommandInvoker>(buildRoadObject);
        BuildRoad = Add<BuildRoad>(buildRoadObject, "gridMask", 1 << GRID_LAYER, "roadMask", 1 << ROAD_LAYER,
            "roadToBuild", road, "roadToBuildPreview", preview, "costUI", costLabel, "moneyResource", Resource, "escScreen", EscMenu,
            "buildSound", Sound(Make("Build Sound", buildRoadObject.transform), "Build", 0.3f),
            "cannotBuildSound", Sound(Make("Cannot Build Sound", buildRoadObject.transform), "Cannot Build", 0.3f),
            "invoker", invoker, "buttonDriveEvent", DriveEvent, "buttonBuildEvent", BuildEvent, "buttonPlayAgainEvent", PlayAgainEvent);
        EngineHost.Set(invoker, "buildRoad", BuildRoad);

        // Drive raises its event and switches road building off; Build and Play again switch it on first.
        var drive = Button("Drive", canvas.transform, () => { DriveEvent.Invoke(); BuildRoad.enabled = false; });
        var build = Button("Build", canvas.transform, () => { BuildRoad.enabled = true; BuildEvent.Invoke(); });
        // Build starts non-interactable. DriveBuildButtonManager receives both buttons and the
        // three events.
        build.interactable = false;
        Button("Play Again", EndScreen.transform, () => { BuildRoad.enabled = true; EndScreen.SetActive(false); PlayAgainEvent.Invoke(); });

        // Terrain, the grid, the obstacle and the scenery.
        var terrain = Make("Start Platform", null, true, TERRAIN_LAYER);
        // A centre at y -0.5 and a height of 1 put the top at y 0, and a depth of 11 about z -5.5
        // spans z -11 to 0. The end platform at z 10 spans 4.5 to 15.5, leaving a 4.5-wide gap
        // centred on z 2.25.
        Box(terrain, new Vector3(15, -0.5f, -5.5f), new Vector3(36, 1, 11), new Material("Terrain"));
        var endPlatform = Make("End Platform", null, true, TERRAIN_LAYER);
        // Same layer and same renderer material as the start platform, so the camera's and the
        // car's masks treat both as ground.
        Box(endPlatform, new Vector3(15, -0.5f, 10), new Vector3(36, 1, 11), terrain.GetComponent<MeshRenderer>().material);
        var grid = Make("Grid");
        grid.transform.position = GridOrigin;
        GridPoints = Make("Grid Points");
        Add<BuildGrid>(grid, "gridObject", gridItem, "gridParent", GridPoints, "gridInterval", GRID_INTERVAL,
            "buttonDriveEvent", DriveEvent, "buttonBuildEvent", BuildEvent, "buttonPlayAgainEvent", PlayAgainEvent);
        Obstacle = Make("Obstacle");
        // Spans y 1.4 to 2.1 and z 1.9 to 2.6, above the gap. The removal mask (1 << 9) | (1 <<
        // 10) = 1536 covers grid items and roads.
        Box(Obstacle, new Vector3(0, 1.75f, 2.25f), new Vector3(1, 0.7f, 0.7f), new Material("Rock")).isTrigger = true;
        Add<RemoveGridItemOnCollision>(Obstacle, "moneyResource", Resource, "removeOnCollisionWithLayer", (1 << GRID_LAYER) | (1 << ROAD_LAYER));
        Water = Make("Water");
        Water.transform.position = new Vector3(15, -6, 2.25f);
        Add<MeshRenderer>(Water).material = new Material("Water");
        Add<TextureScroll>(Water);
        Boat = Make("Boat");
        Boat.transform.position = new Vector3(-10, -5.8f, -20);
        Add<MeshRenderer>(Boat).material = new Material("Boat");
        Add<BoatGoForward>(Boat, "speed", 2f);

        // The car, frozen and see-through while building.
        Car = Make("Car");
        // A 2 by 1 by 3 box at y 0.5 puts the car's underside on the platform top at y 0, over z
        // -5.5 to -2.5.
        Box(Car, new Vector3(0, 0.5f, -4), new Vector3(2, 1, 3), carMaterial);
        Add<Rigidbody>(Car, "isKinematic", true, "useGravity", false);
        Wheels = new GameObject[4];
        var wheelNames = new[] { "FL", "FR", "RL", "RR" };
        for (int i = 0; i < 4; i++)
        {
            Wheels[i] = Make(wheelNames[i], Car.transform);
            // An even i is left (x -0.45) and i below 2 is front (z 0.37), giving FL, FR, RL, RR.
            // These positions are local to a parent scaled 2 by 1 by 3, so FL sits 0.9 left and
            // 1.11 forward of the car's centre.
            Wheels[i].transform.localPosition = new Vector3(i % 2 == 0 ? -0.45f : 0.45f, -0.1f, i < 2 ? 0.37f : -0.37f);
            Add<WheelCollider>(Wheels[i]);
            Add<MeshRenderer>(Wheels[i]).material = carMaterial;
        }
        Add<WheelRotationController>(Car, "FL", Wheels[0], "FR", Wheels[1], "RL", Wheels[2], "RR", Wheels[3],
            "FLWheelCollider", Wheels[0].GetComponent<WheelCollider>(), "FRWheelCollider", Wheels[1].GetComponent<WheelCollider>(),
            "RLWheelCollider", Wheels[2].GetComponent<WheelCollider>(), "RRWheelCollider", Wheels[3].GetComponent<WheelCollider>());
        // Any controller string other than "xbox" gets the keyboard controller, including "simple"
        // and null.
        CarController = controller == "xbox" ? AddController<XboxController>() : AddController<KeyboardController>();
        if (controller == "simple")
        {
            // Sits beside the keyboard controller, with the same colliders in FL, FR, RL, RR order
            // and a motor torque of 500.
            Add<SimpleCarController>(Car, "leftFrontWheel", Wheels[0].GetComponent<WheelCollider>(), "rightFrontWheel", Wheels[1].GetComponent<WheelCollider>(),
                "leftBackWheel", Wheels[2].GetComponent<WheelCollider>(), "rightBackWheel", Wheels[3].GetComponent<WheelCollider>(), "maxMotorTorque", 500f);
        }
        Engine = Sound(Car, "Engine", 1f);
        // EngineRigidbodySoundHandler loops this sound at pitch 0.8 plus 0.08 per unit of speed.
        // It plays only while the body is not kinematic and moves at 0.1 or faster.
        Add<EngineRigidbodySoundHandler>(Car, "engineSound", Engine);

        var finish = Make("Finish");
        // No material is given, so the finish is an invisible 4 by 2.4 by 1 trigger on the end
        // platform.
        Box(finish, new Vector3(0, 1.5f, 9), new Vector3(4, 2.4f, 1)).isTrigger = true;
        var finishEvents = new UnityEvent();
        // The listeners run in order: FinishEvent first, then the end screen is shown.
        finishEvents.AddListener(FinishEvent.Invoke);
        finishEvents.AddListener(() => EndScreen.SetActive(true));
        // The car stays on layer 0, so this mask is 1 << 0 = 1.
        Add<TriggerEventsOnCollision>(finish, "events", finishEvents, "mask", 1 << Car.layer);

        // The main camera: keyboard and mouse pan, zoom, and a follow camera that Drive turns on.
        Camera = Make("Main Camera");
        Camera.transform.position = new Vector3(20, 2, 2.25f);
        // Placed at x 20 on the gap's z line, looking toward -x along the platforms.
        Camera.transform.rotation = Quaternion.LookRotation(Vector3.left, Vector3.up);
        Add<Camera>(Camera);
        var keyboard = Add<CameraControllerKeyboard>(Camera, "terrainMask", 1 << TERRAIN_LAYER);
        var mouse = Add<CameraControllerMouse>(Camera, "terrainMask", 1 << TERRAIN_LAYER);
        Add<CameraZoomInAndOutMouse>(Camera, "cameraZoomEvent", ZoomEvent);
        var follow = Add<CameraFollowSmooth>(Camera, "target", Car.transform, "cameraZoomEvent", ZoomEvent);
        // Starts off. CameraSwitchController receives it together with both pan controllers, the
        // camera transform and the events.
        follow.enabled = false;

        var manager = Make("UI Manager");
        Add<DriveBuildButtonManager>(manager, "buildButton", build, "driveButton", drive,
            "buttonDriveEvent", DriveEvent, "buttonBuildEvent", BuildEvent, "buttonPlayAgainEvent", PlayAgainEvent);
        Add<CameraSwitchController>(manager, "cameraMovementController", keyboard, "cameraFollowSmooth", follow,
            "cameraControllerMouse", mouse, "cameraTransform", Camera.transform, "buttonDriveEvent", DriveEvent,
            "buttonBuildEvent", BuildEvent, "buttonPlayAgainEvent", PlayAgainEvent, "cameraZoomEvent", ZoomEvent);
        Add<EventTriggers>(manager, "levelResetEvent", LevelResetEvent);

        Add<SteamLeaderboards>(Make("Leaderboards"), "resource", Resource, "steamLeaderboardsUI", leaderboardUI,
            "tLogic", toggleLogic, "finishEvent", FinishEvent);
        if (withSteamManager)
        {
            Add<SteamManager>(Make("SteamManager"));
        }
    }

    /// <summary>Puts a controller on the car with the level's wheels, ground mask and events.</summary>
    private T AddController<T>() where T : RigidbodyController
    {
        // Inactive children are included. Because the body itself has no collider, the colliders
        // come back in hierarchy order, FL, FR, RL, RR. The ground mask is (1 << 8) | (1 << 10) =
        // 1280.
        var wheels = Car.GetComponentsInChildren<WheelCollider>(true);
        return Add<T>(Car, "leftFrontWheel", wheels[0], "rightFrontWheel", wheels[1], "leftBackWheel", wheels[2], "rightBackWheel", wheels[3],
            "mask", (1 << TERRAIN_LAYER) | (1 << ROAD_LAYER), "levelResetEvent", LevelResetEvent, "finishEvent", FinishEvent,
            "buttonDriveEvent", DriveEvent, "buttonBuildEvent", BuildEvent, "buttonPlayAgainEvent", PlayAgainEvent);
    }
}
