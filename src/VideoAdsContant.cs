/// <summary>
/// Ids of the ads, handed with their type to the Android ad bridge.
/// </summary>
public static class VideoAdsContant
{
	public const string Interval_ControlSwitch = "Interval_ControlSwitch";
}
