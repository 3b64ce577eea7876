// Stand-in for the engine's random numbers (UnityEngine.Random): int Range excludes max (with min > max it gives (max, min]), float Range includes it; InitState seeds.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        public static float value => (float)rng.Next(0, 16777217) / 16777216f;

        public static int Range(int min, int max) => max == min ? min : max > min ? rng.Next(min, max) : rng.Next(max + 1, min + 1);

        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
