/*
 * Starts or stops game time by setting the global time scale to 1 or 0; Initialize resumes play.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour, IManager
{

    public void Initialize ()
    {
        Play ();
    }
    public void Play ()
    {
        Time.timeScale = 1;
    }

    public void Pause ()
    {
        Time.timeScale = 0;
    }
}
