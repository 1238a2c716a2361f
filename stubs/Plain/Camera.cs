// Part of the stand-in for Unity, because the real engine cannot be had here. Nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float[] layerCullDistances = new float[32];

        /// <summary>The first enabled camera on an active object tagged MainCamera, else null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.gameObject.CompareTag("MainCamera"))
                        return camera;
                }
                return null;
            }
        }
    }
}
