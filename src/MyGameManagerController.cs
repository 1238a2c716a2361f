/*
 * Persistent controller that schedules ads from Update and relays video completion. Two
 * independent timers accumulate Time.deltaTime: banners are requested each time just over 20 s has
 * passed and native interstitials after just over 180 s. ShowVideoAd stores an action and
 * registers this object's name and WatchVideoSuccess with the bridge, which later runs the action.
 */
using UnityEngine;
using System;

public class MyGameManagerController : MonoBehaviour
{

    static MyGameManagerController instance;
    private float curTime;
    private float preTime;

    private float mcurTime;
    private float mpreTime;
    float bannerInterval = 20f;
    float nativeInterval = 180f;

    private Action mAction;

    // Use this for initialization
    void Start()
    {
        Debug.Log("killer--MyGameManagerController--Start");
        instance = this;
    }

    public static MyGameManagerController GetInstance()
    {
        if (instance == null)
        {
            Debug.Log("killer--MyGameManagerController--创建控制类");
            GameObject go = new GameObject();
        
            go.AddComponent<MyGameManagerController>();
            go.name = "MyGameManagerController";

            go.SetActive(true);

            DontDestroyOnLoad(go.gameObject);

            // Set here, as Start runs only a frame after creation.
            return instance = go.GetComponent<MyGameManagerController>();

        }
        return instance;
    }

    void Update()
    {
        curTime += Time.deltaTime;
        // Strict comparison, so the first banner fires on the first frame past 20 s; resetting
        // preTime to curTime drops the overshoot.
        if ((curTime - preTime) > bannerInterval)
        {
            preTime = curTime;
            MyAdvertisementManager.OnShowBannerAds (false);

        }

        mcurTime += Time.deltaTime;
        if ((mcurTime - mpreTime) > nativeInterval)
        {
            mpreTime = mcurTime;
            MyAdvertisementManager.OnShowNativeAds (10);

        }
    }
    public void ShowVideoAd(Action action)
    {
        Debug.Log("killer MyGameCtrl  ShowVideoAd");
        mAction = action;
        AndroidJavaClass jc = new AndroidJavaClass("org.roid.sharp.ILBridge");
        // The bridge targets this object by name and method name, so renaming the GameObject or
        // WatchVideoSuccess stops delivery.
        jc.CallStatic("setVideoCompleteCallback", this.gameObject.name, "WatchVideoSuccess", "rewardId");
      
        MyAdvertisementManager.OnShowVideoAds();
    }

    public void WatchVideoSuccess(string id)
    {
        Debug.Log("killer MyGameCtrl  WatchVideoSuccess");
        // The action is kept, so another success call runs it again until ShowVideoAd replaces it.
        if (mAction != null)
            mAction();
    }

}
