// Stand-in for UnityEngine.Input (Unity engine): there is no pointer, touch or keyboard here; a key is down only
// when the host or a test presses it through PressKey.
namespace UnityEngine
{
    public static class Input
    {
        static KeyCode pressedKey;
        static int pressedFrame = -1;

        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }

        /// <summary>Presses the key during the next frame only, as one tap of a device key (Android's back is Escape).</summary>
        public static void PressKey(KeyCode key)
        {
            pressedKey = key;
            pressedFrame = Time.frameCount + 1;
        }

        public static bool GetKey(KeyCode key) { return IsPressedThisFrame(key); }
        public static bool GetKeyDown(KeyCode key) { return IsPressedThisFrame(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }

        /// <summary>A new run of the player: no key pressed (the frame count starts again).</summary>
        internal static void Reset()
        {
            pressedFrame = -1;
        }

        static bool IsPressedThisFrame(KeyCode key)
        {
            return pressedFrame == Time.frameCount && pressedKey == key;
        }
    }
}
