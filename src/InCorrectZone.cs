/*
 * Reports entering and leaving a CorrectZone trigger as IN_CORRECT_ZONE messages carrying
 * messageInZone or messageOutZone. Disabling the object also sends messageOutZone, so listeners
 * get it even if the object goes away inside the zone.
 */
using UnityEngine;

public class InCorrectZone : MonoBehaviour 
{
	[SerializeField] private string messageInZone;
	[SerializeField] private string messageOutZone = "None";

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("CorrectZone")) 
		{
			Messenger<string>.Broadcast ("IN_CORRECT_ZONE", messageInZone, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.CompareTag ("CorrectZone")) 
		{
			Messenger<string>.Broadcast ("IN_CORRECT_ZONE", messageOutZone, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	private void OnDisable()
	{
		Messenger<string>.Broadcast ("IN_CORRECT_ZONE", messageOutZone, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
