// Stand-in for Unity's player loop and scene manager (UnityEngine internals), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine.StandIn
{
    // Control API for the host and the tests (never called by game code). The GUI/Input members are in GUI/EngineInput.cs.
    public static partial class Engine
    {
        public static float FrameTime = 1f / 30f;
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PrefsFile;
        public static List<string> Log = new List<string>();
        public static bool EchoLog;
        public static List<string> SoundsPlayed = new List<string>();
        public static event Action<string> SceneLoaded;
        public static Action<string> DefaultScene;
        public static IEnumerable<GameObject> Objects { get { return World.LiveObjects(); } }

        static readonly List<(string name, Action build)> sScenes = new List<(string, Action)>();
        internal static string PendingScene;
        internal static int LoadedLevel = -1;
        internal static string LoadedLevelName = "";
        internal static string SceneName(int index) { return index >= 0 && index < sScenes.Count ? sScenes[index].name : "#" + index; }

        internal static void Write(string line)
        {
            Log.Add(line);
            if (EchoLog) Console.WriteLine(line);
        }

        public static void Reset()
        {
            World.Clear();
            Scheduler.Clear();
            Triggers.Clear();
            Resources.ClearCache();
            PendingScene = null;
            LoadedLevel = -1;
            LoadedLevelName = "";
            Time.sTime = Time.sRealtime = 0;
            Time.frameCount = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1f;
            Random.seed = 0;
            Debug.isDebugBuild = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // the device's language, as Unity takes it: the machine's UI culture (LANG), by its English name
            CultureInfo culture = CultureInfo.CurrentUICulture;
            Application.systemLanguage = Enum.TryParse((culture.IsNeutralCulture ? culture : culture.Parent).EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            // Platform is always Android and reachability is always a local network here, while
            // Unity reports the device's real platform and connection.
            Application.platform = RuntimePlatform.Android;
            InputState.Reset();
            GuiRunner.Reset();
            PlayerPrefs.Reload();
            Log.Clear();
            SoundsPlayed.Clear();
        }

        public static void RegisterScene(string name, Action build)
        {
            int i = sScenes.FindIndex(s => s.name == name);
            if (i >= 0) sScenes[i] = (name, build); else sScenes.Add((name, build));
        }

        // what Application.LoadLevel does at the end of the frame
        public static void LoadScene(string name)
        {
            PendingScene = null;
            int index = sScenes.FindIndex(s => s.name == name);
            // An unregistered name is built by DefaultScene when one is set, and the name then
            // stays in the scene list; Unity refuses any level missing from the build settings.
            if (index < 0 && DefaultScene != null)
            {
                Action<string> fallback = DefaultScene;
                sScenes.Add((name, () => fallback(name)));
                index = sScenes.Count - 1;
            }
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            World.DestroySceneObjects();
            Triggers.Clear();
            LoadedLevel = index;
            LoadedLevelName = name;
            sScenes[index].build();
            SceneLoaded?.Invoke(name);
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static void Wait(float seconds)
        {
            double end = Time.sRealtime + seconds - 1e-6;
            while (Time.sRealtime < end) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            // deltaTime is always FrameTime times timeScale, and real time grows by FrameTime; in
            // Unity both follow the measured frame length.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.sTime += Time.deltaTime;
            Time.sRealtime += FrameTime;
            InputState.BeginFrame();

            for (int pass = 0; pass < 10; pass++)
            {
                var fresh = World.Behaviours.Where(b => !b.mStarted && b.mEnabled && !b.mDestroyed && b.mGameObject.activeInHierarchy).ToList();
                if (fresh.Count == 0) break;
                foreach (MonoBehaviour b in fresh)
                {
                    if (b.mStarted || b.mDestroyed) continue;
                    b.mStarted = true;
                    World.Call(b, "Start");
                }
            }

            foreach (GameObject go in World.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                // Bodies move once per frame by deltaTime, not in Unity's fixed-timestep physics
                // steps, which can run zero or several times a frame.
                go.GetComponent<Rigidbody>()?.Step(Time.deltaTime);
            }
            Triggers.Run();
            RunPhase("Update");
            foreach (GameObject go in World.LiveObjects())
                if (go.activeInHierarchy) go.GetComponent<Animation>()?.Tick(Time.deltaTime);
            Scheduler.Tick();
            RunPhase("LateUpdate");
            var gui = Running().Where(b => World.Has(b, "OnGUI")).ToList();
            GuiRunner.Run(gui, b => { if (Running(b)) World.Call(b, "OnGUI"); });
            World.FlushDestroyQueue();
            if (PendingScene != null) LoadScene(PendingScene);
        }

        static bool Running(MonoBehaviour b) { return b.mStarted && b.mEnabled && !b.mDestroyed && b.mGameObject.activeInHierarchy; }
        static List<MonoBehaviour> Running() { return World.Behaviours.Where(Running).ToList(); }

        static void RunPhase(string message)
        {
            foreach (MonoBehaviour b in Running())
                if (Running(b)) World.Call(b, message);
        }
    }
}
