/*
 * Copies the scoop trigger's contacts into ScoopController flags by collider tag: OnTriggerStay
 * sets the zone, terrain and garbage flags while a tagged collider overlaps, and OnTriggerExit
 * clears them.
 */
using UnityEngine;

public class ScoopTrigger : MonoBehaviour
{
	[SerializeField]
	private ScoopController scoopController;

	private void OnTriggerStay (Collider other)
	{
		if (other.CompareTag ("CorrectZone")) scoopController.correctZone = true;
		if (other.CompareTag ("Terrain")) scoopController.underGround = true;
		if (other.CompareTag ("Garbage")) scoopController.inGarbage = true;
	}

	private void OnTriggerExit (Collider other)
	{
		if (other.CompareTag ("CorrectZone")) scoopController.correctZone = false;
		if (other.CompareTag ("Terrain")) scoopController.underGround = false;
		if (other.CompareTag ("Garbage")) scoopController.inGarbage = false;
	}
}
