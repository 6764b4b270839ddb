// Stand-in for Unity's serializer rules (UnityEngine internals), written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    // Which fields Unity serializes, how its deserializer fills null ones, and the deep copy Instantiate makes.
    internal static class Serial
    {
        /// <summary>
        /// Unity's serializer allows 10 levels of nested serializable classes before it warns and
        /// stops, but this stub stops at 7 levels and gives null or skips the fill without any
        /// warning.
        /// </summary>
        const int MaxDepth = 7;
        static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();

        // Unity's own plain data classes that it serializes by value
        static bool IsEngineData(Type t)
        {
            return t.Namespace == "UnityEngine" && t.IsClass && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract
                && t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static bool IsSerializableClass(Type t)
        {
            if (!t.IsClass || t.IsAbstract || t.IsGenericType || typeof(Object).IsAssignableFrom(t) || t == typeof(string)) return false;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsArray) return false;
            return IsEngineData(t) || t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        internal static bool IsListType(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        internal static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (IsListType(t)) return IsElement(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            return IsSerializableClass(t);
        }
        static bool IsElement(Type e) { return !e.IsArray && !IsListType(e) && IsSerializableType(e); }

        // serialized fields of a script or serializable class, base class fields first
        internal static FieldInfo[] Fields(Type type)
        {
            if (sFields.TryGetValue(type, out FieldInfo[] found)) return found;
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                chain.Insert(0, t);
            var list = new List<FieldInfo>();
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (IsSerializableType(f.FieldType)) list.Add(f);
                }
            return sFields[type] = list.ToArray();
        }

        // what Unity's deserializer puts in a field that holds null
        internal static object DefaultFor(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsListType(t)) return Activator.CreateInstance(t);
            if (depth < MaxDepth && IsSerializableClass(t))
            {
                object o = Activator.CreateInstance(t, true);
                FillNulls(o, depth + 1);
                return o;
            }
            return null;
        }

        internal static void FillNulls(object obj, int depth = 0)
        {
            if (depth > MaxDepth || IsEngineData(obj.GetType()) && depth > 0) return;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                object v = f.GetValue(obj);
                if (v == null) { f.SetValue(obj, DefaultFor(f.FieldType, depth)); continue; }
                if (v is IList list && !(v is string))
                {
                    Type e = ElementType(f.FieldType);
                    if (!IsSerializableClass(e)) continue;
                    for (int i = 0; i < list.Count; i++)
                        if (list[i] == null) list[i] = DefaultFor(e, depth + 1); else FillNulls(list[i], depth + 1);
                }
                else if (IsSerializableClass(f.FieldType) && !IsEngineData(f.FieldType)) FillNulls(v, depth + 1);
            }
        }

        // ---------- copies for Instantiate ----------
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, depth));
        }

        internal static object Copy(object v, Type t, Dictionary<object, object> map, int depth)
        {
            if (v == null) return typeof(Object).IsAssignableFrom(t) ? null : DefaultFor(t, depth);
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string) return v;
            if (v is Array a)
            {
                Type e = vt.GetElementType();
                Array r = Array.CreateInstance(e, a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), e, map, depth + 1), i);
                return r;
            }
            if (IsListType(vt))
            {
                var r = (IList)Activator.CreateInstance(vt);
                Type e = vt.GetGenericArguments()[0];
                foreach (object x in (IList)v) r.Add(Copy(x, e, map, depth + 1));
                return r;
            }
            if (depth > MaxDepth) return null;
            if (IsEngineData(vt)) return CopyAllFields(v, map, depth);
            if (vt.IsValueType)
            {
                if (vt.Namespace == "UnityEngine") return v;
                object boxed = v;   // boxed copy
                foreach (FieldInfo f in Fields(vt))
                    if (!f.FieldType.IsPrimitive) f.SetValue(boxed, Copy(f.GetValue(v), f.FieldType, map, depth + 1));
                return boxed;
            }
            if (IsSerializableClass(vt))
            {
                object r = Activator.CreateInstance(vt, true);
                CopyFields(v, r, map, depth + 1);
                return r;
            }
            return v;
        }

        // Unity's GUIStyle and friends: every field by value
        static object CopyAllFields(object v, Dictionary<object, object> map, int depth)
        {
            Type vt = v.GetType();
            object r = Activator.CreateInstance(vt, true);
            for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object x = f.GetValue(v);
                    f.SetValue(r, x != null && IsEngineData(x.GetType()) ? CopyAllFields(x, map, depth + 1) : x is Object o && map.TryGetValue(o, out object m) ? m : x);
                }
            return r;
        }

        // engine components (colliders, audio sources ...): their own fields, collections copied shallowly
        internal static void CopyEngineComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    object x = f.GetValue(src);
                    if (x is Object o && map.TryGetValue(o, out object m)) x = m;
                    else if (x is ICollection && !(x is Array)) x = Activator.CreateInstance(x.GetType(), x);
                    else if (x is Array arr) x = arr.Clone();
                    f.SetValue(dst, x);
                }
        }
    }
}
