// Stand-in for Unity's Input: what the host says is held this frame, with Down and Up on the frame the state changed.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static HashSet<KeyCode> pending = new HashSet<KeyCode>();
        private static HashSet<KeyCode> current = new HashSet<KeyCode>();
        private static HashSet<KeyCode> previous = new HashSet<KeyCode>();
        private static float mouseX, mouseY;

        /// <summary>Stand-in's own, for the host: the keys and buttons held from the next frame on, and the mouse axes.</summary>
        public static void SetHeld(IEnumerable<KeyCode> keys) => pending = new HashSet<KeyCode>(keys);

        /// <summary>Stand-in's own, for the host: the "Mouse X" and "Mouse Y" axes for the frames that follow.</summary>
        public static void SetMouse(float x, float y)
        {
            mouseX = x;
            mouseY = y;
        }

        internal static void NextFrame()
        {
            previous = current;
            current = new HashSet<KeyCode>(pending);
        }

        public static bool GetKey(KeyCode key) => current.Contains(key);
        public static bool GetKeyDown(KeyCode key) => current.Contains(key) && !previous.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !current.Contains(key) && previous.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0f;
    }
}
