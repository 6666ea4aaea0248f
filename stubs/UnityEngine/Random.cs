// Stand-in for UnityEngine.Random: one seeded generator; Range is exclusive for ints and inclusive for floats.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random(12345);

        internal static void Reset()
        {
            s_Random = new System.Random(12345);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)s_Random.NextDouble();
        }
    }
}
