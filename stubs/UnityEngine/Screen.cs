// Stand-in for UnityEngine.Screen (Unity engine): the screen size in pixels, 1080 x 1920 unless a test sets the height.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1080;
        public static int height { get; set; } = 1920;
    }
}
