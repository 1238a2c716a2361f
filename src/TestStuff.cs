/*
 * Keeps this object active only in debug builds and deactivates it on Awake otherwise.
 */
using UnityEngine;

public class TestStuff : MonoBehaviour
{

	void Awake ()
	{
		gameObject.SetActive (Debug.isDebugBuild);
	}
}
