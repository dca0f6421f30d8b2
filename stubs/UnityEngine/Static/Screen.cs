// Stand-in for UnityEngine.Screen (Unity engine): a fixed 1920x1080 screen, as nothing is drawn.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }
}
