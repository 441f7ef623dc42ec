// Stand-in for Unity's Screen: the screen's size in pixels (720x1280 portrait until the host sets another).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void Reset()
        {
            width = 720;
            height = 1280;
        }
    }
}
