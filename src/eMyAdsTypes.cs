/// <summary>
/// Ad kinds, numbered as the Android side sends them back to MyAdsManager.OnAdsCompleted and
/// OnAdsRejected.
/// </summary>
public enum eMyAdsTypes
{
	Banner = 0,
	Interstitial = 1,
	Video = 2,
	Native = 3
}
