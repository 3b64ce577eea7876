// Stand-in for the engine's screen size (UnityEngine.Screen): 720x1280.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 720;

        public static int height { get; } = 1280;
    }
}
