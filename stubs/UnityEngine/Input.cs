// Stand-in for the game engine: input state fed by the stand-in's typed input (StandInEngine.Click/Drag/PressKey/Scroll); no real devices.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public sealed class Input
    {
        // Presses made between frames show during the next frame only.
        private static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        private static readonly bool[] s_PendingDown = new bool[3];
        private static readonly bool[] s_PendingUp = new bool[3];
        private static readonly bool[] s_Down = new bool[3];
        private static readonly bool[] s_Up = new bool[3];
        private static float s_PendingScroll, s_Scroll;

        internal static bool pointerOverUI;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Always 0 in this stub, whereas Unity reports the touches of the current frame.
        /// </summary>
        public static int touchCount { get { return 0; } }

        public static bool anyKeyDown { get { return s_Keys.Count > 0 || Array.IndexOf(s_Down, true) >= 0; } }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_Down[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return s_Up[button];
        }

        public static float GetAxis(string axisName)
        {
            // Every axis name other than "Mouse ScrollWheel" gives 0 here; Unity throws an
            // ArgumentException for an axis that is not set up, and reports input for defined axes
            // such as "Horizontal".
            return axisName == "Mouse ScrollWheel" ? s_Scroll : 0f;
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentOutOfRangeException("index", "No touch in the stand-in engine.");
        }

        internal static void PressKey(KeyCode key)
        {
            s_PendingKeys.Add(key);
        }

        internal static void Scroll(float delta)
        {
            s_PendingScroll += delta;
        }

        internal static void SetMouseButton(int button, bool down)
        {
            (down ? s_PendingDown : s_PendingUp)[button] = true;
        }

        // Called by the stand-in frame loop at the start of each frame.
        internal static void BeginFrame()
        {
            s_Keys.Clear();
            s_Keys.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
            for (int i = 0; i < 3; i++)
            {
                s_Down[i] = s_PendingDown[i];
                s_Up[i] = s_PendingUp[i];
                s_PendingDown[i] = s_PendingUp[i] = false;
            }
            s_Scroll = s_PendingScroll;
            s_PendingScroll = 0f;
        }

        internal static void Reset()
        {
            s_PendingKeys.Clear();
            s_Keys.Clear();
            Array.Clear(s_PendingDown);
            Array.Clear(s_PendingUp);
            Array.Clear(s_Down);
            Array.Clear(s_Up);
            s_Scroll = s_PendingScroll = 0f;
            mousePosition = Vector3.zero;
            pointerOverUI = false;
        }
    }
}
