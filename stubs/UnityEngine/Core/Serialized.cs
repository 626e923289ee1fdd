// Stand-in for the Unity engine's serialization, as the scripts meet it: Instantiate's copy of a hierarchy and the
// host's filling of a scene's null serialized references (EngineHost.FillReferences). Serialized fields follow
// Unity's rule (public or [SerializeField]; not static, const, readonly or [NonSerialized]; of a type Unity
// serializes). The engine's own components (namespace UnityEngine) are copied with all their fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialized
    {
        private static readonly Assembly engine = typeof(Object).Assembly;
        private static readonly Dictionary<(Type, bool), FieldInfo[]> cache = new Dictionary<(Type, bool), FieldInfo[]>();

        private static bool IsEngineType(Type t) => t.Assembly == engine && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        private static bool IsSerializedType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // A list or array of lists or arrays passes these two checks, so it is copied, though
            // Unity serializes no nested collection.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializedType(t.GetElementType());
            if (IsList(t)) return IsSerializedType(t.GetGenericArguments()[0]);
            if (t.IsGenericType || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (IsEngineType(t)) return t.IsValueType;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // The fields a copy takes (and, with fillOnly, the ones FillReferences fills: not the engine's own).
        private static FieldInfo[] Fields(Type t, bool fillOnly)
        {
            if (cache.TryGetValue((t, fillOnly), out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type k = t; k != null && k != typeof(object) && k != typeof(Object) && k != typeof(Component)
                 && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(ScriptableObject); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(any))
                    if (IsEngineType(k) ? !fillOnly
                        : !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                          && IsSerializedType(f.FieldType))
                        list.Add(f);
            return cache[(t, fillOnly)] = list.ToArray();
        }

        // The serialized field of that name (Resources fills an asset's fields by name), or null.
        internal static FieldInfo Field(Type t, string name) => Array.Find(Fields(t, false), f => f.Name == name);

        private static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // ---- Instantiate ----

        // A copy of source's hierarchy, as a root; map takes each original object to its copy. No message runs.
        internal static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CopyObjects(source, map, pairs);
            foreach ((Component from, Component to) in pairs)
            {
                foreach (FieldInfo f in Fields(from.GetType(), false)) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
            }
            return copy;
        }

        private static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name) { activeSelfField = source.activeSelfField };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyFrom(source.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in source.transform.children)
                CopyObjects(child.gameObject, map, pairs).transform.Attach(go.transform);
            return go;
        }

        // References into the copied hierarchy point at the copies; lists, arrays and serializable classes are new.
        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null string, list, array or serializable-class field stays null in the copy, where
            // Unity's serialization would give the copy an empty string, an empty collection or a
            // new instance.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            Type t = value.GetType();
            // A struct is returned as it is, so an Object reference inside a [Serializable] struct
            // still points at the original, unlike Unity's Instantiate, which points it at the
            // copy when it lies in the copied hierarchy.
            if (t.IsValueType || value is string) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (IsList(t))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)value) copy.Add(CopyValue(e, map, depth));
                return copy;
            }
            if (!IsSerializedType(t) || depth >= 10) return value;
            object result = New(t);
            foreach (FieldInfo f in Fields(t, false)) f.SetValue(result, CopyValue(f.GetValue(value), map, depth + 1));
            return result;
        }

        // ---- FillReferences ----

        internal static void Fill(GameObject root, Func<Component, FieldInfo, Object> prefabFor)
        {
            var queue = new Queue<Component>();
            foreach (Component c in AllUnder(root)) queue.Enqueue(c);
            while (queue.Count > 0)
            {
                Component c = queue.Dequeue();
                if (IsEngineType(c.GetType())) continue;
                new Filler { root = root, prefabFor = prefabFor, queue = queue, component = c }.FillFields(c, c.GetType(), 0);
            }
        }

        private static List<Component> AllUnder(GameObject go, List<Component> list = null)
        {
            list ??= new List<Component>();
            foreach (Component c in go.components)
                if (!c.destroyed) list.Add(c);
            foreach (Transform child in go.transform.children) AllUnder(child.gameObject, list);
            return list;
        }

        private sealed class Filler
        {
            internal GameObject root;
            internal Func<Component, FieldInfo, Object> prefabFor;
            internal Queue<Component> queue;
            internal Component component;
            private readonly HashSet<Object> held = new HashSet<Object>();

            internal void FillFields(object target, Type t, int depth)
            {
                FieldInfo[] fields = Fields(t, true);
                foreach (FieldInfo f in fields)
                    if (f.GetValue(target) is Object o && o != null) held.Add(o);
                foreach (FieldInfo f in fields)
                {
                    Type ft = f.FieldType;
                    object v = f.GetValue(target);
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        if ((Object)v == null) f.SetValue(target, Make(f, ft, f.Name));
                    }
                    else if (ft.IsArray || IsList(ft))
                    {
                        Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                        if (v == null) f.SetValue(target, ft.IsArray ? Array.CreateInstance(et, 0) : Activator.CreateInstance(ft));
                        else FillElements((IList)v, et, f, depth);
                    }
                    else if (ft == typeof(string))
                    {
                        if (v == null) f.SetValue(target, "");
                    }
                    else if (!ft.IsValueType && depth < 10)
                    {
                        if (v == null) f.SetValue(target, v = New(ft));
                        FillFields(v, ft, depth + 1);
                    }
                }
            }

            private void FillElements(IList list, Type et, FieldInfo f, int depth)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (typeof(Object).IsAssignableFrom(et))
                    {
                        if ((Object)list[i] == null) list[i] = Make(f, et, f.Name + i);
                    }
                    else if (!et.IsValueType && et != typeof(string) && depth < 10)
                    {
                        list[i] ??= New(et);
                        FillFields(list[i], et, depth + 1);
                    }
                }
            }

            // A prefab from the host's table; else the one instance of a game type under the root not yet held by
            // this component; else a new child object with that component; a blank placeholder for an asset.
            private Object Make(FieldInfo f, Type t, string name)
            {
                Object prefab = prefabFor?.Invoke(component, f);
                if (prefab != null)
                {
                    if (t.IsInstanceOfType(prefab)) return prefab;
                    if (t == typeof(GameObject)) return ((Component)prefab).gameObject;
                    return (prefab as GameObject ?? ((Component)prefab).gameObject).Find(t);
                }
                if (Resources.Placeholder(t, name) is Object asset) return asset;
                if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return null;
                if (t.Assembly != engine)
                {
                    List<Component> all = AllUnder(root).FindAll(t.IsInstanceOfType);
                    if (all.Count == 1 && !held.Contains(all[0]))
                    {
                        held.Add(all[0]);
                        return all[0];
                    }
                }
                if (t.IsAbstract) return null;
                var child = new GameObject(name);
                child.transform.Attach(component.transform);
                Object made = t == typeof(GameObject) ? child
                    : typeof(Transform).IsAssignableFrom(t) ? child.transform : child.AddComponent(t);
                foreach (Component c in child.components) queue.Enqueue(c);
                held.Add(made);
                return made;
            }
        }
    }
}
