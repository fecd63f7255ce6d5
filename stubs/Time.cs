// A plain stand-in for Unity's Time, advanced by Player.Frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static double levelLoaded;
        internal static double fixedNow;

        /// <summary>The frame's length; 0.02 (fixedDeltaTime) during FixedUpdate.</summary>
        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime => 0.02f;

        public static float time => (float)now;

        /// <summary>The time of the last fixed step (a multiple of fixedDeltaTime).</summary>
        public static float fixedTime => (float)fixedNow;

        public static float timeSinceLevelLoad => (float)(now - levelLoaded);

        public static int frameCount { get; internal set; }

        internal static void ResetState()
        {
            now = 0;
            levelLoaded = 0;
            fixedNow = 0;
            deltaTime = 0;
            frameCount = 0;
        }
    }
}
