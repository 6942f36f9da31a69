// Stand-in for UnityEngine.Random: uniform random numbers (Range's int form excludes max, as in
// Unity).
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random _random = new System.Random();

        public static float value { get { return (float)_random.NextDouble(); } }

        public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }
    }
}
