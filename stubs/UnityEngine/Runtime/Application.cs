// Stand-in for Unity's Application, Time, QualitySettings and their enums (UnityEngine), written for this project; not Unity's code.
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
        French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
        Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown, Hungarian = 18
    }

    public static class Application
    {
        /// <summary>
        /// Always true here, whereas Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// A fixed value here, while Unity takes it from the player settings.
        /// </summary>
        public static string bundleIdentifier { get { return "com.game.temple"; } }
        // like Unity's Assets folder: the folder that holds Resources
        public static string dataPath { get { return Path.GetDirectoryName(Path.GetFullPath(Engine.ResourcesRoot).TrimEnd(Path.DirectorySeparatorChar)); } }

        public static int loadedLevel { get { return Engine.LoadedLevel; } }
        public static string loadedLevelName { get { return Engine.LoadedLevelName; } }
        public static void LoadLevel(string name) { Engine.PendingScene = name; }
        public static void LoadLevel(int index) { Engine.PendingScene = Engine.SceneName(index); }
    }

    public static class Time
    {
        internal static double sTime, sRealtime;
        public static float time { get { return (float)sTime; } }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)sRealtime; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class QualitySettings
    {
        static readonly string[] sNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int sLevel = 3;
        public static void SetQualityLevel(int index) { sLevel = Mathf.Clamp(index, 0, sNames.Length - 1); }
        /// <summary>
        /// The second argument is ignored here; in Unity it decides whether expensive changes such
        /// as anti-aliasing are applied right away.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
    }
}
