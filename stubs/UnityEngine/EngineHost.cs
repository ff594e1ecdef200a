// Stand-in for the game engine's UnityEngine API: not engine API but the host side of it, which
// lets the example and the tests register scenes, run frames, press keys, deliver triggers and
// collisions, pause, quit and reset everything.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Where every printed line goes; the console by default.</summary>
        public static Action<string> Print = Console.WriteLine;

        /// <summary>Every line printed since Reset.</summary>
        public static List<string> Lines { get; } = new List<string>();

        public static void Write(string line)
        {
            Lines.Add(line);
            Print?.Invoke(line);
        }

        /// <summary>The builder creates the scene's objects; they wake once it is done.</summary>
        public static void RegisterScene(int buildIndex, Action build)
        {
            Engine.scenes[buildIndex] = build;
        }

        /// <summary>Loads the scene at once and wakes it.</summary>
        public static void Start(int buildIndex)
        {
            Engine.LoadScene(buildIndex);
        }

        public static void Frame()
        {
            Engine.Frame();
        }

        /// <summary>Runs that many seconds of frames (at least one).</summary>
        public static void RunSeconds(float seconds)
        {
            for (int i = FrameCount(seconds); i > 0; i--)
                Engine.Frame();
        }

        /// <summary>Holds the key for the seconds (at least one frame), running those frames; it
        /// reads as pressed in the first.</summary>
        public static void PressKey(KeyCode key, float seconds)
        {
            Input.Press(key);
            try
            {
                for (int i = FrameCount(seconds); i > 0; i--)
                    Engine.Frame();
            }
            finally
            {
                Input.held.Remove(key);
            }
        }

        static int FrameCount(float seconds)
        {
            return Math.Max(1, (int)Math.Round(seconds * 60.0));
        }

        /// <summary>Object a enters (or leaves) trigger b: b hears of a's collider, a of b's.</summary>
        public static void Trigger(GameObject a, GameObject b, bool enter)
        {
            string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            Engine.SendTo(b, message, a.GetComponent<Collider>());
            Engine.SendTo(a, message, b.GetComponent<Collider>());
        }

        /// <summary>a and b collide: each hears about the other.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            Engine.SendTo(b, "OnCollisionEnter", new Collision());
            Engine.SendTo(a, "OnCollisionEnter", new Collision());
        }

        /// <summary>The application goes to the background (saving PlayerPrefs) or comes back.</summary>
        public static void Pause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused);
            if (paused)
                PlayerPrefs.Save();
        }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Destroys every object without messages and forgets scenes, time, input,
        /// lines, GUI records and the PlayerPrefs read so far.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Lines.Clear();
        }

        /// <summary>Every live object, inactive ones too, in creation order.</summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return Engine.objects.Where(o => !o.destroyed).ToArray(); }
        }

        /// <summary>The texts of the GUI.Label and GUI.Box calls of the last frame's OnGUI.</summary>
        public static List<string> GuiLines
        {
            get { return Engine.gui; }
        }
    }
}
