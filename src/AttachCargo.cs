using UnityEngine;

/// <summary>
/// Marks a cargo that the hook can take. HookTrigger hands cargoType to HookController.Grabb, which
/// hangs a copy of it from the hook.
/// </summary>
public class AttachCargo : MonoBehaviour
{
	public GameObject cargoType;
}
