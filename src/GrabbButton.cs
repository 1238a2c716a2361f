/*
 * Sends GRABB_CLICKED, with no listener required, whenever Click is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrabbButton : MonoBehaviour
{
    public void Click()
    {
        Messenger.Broadcast("GRABB_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
