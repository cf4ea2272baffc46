// Stand-in of the Unity engine: SceneManager. Scenes are built by the player's scene table (SceneManager.builder).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // Stand-in only: scene names by build index, and the player's table that makes a scene's root objects.
        public static readonly List<string> scenesInBuild = new List<string>();
        public static Action<Scene> builder;

        internal static Scene active;
        internal static Scene? pending;
        internal static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenesInBuild.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it is not in the build settings");
                return null;
            }
            return Queue(new Scene { name = scenesInBuild[sceneBuildIndex], buildIndex = sceneBuildIndex });
        }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = scenesInBuild.IndexOf(sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            return Queue(new Scene { name = sceneName, buildIndex = index });
        }

        // The last load asked for in a frame is the one made; every load asked for is done with it.
        static AsyncOperation Queue(Scene scene)
        {
            pending = scene;
            var op = new AsyncOperation(false);
            pendingOps.Add(op);
            return op;
        }

        // At the end of a frame: drops the old scene's objects (not those kept on load) and builds the new one.
        internal static void LoadPending()
        {
            Scene scene = pending.Value;
            pending = null;
            foreach (GameObject go in EngineLoop.objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) EngineLoop.DestroyNow(go);
            active = scene;
            try { EngineLoop.Batch(() => builder?.Invoke(scene)); }
            catch (Exception e) { Debug.LogException(e); }
            foreach (AsyncOperation op in pendingOps) op.done = true;
            pendingOps.Clear();
        }
    }
}
