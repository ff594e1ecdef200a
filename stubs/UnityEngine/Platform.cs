// Stand-in for the game engine's UnityEngine API: the application, screen, device, log, immediate
// mode GUI and inspector attributes. What the device would show or do is printed as a line.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static string version
        {
            // Fixed here; in Unity this is the version set in the project's player settings.
            get { return "1.0"; }
        }

        /// <summary>The folder named by GAME_PREFS_DIR, else ~/.archery-game; made if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".archery-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            EngineHost.Write("Open URL: " + url);
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 1280 by 720 here, while Unity reports the real window or display size.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public static class SystemInfo
    {
        /// <summary>This machine's memory in megabytes.</summary>
        public static int systemMemorySize
        {
            get
            {
                string line = File.Exists("/proc/meminfo") ? File.ReadLines("/proc/meminfo").FirstOrDefault(l => l.StartsWith("MemTotal:")) : null;
                if (line != null)
                    return (int)(long.Parse(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)[1]) / 1024);
                return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
            }
        }
    }

    public enum FullScreenMovieControlMode { CancelOnInput }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            EngineHost.Write("Playing movie " + path);
            return true;
        }

        public static void Vibrate()
        {
            EngineHost.Write("Vibrate");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Write(message?.ToString() ?? "Null");
        }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>The texts drawn in the frame's OnGUI are recorded for the host.</summary>
    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
            // The rectangle and style are ignored and nothing is drawn; only the text is recorded.
            Engine.gui.Add(text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Engine.gui.Add(text);
        }

        public static void Box(Rect position, string text)
        {
            Engine.gui.Add(text);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene };
        }

        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}
