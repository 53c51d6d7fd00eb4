// Stand-in for the Unity 4 engine (UnityEngine): Instantiate. Copies a hierarchy with its components'
// serialisable fields (public, not [NonSerialized]); references into the copied
// hierarchy point into the copy, others stay; the clone gets Awake.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable SYSLIB0050 // IsSerializable and IsNotSerialized mirror what Unity serialises

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Instantiate(Object original)
        {
            // A null original throws NullReferenceException in this stub, unlike Unity, which
            // throws ArgumentException.
            GameObject src = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasPrefab = EngineHost.CreatingPrefab;
            EngineHost.CreatingPrefab = false;
            GameObject clone = CloneTree(src, map);
            EngineHost.CreatingPrefab = wasPrefab;
            EngineHost.s_HierarchyVersion++;
            clone.name = src.name + "(Clone)";
            clone.transform.localPosition = src.transform.position;
            clone.transform.localRotation = src.transform.rotation;
            foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            EngineHost.AwakeTree(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            dst.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.m_Components)
                if (!(c is Transform) && !c.m_Destroyed) map[c] = EngineHost.AddComponent(dst, c.GetType(), false);
            foreach (Transform child in src.transform.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.m_Parent = dst.transform;
                dst.transform.m_Children.Add(cc.transform);
            }
            return dst;
        }

        internal static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        /// <summary>The fields Unity would serialise: public, not static, readonly or [NonSerialized]
        /// (for the engine's own components, all their fields but the readonly and [NonSerialized] ones).</summary>
        internal static IEnumerable<FieldInfo> SerialisedFields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    // For game scripts this stub copies only public fields and skips private
                    // [SerializeField] ones, unlike Unity, which serialises those too.
                    if (IsEngineType(t) || f.IsPublic) yield return f;
                }
            }
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerialisedFields(src.GetType(), typeof(Component)))
                if (IsEngineType(f.DeclaringType) || IsSerialisable(f.FieldType))
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static bool IsSerialisable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return IsEngineType(t) || t.IsSerializable;
            if (t.IsArray) return IsSerialisable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerialisable(t.GetGenericArguments()[0]);
            return t.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string)) return value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(CopyValue(e, map));
                return copy;
            }
            if (value is IEnumerable || !t.IsSerializable || IsEngineType(t)) return value;
            object obj = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in SerialisedFields(t, null))
                if (IsSerialisable(f.FieldType)) f.SetValue(obj, CopyValue(f.GetValue(value), map));
            return obj;
        }
    }
}
