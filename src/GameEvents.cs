/*
 * Named string keys for gameplay events, kept in one static class so senders and listeners share
 * identical spellings; each value equals its constant name. Being const, the strings are copied
 * into calling assemblies at compile time, so changing a value means rebuilding those callers.
 */
using UnityEngine;

public static class GameEvents 
{
	public const string MISSION_COMPLETED = "MISSION_COMPLETED";

	public const string START_DIGGING = "START_DIGGING";
	public const string STOP_DIGGING = "STOP_DIGGING";

	public const string FILM_START = "FILM_START";

	public const string DIGGED = "DIGGED";
	public const string EARTH_IN_TRUCK = "EARTH_IN_TRUCK";

	public const string ACTIVATE_EARTH = "ACTIVATE_EARTH";
	public const string ACTIVATE_DEFAULT_CAMERA = "ACTIVATE_DEFAULT_CAMERA";

	public const string SCOOP_EMPTIED = "SCOOP_EMPTIED";

	public const string ACTION_DONE = "ACTION_DONE";

	public const string IN_SCOOP = "IN_SCOOP";

	public const string CHECKPOINT_ENTERED = "CHECKPOINT_ENTERED";

	public const string COLLISION_DETECTED = "COLLISION_DETECTED";
	public const string COLLISION_FINISHED = "COLLISION_FINISHED";

	public const string IN_CORRECT_ZONE = "IN_CORRECT_ZONE";

	public const string ATTACH_TRY = "ATTACH_TRY";

	public const string DRILL_UNDER_TERRAIN = "DRILL_UNDER_TERRAIN";
}
