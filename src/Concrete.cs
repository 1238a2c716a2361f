/*
 * Each Pour call, typically once per frame, grows a concrete mesh upward by a frame-time-scaled
 * step, activating the mesh first if needed. It reports completion once its Y scale reaches 1.
 */
using UnityEngine;

public class Concrete : MonoBehaviour 
{
    [SerializeField]
    private string keyFinishPouring;
    [SerializeField]
    GameObject concrete;

    [SerializeField]
    float speedPouring;

    bool stop;

    void Start()
    {
        stop = false;
    }

    public void Pour()
    {        
        if (concrete.transform.localScale.y >= 1)
        {
            if (!stop)
            {
                stop = true;
                // The stop flag makes this ACTION_DONE broadcast fire only once, although later
                // Pour calls keep arriving here and returning early.
                Messenger<string, int>.Broadcast("ACTION_DONE", keyFinishPouring, 1, MessengerMode.DONT_REQUIRE_LISTENER);
            }

            return;
        }

        if (!concrete.activeSelf)
        {
            concrete.SetActive(true);
        }

        concrete.transform.localScale += new Vector3(0, speedPouring * Time.deltaTime, 0);
    }
}
