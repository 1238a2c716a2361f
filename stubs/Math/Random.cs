// Part of the stand-in for the Unity engine (Unity itself cannot be had here): UnityEngine.Random,
// backed by one System.Random; InitState(seed) makes the sequence repeatable.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        /// <summary>An int in [min, max) — the upper bound is excluded; min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return (int)(min + (long)(rng.NextDouble() * ((long)max - min)));
            return (int)(min - (long)(rng.NextDouble() * ((long)min - max))); // (max, min]
        }

        /// <summary>A float in [min, max] — both bounds included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>A float in [0, 1], both included.</summary>
        public static float value { get { return (float)(rng.Next(0x1000001) / 16777216.0); } }

        /// <summary>A point uniformly distributed in the disc of radius 1.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double r = Math.Sqrt(rng.NextDouble());
                double angle = rng.NextDouble() * 2.0 * Math.PI;
                return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
            }
        }
    }
}
