// Stand-in for Unity's engine API: Time on virtual time (each frame adds a fixed 1/30 s), Application, Screen,
// SystemInfo, QualitySettings, RuntimePlatform, SystemLanguage.
using System;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameSeconds = 1f / 30f;
        static float scale = 1f;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This is virtual like unscaledTime, so it follows frames rather than the wall clock as in
        /// Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float deltaTime { get { return FrameSeconds * scale; } }
        public static float unscaledDeltaTime { get { return FrameSeconds; } }
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        static float levelLoadTime;

        internal static void Advance()
        {
            frameCount++;
            time += FrameSeconds * scale;
            unscaledTime += FrameSeconds;
        }

        internal static void LevelLoaded() { levelLoadTime = time; }

        internal static void Reset()
        {
            time = 0f;
            unscaledTime = 0f;
            frameCount = 0;
            scale = 1f;
            levelLoadTime = 0f;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hungarian = Hugarian
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>
        /// A temporary folder per process, so saved data does not carry over to a run with another
        /// process id, unlike Unity's persistent path.
        /// </summary>
        internal static string persistentPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        /// <summary>
        /// Settable here, whereas Unity's platform is read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Only stored: the frame time stays FrameSeconds whatever value is set.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.jellybtn.pirateking";

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
        }
        public static string dataPath { get { return Engine.DataPath ?? AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }

        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
        public static AsyncOperation LoadLevelAsync(int index) { return SceneManager.LoadSceneAsync(index); }
        public static AsyncOperation LoadLevelAsync(string name) { return SceneManager.LoadSceneAsync(name); }

        public static void Quit() { Engine.Quit(); }

        /// <summary>
        /// Only logs the URL and opens nothing.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var h = logMessageReceived;
            if (h != null) h(condition, stackTrace, type);
        }

        internal static void ClearEvents()
        {
            logMessageReceived = null;
            quitting = null;
        }

        internal static void RaiseQuitting()
        {
            var h = quitting;
            if (h != null) h();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, whereas in Unity these are read-only and change through
        /// Screen.SetResolution.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string deviceModel { get; set; } = "StandIn";
        public static string deviceUniqueIdentifier { get; set; } = "standin-" + Environment.MachineName;
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
    }
}
