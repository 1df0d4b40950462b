// Stand-in for UnityEngine's Input (Unity is an engine and isn't rebuilt here): keys and touches fed by the host, one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        // Host: the key goes down and is held this frame, and comes up the next frame.
        public static void PressKey(KeyCode k)
        {
            down.Add(k);
            held.Add(k);
        }

        // Host: finger id is on the screen at pos this frame.
        public static void Touch(int id, Vector2 pos)
        {
            int i = touches.FindIndex(t => t.fingerId == id);
            if (i < 0 || touches[i].phase == TouchPhase.Ended || touches[i].phase == TouchPhase.Canceled)
            {
                if (i >= 0) touches.RemoveAt(i);
                touches.Add(new Touch { fingerId = id, position = pos, phase = TouchPhase.Began });
            }
            else
            {
                Touch t = touches[i];
                Vector2 d = pos - t.position;
                if (t.phase != TouchPhase.Began && (d.x != 0f || d.y != 0f)) t.phase = TouchPhase.Moved;
                t.deltaPosition += d;
                t.position = pos;
                touches[i] = t;
            }
        }

        // Host: finger id leaves the screen this frame.
        public static void Lift(int id)
        {
            int i = touches.FindIndex(t => t.fingerId == id);
            if (i < 0) return;
            Touch t = touches[i];
            t.phase = TouchPhase.Ended;
            t.deltaPosition = Vector2.zero;
            touches[i] = t;
        }

        internal static void EndFrame(bool fixedStepRan)
        {
            up.Clear();
            foreach (KeyCode k in down) { held.Remove(k); up.Add(k); }
            down.Clear();
            touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touches.Count; i++)
            {
                Touch t = touches[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                touches[i] = t;
            }
        }
    }
}
