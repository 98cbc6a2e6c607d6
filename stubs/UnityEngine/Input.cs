// Stand-in for the Unity engine, not Unity itself: a keyboard and mouse that the host drives by
// naming the keys held from the next frame on, and the OnGUI event that describes one press.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Tab, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        RightShift, LeftShift, RightControl, LeftControl,
        Mouse0, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }

    public static class Input
    {
        static readonly List<KeyCode> next = new List<KeyCode>();
        static List<KeyCode> held = new List<KeyCode>();
        static List<KeyCode> previous = new List<KeyCode>();

        public static Vector3 mousePosition;

        /// <summary>The keys and mouse buttons held from the next frame on; none releases all.</summary>
        public static void Hold(IEnumerable<KeyCode> keys)
        {
            next.Clear();
            next.AddRange(keys);
        }

        public static bool GetKey(KeyCode key) => key != KeyCode.None && held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => GetKey(key) && !previous.Contains(key);
        public static bool GetKeyUp(KeyCode key) => key != KeyCode.None && previous.Contains(key) && !held.Contains(key);

        internal static void BeginFrame()
        {
            previous = held;
            held = new List<KeyCode>(next);
        }

        internal static List<KeyCode> PressesThisFrame() => held.FindAll(GetKeyDown);

        internal static void Reset()
        {
            next.Clear();
            held = new List<KeyCode>();
            previous = new List<KeyCode>();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>The input event that OnGUI is handling.</summary>
    public class Event
    {
        public static Event current;

        public readonly bool isKey, isMouse;
        public readonly KeyCode keyCode;
        public readonly int button;

        internal Event(KeyCode press)
        {
            if (press >= KeyCode.Mouse0 && press <= KeyCode.Mouse6)
            {
                isMouse = true;
                button = press - KeyCode.Mouse0;
            }
            else if (press != KeyCode.None)
            {
                isKey = true;
                keyCode = press;
            }
        }
    }
}
