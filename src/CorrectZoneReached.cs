/*
 * Tells a Player-tagged collider whether it is inside this trigger. It sends ReachCorrectZone with
 * true on entry and false on exit, and objects without that method are skipped.
 */
using UnityEngine;

public class CorrectZoneReached : MonoBehaviour 
{    

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.SendMessage("ReachCorrectZone", true, SendMessageOptions.DontRequireReceiver);
        }       
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.SendMessage("ReachCorrectZone", false, SendMessageOptions.DontRequireReceiver);
        }
    }
}
