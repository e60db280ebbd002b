// Stand-in for Unity's UnityEngine.Random, written for this game; not Unity's code.
namespace UnityEngine
{
    public static class Random
    {
        private const int Steps = 1 << 23;

        private static System.Random _random = new System.Random();

        // In [0, 1], both ends included, as in Unity.
        public static float value => _random.Next(0, Steps + 1) / (float)Steps;

        // In [min, max): max excluded; min when they are equal; (max, min] when min > max, as in Unity.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + _random.NextInt64((long)maxExclusive - minInclusive));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - _random.NextInt64((long)minInclusive - maxExclusive));
            }
            return minInclusive;
        }

        // A uniform point inside (or on) the circle of radius 1.
        public static Vector2 insideUnitCircle
        {
            get
            {
                var angle = (float)(_random.NextDouble() * 2.0 * System.Math.PI);
                var radius = (float)System.Math.Sqrt(value);
                return new Vector2((float)System.Math.Cos(angle) * radius, (float)System.Math.Sin(angle) * radius);
            }
        }
    }
}
