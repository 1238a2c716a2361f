/*
 * Button handler that broadcasts NEXT_LEVEL_CLICKED, with no listener required.
 */
using UnityEngine;

public class NextLevelButton : MonoBehaviour {

    public void Click()
    {
        Messenger.Broadcast("NEXT_LEVEL_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
