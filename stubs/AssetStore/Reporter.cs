// Replacement for the asset-store "Unity Logs Viewer" code: the component ReporterGUI draws. It keeps
// the log lines received while it is enabled, as the viewer lists them; this stand-in draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public class Log
    {
        public LogType logType;
        public string condition;
        public string stacktrace;
    }

    /// <summary>The log lines received since the component was enabled, oldest first (lock it to read).</summary>
    public readonly List<Log> logs = new List<Log>();

    void OnEnable()
    {
        Application.logMessageReceivedThreaded += CaptureLogThread;
    }

    void OnDisable()
    {
        Application.logMessageReceivedThreaded -= CaptureLogThread;
    }

    void CaptureLogThread(string condition, string stacktrace, LogType type)
    {
        lock (logs)
        {
            logs.Add(new Log { logType = type, condition = condition, stacktrace = stacktrace });
        }
    }

    /// <summary>Draws the log viewer in the original; there is no drawing here.</summary>
    public void OnGUIDraw()
    {
    }
}
