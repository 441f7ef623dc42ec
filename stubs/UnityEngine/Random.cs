// Stand-in for Unity's Random: a System.Random, repeatable after InitState.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // 0 to 1, both included.
        public static float value
        {
            get { return (float)(generator.Next(0, (1 << 24) + 1) / (double)(1 << 24)); }
        }

        // min included, max excluded (min when max <= min).
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        // min and max both included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
