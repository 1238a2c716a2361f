/*
 * When an object tagged itemTag enters while this collider is a trigger, it adds one to mission
 * progress and destroys the item. It also deactivates this object if selfDectruction is set, and
 * optionally applies a new material through ChangeMaterial.
 */
using UnityEngine;

public class ItemDelivered : MonoBehaviour 
{
    [SerializeField] private string itemTag;
    [SerializeField] private bool selfDectruction;
    [SerializeField] private bool changeMaterial;

    private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag (itemTag) && gameObject.GetComponent<Collider>().isTrigger) 
		{
			Managers.Missions.ChangeMissionProgress (1);
			Destroy (other.gameObject);
			gameObject.SetActive (!selfDectruction);

            if(changeMaterial)
            {
                ChangeMaterial scriptChangeMaterial = GetComponent<ChangeMaterial>();
                if(scriptChangeMaterial != null)
                {
                    scriptChangeMaterial.ApplyNewMaterial();
                }
            }
		}
	}
}
