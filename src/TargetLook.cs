using UnityEngine;

public class TargetLook : MonoBehaviour
{
	public Transform target;

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Faces the target every frame; target must be assigned.
		transform.LookAt (target);
	}
}
