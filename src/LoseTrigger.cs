/*
 * Calls LoseMission when a non-trigger collider tagged Player enters this trigger.
 */
using UnityEngine;

public class LoseTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		if (other.CompareTag("Player") && !other.isTrigger) {
			Managers.Missions.LoseMission();
		}
	}
}
