// Part of the stand-in for the outside traffic-car AI asset, because the real one cannot be had
// here. Plain: the car does not drive. The host raises the events the real AI would.
using System;
using UnityEngine;

public class CarAI : MonoBehaviour
{
    public float speed;
    public bool dontDestroy;
    public bool playerCloseToCar;

    // An event, not a method: the engine's OnDestroy message must not find anything here.
    public event Action<CarAI> OnDestroy;
    public event Action<CarAI> OnDetached;
    public event Action<CarAI> OnAttached;

    public void Init() { }

    public void RaiseDestroy() { if (OnDestroy != null) OnDestroy(this); }

    public void RaiseDetached() { if (OnDetached != null) OnDetached(this); }

    public void RaiseAttached() { if (OnAttached != null) OnAttached(this); }
}
