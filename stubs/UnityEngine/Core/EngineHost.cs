// Stand-in for the Unity engine's player loop (stand-in only API, used by the host and the tests): EngineHost runs
// one frame per Step, sends the application messages, fills serialized references (Serialized.cs), holds the prefabs
// and resets everything between tests. Messages are found by name whatever their access; Reset and OnValidate are
// never called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Component> toStart = new List<Component>();
        private static Transform prefabRoot;
        internal static bool inStep;

        // Raised once per frame after the coroutines, before LateUpdate.
        public static event Action TweenUpdate;
        // Raised by Reset, so that the other stand-ins drop their state.
        public static event Action ResetEvent;

        // Inactive and kept across scene loads; prefabs are its children.
        public static Transform PrefabRoot
        {
            get
            {
                if (prefabRoot == null)
                {
                    var go = new GameObject("Prefabs");
                    go.SetActive(false);
                    Object.DontDestroyOnLoad(go);
                    prefabRoot = go.transform;
                }
                return prefabRoot;
            }
        }

        // One frame: Time, Start, FixedUpdate steps (with their coroutines), Start, Update, coroutines and
        // InvokeRepeating, TweenUpdate, LateUpdate, the end-of-frame destroys, then a scene load asked for.
        public static void Step(float deltaTime)
        {
            inStep = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaD = deltaTime;
                Time.unscaledTimeD += deltaTime;
                Time.deltaD = deltaTime * (double)Time.timeScale;
                Time.timeD += Time.deltaD;
                RunStarts();
                // The whole deltaTime is used with no cap like Unity's Time.maximumDeltaTime, so
                // one long Step runs every FixedUpdate it covers: with fixedDeltaTime 0.02 and
                // timeScale 1, Step(1) runs about 50 of them.
                while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-9)
                {
                    Time.fixedTimeD += Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    Coroutine.fixedSteps++;
                    Broadcast(m => m.FixedUpdate);
                    Coroutine.ResumeFixed();
                    Time.inFixedStep = false;
                }
                RunStarts();
                Broadcast(m => m.Update);
                Coroutine.ResumeFrame();
                try { TweenUpdate?.Invoke(); }
                catch (Exception e) { Debug.Log("[Engine] Exception in a tween update: " + e); }
                Broadcast(m => m.LateUpdate);
                Input.EndFrame();
                FlushDestroys();
                SceneManager.ProcessPending();
            }
            finally
            {
                inStep = false;
                Time.inFixedStep = false;
            }
        }

        public static void SendApplicationPause(bool paused) => Send(m => m.OnApplicationPause, paused);
        public static void SendApplicationFocus(bool focus) => Send(m => m.OnApplicationFocus, focus);

        public static void FillReferences(GameObject root, Func<Component, FieldInfo, Object> prefabFor = null) =>
            Serialized.Fill(root, prefabFor);

        // Destroys every object (with OnDisable/OnDestroy), drops coroutines, pending starts and scene loads, resets
        // Time, forgets the scenes and the PlayerPrefs cache, then raises ResetEvent.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            components.Clear();
            toDestroy.Clear();
            toStart.Clear();
            Coroutine.Clear();
            Time.Reset();
            SceneManager.Forget();
            PlayerPrefs.ForgetCache();
            Input.EndFrame();
            prefabRoot = null;
            inStep = false;
            ResetEvent?.Invoke();
        }

        private static void Send(Func<Messages.Set, MethodInfo> pick, bool value)
        {
            foreach (Component c in components.ToArray())
                if (!c.destroyed && c.gameObject.activeInHierarchy) Messages.Call(c, pick(Messages.Of(c)), value);
        }

        private static void Broadcast(Func<Messages.Set, MethodInfo> pick)
        {
            foreach (Component c in components.ToArray())
            {
                if (!c.started || !c.onEnabled || c.destroyed) continue;
                MethodInfo m = pick(Messages.Of(c));
                if (m != null) Messages.Call(c, m);
            }
        }

        private static void RunStarts()
        {
            while (toStart.Count > 0)
            {
                Component[] batch = toStart.ToArray();
                toStart.Clear();
                foreach (Component c in batch)
                {
                    if (c.started || c.destroyed || !c.onEnabled) continue;
                    c.started = true;
                    if (Messages.Call(c, Messages.Of(c).Start) is IEnumerator routine)
                        ((MonoBehaviour)c).StartCoroutine(routine);
                }
            }
        }

        // go has just become active in the hierarchy: Awake (the first time) and OnEnable, object by object.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!c.destroyed) AwakeAndEnable(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Call(c, Messages.Of(c).Awake);
            }
            if (c.IsEnabled && !c.destroyed && c.gameObject.activeInHierarchy) Enable(c);
        }

        internal static void Enable(Component c)
        {
            if (c.onEnabled) return;
            c.onEnabled = true;
            Messages.Call(c, Messages.Of(c).OnEnable);
            if (!c.started) toStart.Add(c);
        }

        internal static void Disable(Component c)
        {
            if (!c.onEnabled) return;
            c.onEnabled = false;
            Messages.Call(c, Messages.Of(c).OnDisable);
        }

        // go has just become inactive in the hierarchy: OnDisable, and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour mb) Coroutine.StopAll(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        private static void FlushDestroys()
        {
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        // A scene load: every root not kept by DontDestroyOnLoad goes.
        internal static void DestroyScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
            FlushDestroys();
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                go.transform.Attach(null);
                DestroyTree(go);
            }
            else if (o is Component c)
            {
                // A Transform is destroyed here like any other component, which leaves its object
                // without one, whereas Unity refuses to destroy a Transform and logs an error.
                Disable(c);
                if (c is MonoBehaviour mb) Coroutine.StopAll(mb);
                if (c.awoken) Messages.Call(c, Messages.Of(c).OnDestroy);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c.awoken) Messages.Call(c, Messages.Of(c).OnDestroy);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
        }
    }

    // The Unity messages of a component type, found by name whatever their access.
    internal static class Messages
    {
        internal sealed class Set
        {
            internal MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy,
                OnApplicationFocus, OnApplicationPause;
        }

        private static readonly Dictionary<Type, Set> cache = new Dictionary<Type, Set>();

        internal static Set Of(Component c) => c.messages ??= Of(c.GetType());

        private static Set Of(Type t)
        {
            if (!cache.TryGetValue(t, out Set s))
            {
                Type[] flag = { typeof(bool) };
                cache[t] = s = new Set
                {
                    Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), Start = Find(t, "Start"),
                    Update = Find(t, "Update"), FixedUpdate = Find(t, "FixedUpdate"), LateUpdate = Find(t, "LateUpdate"),
                    OnDisable = Find(t, "OnDisable"), OnDestroy = Find(t, "OnDestroy"),
                    OnApplicationFocus = Find(t, "OnApplicationFocus", flag), OnApplicationPause = Find(t, "OnApplicationPause", flag)
                };
            }
            return s;
        }

        internal static MethodInfo Find(Type t, string name, params Type[] parameters)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
            {
                MethodInfo m = k.GetMethod(name, any, null, parameters, null);
                if (m != null) return m;
            }
            return null;
        }

        // As Unity, an exception thrown by a message is logged and the frame goes on.
        internal static object Call(Component c, MethodInfo m, params object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(c, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e)
            {
                // The exception goes out as a plain Debug.Log line, where Unity reports it as an
                // error through Debug.LogException.
                Debug.Log("[Engine] Exception in " + c.GetType().Name + "." + m.Name + ": " + e.InnerException);
                return null;
            }
        }
    }
}
