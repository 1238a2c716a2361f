/*
 * When ApplyNewMaterial is called, swaps the object's mesh material and makes its box collider
 * solid instead of a trigger.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour 
{
    [SerializeField]
    Material newMaterial;

    public void ApplyNewMaterial()
    {
        gameObject.GetComponent<MeshRenderer>().material = newMaterial;
        gameObject.GetComponent<BoxCollider>().isTrigger = false;
    }
}
