/*
 * Makes a UI graphic reject every raycast, so pointer events are not caught by it; each check also
 * logs the screen point.
 */
using UnityEngine;

namespace TalroDor.VSRATE
{
    public class GraphicIgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
    {
        #region ICanvasRaycastFilter implementation

        public bool IsRaycastLocationValid (Vector2 screenPoint, Camera eventCamera)
        {

            print ("screenPoint = " + screenPoint);
            return false;
        }
        #endregion
    }
}
