using UnityEngine;

public class LoseCargo : MonoBehaviour 
{	
	/// <summary>
    /// OnTriggerExit is called when the Collider other has stopped touching the trigger.
    /// </summary>
    /// <param name="other">The Collider that stoped touching the trigger.</param>
    void OnTriggerExit(Collider other)
    {
        // Any collider tagged Cargo leaving this trigger fails the mission, trigger colliders
        // included.
        if (other.CompareTag("Cargo"))
        {
            Managers.Missions.LoseMission();
        }
    }
}
