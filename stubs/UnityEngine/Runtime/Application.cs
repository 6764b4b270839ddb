// Stand-in for Unity's Application, Time, QualitySettings and their enums (UnityEngine), written for this project; not Unity's code.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
        French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
        Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown, Hungarian = 18
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
        public static string bundleIdentifier { get { return "com.game.temple"; } }
        // like Unity's Assets folder: the folder that holds Resources
        public static string dataPath { get { return Path.GetDirectoryName(Path.GetFullPath(Engine.ResourcesRoot).TrimEnd(Path.DirectorySeparatorChar)); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string persistentDataPath
        {
            get
            {
                string p = Path.Combine(Path.GetTempPath(), "TempleTreasure-" + Environment.UserName);
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string temporaryCachePath { get { return persistentDataPath; } }

        public static int loadedLevel { get { return Engine.LoadedLevel; } }
        public static string loadedLevelName { get { return Engine.LoadedLevelName; } }
        public static int levelCount { get { return Engine.SceneCount; } }
        public static bool isLoadingLevel { get { return Engine.PendingScene != null; } }
        public static void LoadLevel(string name) { Engine.PendingScene = name; }
        public static void LoadLevel(int index) { Engine.PendingScene = Engine.SceneName(index); }
        public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Time
    {
        internal static double sTime, sRealtime, sLevelStart;
        public static float time { get { return (float)sTime; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get { return (float)sRealtime; } }
        public static float timeSinceLevelLoad { get { return (float)(sTime - sLevelStart); } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class QualitySettings
    {
        static readonly string[] sNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int sLevel = 3;
        public static string[] names { get { return (string[])sNames.Clone(); } }
        public static int GetQualityLevel() { return sLevel; }
        public static void SetQualityLevel(int index) { sLevel = Mathf.Clamp(index, 0, sNames.Length - 1); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
    }
}
