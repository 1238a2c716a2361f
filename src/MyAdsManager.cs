/*
 * Singleton MonoBehaviour for ad callbacks, the back key and a music toggle. A result reported
 * through OnAdsCompleted or OnAdsRejected as a numeric string goes to the callback set by
 * SetCallback, which is then cleared. Music state persists in PlayerPrefs under music_on and
 * drives AudioListener.volume. The availability and request checks always return true, and
 * ShowRandomAds does nothing.
 */
using UnityEngine;
using System;

public partial class MyAdsManager : MonoBehaviour {

	public static MyAdsManager instance;

	/// <summary>
	/// Creates a persistent GameObject on first access; AddComponent runs Awake right away, so the
	/// saved volume is applied before the instance is returned.
	/// </summary>
	public static MyAdsManager Instance
	{
		get
		{
			if (null == instance)
			{
				GameObject obj = new GameObject("MyAdsManager");
				DontDestroyOnLoad(obj);
				instance = obj.AddComponent<MyAdsManager>();
			}
			return instance;
		}
	}
	
	public void SetCallback(Action<eMyAdsTypes,bool > val)
	{
		callback = val;
	}
	
	public void ShowAds(eMyAdsTypes adsType)
	{
		ShowAdsWithID(adsType, "unknown");
	}
	
	public bool IsAdsAvailable(eMyAdsTypes adsType)
	{
		return true;
	}
	
	public bool RequestAds(eMyAdsTypes adsType)
	{
		return true;
	}
	// Ads done
	public void OnAdsCompleted(string adsType)
	{
		int tmpType = -1;
		// For example "2" becomes (eMyAdsTypes)2; a non-numeric string returns early and leaves
		// the callback set.
		if (!int.TryParse(adsType,out tmpType))
		{
			return ;
		}
		OnAdsResult((eMyAdsTypes)tmpType,true);
	}
	// Ads rejected
	public void OnAdsRejected(string adsType)
	{
		int tmpType = -1;
		if (!int.TryParse(adsType,out tmpType))
		{
			return ;
		}
		OnAdsResult((eMyAdsTypes)tmpType,false);
	}
	
	public void OnAdsResult(eMyAdsTypes adsType, bool result)
	{
		if (null != callback)
		{
			callback(adsType, result);
			// Cleared after use, so one SetCallback receives at most one result; later results
			// only log.
			callback = null;
		}
		else 
		{
			Debug.Log("##RegisterCallback");
		}
	}

	public void Update()
	{
		// Escape is also the Android back key; exit is handed to the Java bridge with the current
		// activity.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			AndroidJavaClass jc = new AndroidJavaClass("org.roid.sharp.ILBridge");
			AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			jc.CallStatic("exit", jo);
		}
	}
	
	
	public void SetMusicButtonState(int state)
	{
		Debug.Log("####################SetMusicButtonState: " + state);
	}
	// music button clicked
	public void OnMusicButtonClicked(string arg)
	{
		bool bIsMusicOn = true;
		
		
		bIsMusicOn = IsMusicOn();
		bIsMusicOn = !bIsMusicOn;
		PlayerPrefs.SetInt("music_on", bIsMusicOn ? 1 : 0);
		SetMusicButtonState(bIsMusicOn ? 1 : 0);
		AudioListener.volume = IsMusicOn() ? 1 : 0;
	}


	public void Awake()
	{
		AudioListener.volume = IsMusicOn() ? 1 : 0;
	}
	
	public bool IsMusicOn()
	{
		return (PlayerPrefs.GetInt("music_on", 1) > 0);
	}
	// show music button
	public void ShowMusicButton()
	{
		SetMusicButtonState(IsMusicOn() ? 1 : 0);
	}
	
	
	// Ads with ID
	public bool IsAdsAvailableWithID(eMyAdsTypes adsType, string id)
	{
		return true;
	}
	// Ads with ID
	public bool RequestAdsWithID(eMyAdsTypes adsType, string id)
	{
		return true;
	}
	// Ads with ID and odds
	public void ShowRandomAds(eMyAdsTypes adsType, string id, int odds)
	{
		return ;
	}
	
	public void OnAdsCallback(eMyAdsTypes adsType,bool result)
	{
		Debug.Log("####################OnReturnButtonClicked");
	}
}
