/*
 * Static helpers that log and then invoke static methods on a Java bridge class to load banner,
 * interstitial and video ads. Interstitial and native requests both call mediaLoadInter, but only
 * when a random roll passes the given threshold.
 */
using UnityEngine;


public class MyAdvertisementManager
{
    public static bool isFirstInGame = true; //是否第一次进入游戏。需求：第一次进入游戏不添加广告
    public static bool isShowBanner = false;
    public static GameObject watchVideoLogo;//观看视频
    public static bool isTest = false;
    public static int num;

    static public void OnShowInnerAds(int indexborder)
    {
        Debug.Log("killer--弹出 插屏广告：" + indexborder);

        // Random.Range with ints excludes 10, giving 0–9; indexborder 3 passes on 0–2, about 30%,
        // 10 or more always passes, 0 or less never.
        int num = UnityEngine.Random.Range(0, 10);

        if (num < indexborder)
        {
            AndroidJavaClass jc = new AndroidJavaClass("org.roid.sharp.ILBridge");
            jc.CallStatic("mediaLoadInter");
        }

    }

    static public void OnShowBannerAds(bool istop)
    {

        Debug.Log("killer--弹出Banner广告：" + istop);
        AndroidJavaClass jc = new AndroidJavaClass("org.roid.sharp.ILBridge");

        // istop is only logged; the bridge always receives false.
        jc.CallStatic("mediaLoadBanner", false);

    }

    static public void OnShowNativeAds(int indexborder)
    {
        Debug.Log("killer--弹出原生插屏广告：" + indexborder);

        int num = UnityEngine.Random.Range(0, 10);

        if (num < indexborder)
        {
            AndroidJavaClass jc = new AndroidJavaClass("org.roid.sharp.ILBridge");
            jc.CallStatic("mediaLoadInter");
        }
    }

    /// <summary>
    /// Returns 0 regardless of any state.
    /// </summary>
    static public int OnGetMediaFlag()
    {
        return 0;
    }

    static public void OnShowVideoAds()
    {
        Debug.Log("killer--弹出视频广告：");
        AndroidJavaClass jc = new AndroidJavaClass("org.roid.sharp.ILBridge");
        jc.CallStatic("mediaLoadVideo");

    }

    static public void OnShowConfirmVideoAds()
    {
        Debug.Log("killer--弹出视频广告：");

        AndroidJavaClass jc = new AndroidJavaClass("org.roid.sharp.ILBridge");
        // Same flow as OnShowVideoAds but calls mediaLoadConfirmVideo on the bridge.
        jc.CallStatic("mediaLoadConfirmVideo");
    }

    /// <summary>
    /// The id is only logged; the bridge call matches the parameterless overload.
    /// </summary>
    static public void OnShowVideoAds(string id)
    {
        Debug.Log("killer--弹出视频广告ID："+id);

        AndroidJavaClass jc = new AndroidJavaClass("org.roid.sharp.ILBridge");
        jc.CallStatic("mediaLoadVideo");
    }

    /// <summary>
    /// This and the following testMeth methods only write a log line.
    /// </summary>
    public static void testMeth()
    {
        Debug.Log("killer--MyAdvertisement-- testMeth:");
    }

    public static void testMeth2()
    {
        Debug.Log("killer--MyAdvertisement-- testMeth2:");
    }
    public static void testMeth3()
    {
        Debug.Log("killer--MyAdvertisement-- testMeth3:");
    }
    public static void testMeth4()
    {
        Debug.Log("killer--MyAdvertisement-- testMeth4:");
    }
    public static void testMeth5()
    {
        Debug.Log("killer--MyAdvertisement-- testMeth5:");
    }
}
