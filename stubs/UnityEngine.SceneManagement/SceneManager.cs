// Stand-in for Unity's SceneManager: LoadScene ends the current scene at the end of the frame and runs the
// builder the host registered for the new one.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string pending;
        private static Scene active;

        /// <summary>Stand-in's own, for the host: what builds the scene of that name (Unity reads it from a scene file).</summary>
        public static void RegisterScene(string sceneName, Action build) => builders[sceneName] = build;

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => active;

        internal static void LoadPending()
        {
            if (pending == null) return;
            string sceneName = pending;
            pending = null;
            Engine.UnloadScene();
            active = new Scene(sceneName);
            builders[sceneName]();
        }
    }
}
