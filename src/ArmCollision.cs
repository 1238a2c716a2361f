using UnityEngine;

/// <summary>
/// Sits on a boom section with a trigger collider and tells PumpController, by the section's
/// GameObject, when the section starts and stops touching another collider.
/// </summary>
public class ArmCollision : MonoBehaviour
{
    private void OnTriggerEnter (Collider other)
    {
        Messenger<GameObject>.Broadcast ("COLLISION_DETECTED", gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnTriggerExit (Collider other)
    {
        Messenger<GameObject>.Broadcast ("COLLISION_FINISHED", gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
