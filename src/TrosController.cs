/*
 * Each frame, draws a line from the tross transform to the hook by resetting the line renderer's
 * two positions.
 */
using UnityEngine;

public class TrosController : MonoBehaviour
{
	[SerializeField]
	private Transform hook;
	[SerializeField]
	private Transform tross;
	[SerializeField]
	private LineRenderer trossRenderer;

	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		Vector3[] positions = new Vector3[] { tross.transform.position, hook.transform.position};
		trossRenderer.SetPositions (positions);
	}
}
