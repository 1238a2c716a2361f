// Part of the stand-in for the Unity engine (Unity itself cannot be had here): LayerMask.
// The 32 layer names stand for the project's settings; the host fills them with SetLayerName.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private int m_Mask;

        internal static readonly string[] names = new string[32];

        static LayerMask() { ClearLayerNames(); }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        /// <summary>Host: names layer <paramref name="index"/> (0..31); null or "" unnames it.</summary>
        public static void SetLayerName(int index, string name)
        {
            if (index < 0 || index >= 32) throw new ArgumentOutOfRangeException(nameof(index));
            names[index] = name ?? "";
        }

        /// <summary>Host: forgets the project's layer names, keeping Unity's built-in layers
        /// (0 Default, 1 TransparentFX, 2 Ignore Raycast, 4 Water, 5 UI).</summary>
        public static void ClearLayerNames()
        {
            for (int i = 0; i < 32; i++) names[i] = "";
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
        }

        /// <summary>The layer's index, or -1 for an unknown name.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++)
                if (names[i] == layerName) return i;
            return -1;
        }
    }
}
