// Stand-in for Unity's maths types: Mathf (float maths with Unity's conventions) and Random (the shared random source).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = PI * 2f / 360f;
        public const float Rad2Deg = 1f / Deg2Rad;

        public static float Abs(float f) => Math.Abs(f);

        /// <summary>1 for zero and positive numbers, -1 for negative ones (Unity never returns 0).</summary>
        public static float Sign(float f) => f >= 0f ? 1f : -1f;

        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

        public static float Max(float a, float b) => a > b ? a : b;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);

        // Halves go to the even number, as in Unity (which uses System.Math.Round).
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        // One source for the whole game, seeded from the clock until InitState is called.
        static System.Random source = new System.Random();

        /// <summary>Restarts the sequence from the seed: the same seed gives the same numbers.</summary>
        public static void InitState(int seed) => source = new System.Random(seed);

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value => source.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>An int in [min, max): max is excluded; min when they are equal; (max, min] when max is below min.</summary>
        public static int Range(int min, int max)
        {
            if (min < max)
                return source.Next(min, max);
            if (min > max)
                return (int)(min - source.NextInt64(0, (long)min - max));
            return min;
        }
    }
}
