// Stand-in for UnityEngine.Random (Unity engine): the game's random numbers, from one System.Random that setting seed restarts.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private const int FloatSteps = 1 << 24;

        private static int currentSeed;
        private static System.Random generator = new System.Random(0);

        // Obsolete in newer Unity (InitState), but the game sets it: the same seed gives the same numbers after it.
        public static int seed
        {
            get { return currentSeed; }
            set
            {
                currentSeed = value;
                generator = new System.Random(value);
            }
        }

        // A float from min to max, both ends included.
        public static float Range(float min, float max)
        {
            float t = generator.Next(0, FloatSteps + 1) / (float)FloatSteps;
            return min + (max - min) * t;
        }

        // An int from min up to max, max excluded; min when max is not above min.
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return generator.Next(min, max);
        }
    }
}
