// Stand-in for UnityEngine.TouchScreenKeyboard (Unity engine): an on-screen keyboard that holds its text and its status.
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        public enum Status
        {
            Visible = 0,
            Done = 1,
            Canceled = 2,
            LostFocus = 3
        }

        TouchScreenKeyboard(string text)
        {
            this.text = text;
        }

        /// <summary>The text typed so far (no device here: what a test or the host types on it).</summary>
        public string text { get; set; }

        public Status status { get; private set; }

        /// <summary>The player presses the keyboard's Done key (no device here: a test or the host presses it, as Input.PressKey).</summary>
        public void PressDone()
        {
            status = Status.Done;
        }

        public static TouchScreenKeyboard Open(string text)
        {
            return new TouchScreenKeyboard(text ?? "");
        }
    }
}
