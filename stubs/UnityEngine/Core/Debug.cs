// Stand-in for UnityEngine's Debug and LogType (replacement for the Unity engine): prints and raises Application.logMessageReceived.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        /// <summary>
        /// Settable here, unlike Unity, where isDebugBuild is read-only and comes from the build.
        /// </summary>
        public static bool isDebugBuild { get; set; } = true;

        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context argument is ignored here and in the overloads below, while Unity uses it to
        /// select the object in the editor when the message is clicked.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            string condition = exception.GetType().Name + ": " + exception.Message;
            Emit(LogType.Exception, condition, exception.StackTrace ?? string.Empty);
        }

        /// <summary>
        /// These have empty bodies and draw nothing, while Unity draws these lines in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        private static readonly ConcurrentQueue<KeyValuePair<LogType, string[]>> s_Pending = new ConcurrentQueue<KeyValuePair<LogType, string[]>>();

        internal static void FlushThreadedLogs()
        {
            while (s_Pending.TryDequeue(out KeyValuePair<LogType, string[]> entry))
            {
                Application.RaiseLog(entry.Value[0], entry.Value[1], entry.Key);
            }
        }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string stack = type == LogType.Log ? string.Empty : Environment.StackTrace;
            Emit(type, text, stack);
        }

        private static void Emit(LogType type, string condition, string stackTrace)
        {
            string prefix = type == LogType.Log ? string.Empty : "[" + type + "] ";
            Console.WriteLine(type == LogType.Exception ? prefix + condition + Environment.NewLine + stackTrace : prefix + condition);
            if (StandIn.Engine.IsMainThread)
            {
                Application.RaiseLog(condition, stackTrace, type);
            }
            else
            {
                // like the player: logMessageReceived runs on the main thread (at the next frame)
                s_Pending.Enqueue(new KeyValuePair<LogType, string[]>(type, new[] { condition, stackTrace }));
            }
        }
    }
}
