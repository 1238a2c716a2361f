/*
 * Logs when an instance enables, but only once until any instance disables and resets the static
 * counter shared by all instances.
 */
using UnityEngine;

public class MissionTextButton : MonoBehaviour {

    public static int counter = 0;

    void OnEnable()
    {
        if(counter == 0)
        {
            Debug.Log("killer MissionTextButton OnEnable");
            counter++;
        }
    }

    public void OnDisable()
    {
        counter = 0;
    }
}
