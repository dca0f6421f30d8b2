// Stand-in for UnityEngine.Random (Unity engine): random numbers with Unity's range rules.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>A random float in [0, 1], both ends included.</summary>
        public static float value
        {
            get { return (uint)System.Random.Shared.NextInt64(0, 1L << 32) / 4294967295f; }
        }

        /// <summary>A float between min and max, both ends included.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        /// <summary>An int from min up to but not including max; min when they are equal; (max, min] when max is below min.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + System.Random.Shared.NextInt64((long)maxExclusive - minInclusive));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - System.Random.Shared.NextInt64((long)minInclusive - maxExclusive));
            }
            return minInclusive;
        }
    }
}
