/*
 * Tracks whether an excavator scoop is loaded and raises game messages when it digs and when it
 * empties. Each frame, Update computes a signed tilt of the scoop and passes it to Dig and
 * EmptyScoop. Dig loads the ground object when the tilt is in range and ScoopTrigger's flags
 * report the scoop underground in the correct zone. EmptyScoop unloads it once the tilt drops
 * below the empty limit.
 */
using UnityEngine;

public class ScoopController : MonoBehaviour
{
	public enum ScoopCargo
	{
		None,
		Ground,
	}
	[Header ("KEYS")]
	public string keyEmptyScoop;
	public string keyOverTruckGround;

	[Header ("SETTINGS")]
	[SerializeField]
	private GameObject scoop;
	[SerializeField]
	private Transform excavator;
	[SerializeField]
	private LayerMask layerToDig;
	[SerializeField]
	private GameObject pointDigging;
	[SerializeField]
	private GameObject ground;
	[SerializeField]
	private ParticleSystem groundEffect;
	[SerializeField]
	private GameObject garbage;
	[SerializeField]
	private ParticleSystem garbageEffect;

	private Deformer deformer;
	public float maxAngleToStartDigging;
	public float maxAngleToEmptyScoop;
	public float minAngleToStartDigging = -65;
	public float minAngleToEmptyScoop = -65;

	public float craterDiameter = 4;

	public bool correctZone;
	public bool canDig;
	public bool underGround;
	public bool inGarbage;
	public bool scoopOverTruck;

	private Transform scoopTransform;
	private GameObject inScoop;

	private void Start ()
	{
		correctZone = false;
		canDig = false;
		underGround = false;
		inGarbage = false;
		inScoop = null;

		scoopTransform = scoop.transform;
		deformer = scoop.GetComponent<Deformer> ();
	}

	private void Update ()
	{
		// Angle between world up and the scoop's right axis, from 0 to 180, made negative when
		// that axis points horizontally toward the excavator; for example, a level right axis
		// facing the excavator gives -90.
		float angleFromNormal = Vector3.Angle (Vector3.up, scoopTransform.right);

		angleFromNormal = Vector3.Dot (new Vector3 (
			excavator.position.x - scoopTransform.position.x, 0, excavator.position.z - scoopTransform.position.z), scoopTransform.right) > 0 ? -angleFromNormal : angleFromNormal;

		Dig (angleFromNormal);
		EmptyScoop (angleFromNormal);
	}

	private void Dig (float angleFromNormal)
	{
		canDig = angleFromNormal < maxAngleToStartDigging && angleFromNormal > minAngleToStartDigging;

		// Digging sets inScoop before its first yield, so the null check stops later frames from
		// starting another coroutine; deformation is then allowed for two seconds.
		if (canDig && correctZone && inScoop == null && underGround)
		{
			StartCoroutine (Digging ());
		}
	}

	private System.Collections.IEnumerator Digging ()
	{
		inScoop = ground;
		inScoop.SetActive (true);

		deformer.canDeform = true;
		yield return new WaitForSeconds (2);

		deformer.canDeform = false;
	}

	private void EmptyScoop (float angleFromNormal)
	{
		if (inScoop == null) return;

		// Unloading hides the cargo and clears inScoop, so each load reports its messages once;
		// the truck message is sent only for ground dumped while over the truck.
		if (angleFromNormal < maxAngleToEmptyScoop)
		{
			if (inScoop == ground)
			{
				if (groundEffect.isPlaying) groundEffect.Stop ();
				groundEffect.Play ();

				if (scoopOverTruck)
				{
					Messenger<string, int>.Broadcast ("ACTION_DONE", keyOverTruckGround, 1, MessengerMode.DONT_REQUIRE_LISTENER);
				}
			}
		  
			Messenger <string, int> .Broadcast ("ACTION_DONE", keyEmptyScoop, 1, MessengerMode.DONT_REQUIRE_LISTENER);
			Messenger<ScoopCargo>.Broadcast ("IN_SCOOP", ScoopCargo.Ground, MessengerMode.DONT_REQUIRE_LISTENER);

			inScoop.SetActive (false);
			inScoop = null;
		}

	}

}
