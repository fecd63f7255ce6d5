// A plain stand-in for Unity's SceneManager: scenes are builders registered by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string activeScene = "";
        static string pendingScene;

        /// <summary>The code that builds the scene of that name (what the scene file holds in Unity).</summary>
        public static void Register(string name, Action build) => builders[name] = build;

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }

        /// <summary>At the end of the frame, or at once outside Player.Frame.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Player.inFrame)
                pendingScene = sceneName;
            else
                Load(sceneName);
        }

        internal static void RunPending()
        {
            var name = pendingScene;
            pendingScene = null;
            if (name != null)
                Load(name);
        }

        // Drops the root objects not kept by DontDestroyOnLoad, then builds the scene.
        static void Load(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out var build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (var go in Player.objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.kept)
                    Player.DestroyNow(go);
            Player.Compact();
            activeScene = sceneName;
            Time.levelLoaded = Time.now;
            build();
        }

        internal static void ResetState()
        {
            builders.Clear();
            activeScene = "";
            pendingScene = null;
        }
    }
}
