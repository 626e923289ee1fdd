// Stand-in for the Unity engine (UnityEngine.SceneManagement.SceneManager): there are no scene files; the host
// registers each scene's name, build index and builder (stand-in only). Loading destroys every object not kept by
// DontDestroyOnLoad, then runs the builder. Inside a frame the load happens at the frame's end; LoadSceneAsync waits
// there while allowSceneActivation is false.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> byName = new Dictionary<string, Action>();
        private static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        private static readonly List<(AsyncOperation operation, string name)> pending = new List<(AsyncOperation, string)>();

        // Stand-in only: build() makes the scene's objects.
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            byName[name] = build;
            names[buildIndex] = name;
        }

        public static void LoadScene(int sceneBuildIndex) =>
            LoadScene(names.TryGetValue(sceneBuildIndex, out string name) ? name : "#" + sceneBuildIndex);

        public static void LoadScene(string sceneName)
        {
            if (!Known(sceneName)) return;
            if (EngineHost.inStep) pending.Add((new AsyncOperation(), sceneName));
            else Load(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Known(sceneName)) return null;
            var operation = new AsyncOperation();
            pending.Add((operation, sceneName));
            return operation;
        }

        private static bool Known(string sceneName)
        {
            if (byName.ContainsKey(sceneName)) return true;
            Debug.Log("[Engine] Scene '" + sceneName + "' couldn't be loaded: it is not registered");
            return false;
        }

        private static void Load(string sceneName)
        {
            Debug.Log("[Engine] Loading scene " + sceneName);
            EngineHost.DestroyScene();
            byName[sceneName]();
        }

        // At the end of each frame: the loads asked for, in order, until one waits for allowSceneActivation.
        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                (AsyncOperation operation, string name) = pending[0];
                if (!operation.allowSceneActivation)
                {
                    operation.progress = 0.9f;
                    return;
                }
                pending.RemoveAt(0);
                Load(name);
                operation.progress = 1f;
                operation.isDone = true;
            }
        }

        internal static void Forget()
        {
            byName.Clear();
            names.Clear();
            pending.Clear();
        }
    }
}
