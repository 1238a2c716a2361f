/*
 * Contract with a single parameterless Initialize method; the interface's access is internal.
 */
using UnityEngine;

interface IManager {

	void Initialize ();

}
