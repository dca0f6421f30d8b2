// Stand-in for UnityEngine.Input (Unity engine): no device here; a key is down only when the host or a test presses
// it through PressKey, and the pointer (the first finger, or the mouse's left button) and a second finger are held
// only from Press to Release.
namespace UnityEngine
{
    public static class Input
    {
        static KeyCode pressedKey;
        static int pressedFrame = -1;
        static Vector3 pointer;
        static bool held;
        static int pointerDownFrame = -1;
        static int pointerUpFrame = -1;
        static Vector3 secondFinger;
        static bool secondHeld;

        /// <summary>Where the pointer is held, or was last released.</summary>
        public static Vector3 mousePosition { get { return pointer; } }
        public static int touchCount { get { return (held ? 1 : 0) + (secondHeld ? 1 : 0); } }

        /// <summary>The held fingers in order, the first finger's before the second's.</summary>
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount) throw new System.ArgumentException("Index out of bounds.");
            return new Touch { position = index == 0 && held ? pointer : secondFinger };
        }

        /// <summary>Presses the key during the next frame only, as one tap of a device key (Android's back is Escape).</summary>
        public static void PressKey(KeyCode key)
        {
            pressedKey = key;
            pressedFrame = Time.frameCount + 1;
        }

        /// <summary>
        /// Puts the pointer down at the screen position, or moves it there while held. It is held from now until
        /// Release; the next frame is the one in which it went down.
        /// </summary>
        public static void Press(Vector3 position, int finger = 0)
        {
            if (finger == 1)
            {
                secondFinger = position;
                secondHeld = true;
                return;
            }
            pointer = position;
            if (held) return;
            held = true;
            pointerDownFrame = Time.frameCount + 1;
        }

        /// <summary>Lifts the held pointer where it is: from now it is up, and the next frame is the one in which it went up.</summary>
        public static void Release(int finger = 0)
        {
            if (finger == 1) secondHeld = false;
            if (finger == 1 || !held) return;
            held = false;
            pointerUpFrame = Time.frameCount + 1;
        }

        public static bool GetKey(KeyCode key) { return IsPressedThisFrame(key); }
        public static bool GetKeyDown(KeyCode key) { return IsPressedThisFrame(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pointerDownFrame == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && pointerUpFrame == Time.frameCount; }

        /// <summary>A new run of the player: no key pressed, no pointer held (the frame count starts again).</summary>
        internal static void Reset()
        {
            pressedFrame = -1;
            held = false;
            secondHeld = false;
            pointer = Vector3.zero;
            pointerDownFrame = -1;
            pointerUpFrame = -1;
        }

        static bool IsPressedThisFrame(KeyCode key)
        {
            return pressedFrame == Time.frameCount && pressedKey == key;
        }
    }
}
