// Stand-in for Unity's SceneManager: loading a scene destroys the current one and runs the builder the host registered for it.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        // Stand-in only: the code that builds the named scene (the host's part of Unity's scene file).
        public static void RegisterBuilder(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        // At once outside a frame; at the end of the frame when a script calls it.
        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (Engine.inFrame) Engine.pendingScene = sceneName;
            else Load(sceneName);
        }

        // Destroys every object, builds without waking anything, then wakes the active scripts in execution order.
        internal static void Load(string sceneName)
        {
            Engine.DestroyAll();
            Engine.loading = true;
            try
            {
                builders[sceneName]();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
            finally
            {
                Engine.loading = false;
            }
            foreach (MonoBehaviour script in Engine.Ordered())
            {
                if (!script.destroyed && script.gameObject.IsLive) Lifecycle.Sync(script);
            }
        }
    }
}
