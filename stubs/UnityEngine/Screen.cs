// Stand-in for UnityEngine.Screen (Unity engine): the device's screen size in pixels, from SCREEN_WIDTH and SCREEN_HEIGHT, else 1080 x 1920.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = Size("SCREEN_WIDTH", 1080);
        public static int height { get; } = Size("SCREEN_HEIGHT", 1920);

        private static int Size(string variable, int otherwise) => int.TryParse(Environment.GetEnvironmentVariable(variable), out int size) ? size : otherwise;
    }
}
