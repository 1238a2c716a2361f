/*
 * Routes named events between scripts through MessengerInternal, using three static classes for
 * handlers that take zero, one or two arguments. AddListener and RemoveListener pass the handler
 * straight through. Broadcast first hands the event name and mode to OnBroadcasting, then fetches
 * the handlers of the matching delegate type and calls each with the given arguments. Overloads
 * without a mode use DEFAULT_MODE. Overloads with a returnCall fetch Func listeners and feed each
 * result to returnCall.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// This manager implements the Messenger System, allowing for communication between scripts
/// </summary>

/// <summary>
/// Communication without parameters
/// </summary>
public static class Messenger {
	

	public static void AddListener(string eventType, Action handler) {
		MessengerInternal.AddListener(eventType,handler);
	}
    /// <summary>
    /// Func listeners are what the Broadcast overloads taking a returnCall fetch, as
    /// Func&lt;TReturn&gt;.
    /// </summary>
    public static void AddListener<TReturn>(string eventType, Func<TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

	public static void RemoveListener(string eventType, Action handler) {
		MessengerInternal.RemoveListener(eventType,handler);
	}
    public static void RemoveListener<TReturn>(string eventType, Func<TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

	/// <summary>
	/// Only fills in DEFAULT_MODE; the overload with a mode does the dispatch.
	/// </summary>
	public static void Broadcast(string eventType) {
		Broadcast (eventType, MessengerInternal.DEFAULT_MODE);
	}

    public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall)
    {
        Broadcast(eventType, returnCall, MessengerInternal.DEFAULT_MODE);
    }

	/// <summary>
	/// OnBroadcasting receives the mode before any listener runs. Listeners then run in list order,
	/// and a null list dispatches nothing.
	/// </summary>
	public static void Broadcast(string eventType, MessengerMode mode) {
        // Only this no-argument Action overload checks CAMERA_CLICKED; it logs and calls
        // MyAdvertisementManager.OnShowInnerAds(2) before normal dispatch, while the return-value
        // and typed overloads skip it.
        if (eventType.Equals("CAMERA_CLICKED"))
        {
            Debug.Log("killer Broadcast 切换视角或操作台广告");
            MyAdvertisementManager.OnShowInnerAds(2);
        }

		MessengerInternal.OnBroadcasting(eventType,mode);
		Action[] list = MessengerInternal.GetInvocationList<Action>(eventType);
		if(list != null){
			foreach (Action del in list) {
				del();
			}
		}
	}

    public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        var list = MessengerInternal.GetInvocationList<Func<TReturn>>(eventType);
        // With no list found, returnCall is never invoked, so the caller receives no result at all
        // rather than a default.
        if (list == null) return;
        // The query is lazy, so foreach runs one handler, passes its result to returnCall, then
        // runs the next. With handlers returning 3 and 5, returnCall sees 3 then 5, and an
        // exception from the second handler comes after 3 was already delivered.
        var result = from del in list select InvokeHandler(del);

        foreach (var item in result)
        {
            returnCall(item);
        }
    }
    
    /// <summary>
    /// Calls del and returns its value for the query above; the generic classes call their
    /// delegates inline instead.
    /// </summary>
    private static TReturn InvokeHandler<TReturn>(Func<TReturn> del)
    {
        return del();
    }

}

/// <summary>
/// Communication with one parameter
/// </summary>
public static class Messenger<T> {
	public static void AddListener(string eventType, Action<T> handler) {
		MessengerInternal.AddListener(eventType,handler);
	}
    public static void AddListener<TReturn>(string eventType, Func<T, TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

	public static void RemoveListener(string eventType,Action<T> handler) {
		MessengerInternal.RemoveListener(eventType,handler);
	}
    public static void RemoveListener<TReturn>(string eventType, Func<T, TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }


	public static void Broadcast(string eventType, T arg1) {
		Messenger<T>.Broadcast(eventType,arg1,MessengerInternal.DEFAULT_MODE);
	}

    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall)
    {
        Messenger<T>.Broadcast(eventType, arg1, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// This is the same dispatch as the no-argument version, with arg1 passed to each
    /// Action&lt;T&gt;. For example, Messenger&lt;bool&gt;.Broadcast with CONCRETE_LEVER_CLICKED
    /// and true calls each Action&lt;bool&gt; with true.
    /// </summary>
    public static void Broadcast(string eventType, T arg1, MessengerMode mode) {
		MessengerInternal.OnBroadcasting(eventType,mode);
		Action<T>[] list = MessengerInternal.GetInvocationList<Action<T>>(eventType);
		if(list != null) {
			foreach (Action<T> del in list) {
				del(arg1);
			}
		}
	}

    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        var list = MessengerInternal.GetInvocationList<Func<T, TReturn>>(eventType);
        if (list == null) return;
        // Every Func<T, TReturn> gets the same arg1, and results reach returnCall one at a time in
        // list order.
        var result = from del in list select del(arg1);
        
        foreach (var item in result)
        {
            returnCall(item);
        }
    }
}

/// <summary>
/// Communication with two parameters
/// </summary>
public static class Messenger<T,U> {
	public static void AddListener(string eventType, Action<T,U> handler) {
		MessengerInternal.AddListener(eventType,handler);
	}

    public static void AddListener<TReturn>(string eventType, Func<T, U, TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action<T, U> handler) {
		MessengerInternal.RemoveListener(eventType,handler);
	}
    public static void RemoveListener<TReturn>(string eventType, Func<T,U, TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

	public static void Broadcast(string eventType, T arg1, U arg2) {
		Messenger<T,U>.Broadcast(eventType,arg1,arg2,MessengerInternal.DEFAULT_MODE);
	}

    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall)
    {
        Messenger<T, U>.Broadcast(eventType, arg1, arg2, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// Listeners are typed by both T and U, so Messenger&lt;int,string&gt; and
    /// Messenger&lt;string,int&gt; request different delegate types under the same event name.
    /// </summary>
    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode) {
		MessengerInternal.OnBroadcasting(eventType,mode);
		Action<T,U>[] list = MessengerInternal.GetInvocationList<Action<T,U>>(eventType);
		if(list != null) {
			foreach (Action<T,U> del in list) {
				del(arg1,arg2);
			}
		}
	}

    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        var list = MessengerInternal.GetInvocationList<Func<T, U, TReturn>>(eventType);
        if (list == null) return;
        // As in the other return-value overloads, evaluation is lazy, and an empty lookup returns
        // early without calling returnCall.
        var result = from del in list select del(arg1, arg2);

        foreach (var item in result)
        {
            returnCall(item);
        }
    }
}
