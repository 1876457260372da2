// Stand-in for UnityEngine.Random (Unity engine): int Range excludes the top, float Range includes it.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random rng = new System.Random();

        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

        public static float Range(float min, float max) => min + (max - min) * value;

        public static float value => (float)(rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));
    }
}
