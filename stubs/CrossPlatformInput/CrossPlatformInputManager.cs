// Stand-in for Unity Standard Assets' CrossPlatformInputManager (outside code, not rebuilt): a table of virtual axes and buttons that the host sets and the scripts read.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        class Button { public bool held; public int downFrame = -1, upFrame = -1; }
        static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

        /// <summary>
        /// An axis never set reads 0 from this table; the real manager on standalone builds reads
        /// Unity's Input axes instead of a set table.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetAxisZero(string name) => axes[name] = 0f;

        static Button B(string name) { if (!buttons.TryGetValue(name, out var b)) buttons[name] = b = new Button(); return b; }
        public static bool GetButton(string name) => buttons.TryGetValue(name, out var b) && b.held;
        public static bool GetButtonDown(string name) => buttons.TryGetValue(name, out var b) && b.downFrame == Time.frameCount;
        public static bool GetButtonUp(string name) => buttons.TryGetValue(name, out var b) && b.upFrame == Time.frameCount;
        public static void SetButtonDown(string name) { var b = B(name); if (!b.held) { b.held = true; b.downFrame = Time.frameCount; } }
        public static void SetButtonUp(string name) { var b = B(name); if (b.held) { b.held = false; b.upFrame = Time.frameCount; } }
    }
}
