// Stand-in for Unity's Resources (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    // Files under Engine.ResourcesRoot: <path>.prefab (JSON GameObject tree, a template that is not
    // in the scene), <path>.txt/.json/.bytes/.xml (TextAsset), <path>.asset (JSON {"type": "GUISkin", members});
    // anything else gives a blank placeholder named after the path (untyped loads guess the type:
    // "/Sound/" AudioClip, "/FBX/" GameObject, "Skin" GUISkin, else Texture2D). Cached per path and type.
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> sCache = new Dictionary<(string, Type), Object>();
        static readonly string[] sTextExtensions = { ".txt", ".json", ".bytes", ".xml" };

        static readonly Dictionary<string, GameObject> sTemplates = new Dictionary<string, GameObject>();
        internal static void ClearCache() { sCache.Clear(); sTemplates.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            if (sCache.TryGetValue((path, type), out Object cached) && Object.Alive(cached)) return cached;
            Object result = Find(path, type);
            if (result != null) sCache[(path, type)] = result;
            return result;
        }

        static Object Find(string path, Type type)
        {
            string file = Path.Combine(Engine.ResourcesRoot, path.Replace('/', Path.DirectorySeparatorChar));
            if ((type == typeof(Object) || type == typeof(GameObject)) && File.Exists(file + ".prefab"))
            {
                if (!sTemplates.TryGetValue(path, out GameObject t) || !Object.Alive(t))
                    sTemplates[path] = t = Prefabs.Build(path, File.ReadAllText(file + ".prefab"));
                return t;
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (string ext in sTextExtensions)
                    if (File.Exists(file + ext)) return new TextAsset { name = Path.GetFileName(path), mBytes = File.ReadAllBytes(file + ext) };
            if (type == typeof(TextAsset)) return null;
            if (File.Exists(file + ".asset"))
            {
                Object asset = Prefabs.BuildAsset(path, File.ReadAllText(file + ".asset"));
                if (type.IsInstanceOfType(asset)) return asset;
            }
            if (type == typeof(Object))
                type = path.Contains("/Sound/") ? typeof(AudioClip) : path.Contains("/FBX/") ? typeof(GameObject)
                    : path.Contains("Skin") ? typeof(GUISkin) : typeof(Texture2D);
            return Placeholder(path, type, file);
        }

        internal static Object Placeholder(string path, Type type, string file)
        {
            if (type == typeof(GameObject) || type == typeof(Transform))
            {
                World.BuildingTemplate++;
                try { var go = new GameObject(path, false); return type == typeof(Transform) ? (Object)go.transform : go; }
                finally { World.BuildingTemplate--; }
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                int w = 64, h = 64;
                if (file != null && File.Exists(file + ".texture.json"))
                {
                    var size = System.Text.Json.JsonDocument.Parse(File.ReadAllText(file + ".texture.json")).RootElement;
                    w = size.GetProperty("width").GetInt32();
                    h = size.GetProperty("height").GetInt32();
                }
                return Texture2D.Blank(path, w, h);
            }
            if (type == typeof(Sprite))
            {
                var tex = (Texture2D)Load(path, typeof(Texture2D));
                Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                s.name = path;
                return s;
            }
            if (type == typeof(Material)) return new Material((Shader)null) { name = path };
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Component).IsAssignableFrom(type)
                && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var o = (Object)Activator.CreateInstance(type);
                o.name = path;
                return o;
            }
            return null;
        }

        /// <summary>
        /// Does nothing here, whereas Unity unloads assets that are no longer referenced and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
