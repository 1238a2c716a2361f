/*
 * Each frame pitches this object about its local x axis toward pointing forward straight down,
 * turning by the remaining angle times frame time, and stops once within one degree.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour 
{
	[SerializeField]
    private Transform target;

    private Vector3 initialRotation;
    private Transform transformThis = null;


    // Use this for initialization
    void Start ()
	{
	    transformThis = transform;
        initialRotation = transformThis.localRotation.eulerAngles;
	}

	// Update is called once per frame
	void Update ()
	{

	    float a = Vector3.Angle(transformThis.forward, Vector3.down);
	    // The sign flips when up faces downward, so an object pitched past straight down turns
	    // back instead of on.
	    a =  Vector3.Dot(transformThis.up, Vector3.down) >= 0 ? -a : a;
        if (Mathf.Abs(a) > 1f)
            transformThis.Rotate(a * Time.deltaTime, 0, 0);
	}
}
