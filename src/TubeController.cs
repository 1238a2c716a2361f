/*
 * Detaches a cargo piece from its parent when an action with its key is reported, and broadcasts
 * an attach request when it touches a collider with the configured tag. It listens for ACTION_DONE
 * from Start until it is destroyed.
 */
using UnityEngine;

public class TubeController : MonoBehaviour
{
    public string tagToAttachCargo;

    private CargoSettings cargo;

    private void Start ()
    {
        cargo = GetComponent<CargoSettings> ();
        Subscribe ();
    }

    private void OnDestroy ()
    {
        Unsubscribe ();
    }

    private void Subscribe ()
    {
        Messenger<string, int>.AddListener ("ACTION_DONE", OnActionDone);
    }

    private void Unsubscribe ()
    {
        Messenger<string, int>.RemoveListener ("ACTION_DONE", OnActionDone);
    }

    private void OnActionDone (string key, int amount)
    {
        // Detaches only once: canMove is cleared as the object is unparented, so repeated messages
        // with the same key do nothing.
        if (key == cargo.key && cargo.canMove)
        {
            cargo.canMove = false;
            transform.SetParent (null);
        }
    }

    private void OnTriggerEnter (Collider other)
    {
        if (other.CompareTag (tagToAttachCargo))
        {
            Messenger<Transform, Transform>.Broadcast ("ATTACH_TRY", transform, other.transform, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

}
