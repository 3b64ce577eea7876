// Stand-in for the engine's frame clock (UnityEngine.Time): advanced by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        private static double now;

        public static float deltaTime { get; private set; }

        /// <summary>
        /// The sum of the stepped deltas, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)now;

        public static int frameCount { get; private set; }

        internal static double timeAsDouble => now;

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            now += dt;
            frameCount++;
        }

        internal static void Clear()
        {
            deltaTime = 0;
            now = 0;
            frameCount = 0;
        }
    }
}
