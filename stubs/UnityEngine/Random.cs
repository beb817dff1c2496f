// Stand-in for the game engine: global random numbers (seeded, so runs repeat).
namespace UnityEngine
{
    public sealed class Random
    {
        private static System.Random s_Random = new System.Random(0);

        internal static void Reset()
        {
            s_Random = new System.Random(0);
        }

        // From min to max; unlike the engine's, max itself comes only by float rounding.
        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }
    }
}
