/*
 * Unit checks for the message bus, the save data and the ads manager's callbacks, using small
 * objects created in each test instead of full scenes. The two Messenger tests use different event
 * names, RULES_NONE and RULES_ORDER, for their broadcasts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
    [Fact]
    public void Messenger_RequireListenerThrowsWithoutOneAlsoAfterTheLastIsRemoved()
    {
        // A plain Broadcast requires a listener and throws without one. The DONT_REQUIRE_LISTENER
        // variants of each arity, including the overloads that return a value, pass without
        // throwing.
        Assert.ThrowsAny<Exception>(() => Messenger.Broadcast("RULES_NONE"));
        Messenger.Broadcast("RULES_NONE", MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger.Broadcast<int>("RULES_NONE", r => { }, MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<int>.Broadcast<int>("RULES_NONE", 1, r => { }, MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<int, int>.Broadcast<int>("RULES_NONE", 1, 2, r => { }, MessengerMode.DONT_REQUIRE_LISTENER);
        Action handler = () => { };
        Messenger.AddListener("RULES_NONE", handler);
        Messenger.Broadcast("RULES_NONE");
        // Removing the only listener restores the no-listener state, so Broadcast throws again.
        Messenger.RemoveListener("RULES_NONE", handler);
        Assert.ThrowsAny<Exception>(() => Messenger.Broadcast("RULES_NONE"));
    }

    [Fact]
    public void Messenger_HandlersRunInOrderAndOnlyThoseOfTheBroadcastsType()
    {
        var calls = new List<string>();
        // Listeners with four different signatures share one name. A one-int broadcast runs only
        // the one-int void listeners, in the order they were added.
        Messenger<int>.AddListener("RULES_ORDER", n => calls.Add("first " + n));
        Messenger<int, int>.AddListener("RULES_ORDER", (a, b) => calls.Add("pair"));
        Messenger<int>.AddListener("RULES_ORDER", n => calls.Add("second " + n));
        Messenger.AddListener("RULES_ORDER", () => 5);
        Messenger<int>.Broadcast("RULES_ORDER", 7);
        Assert.Equal(new[] { "first 7", "second 7" }, calls);

        // Broadcasts that return a value reach only listeners with matching parameters and return
        // type: the no-argument listener yields 5, and the later n * 2 listener yields 8 for an
        // input of 4.
        Messenger.Broadcast<int>("RULES_ORDER", r => calls.Add("returned " + r));
        Messenger<int>.AddListener("RULES_ORDER", n => n * 2);
        Messenger<int>.Broadcast<int>("RULES_ORDER", 4, r => calls.Add("returned " + r));
        Assert.Equal(new[] { "first 7", "second 7", "returned 5", "returned 8" }, calls);
    }

    [Fact]
    public void DataManager_FirstRunCreatesAndSavesLevel1LaterRunsLoadAndClearDeletes()
    {
        // On the first run, Initialize writes level 1, max level 1 and Arrows steering. Reloading
        // from SaveFolder with Reset shows that these values were saved.
        new GameObject("Data").AddComponent<DataManager>().Initialize();
        EngineHost.Reset(SaveFolder);
        Assert.Equal((1, 1, "Arrows"), (PlayerPrefs.GetInt("CurrentLevel"), PlayerPrefs.GetInt("MaxLevel"), PlayerPrefs.GetString("SteeringType")));

        PlayerPrefs.SetInt("CurrentLevel", 3);
        PlayerPrefs.SetInt("MaxLevel", 5);
        PlayerPrefs.SetString("SteeringType", "Wheel");
        // A later run loads the stored values instead. Clear then removes the FirstRun key.
        var data = new GameObject("Data").AddComponent<DataManager>();
        data.Initialize();
        Assert.Equal((3, 5, "Wheel"), (data.currentLevel, data.maxLevel, data.steeringType));

        data.Clear();
        Assert.False(PlayerPrefs.HasKey("FirstRun"));
    }

    [Fact]
    public void MyAdsManager_ANumericAnswerReachesTheOneShotCallbackOtherAnswersAreDropped()
    {
        var answers = new List<string>();
        Action<eMyAdsTypes, bool> callback = (type, ok) => answers.Add(type + " " + ok);
        MyAdsManager ads = MyAdsManager.Instance;
        // Each SetCallback arms one answer. ShowAds(Video) asks the bridge for id 2 and the
        // non-numeric answer is dropped. The numeric completion reports Video True and uses up the
        // callback, so the rejection after it is lost; setting the callback again lets the next
        // rejection of 1 report Interstitial False.
        ads.SetCallback(callback);
        ads.ShowAds(eMyAdsTypes.Video);
        Assert.Contains("AndroidJavaClass org.roid.sharp.ILBridge.CallStatic showAdsWithID(2, unknown)", Log);
        ads.OnAdsCompleted("video");
        ads.OnAdsCompleted("2");
        ads.OnAdsRejected("1");
        ads.SetCallback(callback);
        ads.OnAdsRejected("1");
        Assert.Equal(new[] { "Video True", "Interstitial False" }, answers);
    }
}
