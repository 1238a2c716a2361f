/*
 * Explicit values rank Low 0, Medium 1, High 2, so numeric comparisons follow quality.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public enum WaterQuality {
        High = 2,
        Medium = 1,
        Low = 0
    }
}
