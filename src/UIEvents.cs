/*
 * String keys for UI click events shared by senders and listeners; matching is by string value,
 * and as consts they are compiled into callers, so a changed value needs those callers rebuilt.
 */
using UnityEngine;

public static class UIEvents
{
	public const string RESTART_CLICKED = "RESTAR_CLICKED";

	public const string NEXT_LEVEL_CLICKED = "NEXT_LEVEL_CLICKED";
	public const string MENU_CLICKED = "MENU_CLICKED";

	public const string PAUSE_CLICKED = "PAUSE_CLICKED";

	public const string CAMERA_CLICKED = "CAMERA_CLICKED";

	public const string PLAY_CLICKED = "PLAY_CLICKED";

	public const string GRABB_CLICKED = "GRABB_CLICKED";

	public const string LEVEL_BUTTON_CLICKED = "LEVEL_BUTTON_CLICKED";

	public const string CONCRETE_LEVER_CLICKED = "CONCRETE_LEVER_CLICKED";

	public const string CONCRETE_BUTTON_CLICKED = "CONCRETE_BUTTON_CLICKED";
	public const string HOSE_BUTTON_CLICKED = "HOSE_BUTTON_CLICKED";
}
