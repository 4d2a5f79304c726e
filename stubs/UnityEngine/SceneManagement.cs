// Stand-in for Unity's scene loading (UnityEngine.SceneManagement) over a registry of scene
// builders that the host fills. Register is the stand-in's own API.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static string active = "";

        public static void Register(string name, Action builder)
        {
            builders[name] = builder;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        // Replaces the current scene with a new build of the named one.
        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return;
            }
            loading.Clear();
            Engine.UnloadScene();
            active = sceneName;
            Engine.Build(builders[sceneName], false);
        }

        // Progress climbs to 0.9 over a few frames; then the scene is swapped and the load is done.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return null;
            }
            AsyncOperation operation = new AsyncOperation { sceneName = sceneName };
            loading.Add(operation);
            return operation;
        }

        internal static void Step()
        {
            foreach (AsyncOperation operation in loading.ToArray())
            {
                if (operation.progress < 0.9f)
                    operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                else if (operation.allowSceneActivation)
                {
                    LoadScene(operation.sceneName);
                    operation.progress = 1;
                    operation.isDone = true;
                    return;
                }
            }
        }
    }
}
