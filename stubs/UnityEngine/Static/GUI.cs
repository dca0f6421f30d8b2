// Stand-in for UnityEngine.GUI (Unity engine): immediate-mode GUI calls; nothing is drawn and no button is ever clicked.
namespace UnityEngine
{
    public static class GUI
    {
        public static void Box(Rect position, string text)
        {
        }

        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }
}
