// Stand-in for the standard assets' cross-platform input (outside code, not rebuilt here): virtual buttons and axes fed by the host.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }

        // Host: the button is down for the next frame.
        public static void PressButton(string name) { down.Add(name); }

        // Host: the axis keeps this value until it is set again.
        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void EndFrame()
        {
            down.Clear();
        }
    }

    // The on-screen button's handler: pressing the button presses the virtual button Name.
    public class ButtonHandler : MonoBehaviour
    {
        public string Name;
        public void SetDownState() { CrossPlatformInputManager.PressButton(Name); }
    }

    // The touch area component; the game only looks it up.
    public class TouchPad : MonoBehaviour
    {
    }
}
