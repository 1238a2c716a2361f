/*
 * When a collider tagged Player enters this sphere trigger, broadcasts the checkpoint's index as
 * CHECKPOINT_ENTERED, which does not require any listener.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class Checkpoint : MonoBehaviour
{
    public int checkpointIndex;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Messenger<int>.Broadcast("CHECKPOINT_ENTERED", checkpointIndex, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
