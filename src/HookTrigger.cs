/*
 * On contact with a CargoAttach-tagged collider, reports keyHooked as one ACTION_DONE step and has
 * the hook controller grab the object that AttachCargo references.
 */
using UnityEngine;

public class HookTrigger : MonoBehaviour
{
	[SerializeField] private HookController hookController;
	[SerializeField] private string keyHooked;

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("CargoAttach") ) 
		{
			Messenger<string, int>.Broadcast("ACTION_DONE", keyHooked, 1, MessengerMode.DONT_REQUIRE_LISTENER);

            hookController.Grabb(other.gameObject.GetComponent<AttachCargo>().cargoType);
        }

	}
}
