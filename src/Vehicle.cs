/*
 * Exposes the vehicle type set in the inspector through a read-only property.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour
{
    [SerializeField]
    private VehicleType typeOfVehicle;

    public VehicleType GetVehicleType
    {
        get { return typeOfVehicle; }
    }
}
