// Plain stand-in for Unity's static services (stubs/UnityEngine): Time, Screen, Application, Debug and small settings.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>Simulated time: StandIn.Step advances it.</summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            // This grows only with the simulated step seconds, whereas Unity's
            // realtimeSinceStartup follows wall-clock time.
            realtimeSinceStartup += seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi { get; private set; } = 96;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        /// <summary>
        /// The refresh rate is fixed at 60, and SetResolution ignores the preferred rate, whereas
        /// Unity reports the display's mode.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Set(int width, int height, float dpi)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
            fullScreen = true;
            orientation = ScreenOrientation.LandscapeLeft;
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // The path is a per-process temporary folder that is created on read.
                Directory.CreateDirectory(StandIn.PersistentDataPath);
                return StandIn.PersistentDataPath;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Recorded in StandIn.OpenedUrls.</summary>
        public static void OpenURL(string url)
        {
            lock (StandIn.OpenedUrls)
            {
                StandIn.OpenedUrls.Add(url);
            }
        }

        /// <summary>Sets StandIn.QuitRequested.</summary>
        public static void Quit() => StandIn.QuitRequested = true;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every Debug log line, on the thread that logs it.</summary>
        public static event LogCallback logMessageReceivedThreaded;

        internal static void OnLog(string condition, string stackTrace, LogType type) => logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        /// <summary>
        /// This comes from the DEBUG_BUILD environment variable, whereas Unity's comes from the
        /// build settings.
        /// </summary>
        public static bool isDebugBuild => Environment.GetEnvironmentVariable("DEBUG_BUILD") == "1";

        public static void Log(object message) => Write("Log", message);

        /// <summary>
        /// The context object is ignored.
        /// </summary>
        public static void Log(object message, Object context) => Write("Log", message);

        public static void LogWarning(object message) => Write("Warning", message);

        public static void LogWarning(object message, Object context) => Write("Warning", message);

        public static void LogError(object message) => Write("Error", message);

        public static void LogError(object message, Object context) => Write("Error", message);

        public static void LogException(Exception exception) => Write("Exception", exception);

        public static void LogException(Exception exception, Object context) => Write("Exception", exception);

        private static void Write(string kind, object message)
        {
            string text = message?.ToString() ?? "Null";
            Application.OnLog(text, message is Exception e ? e.StackTrace ?? "" : "", (LogType)System.Enum.Parse(typeof(LogType), kind));
            if (kind == "Error" || kind == "Exception")
            {
                StandIn.RecordError(text);
            }
            if (StandIn.LogToConsole)
            {
                Console.Error.WriteLine($"[Unity {kind}] {text}");
            }
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public class Network
    {
        public static NetworkPlayer player => default;
    }

    public class TouchScreenKeyboard
    {
        public enum Status
        {
            Visible,
            Done,
            Canceled,
            LostFocus
        }

        /// <summary>The keyboard on screen, which takes the host's typed text.</summary>
        private static TouchScreenKeyboard _open;

        public string text { get; set; }
        public Status status { get; private set; }

        public static TouchScreenKeyboard Open(string text) => _open = new TouchScreenKeyboard { text = text };

        /// <summary>A typed line goes to the open keyboard and ends with its Done key; false when none is open.</summary>
        internal static bool Type(string line)
        {
            var keyboard = _open;
            if (keyboard == null)
            {
                return false;
            }
            _open = null;
            keyboard.text += line;
            keyboard.status = Status.Done;
            return true;
        }

        internal static void Close() => _open = null;
    }
}
