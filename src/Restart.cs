/*
 * Button handler that broadcasts the restart message and needs no listener.
 */
using UnityEngine;

public class Restart : MonoBehaviour
{
    public void Click ()
    {
        Messenger.Broadcast ("RESTAR_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
