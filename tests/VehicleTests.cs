/*
 * Drives the work machines of several levels through the running engine: each test starts a level,
 * sets scrollbar sliders and cross-platform input axes, advances time with the engine host and
 * then asserts on transforms, rigidbodies, audio sources, deformers and mission progress. The
 * constructor subscribes to two messenger events, and the handlers record each ACTION_DONE key and
 * DRILL_UNDER_TERRAIN flag in lists that tests compare against expected sequences. Dispose removes
 * both listeners before the base teardown. Small static helpers wrap lookups, input, angle
 * wrapping and limit checks, so each step reads as a control setting followed by an expected pose.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>The work machines, their hooks and tubes, deliveries and the concrete casting.</summary>
public class VehicleTests : GameTest
{
    /// <summary>
    /// Keys of the ACTION_DONE broadcasts received while this instance listens, in arrival order;
    /// tests compare the whole list, so an extra or reordered report fails them.
    /// </summary>
    readonly List<string> done = new List<string>();
    /// <summary>
    /// One entry per DRILL_UNDER_TERRAIN broadcast; the pile driver test expects exactly true on
    /// entering the terrain, then false on leaving it.
    /// </summary>
    readonly List<bool> underTerrain = new List<bool>();

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets empty lists and its own
    /// subscriptions.
    /// </summary>
    public VehicleTests()
    {
        Messenger<string, int>.AddListener("ACTION_DONE", OnDone);
        Messenger<bool>.AddListener("DRILL_UNDER_TERRAIN", OnDrill);
    }

    /// <summary>
    /// Only the key is kept; the amount is dropped, so no test here can check amounts.
    /// </summary>
    void OnDone(string key, int amount) { done.Add(key); }
    void OnDrill(bool under) { underTerrain.Add(under); }

    public override void Dispose()
    {
        // Without these removals a finished instance would keep collecting reports broadcast by
        // later tests.
        Messenger<string, int>.RemoveListener("ACTION_DONE", OnDone);
        Messenger<bool>.RemoveListener("DRILL_UNDER_TERRAIN", OnDrill);
        base.Dispose();
    }

    static void Run(float seconds) { EngineHost.RunSeconds(seconds); }
    /// <summary>
    /// Tests call this to bring up the work panel so its sliders are active before they are set.
    /// </summary>
    static void SwitchRegime() { Get<GUIController>("GUI").SwitchRegime(0); }
    /// <summary>
    /// Scrollbar values run from 0 to 1; in these tests 0 and 1 drive a part in opposite
    /// directions, e.g. hook control 0 lengthens the crane cable and 1 shortens it.
    /// </summary>
    static void Set(string slider, float value) { Get<Scrollbar>(slider).value = value; }
    /// <summary>
    /// The axis keeps this value until set again, which is why tests put axes back to 0 to stop
    /// turning.
    /// </summary>
    static void Axis(string name, float value) { CrossPlatformInputManager.SetAxis(name, value); }
    static Transform T(string name) { return Obj(name).transform; }
    /// <summary>
    /// Euler angles come back in 0..360; values above 180 are shifted down, e.g. 340 becomes -20,
    /// so limits such as -60 or 0 can be compared.
    /// </summary>
    static float Angle(float euler) { return euler > 180 ? euler - 360 : euler; }
    /// <summary>At a limit, give or take one frame's step.</summary>
    static void AtLimit(float limit, float actual) { Assert.InRange(actual, limit - 0.41f, limit + 0.41f); }
    /// <summary>Lets a level's mission take more reports than its scene needs, so it runs on.</summary>
    static void NeedMore(int level) { Get<MultiMission>("Level" + level).multiMission[0].progressToFinish = 99; }

    /// <summary>
    /// A tagged object with a box collider, used as wall, cargo, holder or stray item; trigger
    /// chooses whether it passes through or blocks.
    /// </summary>
    static GameObject Box(string tag, Vector3 at, bool trigger = false)
    {
        var go = new GameObject(tag + "Box");
        go.tag = tag;
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        go.transform.position = at;
        return go;
    }

    [Fact]
    public void J15_TruckCraneMovesWithinItsLimitsInWorkModeOnly()
    {
        StartLevel(3);
        Transform boom = T("CraneBoom"), arm = T("CraneTelescopicArm1"), cable = T("CraneCable"), tower = T("CraneTower");
        AudioSource sound = Get<AudioSource>("Crane");
        // The work panel is up (its sliders awake), but the crane is in drive mode: nothing moves.
        SwitchRegime();
        // Drive regime with the work panel up: sliders and axis are set, yet every part must keep
        // its starting pose and the sound stays off.
        Managers.Player.ChangeDriveRegime(PlayerManager.PlayerState.Drive);
        Set("CraneBoomControl", 1); Set("CraneTelescopicControl", 1); Set("CraneHookControl", 0);
        Axis("CraneHorizontal", 1);
        Run(1);
        Assert.Equal(0, tower.eulerAngles.y, 3);
        Assert.Equal(10, boom.localEulerAngles.z, 3);
        Assert.Equal(4, arm.localPosition.x, 3);
        Assert.Equal(1, cable.localScale.y, 3);
        Assert.False(sound.isPlaying);

        // In NonDrive the same inputs work: after one second the tower has turned 10, the boom
        // risen from 10 to 20, the arm slid from 4 to 8 and the cable grown from 1 to 2.
        Managers.Player.ChangeDriveRegime(PlayerManager.PlayerState.NonDrive);
        Run(1);
        Assert.Equal(10, tower.eulerAngles.y, 0);
        Assert.Equal(20, boom.localEulerAngles.z, 0);
        Assert.Equal(8, arm.localPosition.x, 0);
        Assert.Equal(2, cable.localScale.y, 1);
        Assert.True(sound.isPlaying);
        // Held on past the limits, everything stops there and the sound with it.
        Axis("CraneHorizontal", 0);
        // The tower axis goes back to 0 first so its turning does not keep the sound on; boom from
        // 20 to 60 takes about 4 s at 10 per second, cable from 2 to 15 about 13 s, both inside 15
        // s.
        Run(15);
        AtLimit(60, boom.localEulerAngles.z);
        AtLimit(8, arm.localPosition.x);
        AtLimit(15, cable.localScale.y);
        // The hook must follow the scaled cable to its end.
        Near(T("CraneCableEnd").position, T("CraneHook").position);
        Assert.False(sound.isPlaying);

        Set("CraneBoomControl", 0); Set("CraneTelescopicControl", 0); Set("CraneHookControl", 1);
        // Cable from 15 to 0 at 1 per second takes about 15 s, so 16 s reaches every lower limit;
        // Angle is needed because a boom at 0 can read just under 360.
        Run(16);
        AtLimit(0, Angle(boom.localEulerAngles.z));
        AtLimit(4, arm.localPosition.x);
        AtLimit(0, cable.localScale.y);
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void J16_TowerCraneTurnsSlidesTheHookBaseAndChangesTheCableWithinLimits()
    {
        StartLevel(6);
        Transform trolley = T("TowerCraneHookBase"), cable = T("TowerCraneCable");
        Axis("CraneTowerHorizontal", 1);
        Set("CraneTowerHookBaseControl", 1);
        // One second turns the tower 20 degrees and slides the hook base to 15; four more seconds
        // leave it at its upper limit of 30.
        Run(1);
        Assert.Equal(20, T("TowerCraneTower").eulerAngles.y, 0);
        Assert.Equal(15, trolley.localPosition.z, 1);
        Axis("CraneTowerHorizontal", 0);
        Run(4);
        AtLimit(30, trolley.localPosition.z);

        Set("CraneTowerHookControl", 0);
        Run(10);
        // Hook control 0 lengthens the cable to its upper limit of 29.5, and control 1 shortens it
        // to 2.
        AtLimit(29.5f, cable.localScale.y);
        Near(T("TowerCraneCableEnd").position, T("TowerCraneHook").position);
        Set("CraneTowerHookControl", 1);
        Run(10);
        AtLimit(2, cable.localScale.y);
        Set("CraneTowerHookBaseControl", 0);
        Run(6);
        AtLimit(5, trolley.localPosition.z);
        Near(T("TowerCraneCableEnd").position, T("TowerCraneHook").position);

        // In drive mode the axis no longer turns the tower, so it stays at the 20 degrees reached
        // earlier.
        Managers.Player.ChangeDriveRegime(PlayerManager.PlayerState.Drive);
        Axis("CraneTowerHorizontal", 1);
        Run(1);
        Assert.Equal(20, T("TowerCraneTower").eulerAngles.y, 0);
    }

    [Fact]
    public void J17_PileDriverDrillsIntoItsZoneWithTheTowerLockedAndTheBodyFrozen()
    {
        StartLevel(5);
        var body = Get<Rigidbody>("PileDriver");
        Transform tower = T("PileDriverTower"), drill = T("PileDriverDrill");
        var deformer = Get<Deformer>("PileDriverDrill");
        SwitchRegime();
        // While the body moves it stays non-kinematic; once at rest, turning the tower freezes it.
        body.velocity = Vector3.forward;
        Run(0.1f);
        Assert.False(body.isKinematic);
        body.velocity = Vector3.zero;
        Axis("PileDriverHorizontal", 1);
        Run(1);
        Assert.True(body.isKinematic);
        Assert.Equal(20, tower.eulerAngles.y, 0);
        // Turning back for one second returns the tower to 0 before drilling.
        Axis("PileDriverHorizontal", -1);
        Run(1);
        Axis("PileDriverHorizontal", 0);

        Set("PileDriverDrillControl", 0);
        Run(2);
        // With the drill under the terrain the tower is locked, so two seconds of turning leave it
        // at 0, as checked below.
        Axis("PileDriverHorizontal", 1); // the drill is under the terrain now
        Run(2);
        Assert.Equal(130, drill.localPosition.y, 0);
        Assert.True(deformer.canDeform);
        // One frame of rising stops deformation, and one frame of lowering starts it again, all
        // within the zone.
        Set("PileDriverDrillControl", 1); // rising in the zone
        EngineHost.RunFrame();
        Assert.False(deformer.canDeform);
        Assert.True(drill.localPosition.y > 130);
        Set("PileDriverDrillControl", 0);
        EngineHost.RunFrame();
        Assert.True(deformer.canDeform);
        // Going up and down inside the terrain gives a single under-terrain report.
        Assert.Equal(new[] { true }, underTerrain);
        Assert.Equal(0, Angle(tower.eulerAngles.y), 0);
        // Moving the machine 50 to the right takes the drill out of its zone, so deformation stops
        // though the drill still goes down.
        T("PileDriver").position += 50 * Vector3.right; // out of the zone, still going down
        Run(0.5f);
        Assert.False(deformer.canDeform);

        // Raising the drill out of the terrain sends the second report, false.
        Set("PileDriverDrillControl", 1);
        Run(5);
        Assert.False(deformer.canDeform);
        Assert.Equal(new[] { true, false }, underTerrain);
    }

    [Fact]
    public void J17_PileDriverKeepsDrillAndTubeApartWithinLimitsAndScrollsTracksInDriveMode()
    {
        StartLevel(5);
        Transform drill = T("PileDriverDrill"), tube = T("PileDriverTube");
        var body = Get<Rigidbody>("PileDriver");
        // The left track's material, whose texture offset shows the scrolling.
        var track = Field<Material>(Get<PileDriverController>("PileDriver"), "leftTrack");
        // Driving forward for a second scrolls the offset below -0.5; reversing with the vertical
        // axis at -1 moves it back up by more than 0.5.
        body.velocity = Vector3.forward;
        Run(1);
        Assert.True(track.mainTextureOffset.y < -0.5f);
        float ahead = track.mainTextureOffset.y;
        Axis("PileDriverMovingVertical", -1); // reversing
        body.velocity = -Vector3.forward;
        Run(1);
        Assert.True(track.mainTextureOffset.y > ahead + 0.5f);
        Axis("PileDriverMovingVertical", 0);

        body.velocity = Vector3.zero;
        SwitchRegime();
        // The tube stays 10 above the drill, the drill 10 below the tube.
        Set("PileDriverTubeControl", 0);
        Run(1);
        Assert.Equal(160, tube.localPosition.y, 0);
        Set("PileDriverDrillControl", 0);
        // Lowering the drill to its limit of 120 pushes the tube down to 150; raising the drill
        // afterwards stops it at 140, below the tube.
        Run(7);
        AtLimit(120, drill.localPosition.y);
        AtLimit(150, tube.localPosition.y);
        Set("PileDriverDrillControl", 1);
        Run(6);
        AtLimit(140, drill.localPosition.y);
        Set("PileDriverTubeControl", 1);
        // Raising the tube to its limit of 180 pulls the drill up to 155.
        Run(8);
        AtLimit(180, tube.localPosition.y);
        AtLimit(155, drill.localPosition.y);

        Assert.True(body.isKinematic);
        // The body is still frozen after the work; switching to drive mode unfreezes it and the
        // drill ignores its slider.
        Managers.Player.ChangeDriveRegime(PlayerManager.PlayerState.Drive);
        Set("PileDriverDrillControl", 0);
        Run(1);
        AtLimit(155, drill.localPosition.y);
        Assert.False(body.isKinematic);
    }

    [Fact]
    public void J18_ConcretePumpTurnsLowersItsHoseAndFillsTheFormOnce()
    {
        StartLevel(7);
        // Raising the needed progress keeps the level running after the single pour.
        NeedMore(7);
        var gui = Get<GUIController>("GUI");
        Transform hose = T("ConcretePumpHose"), fill = T("Level7ConcreteFill");
        // The raised pose, compared with the hose after it is lifted again.
        Quaternion raised = hose.localRotation;
        Axis("ConcretePumpHorizontal", 1);
        Run(1);
        Assert.Equal(20, T("ConcretePumpTower").eulerAngles.y, 0);
        Assert.True(Get<AudioSource>("ConcretePump").isPlaying);
        Axis("ConcretePumpHorizontal", -1);
        Run(1);
        Axis("ConcretePumpHorizontal", 0);

        // The hose button lowers the hose; after two seconds its end hangs 2 below the hose pivot.
        gui.ConcreteHoseButtonClicked();
        Run(2);
        Near(hose.position + 2 * Vector3.down, T("ConcretePumpHoseEnd").position);
        Assert.False(fill.gameObject.activeSelf);
        // Pouring for four seconds shows the fill at full height and reports ConcretePoured
        // exactly once.
        gui.ConcreteButtonClicked();
        Run(4);
        Assert.True(fill.gameObject.activeSelf);
        AtLimit(1, fill.localScale.y);
        Assert.Single(done, "ConcretePoured");

        // A second click lifts the hose back to within a degree of the raised pose.
        gui.ConcreteHoseButtonClicked();
        Run(1);
        Assert.True(Quaternion.Angle(raised, hose.localRotation) < 1);
    }

    [Fact]
    public void J18_PumpBoomSectionStopsAtItsLimitsAndInTheDirectionOfAContact()
    {
        StartLevel(7);
        Transform section = T("ConcretePumpSection2");
        // A solid box where the section is blocks the direction pushed at contact until it is gone.
        Set("ConcretePumpSection2Control", 1);
        // A solid 2-unit wall 4 ahead of the section in its own space; pushing with control 1
        // leaves the section near 0.
        var wall = Box("Untagged", section.TransformPoint(new Vector3(0, 0, 4)));
        wall.transform.localScale = 2 * Vector3.one;
        Run(1);
        Assert.InRange(section.localEulerAngles.x, 0, 0.5f);
        // The other direction still works: one second reaches about -19.6; pushing back toward the
        // wall's side then does nothing, although the section has moved away.
        Set("ConcretePumpSection2Control", 0);
        Run(1);
        Assert.Equal(-19.6f, Angle(section.localEulerAngles.x), 1);
        Set("ConcretePumpSection2Control", 1);
        Run(1);
        Assert.Equal(-19.6f, Angle(section.localEulerAngles.x), 1);
        // With the wall lifted 100 away the block is gone, and the section climbs to 30, then
        // drops to -60.
        wall.transform.position += 100 * Vector3.up;
        Run(3);
        AtLimit(30, section.localEulerAngles.x);
        Set("ConcretePumpSection2Control", 0);
        Run(5);
        AtLimit(-60, Angle(section.localEulerAngles.x));

        // In drive mode the slider is ignored and the section stays at -60.
        Managers.Player.ChangeDriveRegime(PlayerManager.PlayerState.Drive);
        Set("ConcretePumpSection2Control", 1);
        Run(1);
        AtLimit(-60, Angle(section.localEulerAngles.x));
    }

    /// <summary>Puts the scoop at a local height and forward, turned up about its z axis.</summary>
    static void Scoop(float y, float z, float tilt)
    {
        Transform scoop = T("ExcavatorScoop");
        scoop.localPosition = new Vector3(0, y, z);
        scoop.localEulerAngles = new Vector3(0, -90, tilt);
        // Two frames let the new pose take effect before the caller asserts.
        EngineHost.RunFrames(2);
    }

    [Fact]
    public void J19_ExcavatorDigsUnderGroundInItsZoneAndDumpsIntoTheTruck()
    {
        StartLevel(2);
        GameObject ground = Obj("ExcavatorScoopGround");
        var deformer = Get<Deformer>("ExcavatorScoop");
        // Low, inside the zone and tilted 60, the scoop takes ground and can deform; two seconds
        // later deformation is off with the pose unchanged.
        Scoop(0.5f, 7, 60);
        Assert.True(ground.activeSelf);
        Assert.True(deformer.canDeform);
        Run(2);
        Assert.False(deformer.canDeform);

        // Forcing the over-truck flag makes the dump count: ground hidden, two reports in order,
        // progress 1.
        Get<ScoopController>("Excavator").scoopOverTruck = true;
        Scoop(2, 6, 130);
        Assert.False(ground.activeSelf);
        Assert.Equal(new[] { "GroundInTruck", "ScoopEmptied" }, done);
        Assert.Equal(1, Managers.Missions.currentProgress);
    }

    [Fact]
    public void J19_ScoopDigsOnlyWhenTiltedRightInTheZoneUnderGroundAndEmpty()
    {
        StartLevel(2);
        GameObject ground = Obj("ExcavatorScoopGround");
        // Tilted too little or too far, above ground, out of the zone: no dig; empty, no dump.
        Scoop(0.5f, 7, 30);
        Scoop(0.5f, 7, 100);
        Scoop(2, 6, 60);
        Scoop(2, 6, 130);
        // Moving the dig zone 100 away makes the correct pose dig nothing either.
        T("Level2DigZone").position += 100 * Vector3.right;
        Scoop(0.5f, 7, 60);
        Assert.False(ground.activeSelf);
        Assert.Empty(done);

        // Away from the truck a dump reports only the empty scoop.
        T("Level2DigZone").position -= 100 * Vector3.right;
        // Back in the zone the scoop digs, but dumping without the over-truck flag gives only
        // ScoopEmptied.
        Scoop(0.5f, 7, 60);
        Scoop(2, 6, 130);
        Assert.Equal(new[] { "ScoopEmptied" }, done);
    }

    [Fact]
    public void J20_HookTakesOneCopyOfTheCargoItTouches()
    {
        StartLevel(6);
        NeedMore(6);
        GameObject hook = Obj("TowerCraneHook"), prefab = Obj("CargoPanelPrefab");
        // Pile cargo hangs turned 90 degrees about x, checked below by the copy's up pointing
        // forward.
        prefab.GetComponent<CargoSettings>().cargoType = CargoSettings.CargoType.Pile; // hangs turned 90 about x
        T("Level6Cargo").position = hook.transform.position;
        EngineHost.RunFrames(2);
        Assert.Equal(new[] { "TowerCraneHooked" }, done);
        // Taken copies carry FollowTarget, so exactly one means exactly one cargo was hooked.
        var cargo = Object.FindObjectsOfType<FollowTarget>();
        Assert.Single(cargo);
        GameObject copy = cargo[0].gameObject;
        // The copy, not the prefab, is joined to the hook's rigidbody, solid, on the cargo layer
        // and moved by physics.
        Assert.NotSame(prefab, copy);
        Assert.Same(hook, cargo[0].target);
        Assert.Same(hook.GetComponent<Rigidbody>(), copy.GetComponent<FixedJoint>().connectedBody);
        Assert.False(copy.GetComponent<Collider>().isTrigger);
        Assert.Equal(Scenes.CargoLayer, copy.layer);
        Assert.False(copy.GetComponent<Rigidbody>().isKinematic);
        Near(Vector3.forward, copy.transform.up);

        // A second cargo touching the hook is reported but not taken.
        Object.Instantiate(Obj("Level6Cargo"), hook.transform.position, Quaternion.identity);
        EngineHost.RunFrames(2);
        Assert.Equal(2, done.Count);
        Assert.Single(Object.FindObjectsOfType<FollowTarget>());
    }

    [Fact]
    public void J21_TruckDeliversItsCargoAndTheReceiverSwitchesOff()
    {
        StartLevel(1);
        // Moving the truck onto the receiver removes its cargo, switches the receiver off and
        // completes the mission.
        T("Truck").position = T("Level1Delivery").position;
        EngineHost.RunFrames(2);
        Assert.True(Obj("TruckCargo") == null);
        Assert.False(Obj("Level1Delivery").activeSelf);
        Assert.Equal(1, Managers.Missions.currentProgress);
        Assert.True(Obj("Level1Done").activeSelf);
    }

    [Fact]
    public void J21_ReceiverThatChangesMaterialTurnsSolidAndTakesOnlyTaggedItems()
    {
        StartLevel(1);
        NeedMore(1);
        GameObject receiver = Obj("Level1Delivery");
        // Self destruction off and material change on, with a renderer and a ChangeMaterial
        // holding the new material.
        EngineHost.SetField(receiver.GetComponent<ItemDelivered>(), "selfDectruction", false);
        EngineHost.SetField(receiver.GetComponent<ItemDelivered>(), "changeMaterial", true);
        var material = new Material();
        receiver.AddComponent<MeshRenderer>();
        EngineHost.SetField(receiver.AddComponent<ChangeMaterial>(), "newMaterial", material);
        // An untagged item does not count; once solid, the receiver takes no more.
        GameObject other = Box("Untagged", receiver.transform.position);
        EngineHost.RunFrames(2);
        Assert.Equal(0, Managers.Missions.currentProgress);

        // A Cargo box counts once; the receiver stays active, takes the new material and turns
        // solid.
        Box("Cargo", receiver.transform.position);
        EngineHost.RunFrames(2);
        Assert.Equal(1, Managers.Missions.currentProgress);
        Assert.True(receiver.activeSelf);
        Assert.Same(material, receiver.GetComponent<MeshRenderer>().material);
        Assert.False(receiver.GetComponent<Collider>().isTrigger);
        Assert.False(other == null);

        // A later Cargo trigger adds no progress and is not removed.
        GameObject late = Box("Cargo", receiver.transform.position, true);
        EngineHost.RunFrames(2);
        Assert.Equal(1, Managers.Missions.currentProgress);
        Assert.False(late == null);
    }

    [Fact]
    public void J22_MixerInItsZonePullingTheLeverCastsTheConcreteOnFilm()
    {
        StartLevel(4);
        Transform mixer = T("ConcreteMixer");
        GameObject particle = Obj("ConcreteMixerParticle"), film = Obj("FilmCamera");
        SwitchRegime();
        EngineHost.RunFrame();
        int pulls = 0;
        // Counts lever reports while subscribed.
        void Pulled(bool on) { pulls++; }
        Messenger<bool>.AddListener("CONCRETE_LEVER_CLICKED", Pulled);
        // Moving the lever through 0.2, 0.1 and 0 is one push, reported once; out of the zone it
        // casts nothing and starts no film.
        foreach (float lever in new[] { 0.2f, 0.1f, 0f }) // one push, out of the zone
        {
            Set("ConcreteLever", lever);
            EngineHost.RunFrame();
        }
        Messenger<bool>.RemoveListener("CONCRETE_LEVER_CLICKED", Pulled);
        Assert.Equal(1, pulls);
        Assert.False(particle.activeSelf);
        Assert.False(film.activeSelf);

        Set("ConcreteLever", 1);
        // The mixer is placed near the anchor, still moving, and the lever reset to 1 before the
        // pull.
        mixer.position = T("PlayerAnchor").position + new Vector3(1, 0, -2);
        mixer.GetComponent<Rigidbody>().velocity = Vector3.forward;
        EngineHost.RunFrames(2);
        // Pulling to 0.2 in the zone starts the particles, hides both control interfaces, snaps
        // the mixer to the anchor with zero velocity and swaps the main camera for the film camera
        // at its anchor.
        Set("ConcreteLever", 0.2f);
        EngineHost.RunFrame();
        Assert.True(particle.activeSelf);
        Assert.False(Obj("StaticInterface").activeSelf);
        Assert.False(Obj("DriveController").activeSelf);
        Near(T("PlayerAnchor").position, mixer.position);
        Assert.Equal(Vector3.zero, mixer.GetComponent<Rigidbody>().velocity);
        Assert.True(film.activeSelf);
        Near(T("CameraFilmAnchor").position, film.transform.position);
        Assert.False(Obj("MainCamera").activeSelf);

        // After 15 s the casting has reached full height and the level is done.
        Run(15);
        Assert.True(T("Level4Casting").localScale.y >= 1);
        Assert.Equal(1, Managers.Missions.currentProgress);
        Assert.True(Obj("Level4Done").activeSelf);
    }

    [Fact]
    public void J23_PileTubeHangsOnItsAttachObjectUntilItsKeyIsDoneOnce()
    {
        StartLevel(5);
        // Holder at height 50 and an untagged box at 60; the tube, a trigger, starts inside the
        // untagged box and stays unparented.
        GameObject holder = Box("TubeHolder", new Vector3(0, 50, 0)), other = Box("Untagged", Vector3.up * 60);
        GameObject tube = Box("Tube", other.transform.position, true);
        var cargo = tube.AddComponent<CargoSettings>();
        cargo.key = "TubeSet";
        cargo.canMove = true;
        tube.AddComponent<TubeController>().tagToAttachCargo = "TubeHolder";
        EngineHost.RunFrame();
        Assert.Null(tube.transform.parent);
        // On the holder the tube is parented to it.
        tube.transform.position = holder.transform.position;
        EngineHost.RunFrame();
        Assert.Same(holder.transform, tube.transform.parent);

        // Another key leaves the tube hanging; TubeSet releases it.
        Messenger<string, int>.Broadcast("ACTION_DONE", "Other", 1);
        Assert.Same(holder.transform, tube.transform.parent);
        Messenger<string, int>.Broadcast("ACTION_DONE", "TubeSet", 1);
        Assert.Null(tube.transform.parent);
        // After reparenting by hand a second TubeSet changes nothing: the release happens once.
        tube.transform.SetParent(holder.transform);
        Messenger<string, int>.Broadcast("ACTION_DONE", "TubeSet", 1);
        Assert.Same(holder.transform, tube.transform.parent);
    }
}
