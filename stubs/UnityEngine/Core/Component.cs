// Stand-in for the Unity engine (UnityEngine.Component, Behaviour, MonoBehaviour): components live on a
// GameObject; the engine calls their messages (EngineHost.cs) and runs their coroutines (Coroutines.cs).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken, onEnabled, started;
        internal Messages.Set messages;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override string GetName() => gameObject.name;
        internal override void SetName(string value) => gameObject.name = value;
        internal virtual bool IsEnabled => true;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal override bool IsEnabled => enabledField;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (!awoken || gameObject == null || !gameObject.activeInHierarchy) return;
                if (value) EngineHost.Enable(this);
                else EngineHost.Disable(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Unity refuses to start a coroutine on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The refusal goes through Debug.Log here, where Unity reports it as an error.
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("[Engine] Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Messages.Find(GetType(), methodName).Invoke(this, null));

        public void StopAllCoroutines() => Coroutine.StopAll(this);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Coroutine.invokes.Add(new Coroutine.Invoker
            {
                owner = this, method = Messages.Find(GetType(), methodName), next = Time.nowD + time, rate = repeatRate
            });
    }
}
