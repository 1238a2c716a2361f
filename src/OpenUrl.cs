/*
 * Opens the address in link through Application.OpenURL when invoked.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour {
	public string link;
	public void OpenLink()
	{
		Application.OpenURL(link);
	}
}
