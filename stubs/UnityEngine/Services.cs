// Stand-in for the game engine: Time, Debug, Application, PlayerPrefs, QualitySettings, SystemInfo, Screen, Analytics, CrashReporting.
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace UnityEngine
{
    // Clocks advance by the stand-in's frame duration each frame: runs are deterministic.
    public static class Time
    {
        private static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }

        internal static void Advance(float frameDuration)
        {
            frameCount++;
            unscaledDeltaTime = frameDuration;
            deltaTime = frameDuration * s_TimeScale;
            time += deltaTime;
            unscaledTime += frameDuration;
            realtimeSinceStartup += frameDuration;
        }

        internal static void Reset()
        {
            s_TimeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    // Writes to standard output and raises Application.logMessageReceived.
    public static class Debug
    {
        [ThreadStatic]
        private static bool s_InCallback;

        public static void Log(object message)
        {
            Write(LogType.Log, Text(message), "");
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, Format(format, args), "");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Text(message), "");
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, Format(format, args), "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Text(message), new StackTrace(1).ToString());
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, Format(format, args), new StackTrace(1).ToString());
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, (exception.StackTrace ?? "") + Environment.NewLine);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static string Format(string format, object[] args)
        {
            // With no args the format is returned as is; Unity's LogFormat formats it anyway, so
            // "{0}" without args throws there.
            return args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
        }

        private static void Write(LogType type, string message, string stackTrace)
        {
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            // Like the engine, errors and exceptions carry a stack trace for the log handlers; only exceptions print it.
            Console.WriteLine(prefix + message + (type == LogType.Exception ? Environment.NewLine + stackTrace.TrimEnd() : ""));
            Application.LogCallback handler = Application.s_LogHandler;
            if (handler != null && !s_InCallback)
            {
                s_InCallback = true;
                try
                {
                    handler(message, stackTrace, type);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception in a log handler: " + e);
                }
                finally
                {
                    s_InCallback = false;
                }
            }
        }
    }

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

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback s_LogHandler;

        public static event LogCallback logMessageReceived
        {
            add { s_LogHandler += value; }
            remove { s_LogHandler -= value; }
        }

        public static bool isPlaying
        {
            // Fixed true; in the Unity editor it is false outside Play mode.
            get { return true; }
        }

        /// <summary>
        /// Only stored: frames here step by StandInEngine.FrameDuration whatever it holds, while
        /// Unity paces frames by it.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        // Env var UNITY_PERSISTENT_DATA_PATH, else a folder under the user's local application data; created if missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    string app = (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Name;
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "StandInEngine", app);
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform
        {
            get
            {
                // Only these three player values occur; in the editor Unity gives the editor
                // values.
                return RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
                    : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer
                    : RuntimePlatform.LinuxPlayer;
            }
        }

        public static void Quit()
        {
            // Only raises a flag that RunFrames checks; Unity closes the player, ignoring the call
            // in the editor.
            StandInEngine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only logs the address; Unity opens it in the system's browser.
            Debug.Log("OpenURL: " + url);
        }

        internal static void Reset()
        {
            s_LogHandler = null;
            targetFrameRate = -1;
        }
    }

    // Kept in <persistentDataPath>/PlayerPrefs.json, written on each change.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> s_Values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                {
                    string path = FilePath;
                    s_Values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }

        internal static void Reload()
        {
            s_Values = null;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Fixed levels; Unity takes names and default level from the project's quality settings.
        /// </summary>
        private static readonly string[] s_Names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        private static int s_Level = s_Names.Length - 1;

        public static string[] names
        {
            get { return (string[])s_Names.Clone(); }
        }

        public static int GetQualityLevel()
        {
            return s_Level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            // applyExpensiveChanges is ignored; Unity uses it to decide whether expensive changes
            // apply.
            s_Level = Math.Max(0, Math.Min(index, s_Names.Length - 1));
        }

        internal static void Reset()
        {
            s_Level = s_Names.Length - 1;
        }
    }

    public static class SystemInfo
    {
        private static string s_IdPath;
        private static string s_Id;

        // A GUID made once and kept in <persistentDataPath>/DeviceId.txt.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "DeviceId.txt");
                if (path != s_IdPath)
                {
                    if (!File.Exists(path))
                    {
                        File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                    }
                    s_Id = File.ReadAllText(path).Trim();
                    s_IdPath = path;
                }
                return s_Id;
            }
        }

        public static string deviceModel
        {
            // Fixed text; Unity reports the device's model.
            get { return "Stand-in desktop"; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        public static int width
        {
            // Width, height and fullScreen are fixed here, whatever the window; Unity reports the
            // real screen or window.
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }

        public static bool fullScreen
        {
            get { return false; }
        }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height, refreshRate = 60 }; }
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        AnalyticsDisabled
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            // Logs and returns Ok; Unity sends the event to its analytics service.
            string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Analytics event " + customEventName + " {" + data + "}");
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.CrashLog
{
    public static class CrashReporting
    {
        public static void Init(string cloudProjectId, string appVersion, string userMetadata)
        {
            // Logs only; the project id and metadata are ignored, while Unity sets up its crash
            // reporting service.
            Debug.Log("Crash reporting on for version " + appVersion);
        }
    }
}
