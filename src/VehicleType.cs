/*
 * Vehicle kinds; implicit values run from Truck 0 to CraneTower 6.
 */
using UnityEngine;

public enum VehicleType
{
	Truck,
	ConcreteMixer,
	Excavator,
	CraneAuto,
	PileDriver,
	ConcretePump,
	CraneTower

}
