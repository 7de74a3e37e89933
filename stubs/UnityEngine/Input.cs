// Stands in for Unity's engine: UnityEngine.Input (no touches, phone lying flat; keys come from the host via Engine.PressKey).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        // Filled by UnityEngine.StandIn.Engine.PressKey (keys pressed / released during the coming frame) and cleared after it.
        internal static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> sKeysUp = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return sKeysUp.Contains(key); }
        /// <summary>
        /// GetKey reads the same set as GetKeyDown, so it is true only on the frame a key is
        /// pressed, while Unity's GetKey stays true for every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return sKeysDown.Contains(key); }

        /// <summary>
        /// Mouse buttons always read as up here, unlike Unity, which reports the real mouse.
        /// </summary>
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool multiTouchEnabled { get; set; }

        // A phone lying flat, screen up.
        public static Vector3 acceleration { get { return new Vector3(0f, 0f, -1f); } }
    }
}
