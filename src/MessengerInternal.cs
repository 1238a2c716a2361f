using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The event table behind Messenger, Messenger<T> and Messenger<T,U>: the handlers added under each
/// event name, in the order they were added.
/// </summary>
public static class MessengerInternal {

	public const MessengerMode DEFAULT_MODE = MessengerMode.REQUIRE_LISTENER;

	private static Dictionary<string, List<Delegate>> eventTable = new Dictionary<string, List<Delegate>>();

	public static void AddListener(string eventType, Delegate handler) {
		List<Delegate> list;
		if (!eventTable.TryGetValue(eventType, out list)) {
			list = new List<Delegate>();
			eventTable.Add(eventType, list);
		}
		list.Add(handler);
	}

	/// <summary>
	/// A name whose last handler is removed leaves the table, so it counts as having no listener.
	/// </summary>
	public static void RemoveListener(string eventType, Delegate handler) {
		List<Delegate> list;
		if (eventTable.TryGetValue(eventType, out list)) {
			list.Remove(handler);
			if (list.Count == 0) {
				eventTable.Remove(eventType);
			}
		}
	}

	/// <summary>
	/// A copy of the handlers of that name that are of type T, so a handler may remove itself while
	/// the list runs; null when there are none.
	/// </summary>
	public static T[] GetInvocationList<T>(string eventType) {
		List<Delegate> list;
		if (!eventTable.TryGetValue(eventType, out list)) {
			return null;
		}
		T[] handlers = list.OfType<T>().ToArray();
		return handlers.Length > 0 ? handlers : null;
	}

	/// <summary>
	/// In REQUIRE_LISTENER mode a broadcast of a name nobody listens to is an error.
	/// </summary>
	public static void OnBroadcasting(string eventType, MessengerMode mode) {
		if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType)) {
			throw new InvalidOperationException("Broadcasting message \"" + eventType + "\" but no listener found.");
		}
	}
}
