// Stand-in for the engine's screen size (UnityEngine.Screen): 720x1280 unless the host sets it.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 720;

        public static int height { get; set; } = 1280;
    }
}
