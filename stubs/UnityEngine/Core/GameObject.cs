// Stand-in for the Unity engine (UnityEngine.GameObject): a named object holding components, always with a
// RectTransform (which is a Transform), activated and deactivated as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            Attach(transform);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (activeInHierarchy == was) return;
            if (was) EngineHost.Deactivate(this);
            else EngineHost.Activate(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            EngineHost.components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Adds first what [RequireComponent] names; Awake (and OnEnable) run at once on an active object.
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && Find(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (activeInHierarchy) EngineHost.AwakeAndEnable(c);
            return c;
        }

        internal Component Find(Type t)
        {
            foreach (Component c in components)
                if (t.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found && !c.destroyed) return found;
            return default;
        }

        // The object itself is always searched; a child only while it is active (activeSelf).
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
                if (child.gameObject.activeSelf && (found = child.gameObject.GetComponentInChildren<T>()) != null) return found;
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(list);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list)
        {
            foreach (Component c in components)
                if (c is T found && !c.destroyed) list.Add(found);
            foreach (Transform child in transform.children)
                if (child.gameObject.activeSelf) child.gameObject.Collect(list);
        }
    }
}
