/*
 * Attaches cargo to a crane hook. Grabb spawns a copy of the given cargo object under the hook and
 * turns it into a physics body on the cargo layer. It then orients and offsets the copy by its
 * CargoSettings type and ties it to the hook with FollowTarget and a FixedJoint. Only one piece is
 * held at a time, tracked in objectAttached.
 */
using UnityEngine;

public class HookController : MonoBehaviour 
{
	/// <summary>
	/// Set false in Start; nothing else here changes it.
	/// </summary>
	public bool correctZone;
	public GameObject objectAttached;
	public GameObject objectToGrabb;
    
	[SerializeField] private GameObject hook;
    [SerializeField] private Material materialWhenGrabb;
    [SerializeField] private Material materialWhenGrabbFloor;
	[SerializeField] private string cargoLayer;

    void Start () 
	{
		correctZone = false;
	}
		
	/// <summary>
	/// The parameter hides the field of the same name, so the field objectToGrabb is neither read
	/// nor set here.
	/// </summary>
	public void Grabb(GameObject objectToGrabb)
	{
		if (objectToGrabb != null) 
		{
			// While objectAttached is non-null, further calls do nothing, so a second cargo is
			// ignored until that reference is cleared.
			if (objectAttached == null) 
			{
				// The copy starts 0.9 units below the hook; the source object itself stays where
				// it is.
				objectAttached = Instantiate (objectToGrabb, hook.transform.position - 0.9f * Vector3.up, Quaternion.identity) as GameObject;
				objectAttached.layer = LayerMask.NameToLayer (cargoLayer);
				objectAttached.GetComponent<Collider>().isTrigger = false;
				Rigidbody rigBody = objectAttached.GetComponent<Rigidbody> ();
				if (rigBody == null) 
				{
					// Cargo without a Rigidbody gets one, so the FixedJoint below always has a
					// body to join.
					rigBody = objectAttached.AddComponent<Rigidbody> ();
				}
				rigBody.useGravity = true;
				rigBody.isKinematic = false;                
                // The rotations and translations below use Space.Self, the copy's own axes.
                objectAttached.transform.SetParent(hook.transform);
                // Reads CargoSettings from the source object. A type with no case here keeps the
                // plain attached position and its own material.
                switch(objectToGrabb.GetComponent<CargoSettings>().cargoType)
                {
                    case CargoSettings.CargoType.Pile:
                        objectAttached.GetComponent<MeshRenderer>().material = materialWhenGrabb;
                        objectAttached.transform.Rotate(90, 0, 0, Space.Self);
                        objectAttached.transform.Translate(0, 0, -0.18f, Space.Self);
                        break;
                    case CargoSettings.CargoType.Panel:
                        objectAttached.GetComponent<MeshRenderer>().material = materialWhenGrabb;
                        objectAttached.transform.rotation = objectToGrabb.transform.rotation;
                        break;
                    case CargoSettings.CargoType.PanelVertical:
                        objectAttached.GetComponent<MeshRenderer>().material = materialWhenGrabb;
                        objectAttached.transform.rotation = objectToGrabb.transform.rotation;
                        objectAttached.transform.Translate(0, 0, -0.8f, Space.Self);
                        break;
                    case CargoSettings.CargoType.Floor:
                        objectAttached.GetComponent<MeshRenderer>().material = materialWhenGrabbFloor;
                        objectAttached.transform.Rotate(270, 60, 0, Space.Self);
                        objectAttached.transform.Translate(0, 0, 0, Space.Self);
                        break;
                    // Both tube types keep their own material.
                    case CargoSettings.CargoType.Tube:
                        objectAttached.transform.Rotate(270, 0, 0, Space.Self);
                        objectAttached.transform.Translate(0, 0, -1.5f, Space.Self);
                        break;
                    case CargoSettings.CargoType.TubeSmall:
                        objectAttached.transform.Rotate(270, 0, 0, Space.Self);
                        objectAttached.transform.Translate(0, 0, 0.0f, Space.Self);
                        break;
                    default:
                        break;
                }
                FollowTarget hookScript = objectAttached.AddComponent<FollowTarget>();
                hookScript.target = hook;
				// The joint connects to the hook's Rigidbody, so the hook needs one.
				FixedJoint fixedJoint = objectAttached.AddComponent<FixedJoint> ();
				fixedJoint.connectedBody = hook.GetComponent<Rigidbody> ();
			}
		} 
		else 
		{
			Debug.Log ("No cargo to lift");
		}
	}
}
