// Stand-in for UnityEngine.TouchScreenKeyboard (Unity engine): an on-screen keyboard that only holds its text.
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        TouchScreenKeyboard(string text)
        {
            this.text = text;
        }

        public string text { get; set; }

        public static TouchScreenKeyboard Open(string text)
        {
            return new TouchScreenKeyboard(text ?? "");
        }
    }
}
