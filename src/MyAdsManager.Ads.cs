using UnityEngine;
using System;

public partial class MyAdsManager {

	/// <summary>
	/// Set by SetCallback; OnAdsResult calls it with the bridge's answer.
	/// </summary>
	private Action<eMyAdsTypes, bool> callback;

	// Ads with ID
	public void ShowAdsWithID(eMyAdsTypes adsType, string id)
	{
		Debug.Log("killer MyAdsManager ShowAdsWithID: " + adsType + " " + id);
		// The bridge answers on this object by OnAdsCompleted or OnAdsRejected, with the type as a
		// number.
		AndroidJavaClass jc = new AndroidJavaClass("org.roid.sharp.ILBridge");
		jc.CallStatic("showAdsWithID", (int)adsType, id);
	}
}
