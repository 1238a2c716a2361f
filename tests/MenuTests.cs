/*
 * Exercises the Menu scene and the ad, rating and store-link code around it. OpenMenu loads the
 * scene, runs one frame and returns the MenuManager. IsOpen treats a level button as unlocked only
 * when its label shows, its lock image is hidden and its Button is enabled. Ad behaviour is
 * checked through Bridge, which counts the log lines that record static calls on the Android
 * bridge.
 */
using System;
using System.Linq;
using TalroDor.VSRATE;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static MenuManager OpenMenu()
    {
        EngineHost.LoadScene("Menu");
        EngineHost.RunFrame();
        return Get<MenuManager>("MenuManager");
    }

    /// <summary>
    /// All three checks must hold; a button with only some of them set counts as locked.
    /// </summary>
    static bool IsOpen(int level)
    {
        Transform b = Obj("LevelButton" + level).transform;
        return b.FindChild("Text").GetComponent<Text>().enabled && !b.FindChild("ImageLock").GetComponent<Image>().enabled
            && b.GetComponent<Button>().enabled;
    }

    /// <summary>How often the game called the Android ad bridge's method.</summary>
    int Bridge(string method) { return Log.Count(l => l.Contains("ILBridge.CallStatic " + method + "(")); }

    [Fact]
    public void J1_MenuStartOpensTheSavedLevelsAndShowsNoAdOnTheFirstVisit()
    {
        // With FirstRun 2 and MaxLevel 3, levels 1 to 3 show as open, level 4 and later stay
        // locked, and the first menu visit loads no interstitial.
        PlayerPrefs.SetInt("FirstRun", 2);
        PlayerPrefs.SetInt("MaxLevel", 3);
        OpenMenu();
        Assert.True(IsOpen(1) && IsOpen(3));
        Assert.False(IsOpen(4) || IsOpen(7));
        Assert.NotNull(Get<MissionButton>("FirstLocationButton"));
        Assert.NotNull(Get<MyGameManagerController>("MyGameManagerController"));
        Assert.Equal(0, Bridge("mediaLoadInter"));
    }

    [Fact]
    public void J2_ChoosingALevelSavesItAndStartsTheGameOnIt()
    {
        // LoadGame saves the chosen level and shows the loading panel at once. Level 4's Game
        // scene, with its concrete mixer, only appears after the next frame.
        OpenMenu().LoadGame(4);
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.True(Obj("LoadingMenu").activeSelf);
        EngineHost.RunFrame();
        Assert.Equal(4, Managers.Missions.currentMission);
        Assert.True(Obj("ConcreteMixer").activeSelf);
    }

    [Fact]
    public void J3_InitializeShowsOnlyTheStartMenuAndChooseSteeringHidesAll()
    {
        OpenMenu();
        var ui = Get<UIController>("MenuUI");
        string[] panels = { "StartMenu", "SteeringMenu", "MissionsMenu", "LevelsMenu", "LoadingMenu" };
        // Every panel is switched on first, so the check shows that Initialize turns off all but
        // StartMenu rather than leaving them as they were.
        foreach (string p in panels) Obj(p).SetActive(true);
        ui.Initialize();
        Assert.Equal(new[] { true, false, false, false, false }, panels.Select(p => Obj(p).activeSelf));
        ui.ChooseSteering();
        Assert.All(panels, p => Assert.False(Obj(p).activeSelf));
    }

    [Fact]
    public void J4_TheChosenSteeringIsSavedAndAppliedToEveryVehicle()
    {
        OpenMenu();
        // Steering is set through MenuManager.Data and read back from preferences. Each vehicle in
        // level 1's scene must then use wheel steering; the vehicle name is passed as the failure
        // message.
        MenuManager.Data.SetSteeringType("Wheel");
        Assert.Equal("Wheel", PlayerPrefs.GetString("SteeringType"));
        Get<MenuManager>("MenuManager").LoadGame(1);
        EngineHost.RunFrame();
        foreach (string v in new[] { "Truck", "Excavator", "Crane", "ConcreteMixer", "PileDriver", "TowerCrane", "ConcretePump" })
            Assert.True(Get<RCCCarControllerV2>(v).steeringWheelControl, v);
    }

    [Fact]
    public void J5_TheMusicButtonFlipsTheSavedSettingAndTheVolumeAndItLastsAfterQuit()
    {
        OpenMenu();
        // One click turns music off: music_on becomes 0 and AudioListener.volume becomes 0.
        MyAdsManager.Instance.OnMusicButtonClicked("");
        Assert.Equal((0, 0f), (PlayerPrefs.GetInt("music_on"), AudioListener.volume));
        // Quit and then Reset from SaveFolder act as a fresh start. Passing default 1 to GetInt
        // shows that the 0 read afterwards really came from the save.
        EngineHost.Quit();
        EngineHost.Reset(SaveFolder);
        Scenes.Register();
        OpenMenu();
        Assert.Equal((0, 0f), (PlayerPrefs.GetInt("music_on", 1), AudioListener.volume));
        MyAdsManager.Instance.OnMusicButtonClicked("");
        Assert.Equal((1, 1f), (PlayerPrefs.GetInt("music_on"), AudioListener.volume));
    }

    [Fact]
    public void J6_ProgressLastsAfterAStartAgain()
    {
        OpenMenu();
        // Each Increase call adds one to a level that starts at 1, hence the expected 2 and 2
        // after the reload.
        MenuManager.Data.IncreaseMaxLevel();
        MenuManager.Data.IncreaseCurrentLevel();
        MenuManager.Data.SetSteeringType("Wheel");
        EngineHost.Reset(SaveFolder);
        Scenes.Register();
        OpenMenu();
        Assert.Equal((2, 2, "Wheel"), (MenuManager.Data.maxLevel, MenuManager.Data.currentLevel, MenuManager.Data.steeringType));
        Assert.True(IsOpen(2));
    }

    [Fact]
    public void J25_InterstitialsComeByChanceAndOnEveryReturnToTheMenu()
    {
        // The second OpenMenu counts as a return to the menu and loads exactly one interstitial.
        OpenMenu();
        OpenMenu();
        Assert.Equal(1, Bridge("mediaLoadInter"));
        // The 1 subtracted is the interstitial from the menu return. The range 120 to 280 is
        // centred on 200, about one call in five, and leaves room for random spread.
        for (int i = 0; i < 1000; i++) MyAdvertisementManager.OnShowInnerAds(2);
        Assert.InRange(Bridge("mediaLoadInter") - 1, 120, 280);
    }

    [Fact]
    public void J25_TheTimerObjectShowsABannerEvery20sAndANativeAdEvery180s()
    {
        OpenMenu();
        // No banner appears at 19.9 s and one appears at 20.1 s. The interstitial is checked the
        // same way at 179.9 s and 180.1 s of total running time.
        EngineHost.RunSeconds(19.9f);
        Assert.Equal(0, Bridge("mediaLoadBanner"));
        EngineHost.RunSeconds(0.2f);
        Assert.Equal(1, Bridge("mediaLoadBanner"));
        EngineHost.RunSeconds(159.8f);
        Assert.Equal(0, Bridge("mediaLoadInter"));
        EngineHost.RunSeconds(0.2f);
        Assert.Equal(1, Bridge("mediaLoadInter"));
    }

    [Fact]
    public void J25_NextLevelShowsAVideoAndAWatchedVideoRunsItsReward()
    {
        StartLevel(2);
        Get<NextLevelButton>("NextLevelButton").Click();
        Assert.Equal(1, Bridge("mediaLoadVideo"));
        bool rewarded = false;
        // ShowVideoAd registers a completion callback on the bridge that names
        // MyGameManagerController and WatchVideoSuccess. Sending that message the way the bridge
        // would must run the reward delegate.
        MyGameManagerController.GetInstance().ShowVideoAd(() => rewarded = true);
        Assert.Equal(2, Bridge("mediaLoadVideo"));
        Assert.Contains(Log, l => l.Contains("setVideoCompleteCallback(MyGameManagerController, WatchVideoSuccess, rewardId)"));
        Obj("MyGameManagerController").SendMessage("WatchVideoSuccess", "rewardId");
        Assert.True(rewarded);
    }

    [Fact]
    public void J25_TheBackKeyHandsExitToTheBridge()
    {
        OpenMenu();
        // Escape is the key Unity reports for the Android back button; the menu passes it on as
        // one exit call to the bridge.
        EngineHost.PressKey(KeyCode.Escape);
        Assert.Equal(1, Bridge("exit"));
    }

    [Fact]
    public void J26_RateUsOpensOnLevel1ItsButtonsWorkAndStarsLightUpToTheTappedOne()
    {
        StartLevel(2);
        // Level 2's progress does not open the rating window, but the delivery that finishes level
        // 1 does.
        Messenger<string, int>.Broadcast("ACTION_DONE", "ScoopEmptied", 3);
        Assert.False(Obj("RateUsWindow").activeSelf);
        StartLevel(1);
        Messenger<string, int>.Broadcast("ACTION_DONE", "TruckDelivered", 1);
        Assert.True(Obj("RateUsWindow").activeSelf);

        int rated = -1;
        // The handler is removed right after the click so the static event does not keep this
        // test's closure for later tests.
        StarsManager.OnNewratingEventHandler onRated = n => rated = n;
        StarsManager.onNewratingEvent += onRated;
        Get<StarsManager>("RateUsStars").OnClicked(2);
        StarsManager.onNewratingEvent -= onRated;
        Assert.Equal(2, rated);
        // Alpha 1 marks a lit star and alpha 0 an unlit one. The click with index 2 is expected to
        // light RateUsStar1 to RateUsStar3.
        Assert.Equal(new[] { 1f, 1f, 1f, 0f, 0f }, Enumerable.Range(1, 5).Select(i => Get<Image>("RateUsStar" + i).color.a));

        Get<ButtonRateUs>("RateUsRateButton").OnClikedRateUs();
        Get<ButtonSendEmail>("RateUsEmailButton").OnClikedSendEmail();
        Assert.Contains("OpenURL: market://details?id=com.simulatorsw.constructionvehicles", Log);
        Assert.Contains("OpenURL: mailto:support@constructionvehicles.example", Log);
        // The toggle flips both the window and its label text, and each flip is read after one
        // frame.
        Get<ButtonShowRatingWindows>("RateUsToggleButton").OnClicked();
        EngineHost.RunFrame();
        Assert.Equal((false, "Show Rating Windows"), (Obj("RateUsWindow").activeSelf, Get<Text>("RateUsToggleLabel").text));
        Get<ButtonShowRatingWindows>("RateUsToggleButton").OnClicked();
        EngineHost.RunFrame();
        Assert.Equal((true, "Hide Rating Windows"), (Obj("RateUsWindow").activeSelf, Get<Text>("RateUsToggleLabel").text));
        Get<ButtonClose>("RateUsCloseButton").OnClickedClose();
        Assert.False(Obj("RateUsWindow").activeSelf);
    }

    [Fact]
    public void J27_StoreLinksOpenThePublisherSearchThisAppAndTheLink()
    {
        // URLButton and OpenUrl are used on a bare object outside any scene. The log lines
        // starting with OpenURL must appear in the same order as the calls.
        var links = new GameObject("Links");
        links.AddComponent<URLButton>().FreeGamesBtn();
        links.GetComponent<URLButton>().RateUs();
        links.AddComponent<OpenUrl>().link = "https://example.com/more";
        links.GetComponent<OpenUrl>().OpenLink();
        Assert.Equal(new[] { "OpenURL: market://search?q=pub:Proseware+Apps",
            "OpenURL: market://details?id=com.simulatorsw.constructionvehicles", "OpenURL: https://example.com/more" },
            Log.Where(l => l.StartsWith("OpenURL")));
    }
}
