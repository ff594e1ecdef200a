// Stand-in for the game engine's UnityEngine API: time, coroutine yields and input. One frame is
// 1/60 s of real time; the host sets the input.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        const float FrameSeconds = 1f / 60f;
        internal static double scaledTime, realTime;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime { get; private set; } = FrameSeconds;

        /// <summary>Scaled seconds since the start.</summary>
        public static float time
        {
            get { return (float)scaledTime; }
        }

        internal static void Advance()
        {
            deltaTime = FrameSeconds * timeScale;
            scaledTime += deltaTime;
            realTime += 1.0 / 60.0;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            deltaTime = FrameSeconds;
            scaledTime = realTime = 0;
        }
    }

    /// <summary>A running coroutine; what it waits for is noted at each yield.</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done, realTime;
        internal int resumeFrame;
        internal double until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    /// <summary>Waits seconds of scaled time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Waits seconds of real time.</summary>
    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
    }

    public enum TouchPhase { Moved, Stationary }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    /// <summary>Keys held and pressed this frame, set by the host. Mouse0 is the tap: the mouse
    /// button and one touch, moving in the frame it goes down.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down.Contains(KeyCode.Mouse0 + button);
        }

        public static int touchCount
        {
            get { return held.Contains(KeyCode.Mouse0) ? 1 : 0; }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount)
                throw new ArgumentException("Index out of bounds.");
            return new Touch { phase = down.Contains(KeyCode.Mouse0) ? TouchPhase.Moved : TouchPhase.Stationary };
        }

        internal static void Press(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
        }
    }
}
