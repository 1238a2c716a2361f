/*
 * Checks the rules behind the level flow one at a time, mostly by starting a level and calling the
 * missions manager, GUI controller or text manager directly. Open sets the three preferences a
 * Game scene start reads (first-run flag, current level and highest open level) and runs one
 * frame, for tests that need a specific FirstRun value. Some tests change the text manager's
 * private arrays through Field to build cases such as a level with no tutorial or a mission with
 * no text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules under the level flow: progress, unlocking, next level, tutorials, slides, regime branches.</summary>
public class MissionRulesTests : GameTest
{


    static void Open(int level, int firstRun, int maxLevel)
    {
        PlayerPrefs.SetInt("FirstRun", firstRun);
        PlayerPrefs.SetInt("CurrentLevel", level);
        PlayerPrefs.SetInt("MaxLevel", maxLevel);
        EngineHost.LoadScene("Game");
        EngineHost.RunFrame();
    }

    [Fact]
    public void J10_OnlyTheActiveKeyCountsAndProgressMustMeetTheGoalExactly()
    {
        StartLevel(2); // three emptied scoops
        // A TruckDelivered report while ScoopEmptied is the active key adds nothing. Two reports
        // of 2 make 4, which passes the goal of three but shows no win, so progress must equal the
        // goal exactly.
        Messenger<string, int>.Broadcast("ACTION_DONE", "TruckDelivered", 1);
        Assert.Equal(0, Managers.Missions.currentProgress);
        Messenger<string, int>.Broadcast("ACTION_DONE", "ScoopEmptied", 2);
        Messenger<string, int>.Broadcast("ACTION_DONE", "ScoopEmptied", 2);
        Assert.Equal(4, Managers.Missions.currentProgress);
        Assert.False(On("WinPanel"));
    }

    [Fact]
    public void J11_OnlyFinishingTheHighestOpenLevelOpensTheNextAndNeverPastTheLast()
    {
        StartLevel(2, maxLevel: 3);
        // Completing level 2 while level 3 is open leaves MaxLevel at 3. Completing level 7, the
        // last one, keeps MaxLevel at 7 instead of opening an eighth level.
        Managers.Missions.CompleteMission();
        Assert.Equal(3, Managers.Data.maxLevel);
        Assert.False(On("RateUsWindow")); // only on levels 1, 3 and 5

        StartLevel(7, maxLevel: 7);
        Managers.Missions.CompleteMission();
        Assert.Equal(7, Managers.Data.maxLevel);
    }

    [Fact]
    public void J13_NextLevelIsTheNextOpenOneElseTheFirst()
    {
        StartLevel(2, maxLevel: 3);
        // From level 2 with level 3 open, the next level is 3. From level 3, the highest open
        // level, it wraps around to level 1.
        Managers.Missions.MoveNextLevel();
        Assert.Equal(3, Managers.Data.currentLevel);

        StartLevel(3, maxLevel: 3);
        Managers.Missions.MoveNextLevel();
        Assert.Equal(1, Managers.Data.currentLevel);
    }

    [Fact]
    public void J7_TutorialShowsOnlyUntilSeenAndOnlyWhenTheLevelHasOne()
    {
        // FirstRun 1 shows the tutorial slide first and then raises the flag to 2, so the later
        // SetMissionText(-1) goes straight to the mission text.
        Open(2, firstRun: 1, maxLevel: 2);
        Assert.Equal("Switch to work mode to move the scoop.", Slide());
        Assert.Equal(2, Managers.Data.firstRun);

        var gui = Get<GUIController>("GUI");
        gui.SetMissionText(-1);
        Assert.Equal("Dig the ground in the marked zone.", Slide());

        // With tutorialText[1], the level 2 entry, emptied and FirstRun reset to 0, the mission
        // text still shows and the flag stays at 0.
        Field<TextList[]>(Managers.Text, "tutorialText")[1].textPart = new string[0];
        Managers.Data.firstRun = 0;
        gui.SetMissionText(-1);
        Assert.Equal("Dig the ground in the marked zone.", Slide());
        Assert.Equal(0, Managers.Data.firstRun);
    }

    [Fact]
    public void J8_TutorialSlidesComeFirstAndThePauseTextJoinsOnlyTheMissionParts()
    {
        Open(1, firstRun: 0, maxLevel: 1);
        var slides = new List<string>();
        // Slides are collected until the MissionText panel closes: the tutorial parts come first,
        // then the mission parts.
        while (On("MissionText"))
        {
            slides.Add(Slide());
            Get<GUIController>("GUI").ShowNextSlide();
        }
        Assert.Equal(new[] { "Steer with the arrows, the pedals drive.", "Follow the arrow.",
            "Drive the truck through the checkpoints.", "Deliver the cargo to the building site." }, slides);
        Assert.Equal("Drive the truck through the checkpoints.Deliver the cargo to the building site.",
            Get<Text>("PauseDescription").text);

        Field<TextList[]>(Managers.Text, "missionText")[0] = null; // a mission with no text
        Managers.Data.firstRun = 0;
        // With level 1's mission text set to null, only the tutorial slide shows and the pause
        // description is expected to be empty.
        Get<GUIController>("GUI").SetMissionText(-1);
        Assert.Equal("Steer with the arrows, the pedals drive.", Slide());
        Assert.Equal("", Get<Text>("PauseDescription").text);
    }

    /// <summary>
    /// Each row gives the level, the panel expected in work mode, whether the work camera replaces
    /// the RCC camera, and the panel expected back in drive mode. A null panel means the level's
    /// vehicle type has no work panel and a message is logged instead.
    /// </summary>
    [Theory]
    [InlineData(1, null, false, "DriveRegime")]
    [InlineData(2, "ExcavatorRegime", true, "ExcavatorControllers")]
    [InlineData(3, "CraneRegime", true, "DriveRegime")]
    [InlineData(4, "ConcreteMixerRegime", false, "DriveRegime")]
    [InlineData(5, "PileDriverDrillPanel", true, "PileDriverControllers")]
    [InlineData(6, "CraneTowerRegime", true, "CraneTowerRegime")]
    [InlineData(7, "ConcretePumpRegime", false, "ConcretePumpRegime")]
    public void J14_EachVehicleTypeShowsItsOwnPanelsAndCamera(int level, string workPanel, bool workCamera, string drivePanel)
    {
        StartLevel(level);
        var gui = Get<GUIController>("GUI");
        var rccCamera = Get<RCCCarCamera>("MainCamera");
        // Levels that start in Drive are switched into work mode first, so every row checks work
        // mode and then, after one more switch, drive mode.
        if (Managers.Player.driveRegime == PlayerManager.PlayerState.Drive) gui.SwitchRegime(0);

        Assert.False(On("DriveRegime"));
        if (workPanel == null) Assert.Contains("No such vehicle type", Log);
        else Assert.True(On(workPanel));
        Assert.Equal(!workCamera, rccCamera.enabled);

        gui.SwitchRegime(0);
        Assert.True(On(drivePanel));
        if (workPanel != null && workPanel != drivePanel) Assert.False(On(workPanel));
        Assert.True(rccCamera.enabled);
    }

    [Fact]
    public void J14_PileDriverPanelsGoByIndexAndAnIndexOfChildCountIsReported()
    {
        StartLevel(5);
        var gui = Get<GUIController>("GUI");
        // Index 1 opens the hook panel in place of the drill panel.
        gui.SwitchRegime(1);
        Assert.True(On("PileDriverHookPanel"));
        Assert.False(On("PileDriverDrillPanel"));

        // Index 2 is expected to be out of range here: a message starting with the text shown is
        // logged and an exception still escapes the call.
        Assert.ThrowsAny<Exception>(() => gui.NextNonDriveRegime(Obj("PileDriverRegime").transform, 2));
        Assert.Contains(Log, l => l.StartsWith("There is no child nubmer 2"));
    }
}
