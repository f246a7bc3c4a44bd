// Stand-in for UnityEngine's Application, SystemInfo and platform enums (replacement for the Unity engine).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    // Stand-in settings: platform, version, dataPath, persistentDataPath ... have public setters the host sets.
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string s_DataPath;
        private static string s_PersistentDataPath;
        private static string s_StreamingAssetsPath;

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;
        public static string version { get; set; } = "1.0.0";
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "DefaultCompany";
        public static string identifier { get; set; } = "com.DefaultCompany.Game";
        public static string unityVersion { get; set; } = "2019.4.0f1";
        /// <summary>
        /// Fixed until the host sets it, where Unity reports the device's actual connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Fixed until the host sets it, where Unity reports the language of the operating system.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.ChineseSimplified;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get; internal set; } = true;

        public static bool isEditor
        {
            get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; }
        }

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        // <AssetRoot>/Assets unless set
        public static string dataPath
        {
            get { return s_DataPath ?? Slash(Path.Combine(Engine.AssetRoot, "Assets")); }
            set { s_DataPath = value; }
        }

        // <dataPath>/StreamingAssets unless set
        public static string streamingAssetsPath
        {
            get { return s_StreamingAssetsPath ?? dataPath + "/StreamingAssets"; }
            set { s_StreamingAssetsPath = value; }
        }

        // <temp>/unity-standin/<productName> unless set; created on first use
        public static string persistentDataPath
        {
            get
            {
                string path = s_PersistentDataPath ?? Slash(Path.Combine(Path.GetTempPath(), "unity-standin", productName));
                Directory.CreateDirectory(path);
                return path;
            }
            set { s_PersistentDataPath = value; }
        }

        public static string temporaryCachePath
        {
            get
            {
                string path = persistentDataPath + "/Cache";
                Directory.CreateDirectory(path);
                return path;
            }
        }

        private static string Slash(string path)
        {
            return path.Replace('\\', '/');
        }

        /// <summary>
        /// Only raises the engine's quit flag, on every platform including the editor platforms,
        /// where Unity ignores Quit.
        /// </summary>
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static void Quit(int exitCode)
        {
            // The exit code is ignored; only the quit flag is set.
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Records the link for the host to read and opens nothing, where Unity hands it to the
            // system's browser or handler.
            Engine.OpenedUrls.Add(url);
        }

        [ThreadStatic]
        private static bool s_InLogHandler;

        // a log written by a handler is printed but not handed to the handlers again
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null || s_InLogHandler)
            {
                return;
            }
            s_InLogHandler = true;
            try
            {
                handler(condition, stackTrace, type);
            }
            finally
            {
                s_InLogHandler = false;
            }
        }

        internal static void ClearEvents()
        {
            logMessageReceived = null;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "StandInDevice";
        public static string deviceName { get; set; } = "StandIn";
        public static string deviceUniqueIdentifier { get; set; } = "00000000000000000000000000000000";
        public static string operatingSystem { get; set; } = Environment.OSVersion.ToString();
        public static int systemMemorySize { get; set; } = 8192;
        public static int graphicsMemorySize { get; set; } = 2048;
        public static string graphicsDeviceName { get; set; } = "StandIn Graphics";
        public static int processorCount { get; set; } = Environment.ProcessorCount;
    }
}
