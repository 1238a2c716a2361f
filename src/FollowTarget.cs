using UnityEngine;

/// <summary>
/// Keeps its object at the offset it had from the target when it started.
/// </summary>
public class FollowTarget : MonoBehaviour
{
	public GameObject target;

	private Vector3 offset;

	void Start ()
	{
		// Taken in Start, after the caller of AddComponent has set target.
		offset = transform.position - target.transform.position;
	}

	void LateUpdate ()
	{
		transform.position = target.transform.position + offset;
	}
}
