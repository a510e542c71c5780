// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager.LoadScene. Scenes are
// not files here: the example registers a builder for each scene name with the hook
// SceneManager.RegisterScene(name, build). LoadScene(name) (at the end of the current frame, or at
// once outside a frame) destroys every scene object not marked DontDestroyOnLoad, then runs the
// builder; Awake of the objects it makes waits until the builder returns, as when Unity loads a
// scene. Hook SceneManager.ActiveSceneName tells the scene last loaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        private static string s_Pending;

        /// <summary>The name of the scene last loaded (empty before any).</summary>
        public static string ActiveSceneName { get; private set; } = string.Empty;

        /// <summary>Hook: build makes the objects of the scene called name.</summary>
        public static void RegisterScene(string name, Action build)
        {
            s_Builders[name] = build;
        }

        public static void LoadScene(string sceneName)
        {
            if (EngineLoop.InFrame)
            {
                s_Pending = sceneName;
                return;
            }
            Load(sceneName);
        }

        internal static void EndOfFrame()
        {
            if (s_Pending != null)
            {
                string name = s_Pending;
                s_Pending = null;
                Load(name);
            }
        }

        internal static void ResetState()
        {
            s_Builders.Clear();
            s_Pending = null;
            ActiveSceneName = string.Empty;
        }

        private static void Load(string sceneName)
        {
            Action build;
            if (sceneName == null || !s_Builders.TryGetValue(sceneName, out build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent is null && !go.m_DontDestroy)
                {
                    Object.Destroy(go);
                }
            }
            ActiveSceneName = sceneName;
            EngineLoop.Build(build);
        }
    }
}
