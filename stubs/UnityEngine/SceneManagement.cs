// Stand-in for the Unity engine: scene loading. Scenes are builders the host registers by name;
// a load happens at the end of the frame (or of the next Player.Tick when called between frames).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;

        /// <summary>Host/test entry: the builder that creates the scene's objects.</summary>
        public static void Register(string name, Action build) { scenes[name] = build; }

        /// <summary>Destroys the roots not marked DontDestroyOnLoad, then runs the builder.</summary>
        public static void LoadScene(string sceneName) { pending = sceneName; }

        internal static void ClearPending() { pending = null; }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            Player.DestroyRoots();
            build();
        }
    }
}
