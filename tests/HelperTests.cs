using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class HelperTests : GameTest
{
    static T Make<T>(string name, params object[] fields) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false); // fields first, then Awake/OnEnable as a scene load does
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(c, (string)fields[i], fields[i + 1]);
        go.SetActive(true);
        return c;
    }


    [Fact]
    public void J28_HornGearAndSpringControlsActWhileHeldAndReset()
    {
        StartLevel(1);
        var horn = Get<HornButton>("HornButton");
        horn.OnPointerDown(null);
        EngineHost.RunFrame();
        Assert.True(horn.GetComponent<AudioSource>().isPlaying);
        horn.OnPointerUp(null);
        EngineHost.RunFrame();
        Assert.False(horn.GetComponent<AudioSource>().isPlaying);

        GameObject gearbox = Obj("Gearbox"), d = Obj("GearD"), r = Obj("GearR");
        foreach (bool show in new[] { false, true })
        {
            d.SetActive(false);
            r.SetActive(true);
            r.GetComponent<Button>().enabled = true;
            gearbox.SetActive(show);
            Assert.True(d.activeSelf && d.GetComponent<Image>().enabled && d.GetComponent<Button>().enabled);
            Assert.False(r.activeSelf || r.GetComponent<Button>().enabled || r.GetComponent<Image>().enabled);
        }

        Obj("CraneRegime").SetActive(true);
        var slider = Get<Scrollbar>("CraneBoomControl");
        var spring = slider.GetComponent<ManipulatorScrollbar>();
        spring.OnPointerDown(null);
        slider.value = 0.9f;
        EngineHost.RunFrame();
        Assert.Equal(0.9f, spring.value);
        spring.OnPointerUp(null);
        Assert.Equal((0.5f, 0.5f), (slider.value, spring.value));
        spring.OnPointerDown(null);
        slider.value = 0.1f;
        EngineHost.RunFrame();
        Obj("CraneRegime").SetActive(false);
        Assert.Equal((0.5f, 0.5f), (slider.value, spring.value));
        Assert.False(spring.pressed);
    }

    [Fact]
    public void J28_HudButtonsSwapIconsBroadcastClicksAndTheLevelPageShowsOneAd()
    {
        StartLevel(3); // the crane shows the work-mode button
        var regime = Get<SwitchRegimeButton>("RccNonDriveRegimeButton");
        var icon = regime.GetComponent<Image>();
        icon.sprite = regime.driveRegime;
        regime.Click();
        Assert.Same(regime.nondriveRegime, icon.sprite);
        regime.Click();
        Assert.Same(regime.driveRegime, icon.sprite);

        var clicks = new (string, Action)[] {
            ("GRABB_CLICKED", Get<GrabbButton>("CraneGrabbButton").Click),
            ("PAUSE_CLICKED", Get<PauseButton>("PauseButton").Click),
            ("PLAY_CLICKED", Get<PlayButton>("PlayButton").Click),
            ("RESTAR_CLICKED", Get<Restart>("WinRestartButton").Click),
            ("NEXT_LEVEL_CLICKED", Get<NextLevelButton>("NextLevelButton").Click),
            ("MENU_CLICKED", Get<MenuButton>("WinMenuButton").Click) };
        foreach (var (message, click) in clicks)
        {
            int heard = 0;
            Action listener = () => heard++;
            Messenger.AddListener(message, listener);
            click();
            Messenger.RemoveListener(message, listener);
            Assert.True(heard == 1, message);
        }
        Assert.Empty(Obj("GUI").GetComponentsInChildren<LevelButton>(true));

        // The menu's level buttons share one interstitial each time the level page opens.
        EngineHost.LoadScene("Menu");
        EngineHost.RunFrame();
        Obj("StartMenu").SetActive(false);
        foreach (int opened in new[] { 1, 2 })
        {
            int ads = Log.Count(l => l.Contains("mediaLoadInter"));
            Obj("LevelsMenu").SetActive(true);
            EngineHost.RunFrame();
            Assert.Equal(ads + 1, Log.Count(l => l.Contains("mediaLoadInter")));
            Obj("LevelsMenu").SetActive(false);
        }
    }

    [Fact]
    public void J29_FollowersTrailAndFaceTheirTargets()
    {
        var target = new GameObject("Target").transform;
        target.position = new Vector3(5, 1, 5);
        target.rotation = Quaternion.Euler(0, 90, 0);
        var follow = Make<SmoothFollow>("Follow", "target", target, "rotationDamping", 100f, "heightDamping", 100f);
        var look = Make<TargetLook>("Look");
        look.target = target;
        var down1 = Make<LookAtTarget>("Down1").transform;
        var down2 = Make<LookAtTarget>("Down2").transform;
        down1.localEulerAngles = new Vector3(30, 0, 0);
        down2.localEulerAngles = new Vector3(120, 0, 0);
        var line = new GameObject("Line").AddComponent<LineRenderer>();
        var hook = new GameObject("Hook").transform;
        hook.position = new Vector3(0, -7, 0);
        Make<TrosController>("Tros", "hook", hook, "tross", target, "trossRenderer", line);

        EngineHost.RunSeconds(2);
        Near(new Vector3(-5, 6, 5), follow.transform.position);
        foreach (Transform t in new[] { follow.transform, look.transform })
            Near((target.position - t.position).normalized, t.forward);
        Assert.InRange(Vector3.Angle(down1.forward, Vector3.down), 0f, 10f);
        Assert.InRange(Vector3.Angle(down2.forward, Vector3.down), 0f, 10f);
        Assert.Equal(new[] { target.position, hook.position }, Field<Vector3[]>(line, "m_Positions"));
    }

    [Fact]
    public void J29_KostilBodyDampsVelocityJumpsAndClampsYaw()
    {
        var go = new GameObject("Body");
        var body = go.AddComponent<Rigidbody>();
        go.SetActive(false);
        var kostil = go.AddComponent<KostilBody>();
        kostil.SelfRigidbody = body;
        kostil.oldVelosVector3 = new Vector3(0, 0, 1);
        body.velocity = new Vector3(0, 0, 1.7f); // a jump of 0.7: one damping
        body.angularVelocity = new Vector3(0.3f, 2, 0.3f);
        go.SetActive(true);
        EngineHost.RunFrame();
        Near(new Vector3(0, 0, 0.9f), body.velocity);
        Near(new Vector3(0.3f, 0.1f, 0.3f), body.angularVelocity);

        body.velocity = new Vector3(0, 0, 5); // a jump of 4.1: damped twice
        body.angularVelocity = new Vector3(0, -2, 0);
        EngineHost.RunFrames(4);
        Near(new Vector3(0, 0, 0.729f), body.velocity);
        Near(new Vector3(0, -0.1f, 0), body.angularVelocity);
    }

    [Fact]
    public void J29_TimedAndStartupHelpersActOnTheirObjects()
    {
        GameObject on = new GameObject("On"), off = new GameObject("Off"), gone = new GameObject("Gone");
        on.SetActive(false);
        var entries = new TimedObjectActivator.Entries { entries = new[] {
            new TimedObjectActivator.Entry { target = on, action = TimedObjectActivator.Action.Activate, delay = 0.5f },
            new TimedObjectActivator.Entry { target = off, action = TimedObjectActivator.Action.Deactivate, delay = 0.5f },
            new TimedObjectActivator.Entry { target = gone, action = TimedObjectActivator.Action.Destroy, delay = 0.5f } } };
        Make<TimedObjectActivator>("Activator", "entries", entries);
        var destructor = Make<TimedObjectDestructor>("Destructor", "m_DetachChildren", true, "m_TimeOut", 1f);
        var child = new GameObject("Child");
        child.transform.SetParent(destructor.transform);

        EngineHost.RunSeconds(0.4f);
        Assert.True(!on.activeSelf && off.activeSelf && gone);
        EngineHost.RunSeconds(0.2f);
        Assert.True(on.activeSelf && !off.activeSelf && !gone);
        Assert.True(destructor);
        EngineHost.RunSeconds(0.5f);
        Assert.False(destructor);
        Assert.True(child && child.transform.parent == null);

        var distances = new float[32];
        distances[Scenes.CargoLayer] = 50;
        var camera = Make<Camera>("Camera");
        camera.gameObject.AddComponent<CullDistances>().distances = distances;
        Assert.False(Make<TestStuff>("TestStuff").gameObject.activeSelf); // a release player
        EngineHost.RunFrame();
        Assert.Equal(distances, camera.layerCullDistances);
    }

    [Fact]
    public void J29_ManagersPlaceCargoSetTimeAndStopThePlayer()
    {
        StartLevel(1);
        var platform = new GameObject("Platform").transform;
        platform.position = new Vector3(3, 2, 1);
        platform.rotation = Quaternion.Euler(0, 45, 0);
        var cargo = new GameObject("Cargo");
        cargo.SetActive(false);
        var cargoManager = Make<CargoManager>("CargoManager", "platform", platform.gameObject);
        cargoManager.Activate(null);
        cargoManager.Activate(cargo);
        Assert.True(cargo.activeSelf);
        Near(platform.position, cargo.transform.position);
        Near(platform.forward, cargo.transform.forward);

        Managers.Game.SetTimeSpeed(2);
        Assert.Equal(2f, Time.timeScale);
        Managers.Game.SetTimeSpeed(1);

        var body = Managers.Player.player.GetComponent<Rigidbody>();
        body.velocity = new Vector3(3, 4, 0);
        Assert.Equal(5f, Managers.Player.CalculateVelocity(), 3);
        Managers.Player.StopPlayer(0.1f);
        Assert.Equal(Vector3.zero, body.velocity);
        body.velocity = Vector3.one;
        EngineHost.RunFrame();
        Assert.Equal(Vector3.zero, body.velocity); // still stopping
        EngineHost.RunSeconds(0.2f);
        body.velocity = Vector3.one;
        EngineHost.RunFrame();
        Assert.Equal(Vector3.one, body.velocity); // stopped no longer
    }
}
