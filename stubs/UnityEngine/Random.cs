// Stand-in for UnityEngine.Random (Unity engine, not available here): a seedable pseudo-random source.
namespace UnityEngine
{
    public static partial class Random
    {
        private static System.Random mRandom = new System.Random();

        public static float value { get { return (float)mRandom.NextDouble(); } }

        /// <summary>Integer range: min inclusive, max exclusive (min when max &lt;= min).</summary>
        public static int Range(int min, int max) { return max <= min ? min : mRandom.Next(min, max); }

        /// <summary>Float range: both ends inclusive.</summary>
        public static float Range(float min, float max) { return min + (float)mRandom.NextDouble() * (max - min); }
    }
}
