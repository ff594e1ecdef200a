// Stand-in for the touch-controls asset: its input class, read from the engine's keys. The
// on-screen joystick is the arrow keys.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKeyDown(KeyCode key) { return Input.GetKeyDown(key); }

        public static bool GetKey(KeyCode key) { return Input.GetKey(key); }

        /// <summary>"Joystick Move X": Right minus Left held; "Joystick Move Y": Up minus Down
        /// held; any other axis 0.</summary>
        public static float GetAxis(string axis)
        {
            switch (axis)
            {
                case "Joystick Move X": return Held(KeyCode.RightArrow) - Held(KeyCode.LeftArrow);
                case "Joystick Move Y": return Held(KeyCode.UpArrow) - Held(KeyCode.DownArrow);
                default: return 0f;
            }
        }

        static float Held(KeyCode key) { return Input.GetKey(key) ? 1f : 0f; }
    }
}
