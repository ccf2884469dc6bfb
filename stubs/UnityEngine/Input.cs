// Stand-in for UnityEngine.Input (Unity engine): the host's pointer (position and buttons, seen as one touch while button 0 is held).
namespace UnityEngine
{
    public static class Input
    {
        static readonly bool[] sHeld = new bool[3], sDown = new bool[3], sUp = new bool[3];

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) { return sHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return sDown[button]; }
        public static bool GetMouseButtonUp(int button) { return sUp[button]; }

        public static int touchCount { get { return sHeld[0] || sUp[0] ? 1 : 0; } }

        public static Touch[] touches
        {
            get { return touchCount == 0 ? new Touch[0] : new[] { new Touch { position = new Vector2(mousePosition.x, mousePosition.y) } }; }
        }

        // Stub-own: the host moves the pointer.
        public static void SetMousePosition(Vector3 screenPos) { mousePosition = screenPos; }

        // Stub-own: the host presses or releases a button; Down/Up hold for the next frame only.
        public static void SetMouseButton(int button, bool down)
        {
            if (sHeld[button] == down) return;
            sHeld[button] = down;
            if (down) sDown[button] = true;
            else sUp[button] = true;
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) sDown[i] = sUp[i] = false;
        }

        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < 3; i++) sHeld[i] = false;
            mousePosition = Vector3.zero;
        }
    }
}
