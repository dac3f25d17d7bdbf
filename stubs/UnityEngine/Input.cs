// Stand-in for the Unity engine's Input: mouse, keys and touches the player (or a test) sets through the stand-in-only setters.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public struct Touch
    {
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3];
        static readonly bool[] pendingDown = new bool[3], pendingUp = new bool[3];
        static readonly bool[] down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Fixed at false here, whereas Unity reports whether the device supports touch pressure.
        /// </summary>
        public static bool touchPressureSupported => false;

        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key) || (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2 && down[key - KeyCode.Mouse0]);
        /// <summary>
        /// Returns a default Touch for any index here, whereas Unity returns the device's touch at
        /// that index.
        /// </summary>
        public static Touch GetTouch(int index) => default;

        // Stand-in only: presses or releases a mouse button; GetMouseButtonDown/Up answer true during the next frame.
        public static void SetMouseButton(int button, bool pressed)
        {
            if (held[button] == pressed)
                return;
            held[button] = pressed;
            if (pressed)
                pendingDown[button] = true;
            else
                pendingUp[button] = true;
        }

        // Stand-in only: moves the mouse.
        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        // Stand-in only: GetKeyDown(key) and GetKey(key) answer true during the next frame.
        public static void PressKey(KeyCode key) => pendingKeys.Add(key);

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                down[i] = pendingDown[i];
                up[i] = pendingUp[i];
                pendingDown[i] = pendingUp[i] = false;
            }
            keysDown.Clear();
            keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++)
                down[i] = up[i] = false;
            keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < 3; i++)
                held[i] = pendingDown[i] = pendingUp[i] = false;
            pendingKeys.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
