// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase (Unity is not here): the host sets mouse
// position, buttons, keys and touches between frames; the "Down"/"Up" edges last for the next frame only
// (Engine.Step clears them at its end).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only a subset of Unity's KeyCode members is declared, with the same numeric values as
    /// Unity's.
    /// </summary>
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
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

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
        static readonly bool[] buttons = new bool[3];
        static readonly bool[] buttonsDown = new bool[3];
        static readonly bool[] buttonsUp = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static Touch[] currentTouches = new Touch[0];

        /// <summary>
        /// This has a public setter so the host can move the mouse, unlike Unity, where
        /// mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) => buttons[button];

        public static bool GetMouseButtonDown(int button) => buttonsDown[button];

        public static bool GetMouseButtonUp(int button) => buttonsUp[button];

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        public static int touchCount => currentTouches.Length;

        public static Touch[] touches => (Touch[])currentTouches.Clone();

        public static Touch GetTouch(int index) => currentTouches[index];

        // ---- host side (not in Unity) ----

        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !buttons[button])
            {
                buttonsDown[button] = true;
            }
            if (!pressed && buttons[button])
            {
                buttonsUp[button] = true;
            }
            buttons[button] = pressed;
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && keys.Add(key))
            {
                keysDown.Add(key);
            }
            if (!pressed && keys.Remove(key))
            {
                keysUp.Add(key);
            }
        }

        /// <summary>The touches of the next frame, as given (phases included).</summary>
        public static void SetTouches(Touch[] touches)
        {
            currentTouches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        // End of a frame: edges cleared; ended touches removed, the others become stationary.
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                buttonsDown[i] = false;
                buttonsUp[i] = false;
            }
            keysDown.Clear();
            keysUp.Clear();
            List<Touch> kept = new List<Touch>();
            foreach (Touch t in currentTouches)
            {
                if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                {
                    Touch s = t;
                    s.phase = TouchPhase.Stationary;
                    s.deltaPosition = new Vector2(0f, 0f);
                    kept.Add(s);
                }
            }
            currentTouches = kept.ToArray();
        }

        internal static void ResetForHost()
        {
            for (int i = 0; i < 3; i++)
            {
                buttons[i] = false;
            }
            keys.Clear();
            currentTouches = new Touch[0];
            mousePosition = new Vector3(0f, 0f, 0f);
            EndFrame();
        }
    }
}
