/*
 * Places a cargo object onto the serialized platform. Activate switches the object on if it is
 * inactive, then copies the platform's world position and rotation onto it. Initialize does
 * nothing.
 */
using UnityEngine;

public class CargoManager : MonoBehaviour, IManager 
{
    [SerializeField]
    GameObject platform;    

    public void Initialize()
    {
        
    }

    public void Activate(GameObject cargo)
    {
        if (cargo != null)
        {
            if (!cargo.gameObject.activeSelf)
            {
                cargo.gameObject.SetActive(true);
            }

            cargo.transform.position = platform.transform.position;
            cargo.transform.rotation = platform.transform.rotation;
        }
    }      
}
