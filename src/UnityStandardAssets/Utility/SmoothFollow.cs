using UnityEngine;

namespace UnityStandardAssets.Utility
{
	/// <summary>
	/// Trails the target at a fixed horizontal distance behind it, easing toward the target's yaw
	/// and height each frame.
	/// </summary>
	public class SmoothFollow : MonoBehaviour
	{

		// The target we are following
		[SerializeField] private Transform target;
		// The distance in the x-z plane to the target
		[SerializeField] private float distance = 10.0f;
		// the height we want the camera to be above the target
		[SerializeField] private float height = 5.0f;
		/// <summary>
		/// Used as a per-second lerp rate, so zero keeps the current yaw. Mathf.Lerp clamps its
		/// factor at 1, so a large value snaps to the target.
		/// </summary>
		[SerializeField] private float rotationDamping;
		[SerializeField] private float heightDamping;


		// Use this for initialization
		void Start() { }

		// Update is called once per frame
		void LateUpdate()
		{

			// Early out if we don't have a target
			if (!target)
				return;

			// Calculate the current rotation angles
			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;

			// Only yaw follows the target, so the camera ignores the target's pitch and roll.
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;

			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);

			// Damp the height
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping*Time.deltaTime);

			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
			
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			transform.position = target.position;
			// This sets the horizontal placement only; the damped height replaces y on the next
			// step.
			transform.position -= currentRotation * Vector3.forward * distance;
			
			// Set the height of the camera
			transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
			
			// Always look at the target
			transform.LookAt (target);
		}
	}
}
