/*
 * Button handler that broadcasts PLAY_CLICKED, with no listener required.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour
{
    
    public void Click()
    {
        Messenger.Broadcast("PLAY_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
    }


}
