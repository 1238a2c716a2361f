// Part of the stand-in for Unity, because the real engine cannot be had here. Nothing is drawn;
// these keep what they are given.
namespace UnityEngine
{
    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Sprite : Object
    {
        public Sprite() { }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];

        /// <summary>Keeps a copy of the points.</summary>
        public void SetPositions(Vector3[] positions)
        {
            m_Positions = (Vector3[])positions.Clone();
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
