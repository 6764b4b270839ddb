// Stand-in for Unity's Object (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        static int sNextId;
        internal int mId = ++sNextId;
        internal bool mDestroyed;
        string mName = "";

        public virtual string name { get { return mName; } set { mName = value; } }
        public override int GetHashCode() { return mId; }
        // identity (lists and dictionaries of objects stay exact); equal to null once destroyed
        public override bool Equals(object o) { return o == null ? !Alive(this) : ReferenceEquals(this, o); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.mId = ++sNextId;
            copy.name = name + "(Clone)";
            return copy;
        }

        // Like Unity, a component made with `new` (not by AddComponent) has no object behind it and reads as null.
        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.mDestroyed && !(o is Component c && c.mGameObject == null); }
        public static implicit operator bool(Object o) { return Alive(o); }
        /// <summary>
        /// Two different destroyed objects are equal here, because both read as null. Unity
        /// compares two non-null references by instance id, so it finds them unequal.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, null); }

        public static void Destroy(Object obj) { World.Destroy(obj, 0f); }
        public static void DontDestroyOnLoad(Object target) { World.KeepOnLoad(target); }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        // Returns an array of the asked element type, so (T[])FindObjectsOfType(typeof(T)) works.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in World.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                foreach (Component c in go.mComponents)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
}
