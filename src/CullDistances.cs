/*
 * At start, applies an array of per-layer culling distances to the camera on this object.
 */
using UnityEngine;

public class CullDistances : MonoBehaviour 
{
    public float[] distances;

    void Start()
    {
        Camera camera = GetComponent<Camera>();
        camera.layerCullDistances = distances;
    }
}
