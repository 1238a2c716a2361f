// Part of the stand-in for the outside terrain-deformation asset, because the real one cannot be
// had here. Plain: the terrain is not changed.
using UnityEngine;

public class Deformer : MonoBehaviour
{
    public bool canDeform;
}
