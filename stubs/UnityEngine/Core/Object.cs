// Stand-in for the Unity engine (UnityEngine.Object and ScriptableObject): a destroyed object compares equal to
// null; Destroy takes effect at the end of the frame; Instantiate copies a hierarchy (see Serialized.cs).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed, destroyPending, dontDestroyOnLoad;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;

        private static bool Alive(Object o) => (object)o != null && !o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            if ((object)x == null) return !Alive(y);
            if ((object)y == null) return !Alive(x);
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj)
        {
            if (obj == null || obj.destroyPending) return;
            obj.destroyPending = true;
            EngineHost.toDestroy.Add(obj);
        }

        // Only a root object (or a component on one) is kept across scene loads, as in Unity.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            if (go.transform.parent != null)
                Debug.Log("[Engine] DontDestroyOnLoad only works for root GameObjects: " + go.name);
            else
                go.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in EngineHost.components)
                if (c is T found && !c.destroyed && c.gameObject.activeInHierarchy) return found;
            return null;
        }

        // Copies the original's hierarchy under parent, keeping its local position; Awake runs on the copies
        // when they are active.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Serialized.CopyHierarchy(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.Attach(parent);
            if (copy.activeInHierarchy) EngineHost.Activate(copy);
            return (T)map[original];
        }
    }

    public class ScriptableObject : Object { }
}
