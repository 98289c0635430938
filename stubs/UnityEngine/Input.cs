// Stand-in for Unity's input, time, screen, application and log: plain state that the host sets and the
// scripts read. The one-frame input (a mouse release, a lifted finger) is cleared by Engine at the end
// of each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseReleased;
        public static bool mouseHeld;
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 acceleration;

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>
        /// Only button 0 can read as held here, unlike Unity, which also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseReleased;
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        /// <summary>Horizontal from the left and right arrows, Vertical from down and up: -1, 0 or 1.</summary>
        public static float GetAxis(string axis)
        {
            // The raw key state is returned at once, unlike Unity, whose GetAxis eases toward it
            // by the axis's sensitivity and gravity. Any name other than Horizontal reads as
            // Vertical here, whereas Unity throws for an axis that is not set up.
            var low = axis == "Horizontal" ? KeyCode.LeftArrow : KeyCode.DownArrow;
            var high = axis == "Horizontal" ? KeyCode.RightArrow : KeyCode.UpArrow;
            return (GetKey(high) ? 1 : 0) - (GetKey(low) ? 1 : 0);
        }

        internal static void EndFrame()
        {
            mouseReleased = false;
            touches = Array.FindAll(touches, t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum ScreenOrientation
    {
        Unknown,
        Portrait,
        LandscapeLeft
    }

    public enum iPhoneScreenOrientation
    {
        Unknown,
        Portrait,
        LandscapeLeft
    }

    public static class Screen
    {
        public static int width = 320;
        public static int height = 480;
        public static float dpi = 163;
        public static ScreenOrientation orientation;
    }

    public static class iPhoneSettings
    {
        public static iPhoneScreenOrientation screenOrientation;
    }

    public static class Application
    {
        public static int loadedLevel;

        public static void LoadLevel(int index)
        {
            Engine.pendingLevel = index;
        }

        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
