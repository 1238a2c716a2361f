/*
 * Drives the Game scene through xunit facts. Each test starts a level, either by setting
 * preferences and loading the scene or through the shared StartLevel helper. It then moves
 * vehicles, broadcasts ACTION_DONE messages or clicks HUD buttons, and checks time scale, panel
 * visibility, music and saved preferences. Done and AssertLost are shared by several tests. Tests
 * that restart a level partway through read their scene objects again afterwards, as J14 does with
 * the GUI controller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Game scene's level flow: start, mission text, navigation, progress, win, loss, HUD buttons, regimes.</summary>
public class LevelTests : GameTest
{


    /// <summary>
    /// Broadcasts with DONT_REQUIRE_LISTENER so the call does not throw when nothing listens. The
    /// count is always 1, so a mission whose progressToFinish is 1 finishes on a single call, like
    /// the second mission built in J10.
    /// </summary>
    static void Done(string key) { Messenger<string, int>.Broadcast("ACTION_DONE", key, 1, MessengerMode.DONT_REQUIRE_LISTENER); }

    /// <summary>
    /// A lost level is recognised by three signs at once: the fail music playing, time frozen at
    /// scale 0 and the lose panel active. J12 checks this after each of its three loss routes.
    /// </summary>
    void AssertLost()
    {
        Assert.True(Get<AudioSource>("FailMusic").isPlaying);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(On("LosePanel"));
    }

    [Fact]
    public void J7_StartingALevelSetsUpItsVehicleHudTextArrowAndWorld()
    {
        // Time starts frozen, so the later check that timeScale is 1 shows that starting the level
        // resets it rather than keeping the old value.
        Time.timeScale = 0;
        // FirstRun 1 is the value under which the level's tutorial slide is shown, which is why
        // the first slide checked is the work-mode hint and not the mission text.
        PlayerPrefs.SetInt("FirstRun", 1); // level 2 is newly opened
        PlayerPrefs.SetInt("CurrentLevel", 2);
        PlayerPrefs.SetInt("MaxLevel", 2);
        EngineHost.LoadScene("Game");
        EngineHost.RunFrame();

        Assert.Equal(1f, Time.timeScale);
        GameObject excavator = Obj("Excavator");
        Assert.True(excavator.activeSelf);
        Assert.False(Obj("Truck").activeSelf);
        Assert.Equal(Obj("Level2Start").transform.position, excavator.transform.position);
        Assert.Equal(PlayerManager.PlayerState.Drive, Managers.Player.driveRegime);
        // Each camera component is expected to be initialised exactly once by the level start. A
        // count of 2 would mean the setup ran twice.
        Assert.Equal(1, Get<RCCCarCamera>("MainCamera").initCount);
        Assert.Equal(1, Get<RCCCamManager>("MainCamera").initCount);
        Assert.True(On("ExcavatorControllers"));
        Assert.Equal("Switch to work mode to move the scoop.", Slide());
        Assert.Equal(Obj("Level2Finish").transform.position, Obj("TaskTarget").transform.position);
        // The expected yaw is Atan2(500, 120) in degrees, about 76.5. Precision 1 compares both
        // values after rounding to one decimal place.
        Assert.Equal(Mathf.Atan2(500, 120) * Mathf.Rad2Deg, Obj("NavigationArrow").transform.eulerAngles.y, 1);
        Assert.True(On("Level2Objects"));
        Assert.True(Get<AudioSource>("LevelMusic").isPlaying);
        // No ShowNow entry is logged on the first frame. After 2.1 more seconds the test expects
        // the entry, and also that CarAI instances exist.
        Assert.DoesNotContain(Log, l => l.Contains("ShowNow"));

        EngineHost.RunSeconds(2.1f);
        Assert.Contains(Log, l => l.Contains("ShowNow"));
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<CarAI>());
    }

    [Fact]
    public void J7_StationaryVehiclesStartInWorkMode()
    {
        // Level 7's concrete pump starts in NonDrive, so its engine sound group is already
        // inactive and its work panel is shown without any SwitchRegime call.
        StartLevel(7);
        Assert.Equal(PlayerManager.PlayerState.NonDrive, Managers.Player.driveRegime);
        Assert.False(Obj("ConcretePump").transform.Find("All Audio Sources").gameObject.activeSelf);
        Assert.True(On("ConcretePumpRegime"));
    }

    [Fact]
    public void J8_MissionTextWalksItsSlidesAndThePausePanelHoldsItAll()
    {
        StartLevel(1);
        var gui = Get<GUIController>("GUI");
        Assert.Equal("Drive the truck through the checkpoints.", Slide());
        // Each ShowNextSlide advances one slide. After the last slide the MissionText panel closes
        // instead of wrapping around.
        gui.ShowNextSlide();
        Assert.True(On("MissionText"));
        Assert.Equal("Deliver the cargo to the building site.", Slide());
        gui.ShowNextSlide();
        Assert.False(On("MissionText"));
        // The pause description joins the mission parts with no separator, which is why the two
        // sentences run together.
        Assert.Equal("Drive the truck through the checkpoints.Deliver the cargo to the building site.",
            Get<Text>("PauseDescription").text);
    }

    [Fact]
    public void J9_EnteringACheckpointMovesTheTargetToTheNextAndTheArrowHidesInsideIt()
    {
        StartLevel(1);
        Transform truck = Obj("Truck").transform, target = Obj("TaskTarget").transform;
        truck.position = Obj("Level1Checkpoint1").transform.position;
        // After each teleport the test runs two frames before checking, expecting the checkpoint
        // to have been taken by then.
        EngineHost.RunFrames(2);
        Assert.Equal(Obj("Level1Checkpoint2").transform.position, target.position);
        truck.position = target.position;
        EngineHost.RunFrames(2);
        Assert.Equal(Obj("Level1Finish").transform.position, target.position);
        Assert.True(On("NavigationArrow"));

        truck.position = target.position + new Vector3(6, 0, 0); // in the sphere, beside the delivery zone
        EngineHost.RunFrames(2);
        Assert.False(On("NavigationArrow"));
        // Going back to the origin, outside the sphere, shows the arrow again, so the arrow
        // follows presence in the sphere and is not switched off for good.
        truck.position = Vector3.zero;
        EngineHost.RunFrames(2);
        Assert.True(On("NavigationArrow"));
    }

    [Fact]
    public void J10_ReachingTheGoalSwitchesObjectsAndStartsTheNextMissionThenCompletes()
    {
        StartLevel(1);
        // A second mission is added to Level1's MultiMission array so the handover can be checked.
        // Its props start inactive and are listed in objectsToActivate, its finish is Level1Start,
        // and its other object lists are empty arrays.
        var props = new GameObject("SecondMissionObjects");
        props.SetActive(false);
        var level = Get<MultiMission>("Level1");
        Mission first = level.multiMission[0];
        level.multiMission = new[] { first, new Mission { missionType = first.missionType, key = "Second",
            progressToFinish = 1, positionStart = first.positionStart, positionFinish = Obj("Level1Start").transform,
            checkpoints = props.transform, objectsToActivate = new[] { props }, objectsToDeactivateStart = new GameObject[0],
            objectsToActivateFinish = new GameObject[0], objectsToDeactivate = new GameObject[0] } };

        // Finishing the first mission activates Level1Done, turns on the second mission's props
        // and moves the target to Level1Start, but the win panel waits for the second key.
        Done("TruckDelivered");
        Assert.True(On("Level1Done"));
        Assert.True(props.activeSelf);
        Assert.Equal(Obj("Level1Start").transform.position, Obj("TaskTarget").transform.position);
        Assert.False(On("WinPanel"));
        Done("Second");
        Assert.True(On("WinPanel"));
    }

    [Fact]
    public void J11_CompletingTheHighestLevelStopsTimeShowsTheWinAndSavesTheNextLevel()
    {
        // With maxLevel 1, level 1 is the highest open level, so completing it raises the saved
        // MaxLevel to 2.
        StartLevel(1, maxLevel: 1);
        Done("TruckDelivered");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Get<AudioSource>("WinMusic").isPlaying);
        Assert.False(Get<AudioSource>("LevelMusic").isPlaying);
        Assert.True(On("WinPanel"));
        Assert.False(Get<Image>("PauseButton").enabled);
        Assert.True(On("RateUsWindow"));
        EngineHost.Reset(SaveFolder); // the next start reads the save
        Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel"));
    }

    [Fact]
    public void J12_LoseTriggerLostCargoOrCrashedCargoLoseTheLevel()
    {
        StartLevel(1);
        // First loss route: a trigger box with a LoseTrigger, 20 units along z. Teleporting the
        // truck into it loses the level.
        var trap = new GameObject("Trap");
        trap.transform.position = new Vector3(0, 0, 20);
        trap.AddComponent<BoxCollider>().isTrigger = true;
        trap.AddComponent<LoseTrigger>();
        Obj("Truck").transform.position = trap.transform.position;
        EngineHost.RunFrames(2);
        AssertLost();

        StartLevel(1);
        // Second loss route: a LoseCargo zone around the cargo. Nothing happens while the cargo
        // stays inside; moving the truck 20 units away is expected to take the cargo out and lose
        // the level.
        var zone = new GameObject("CargoZone");
        zone.transform.position = Obj("TruckCargo").transform.position;
        zone.AddComponent<BoxCollider>().isTrigger = true;
        zone.AddComponent<LoseCargo>();
        EngineHost.RunFrames(2);
        Assert.False(On("LosePanel"));
        Obj("Truck").transform.position = new Vector3(0, 0, 20);
        EngineHost.RunFrames(2);
        AssertLost();

        StartLevel(1);
        // Third loss route: CagroCrashed shows the CargoCrash notice first. The loss arrives
        // between 0.9 and 1.1 seconds later, at the moment the notice is hidden.
        Managers.Missions.CagroCrashed();
        Assert.True(On("CargoCrash"));
        EngineHost.RunSeconds(0.9f);
        Assert.False(On("LosePanel"));
        EngineHost.RunSeconds(0.2f);
        Assert.False(On("CargoCrash"));
        AssertLost();
    }

    [Fact]
    public void J13_HudButtonsPauseResumeRestartGoToTheNextLevelAndTheMenu()
    {
        StartLevel(1, maxLevel: 2);
        // Pausing hides the pause button's image, sets timeScale to 0 and opens PausePanel.
        // PlayButton undoes all three.
        Get<PauseButton>("PauseButton").Click();
        Assert.False(Get<Image>("PauseButton").enabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(On("PausePanel"));
        Get<PlayButton>("PlayButton").Click();
        Assert.True(Get<Image>("PauseButton").enabled);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(On("PausePanel"));

        // The old Managers object is kept so it can be checked after the restart. Unity's
        // overloaded == makes a destroyed object compare equal to null, which shows the scene was
        // reloaded.
        GameObject managers = Obj("Managers");
        Get<Restart>("PauseRestartButton").Click();
        EngineHost.RunFrames(2);
        Assert.True(managers == null);
        Assert.Equal(1, Managers.Missions.currentMission);

        // Because maxLevel is 2, NextLevelButton can move on to level 2, and it first asks the
        // bridge for a video ad.
        Get<NextLevelButton>("NextLevelButton").Click();
        EngineHost.RunFrames(2);
        Assert.Contains(Log, l => l.Contains("mediaLoadVideo"));
        Assert.Equal(2, Managers.Missions.currentMission);

        Get<MenuButton>("PauseMenuButton").Click();
        EngineHost.RunFrame();
        // The menu button is expected to load the scene at build index 0.
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void J14_SwitchingRegimeTogglesSoundHudAndWorkCamera()
    {
        StartLevel(2);
        var gui = Get<GUIController>("GUI");
        Transform excavator = Obj("Excavator").transform, camera = Obj("MainCamera").transform;
        GameObject sounds = excavator.Find("All Audio Sources").gameObject;

        // SwitchRegime(0) toggles modes. The first call enters work mode: engine sounds off, work
        // panel on, driving controls and RCC camera off. The second call reverses all of it.
        gui.SwitchRegime(0);
        Assert.Equal(PlayerManager.PlayerState.NonDrive, Managers.Player.driveRegime);
        Assert.False(sounds.activeSelf);
        Assert.True(On("ExcavatorRegime"));
        Assert.False(On("ExcavatorControllers"));
        Assert.False(Get<RCCCarCamera>("MainCamera").enabled);
        // Unity's Vector3 == compares within a small tolerance, so the camera must sit at the
        // excavator's position plus (-12, 8, -12), allowing only for rounding.
        Assert.True(excavator.position + new Vector3(-12, 8, -12) == camera.position);

        gui.SwitchRegime(0);
        Assert.Equal(PlayerManager.PlayerState.Drive, Managers.Player.driveRegime);
        Assert.True(sounds.activeSelf);
        Assert.False(On("ExcavatorRegime"));
        Assert.True(On("ExcavatorControllers"));
        Assert.True(Get<RCCCarCamera>("MainCamera").enabled);

        StartLevel(6); // the tower crane starts in work mode; its panel holds the way back from drive
        gui = Get<GUIController>("GUI");
        // From work mode this first call goes to Drive. There the tower crane's own switch button
        // replaces the shared RccNonDriveRegimeButton.
        gui.SwitchRegime(0);
        Assert.Equal(PlayerManager.PlayerState.Drive, Managers.Player.driveRegime);
        Assert.False(On("RccNonDriveRegimeButton"));
        Assert.True(On("CraneTowerSwitchRegimeButton"));
        gui.SwitchRegime(0); // its tap
        Assert.Equal(PlayerManager.PlayerState.NonDrive, Managers.Player.driveRegime);
        Assert.True(On("CraneTowerRegime"));
    }
}
