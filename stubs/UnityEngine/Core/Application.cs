// Stand-in for UnityEngine.Application, Debug, LogType and WWW.EscapeURL.
using System;
using System.IO;
using System.Linq;
using System.Net;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static bool isPlaying { get { return true; } }
        // stand-in API: both paths are set by the host.
        public static string dataPath { get; set; } = Path.GetFullPath("player-data");
        public static string persistentDataPath { get; set; } = Path.GetFullPath("player-data");
        // stand-in API: the last URL OpenURL was given.
        public static string OpenedURL { get; internal set; }

        public static void OpenURL(string url)
        {
            OpenedURL = url;
            Debug.Log("OpenURL: " + url);
        }

        internal static void Raise(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }
    }

    // Each message is one line on standard output, prefixed by its LogType.
    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        // The stack is cut where the stand-in's reflection call begins.
        public static void LogException(Exception exception)
        {
            var stack = (exception.StackTrace ?? "").Split('\n').Select(l => l.TrimEnd('\r'))
                .TakeWhile(l => !l.Contains("InvokeStub_") && !l.Contains("System.Reflection.") && !l.Contains("System.RuntimeMethodHandle"));
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, string.Join(Environment.NewLine, stack));
        }

        static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type + ": " + text + (type == LogType.Exception ? Environment.NewLine + stackTrace : ""));
            Application.Raise(text, stackTrace ?? "", type);
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }
}
