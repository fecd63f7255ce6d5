// A plain stand-in for Unity's Screen: the size and safe area, set by the player program.
namespace UnityEngine
{
    public static class Screen
    {
        static Rect? safe;

        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;

        /// <summary>The whole screen until set.</summary>
        public static Rect safeArea
        {
            get => safe ?? new Rect(0, 0, width, height);
            set => safe = value;
        }
    }
}
