// The game's two scenes, built in code from its own classes as Unity's scene files would hold them:
// every reference that the scripts read is filled here, private [SerializeField] fields by
// reflection. Every object has its own name for EngineHost.Find, except the children that the
// scripts look up by a fixed name: "Text" and "ImageLock" under each level button, "Image" under
// RccNonDriveRegimeButton and "All Audio Sources" under each vehicle.
// levels: 1 truck, 2 excavator, 3 crane, 4 concrete mixer, 5 pile driver, 6 tower crane, 7 concrete pump
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using TalroDor.VSRATE;

/// <summary>
/// Builds the game's Menu and Game scenes in code and registers them with EngineHost, which runs
/// BuildMenu or BuildGame when that scene is loaded. Small helpers create named objects (Go),
/// attach components and fill their fields from name/value pairs (Add), and wrap common shapes such
/// as HUD images, buttons, spring sliders and tagged box props. BuildGame makes the HUD, cameras,
/// rate-us window, traffic and cargo prefab first, then the seven vehicles and the levels, and only
/// then the Managers object, whose components get references to everything built before. That order
/// matters: GameManager's fields look up PlayerAnchor and CameraFilmAnchor, which only exist once
/// LevelObjects has built level 4.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer indices named in Register; the masks below are built as 1 &lt;&lt; layer, so RoadLayer
    /// 9 gives mask 512 and ConcreteLayer 10 gives 1024.
    /// </summary>
    public const int CargoLayer = 8, RoadLayer = 9, ConcreteLayer = 10;
    /// <summary>
    /// Count of menu level buttons; Levels takes its own count from its seven-entry types array
    /// rather than from this constant.
    /// </summary>
    public const int LevelCount = 7;

    /// <summary>The project's settings (layers, bundle id) and both scenes: Menu 0, Game 1.</summary>
    public static void Register()
    {
        // Names are set before either scene is built; Hook passes the string "Cargo" as
        // cargoLayer, which is the name given to CargoLayer here.
        LayerMask.SetLayerName(CargoLayer, "Cargo");
        LayerMask.SetLayerName(RoadLayer, "Road");
        LayerMask.SetLayerName(ConcreteLayer, "Concrete");
        Application.bundleIdentifier = "com.simulatorsw.constructionvehicles";
        // Only the builder delegates are stored here; the scene objects are made when EngineHost
        // loads the scene by name.
        EngineHost.AddScene("Menu", BuildMenu);
        EngineHost.AddScene("Game", BuildGame);
    }

    // ---------------------------------------------------------------- helpers

    static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // worldPositionStays false puts the child in its parent's frame, so the x, y, z set next
        // are offsets from the parent: a scoop made at (0, 2, 6) under the excavator sits 2 m up
        // and 6 m ahead of it.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>Adds a component and fills its fields from name/value pairs.</summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T c = go.AddComponent<T>();
        // Arguments come in pairs, even index a field name and odd index its value, so Add<T>(go,
        // "radiuses", 5f) sets one field; the list must have an even length or fields[i + 1] runs
        // past its end.
        for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    /// <summary>A HUD object with an Image (so EnableImages has something to switch).</summary>
    static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        var go = Go(name, parent);
        // The Image is added before SetActive, so panels created hidden already carry their Image.
        go.AddComponent<Image>();
        go.SetActive(active);
        return go;
    }

    static GameObject Btn<T>(string name, GameObject parent) where T : Component
    {
        var go = Ui(name, parent);
        go.AddComponent<Button>();
        // Btn<Button> would otherwise get a second Button; for any other T the object holds both a
        // plain Button and the T script.
        if (typeof(T) != typeof(Button)) go.AddComponent<T>();
        return go;
    }

    /// <summary>
    /// Labels get no Image, unlike objects made with Ui.
    /// </summary>
    static Text Label(string name, GameObject parent) { return Go(name, parent).AddComponent<Text>(); }

    /// <summary>A spring-loaded control, resting at 0.5 as the scene holds it.</summary>
    static Scrollbar Slider(string name, GameObject parent)
    {
        var s = Ui(name, parent).AddComponent<Scrollbar>();
        // The rest value is set before ManipulatorScrollbar is attached; every work slider of the
        // crane, pile driver, tower crane and pump comes from here and so starts at 0.5.
        s.value = 0.5f;
        s.gameObject.AddComponent<ManipulatorScrollbar>();
        return s;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
    {
        var b = go.AddComponent<BoxCollider>();
        // center and size are in the object's local frame: a vehicle body with center (0, 1.5, 0)
        // and size (3, 3, 8) spans y 0..3 and z -4..4.
        b.center = center; b.size = size; b.isTrigger = trigger;
        return b;
    }

    static SphereCollider Sphere(GameObject go, float radius)
    {
        var s = go.GetComponent<SphereCollider>(); // added already by a [RequireComponent]
        if (s == null) s = go.AddComponent<SphereCollider>();
        // Whether reused or added, the radius is overwritten and the collider made a trigger, so
        // every Sphere call yields a trigger zone.
        s.radius = radius; s.isTrigger = true;
        return s;
    }

    /// <summary>A level prop: a box collider with a tag, on the given layer.</summary>
    static GameObject Prop(string name, GameObject parent, Vector3 pos, Vector3 size, string tag, bool trigger, int layer = 0)
    {
        // pos is local to parent; with a null parent, as for TrafficFloor and CargoPanelPrefab, it
        // is a world position.
        var go = Go(name, parent, pos.x, pos.y, pos.z);
        go.tag = tag; go.layer = layer;
        // Layer defaults to 0, so among props only the traffic floor and level 7's concrete form
        // get named layers.
        Box(go, Vector3.zero, size, trigger);
        return go;
    }

    static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

    static TextList Texts(params string[] parts) { return new TextList { textPart = parts }; }

    // ---------------------------------------------------------------- Menu scene

    /// <summary>Menu: MenuManager with a button per level (each a LevelButton), UIController with its five panels,
    /// DataContainer, FirstLocationButton.</summary>
    public static void BuildMenu()
    {
        var ui = Go("MenuUI");
        // StartMenu is the only one of the five panels active at load.
        var start = Ui("StartMenu", ui);
        // Holds a plain Button with no script of its own.
        Btn<Button>("FirstLocationButton", start);
        var steering = Ui("SteeringMenu", ui, false);
        var missions = Ui("MissionsMenu", ui, false);
        var levels = Ui("LevelsMenu", ui, false);
        var loading = Ui("LoadingMenu", ui, false);
        Add<UIController>(ui, "startMenu", start, "steeringMenu", steering, "missionsMenu", missions,
            "levelsMenu", levels, "loadingMenu", loading);

        var buttons = new GameObject[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            // Array index i holds level i + 1, so levelButtons[0] is LevelButton1, the name
            // Program builds from the level number.
            buttons[i] = Btn<LevelButton>("LevelButton" + (i + 1), levels);
            // The label shows the 1-based number: index 2 becomes LevelButton3 with text "3".
            Label("Text", buttons[i]).text = (i + 1).ToString();
            Ui("ImageLock", buttons[i]);
        }
        // This DataManager lives only in the Menu scene; the Game scene puts its own on Managers.
        var data = Go("DataContainer");
        data.AddComponent<DataManager>();
        Add<MenuManager>(Go("MenuManager"), "levelButtons", buttons, "loadingMenu", loading, "dataContainer", data);
    }

    // ---------------------------------------------------------------- Game scene

    /// <summary>Game: Managers, HUD, navigation, cameras, rate-us window, traffic, the seven
    /// vehicles (inactive) and one level per vehicle.</summary>
    public static void BuildGame()
    {
        // HUD. Regime panels hold each vehicle's work controls; the vehicles read them below.
        var hud = Go("GUI");
        // The static interface stays active and holds the pause button and the CurrentLevel text
        // that GUIController gets as currentLevel.
        var staticUi = Ui("StaticInterface", hud);
        Btn<PauseButton>("PauseButton", staticUi);
        var currentLevel = Go("CurrentLevel", staticUi);
        currentLevel.AddComponent<Text>();
        var missionText = Btn<MissionTextButton>("MissionText", hud);
        Label("MissionTextLabel", missionText);
        // Hidden at load; GUIController receives it as missionText.
        missionText.SetActive(false);

        var driveController = Ui("DriveController", hud);
        var gearbox = Go("Gearbox", driveController);
        var gearD = Btn<Button>("GearD", gearbox);
        var gearR = Btn<Button>("GearR", gearbox);
        // DefaultGear gets both gear objects plus their Image and Button components as separate
        // fields, all taken from the two objects just made.
        Add<DefaultGear>(gearbox, "gearD", gearD, "gearR", gearR, "gearDImage", gearD.GetComponent<Image>(),
            "gearRImage", gearR.GetComponent<Image>(), "gearDButton", gearD.GetComponent<Button>(),
            "gearRButton", gearR.GetComponent<Button>());
        var horn = Ui("HornButton", driveController);
        // The AudioSource is added before the Button and HornButton, which Btn would not allow
        // since it adds only Button and T.
        horn.AddComponent<AudioSource>();
        horn.AddComponent<Button>();
        horn.AddComponent<HornButton>();

        // These two sprites are shared by every SwitchRegimeButton; GUIController gets its own
        // separate sprites per vehicle.
        Sprite driveIcon = new Sprite(), workIcon = new Sprite();
        var driveRegime = Ui("DriveRegime", hud);
        var rccButton = Btn<SwitchRegimeButton>("RccNonDriveRegimeButton", hud);
        Ui("Image", rccButton);
        var alterChangeRegime = Btn<Button>("AlterChangeRegime", hud);
        // Hidden at load, like the per-vehicle controller and regime panels below.
        alterChangeRegime.SetActive(false);
        var excavatorControllers = Ui("ExcavatorControllers", hud, false);
        Btn<SwitchRegimeButton>("ExcavatorSwitchRegimeButton", excavatorControllers);
        var pileDriverControllers = Ui("PileDriverControllers", hud, false);
        Btn<SwitchRegimeButton>("PileDriverSwitchRegimeButton", pileDriverControllers);

        var mixerRegime = Ui("ConcreteMixerRegime", hud, false);
        var lever = Ui("ConcreteLever", mixerRegime);
        // Starts at 1, not at the 0.5 rest value of the Slider helper, and gets no
        // ManipulatorScrollbar.
        lever.AddComponent<Scrollbar>().value = 1f;
        lever.AddComponent<LeverConcrete>();
        var craneRegime = Ui("CraneRegime", hud, false);
        Btn<GrabbButton>("CraneGrabbButton", craneRegime);
        var excavatorRegime = Ui("ExcavatorRegime", hud, false);
        var pileDriverRegime = Ui("PileDriverRegime", hud, false);
        // The pile driver's panel holds two sub-panels, drill shown and hook hidden; PileDriver
        // puts the drill and tube sliders on the first and the hook slider on the second.
        var drillPanel = Ui("PileDriverDrillPanel", pileDriverRegime);
        var hookPanel = Ui("PileDriverHookPanel", pileDriverRegime, false);
        var pumpRegime = Ui("ConcretePumpRegime", hud, false);
        // The concrete buttons are plain Buttons with no script.
        Btn<Button>("ConcreteButton", pumpRegime);
        Btn<Button>("ConcreteHoseButton", pumpRegime);
        var towerRegime = Ui("CraneTowerRegime", hud, false);
        Btn<GrabbButton>("CraneTowerGrabbButton", towerRegime);
        // The pump's and the tower crane's panels stay on in drive mode, with their own way back to work.
        Btn<SwitchRegimeButton>("ConcretePumpSwitchRegimeButton", pumpRegime);
        Btn<SwitchRegimeButton>("CraneTowerSwitchRegimeButton", towerRegime);
        // Passing true includes inactive objects, so all five switch buttons get the sprites,
        // although only RccNonDriveRegimeButton is under an active parent; the loop must follow
        // the last one made.
        foreach (var s in hud.GetComponentsInChildren<SwitchRegimeButton>(true))
        {
            s.driveRegime = driveIcon;
            s.nondriveRegime = workIcon;
        }

        var nonStaticUi = Ui("NonStaticInterface", hud);
        var win = Ui("WinPanel", hud, false);
        // Each panel has its own Restart and MenuButton objects with distinct names so Find can
        // tell them apart.
        Btn<NextLevelButton>("NextLevelButton", win);
        Btn<Restart>("WinRestartButton", win);
        Btn<MenuButton>("WinMenuButton", win);
        var lose = Ui("LosePanel", hud, false);
        Btn<Restart>("LoseRestartButton", lose);
        Btn<MenuButton>("LoseMenuButton", lose);
        var pause = Ui("PausePanel", hud, false);
        var pauseDescription = Label("PauseDescription", pause);
        Btn<PlayButton>("PlayButton", pause);
        Btn<Restart>("PauseRestartButton", pause);
        Btn<MenuButton>("PauseMenuButton", pause);
        var loading = Ui("LoadingPanel", hud, false);
        var cargoCrash = Ui("CargoCrash", hud, false);
        Label("CargoCrashLabel", cargoCrash).text = "Cargo crashed!";

        // Truck gets none of these sprites; the pile driver has two work sprites, drill and hook,
        // and one drive sprite.
        var gui = Add<GUIController>(hud,
            "driveController", driveController, "concreteMixerRegime", mixerRegime, "craneRegime", craneRegime,
            "excavatorRegime", excavatorRegime, "excavatorControllers", excavatorControllers,
            "pileDriverControllers", pileDriverControllers, "pileDriverRegime", pileDriverRegime,
            "concretePumpRegime", pumpRegime, "driveRegime", driveRegime, "rccNonDriveRegimeButton", rccButton,
            "alterChangeRegime", alterChangeRegime, "craneTowerRegime", towerRegime,
            "staticInterface", staticUi, "nonStaticInterface", nonStaticUi, "winPanel", win, "losePanel", lose,
            "pausePanel", pause, "loadingPanel", loading, "currentLevel", currentLevel, "cargoCrash", cargoCrash,
            "missionText", missionText, "pauseDescription", pauseDescription, "gearbox", gearbox,
            "excavatorNonDrive", new Sprite(), "craneNonDrive", new Sprite(), "concreteMixerNonDrive", new Sprite(),
            "pileDriverNonDriveDrill", new Sprite(), "pileDriverNonDriveHook", new Sprite(),
            "concretePumpNonDrive", new Sprite(), "craneTowerNonDrive", new Sprite(),
            "excavatorDrive", new Sprite(), "craneDrive", new Sprite(), "concreteMixerDrive", new Sprite(),
            "pileDriverDrive", new Sprite(), "concretePumpDrive", new Sprite(), "craneTowerDrive", new Sprite());

        // Navigation target and its arrow.
        var arrow = Go("NavigationArrow");
        var task = Go("TaskTarget");
        // TaskController's radiuses value of 5 equals the radius of the trigger sphere added next;
        // the arrow is passed as a Transform.
        var taskController = Add<TaskController>(task, "arrow", arrow.transform, "radiuses", 5f);
        Sphere(task, 5f);

        // Cameras and the anchors of the concrete-casting film (level 4).
        var mainCamera = Go("MainCamera", null, 0, 10, -20);
        mainCamera.tag = "MainCamera";
        // The main camera starts at world (0, 10, -20) and GameManager gets this Camera as
        // mainCamera.
        var camera = mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<RCCCarCamera>();
        mainCamera.AddComponent<RCCCamManager>();
        Add<CameraController>(mainCamera, "offset", V(-12, 8, -12));
        // Tagged MainCamera too, so Camera.main (the arrow's) is the film camera during the film.
        var filmCamera = Go("FilmCamera");
        filmCamera.tag = "MainCamera";
        var film = filmCamera.AddComponent<Camera>();
        // While it is inactive only MainCamera carries the tag among active objects.
        filmCamera.SetActive(false);

        // Rate-us window.
        var rateUs = Go("RateUs");
        var window = Ui("RateUsWindow", rateUs);
        Btn<ButtonClose>("RateUsCloseButton", window);
        Btn<ButtonRateUs>("RateUsRateButton", window);
        Btn<ButtonSendEmail>("RateUsEmailButton", window);
        var stars = Go("RateUsStars", window);
        var starList = new GameObject[5];
        // Stars RateUsStar1..5 go into the array in order, star 1 at index 0.
        for (int i = 0; i < 5; i++) starList[i] = Ui("RateUsStar" + (i + 1), stars);
        Add<StarsManager>(stars, "stars", starList);
        // Hidden only after its children are added; RateUsToggleButton, outside it, stays visible.
        window.SetActive(false);
        var toggle = Btn<ButtonShowRatingWindows>("RateUsToggleButton", rateUs);
        // The component already exists from Btn, so its text field is set directly rather than
        // through Add.
        toggle.GetComponent<ButtonShowRatingWindows>().text = Label("RateUsToggleLabel", toggle);
        Add<RateUsManager>(rateUs, "rateUsWindow", window, "email", "support@constructionvehicles.example");

        // Traffic: a pool with an inactive car prefab, a floor of the allowed layer, nodes.
        var carPrefab = Go("TrafficCarPrefab");
        carPrefab.tag = "TrafficCar";
        carPrefab.AddComponent<CarAI>();
        Box(carPrefab, V(0, 0.5f, 0), V(2, 1.5f, 4)); // holds its origin, so its own rays miss it
        // The prefab stays inactive; MonoPull stores it under key "TrafficCar", the same key the
        // BotSet below asks for.
        carPrefab.SetActive(false);
        var pool = Add<MonoPull>(Go("TrafficPool"), "prefabs", new[] { new PullPrefab { key = "TrafficCar", prefab = carPrefab } });
        // Centre x 1500 and size 4000 by 1000 give x -500..3500 and z -500..500 with the top at y
        // 0, which covers every level origin from x 0 to 3000; it is the only object on RoadLayer,
        // the layer both BotController's layer_mask and the excavator's layerToDig select.
        var floor = Prop("TrafficFloor", null, V(1500, -0.5f, 0), V(4000, 1, 1000), "Untagged", false, RoadLayer);
        // Three nodes tagged Node at x 0, 1000 and 2000, z 200.
        for (int i = 0; i < 3; i++) Go("TrafficNode" + (i + 1), null, i * 1000, 0, 200).tag = "Node";

        // The cargo that the hooks hang copies of (levels 3 and 6), kept out of the way.
        var cargo = Prop("CargoPanelPrefab", null, V(0, -100, 0), V(2, 0.3f, 4), "Cargo", true);
        cargo.AddComponent<MeshRenderer>().material = new Material();
        Add<CargoSettings>(cargo, "cargoType", CargoSettings.CargoType.Panel);

        // Crane, TowerCrane and Pump put their sliders into the HUD panels made above, so the HUD
        // has to exist first.
        var truck = Truck();
        var excavator = Excavator();
        var crane = Crane(craneRegime);
        var mixer = Mixer();
        var pileDriver = PileDriver(drillPanel, hookPanel);
        var tower = TowerCrane(towerRegime);
        var pump = Pump(pumpRegime);
        var levels = Levels(cargo);

        // Managers: Managers comes last on the object, so its Awake follows the others'.
        var managers = Go("Managers");
        managers.AddComponent<TimeManager>();
        managers.AddComponent<DataManager>();
        Add<AudioManager>(managers, "levelMusic", Go("LevelMusic", managers).AddComponent<AudioSource>(),
            "winMusic", Go("WinMusic", managers).AddComponent<AudioSource>(),
            "failMusic", Go("FailMusic", managers).AddComponent<AudioSource>());
        managers.AddComponent<PlayerManager>();
        // The seven MultiMissions arrive in level order, level 1 at index 0.
        Add<MissionManager>(managers, "guiController", gui, "taskController", taskController, "missions", levels);
        Add<GameManager>(managers, "crane", crane, "excavator", excavator, "concreteMixer", mixer,
            "concretePump", pump, "truck", truck, "pileDriver", pileDriver, "craneTower", tower,
            "cameraFilmAnchor", EngineHost.Find("CameraFilmAnchor").transform, "cameraFilm", film,
            "mainCamera", camera, "playerAnchor", EngineHost.Find("PlayerAnchor").transform, "guiController", gui);
        // destroy_radius_sqr receives 22500, the square of 150.
        Add<BotController>(managers, "pull", pool, "max_spawn_radius", 80f, "min_spawn_radius", 30f,
            "destroy_radius_sqr", 150f * 150f, "max_objects", 3, "respawn_cd", 1f, "layer_mask", (LayerMask)(1 << RoadLayer),
            "setOfBot", new[] { new BotSet { objectWithAllowedLayer = floor, keys = new[] { "TrafficCar" }, density = 1 } });
        // Both arrays are in level order: index 1 of each is level 2, the excavator. Each mission
        // text has two parts; only the first tutorial text does.
        Add<TextManager>(managers, "missionText", new[] {
                Texts("Drive the truck through the checkpoints.", "Deliver the cargo to the building site."),
                Texts("Dig the ground in the marked zone.", "Empty the scoop three times."),
                Texts("Lower the hook onto the panel.", "Lift the panel."),
                Texts("Drive the mixer to the casting site.", "Pull the lever to pour the concrete."),
                Texts("Drive to the marked place.", "Drill the hole for the pile."),
                Texts("Lower the hook onto the panel.", "Lift the panel."),
                Texts("Lower the hose over the form.", "Pour the concrete.") },
            "tutorialText", new[] {
                Texts("Steer with the arrows, the pedals drive.", "Follow the arrow."),
                Texts("Switch to work mode to move the scoop."), Texts("Switch to work mode to move the boom."),
                Texts("Stop inside the marked zone."), Texts("The drill works in work mode."),
                Texts("Move the hook with the sliders."), Texts("Move the boom with the sliders.") });
        managers.AddComponent<Managers>();

        // The vehicles are built active and switched off only here, after Managers holds its
        // references to them.
        foreach (var v in new[] { truck, excavator, crane, mixer, pileDriver, tower, pump }) v.SetActive(false);
    }

    // ---------------------------------------------------------------- vehicles

    /// <summary>The parts every vehicle has: Vehicle, Rigidbody, RCC controller, a solid collider
    /// tagged Player, "All Audio Sources" and a hydraulic AudioSource.</summary>
    static GameObject Vehicle(string name, VehicleType type)
    {
        var v = Go(name);
        // Every vehicle body carries the Player tag.
        v.tag = "Player";
        Add<Vehicle>(v, "typeOfVehicle", type);
        v.AddComponent<Rigidbody>();
        v.AddComponent<RCCCarControllerV2>();
        Box(v, V(0, 1.5f, 0), V(3, 3, 8));
        Go("All Audio Sources", v).AddComponent<AudioSource>();
        // This root AudioSource is the one Crane, PileDriver, TowerCrane and Pump fetch with
        // GetComponent as hydraulicSound; the "All Audio Sources" one sits on a child, so the root
        // has just this one.
        v.AddComponent<AudioSource>();
        return v;
    }

    /// <summary>A hook that hangs cargo: Rigidbody, trigger, HookController and HookTrigger.</summary>
    static GameObject Hook(string name, GameObject vehicle, Vector3 position, string key)
    {
        var h = Go(name, vehicle);
        // A world position set after parenting, so the hook starts at its cable end whatever the
        // vehicle's frame.
        h.transform.position = position;
        h.AddComponent<Rigidbody>().isKinematic = true;
        Sphere(h, 0.5f);
        // The hook field points to the hook's own object.
        var hc = Add<HookController>(h, "hook", h, "materialWhenGrabb", new Material(),
            "materialWhenGrabbFloor", new Material(), "cargoLayer", "Cargo");
        // keyHooked strings match the Mission keys: CraneHooked is level 3's, PileDriverHooked
        // level 5's and TowerCraneHooked level 6's.
        Add<HookTrigger>(h, "hookController", hc, "keyHooked", key);
        return h;
    }

    static GameObject Truck()
    {
        var truck = Vehicle("Truck", VehicleType.Truck);
        // A solid box tagged Cargo on the truck bed, the tag level 1's ItemDelivered zone is given
        // as itemTag.
        Prop("TruckCargo", truck, V(0, 3.5f, -2), V(2, 1, 3), "Cargo", false);
        return truck;
    }

    static GameObject Excavator()
    {
        var ex = Vehicle("Excavator", VehicleType.Excavator);
        // The scoop's right axis points ahead: turned up about its z axis by 45..90 degrees it digs
        // (tilt 0..45 from upright), past 110 it dumps (tilt below -20).
        var scoop = Go("ExcavatorScoop", ex, 0, 2, 6);
        scoop.transform.localEulerAngles = V(0, -90, 0);
        scoop.AddComponent<Deformer>();
        // The scoop's box is a trigger.
        Box(scoop, Vector3.zero, V(1.5f, 1, 1.5f), true);
        var ground = Go("ExcavatorScoopGround", scoop);
        var garbage = Go("ExcavatorScoopGarbage", scoop);
        // Ground and garbage start hidden.
        ground.SetActive(false);
        garbage.SetActive(false);
        // keyEmptyScoop "ScoopEmptied" equals level 2's mission key, the only mission with
        // progressToFinish 3.
        var sc = Add<ScoopController>(ex, "scoop", scoop, "excavator", ex.transform,
            "layerToDig", (LayerMask)(1 << RoadLayer), "pointDigging", Go("ExcavatorDigPoint", scoop),
            "ground", ground, "groundEffect", Go("ExcavatorGroundEffect", ex, 0, 1, 6).AddComponent<ParticleSystem>(),
            "garbage", garbage, "garbageEffect", Go("ExcavatorGarbageEffect", ex, 0, 1, 6).AddComponent<ParticleSystem>(),
            "keyEmptyScoop", "ScoopEmptied", "keyOverTruckGround", "GroundInTruck",
            "maxAngleToStartDigging", 45f, "minAngleToStartDigging", 0f, "maxAngleToEmptyScoop", -20f);
        // ScoopTrigger sits on the scoop and reports to the controller on the excavator root.
        Add<ScoopTrigger>(scoop, "scoopController", sc);
        return ex;
    }

    static GameObject Crane(GameObject panel)
    {
        var crane = Vehicle("Crane", VehicleType.CraneAuto);
        var tower = Go("CraneTower", crane, 0, 3, -2);
        var boom = Go("CraneBoom", tower, 0, 1, 0);
        // With the boom pitched 10 degrees about z, each child 4 m along its x axis climbs too:
        // the cable is 12 m along, at about (11.8, 6.1, -2) with the crane at its build origin,
        // and the cable end 1 m below it lands near (12.0, 5.1, -2), which is why level 3's cargo
        // is at (11.8, 0.5, -2).
        boom.transform.localEulerAngles = V(0, 0, 10);
        var arm1 = Go("CraneTelescopicArm1", boom, 4, 0, 0);
        var arm2 = Go("CraneTelescopicArm2", arm1, 4, 0, 0);
        var cable = Go("CraneCable", arm2, 4, 0, 0);
        var cableEnd = Go("CraneCableEnd", cable, 0, -1, 0);
        var anchor = Go("CraneCableAnchor", arm2, 4, 0, 0);
        var hook = Hook("CraneHook", crane, cableEnd.transform.position, "CraneHooked");
        // The joint is added to the hook after Hook has built it.
        hook.AddComponent<ConfigurableJoint>();
        Add<CraneController>(crane, "towerControl", Ui("CraneJoystick", panel).AddComponent<Joystick>(),
            "holeCraneControl", Slider("CraneBoomControl", panel), "smallCraneControl", Slider("CraneTelescopicControl", panel),
            "hookCraneControl", Slider("CraneHookControl", panel), "holeCrane", boom.transform,
            "telescopicArms", new[] { arm1.transform, arm2.transform }, "hook", hook.transform,
            "trossAnchor", anchor.transform, "tross", cable.transform, "tower", tower,
            "maxTelescopicLength", new[] { 8f, 8f }, "minLiftingLength", 0f, "maxLiftingLength", 60f,
            "hydraulicSound", crane.GetComponent<AudioSource>());
        return crane;
    }

    static GameObject Mixer()
    {
        var mixer = Vehicle("ConcreteMixer", VehicleType.ConcreteMixer);
        var particle = Go("ConcreteMixerParticle", mixer, 0, 1, -5);
        particle.SetActive(false);
        Add<ConcreteController>(mixer, "concreteParticle", particle);
        return mixer;
    }

    static GameObject PileDriver(GameObject drillPanel, GameObject hookPanel)
    {
        var pd = Vehicle("PileDriver", VehicleType.PileDriver);
        var tower = Go("PileDriverTower", pd, 0, 1, 0);
        // The arm's scale 0.05 puts local y 145 of drill and tube at the ground.
        var arm = Go("PileDriverArm", tower, 0, -8.25f, 3);
        // Local y values under the arm are scaled by 0.05 and offset by the arm's world y of
        // -7.25: the drill at 150 sits at y 0.25, and minDrillPosition 120 reaches y -1.25, inside
        // level 5's correct zone (y -2.5..-0.5 at z 3).
        arm.transform.localScale = V(0.05f, 0.05f, 0.05f);
        var drill = Go("PileDriverDrill", arm, 0, 150, 0);
        drill.AddComponent<Deformer>();
        // Radius 6 is in the arm's scaled frame.
        Sphere(drill, 6f);
        Add<InCorrectZone>(drill, "messageInZone", "PileDriverZone");
        var tube = Go("PileDriverTube", arm, 0, 160, 0);
        var cable = Go("PileDriverCable", tower, 0, 12, 6);
        // The cable's y scale of 8 turns the cable end's local -1 into 8 m down: from the anchor
        // at world (0, 13, 6) to (0, 5, 6), above level 5's cargo at (0, 0.5, 6).
        cable.transform.localScale = V(1, 8, 1);
        var cableEnd = Go("PileDriverCableEnd", cable, 0, -1, 0);
        var anchor = Go("PileDriverCableAnchor", tower, 0, 12, 6);
        var hook = Hook("PileDriverHook", pd, cableEnd.transform.position, "PileDriverHooked");
        // keyInCorrectZone "PileDriverZone" matches the messageInZone given to the drill's
        // InCorrectZone.
        Add<PileDriverController>(pd, "arm", arm.transform, "tower", tower.transform, "drill", drill.transform,
            "leftTrack", new Material(), "rightTrack", new Material(), "hook", hook.transform,
            "trossAnchor", anchor.transform, "tross", cable.transform,
            "drillTubeAnchor", Go("PileDriverDrillTubeAnchor", arm, 0, 150, 0).transform,
            "drillAnchor", Go("PileDriverDrillAnchor", arm, 0, 170, 0).transform, "tube", tube.transform,
            "tubeAnchor", Go("PileDriverTubeAnchor", tube).transform,
            "tubeAnchorTower", Go("PileDriverTubeAnchorTower", tower, 0, 10, 3).transform,
            "speedTower", 20f, "speedDrill", 5f, "speedRotDrill", 90f, "speedHook", 2f,
            "minDrillPosition", 120f, "maxDrillPosition", 155f, "maxTrosLength", 12f,
            "minTubePosition", 150f, "maxTubePosition", 180f, "speedRotTubing", 30f, "speedMovTubing", 5f,
            "drillControls", Slider("PileDriverDrillControl", drillPanel), "tubeControls", Slider("PileDriverTubeControl", drillPanel),
            "hookCraneControl", Slider("PileDriverHookControl", hookPanel),
            "hydraulicSound", pd.GetComponent<AudioSource>(), "keyInCorrectZone", "PileDriverZone");
        return pd;
    }

    static GameObject TowerCrane(GameObject panel)
    {
        var tc = Vehicle("TowerCrane", VehicleType.CraneTower);
        var tower = Go("TowerCraneTower", tc);
        var jib = Go("TowerCraneJib", tower, 0, 30, 0);
        var trolley = Go("TowerCraneHookBase", jib, 0, 0, 10);
        var cable = Go("TowerCraneCable", trolley);
        // Jib at y 30 and trolley at z 10, with the cable scaled 5 in y, put the cable end at
        // world (0, 25, 10), straight above level 6's cargo at (0, 0.5, 10).
        cable.transform.localScale = V(1, 5, 1);
        var cableEnd = Go("TowerCraneCableEnd", cable, 0, -1, 0);
        var anchor = Go("TowerCraneCableAnchor", trolley);
        var hook = Hook("TowerCraneHook", tc, cableEnd.transform.position, "TowerCraneHooked");
        // The trolley starts at z 10, inside its 5..30 range on the jib; the cable end moves along
        // y within 2..29.5.
        Add<CraneTowerController>(tc, "speedTower", 20f, "tower", tower.transform, "hookModel", hook.transform,
            "tross", cable.transform, "trossAnchor", anchor.transform,
            "hookBase", new ArmInput { arm = trolley.transform, parent = jib.transform, input = Slider("CraneTowerHookBaseControl", panel),
                zMoveAxis = true, minLength = 5, maxLength = 30, speed = 5 },
            "hook", new ArmInput { arm = cableEnd.transform, parent = cable.transform, input = Slider("CraneTowerHookControl", panel),
                yMoveAxis = true, minLength = 2, maxLength = 29.5f, speed = 3 },
            "hydraulicSound", tc.GetComponent<AudioSource>());
        return tc;
    }

    static GameObject Pump(GameObject panel)
    {
        var pump = Vehicle("ConcretePump", VehicleType.ConcretePump);
        var tower = Go("ConcretePumpTower", pump, 0, 3, 0);
        // Three boom sections along +z, each turning about its x axis within -60..30 degrees of
        // its parent, with a trigger that reports contacts (ArmCollision).
        var arms = new ArmInput[3];
        GameObject parent = tower;
        for (int i = 0; i < arms.Length; i++)
        {
            // The first section sits 3 m up on the tower, each later one 8 m along its parent's z:
            // at build time sections are at world z 0, 8 and 16, all at y 6.
            var section = Go("ConcretePumpSection" + (i + 1), parent, 0, i == 0 ? 3 : 0, i == 0 ? 0 : 8);
            Box(section, V(0, 0, 4), V(1, 1, 6), true);
            section.AddComponent<ArmCollision>();
            arms[i] = new ArmInput { arm = section.transform, parent = parent.transform, xRotAxis = true,
                input = Slider("ConcretePumpSection" + (i + 1) + "Control", panel), minAngle = -60, maxAngle = 30, speed = 20 };
            // Each section becomes the next one's parent, so turning one moves all later sections
            // and the hose.
            parent = section;
        }
        // The hose at the boom's end points along it while raised and hangs down when lowered.
        var hose = Go("ConcretePumpHose", parent, 0, 0, 8);
        // With all sections level at build time the hose root is at (0, 6, 24), above level 7's
        // concrete form at z 24; turned -90 about x, the hose end's local (0, -2, 0) lies 2 m
        // further along z.
        hose.transform.localEulerAngles = V(-90, 0, 0);
        var hoseEnd = Go("ConcretePumpHoseEnd", hose, 0, -2, 0);
        var spray = Go("ConcretePumpSpray", hoseEnd);
        spray.SetActive(false);
        // objectOnConcreteLayer is the mask of ConcreteLayer, the layer of level 7's form.
        Add<PumpController>(pump, "tower", tower.transform, "concreteSpray", spray, "concreteHose", hose.transform,
            "hoseEnd", hoseEnd.transform, "speedTower", 20f, "speedHose", 5f, "armsInputs", arms,
            "objectOnConcreteLayer", (LayerMask)(1 << ConcreteLayer), "hydraulicSound", pump.GetComponent<AudioSource>());
        return pump;
    }

    // ---------------------------------------------------------------- levels

    /// <summary>One MultiMission per level, each with one Mission, 500 m apart along x. The
    /// vehicle starts at LevelNStart facing +z; the finish is 120 m ahead. LevelNObjects is
    /// switched on at the mission's start, LevelNDone at its finish.</summary>
    static MultiMission[] Levels(GameObject cargoPrefab)
    {
        var types = new[] { MissionManager.MissionType.Truck, MissionManager.MissionType.Excavator,
            MissionManager.MissionType.CraneAuto, MissionManager.MissionType.ConcreteMixer,
            MissionManager.MissionType.PileDriver, MissionManager.MissionType.CraneTower,
            MissionManager.MissionType.ConcretePump };
        var keys = new[] { "TruckDelivered", "ScoopEmptied", "CraneHooked", "ConcreteCast", "PileDriverHooked",
            "TowerCraneHooked", "ConcretePoured" };
        var root = Go("Levels");
        var result = new MultiMission[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            string n = "Level" + (i + 1);
            // Level origins lie at x 0, 500, ..., 3000.
            var level = Go(n, root, i * 500, 0, 0);
            var checkpoints = Go(n + "Checkpoints", level);
            var props = Go(n + "Objects", level);
            var done = Go(n + "Done", level);
            // Only level 2 (i == 1) needs 3 progress steps; every other mission finishes after
            // one.
            var mission = new Mission { missionType = types[i], key = keys[i], progressToFinish = i == 1 ? 3 : 1,
                description = n, positionStart = Go(n + "Start", level).transform,
                positionFinish = Go(n + "Finish", level, 0, 0, 120).transform, checkpoints = checkpoints.transform,
                objectsToActivate = new[] { props }, objectsToDeactivateStart = new GameObject[0],
                objectsToActivateFinish = new[] { done }, objectsToDeactivate = new GameObject[0] };
            // Each MultiMission component sits on its level root and holds just this one mission.
            result[i] = Add<MultiMission>(level, "multiMission", new[] { mission });
            LevelObjects(i + 1, props, checkpoints, cargoPrefab);
            // Hidden only after LevelObjects has filled them, so their children are built while
            // the parents are active.
            props.SetActive(false);
            done.SetActive(false);
        }
        return result;
    }

    /// <summary>What each level's mission works with, switched on when the mission starts.</summary>
    static void LevelObjects(int level, GameObject props, GameObject checkpoints, GameObject cargoPrefab)
    {
        string n = "Level" + level;
        switch (level)
        {
            case 1:
                // Two checkpoints with indices 0 and 1 at z 40 and 80, before the finish at z 120.
                for (int i = 0; i < 2; i++)
                    Sphere(Add<Checkpoint>(Go(n + "Checkpoint" + (i + 1), checkpoints, 0, 0, 40 * (i + 1)),
                        "checkpointIndex", i).gameObject, 5f);
                // The delivery trigger sits at z 120, where the level's finish is.
                Add<ItemDelivered>(Prop(n + "Delivery", props, V(0, 2, 120), V(8, 6, 8), "Untagged", true),
                    "itemTag", "Cargo", "selfDectruction", true);
                break;
            case 2:
                // The zone box centred at (0, 1, 8) spans z 5..11 and y -1..3, which holds the
                // scoop's resting point 6 m ahead and 2 m up.
                Prop(n + "DigZone", props, V(0, 1, 8), V(6, 4, 6), "CorrectZone", true);
                Prop(n + "Terrain", props, V(0, 0, 8), V(4, 2, 4), "Terrain", true);
                break;
            case 3:
            case 5:
            case 6:
                // Under the hook: it reaches the cargo when lowered.
                var at = level == 3 ? V(11.8f, 0.5f, -2) : level == 5 ? V(0, 0.5f, 6) : V(0, 0.5f, 10);
                var panel = Prop(n + "Cargo", props, at, V(2, 1, 2), "CargoAttach", true);
                // AttachCargo's cargoType gets the off-scene cargo prefab object.
                Add<AttachCargo>(panel, "cargoType", cargoPrefab);
                if (level == 5) Prop(n + "CorrectZone", props, V(0, -1.5f, 3), V(3, 2, 3), "CorrectZone", true);
                break;
            case 4:
                // This zone is untagged and uses CorrectZoneReached, unlike levels 2 and 5, whose
                // zones are tagged CorrectZone.
                Prop(n + "CorrectZone", props, V(0, 2, 60), V(8, 4, 8), "Untagged", true).AddComponent<CorrectZoneReached>();
                var casting = Go(n + "Casting", props, 0, 0, 66);
                // A near-flat 3 by 3 slab at z 66, 6 m past the correct zone; ConcreteIncreasing's
                // goal is 1.
                casting.transform.localScale = V(3, 0.01f, 3);
                Add<ConcreteIncreasing>(casting, "goalValue", 1f);
                // The anchors GameManager looks up by name; both exist only under level 4's
                // objects.
                Go("PlayerAnchor", props, 0, 0, 60);
                Go("CameraFilmAnchor", props, 10, 6, 50);
                break;
            case 7:
                // The form is solid and on ConcreteLayer, and its key "ConcretePoured" equals
                // level 7's mission key.
                var form = Prop(n + "Concrete", props, V(0, 0, 24), V(4, 1, 4), "Untagged", false, ConcreteLayer);
                var fill = Go(n + "ConcreteFill", form);
                // The fill starts hidden and 0.01 thick.
                fill.transform.localScale = V(1, 0.01f, 1);
                fill.SetActive(false);
                Add<Concrete>(form, "keyFinishPouring", "ConcretePoured", "concrete", fill, "speedPouring", 0.5f);
                break;
        }
    }
}
