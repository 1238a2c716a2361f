/*
 * Button handler that broadcasts PAUSE_CLICKED, with no listener required.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{

    public void Click()
    {
        Messenger.Broadcast("PAUSE_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
    }

}
