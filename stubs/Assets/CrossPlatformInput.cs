// Part of the stand-in for the outside Unity Standard Assets (CrossPlatformInput), because the real
// one cannot be had here. The host gives an axis its value with SetAxis, standing for the
// on-screen control.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The value last given to the axis, 0 when none.</summary>
        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0f;
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        internal static void ResetState()
        {
            axes.Clear();
        }
    }

    /// <summary>The on-screen joystick; plain.</summary>
    public class Joystick : MonoBehaviour
    {
    }
}
