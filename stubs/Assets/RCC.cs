// Part of the stand-in for the outside car-physics and car-camera asset (RCC), because the real one
// cannot be had here. Plain: nothing drives and no camera follows.

using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool useAccelerometerForSteer;
    public bool steeringWheelControl;
}

public class RCCCarCamera : MonoBehaviour
{
    /// <summary>How many times Init was called.</summary>
    public int initCount;

    public void Init() { initCount++; }
}

public class RCCCamManager : MonoBehaviour
{
    /// <summary>How many times Init was called.</summary>
    public int initCount;

    public void Init() { initCount++; }
}
