// Stand-in for UnityEngine.SceneManagement: SceneManager, Scene and LoadSceneMode. A scene is a builder
// registered with StandIn.AddScene; a load completes at the end of the frame (see Engine.Load).
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(int index) { buildIndex = index; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        /// <summary>Raised after a load's builder ran, before any Start of the new objects.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings { get { return Engine.scenes.Count; } }

        /// <summary>Loads at the end of the frame: roots not kept are destroyed, the builder runs, sceneLoaded is raised.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.scenes.Count)
            {
                Debug.LogError("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            Engine.RequestLoad(sceneBuildIndex, op);
            return op;
        }

        // Each listener on its own, so one that throws does not keep the others from the news.
        internal static void RaiseLoaded(Scene scene)
        {
            if (sceneLoaded == null) return;
            foreach (Delegate d in sceneLoaded.GetInvocationList())
            {
                try { ((UnityAction<Scene, LoadSceneMode>)d)(scene, LoadSceneMode.Single); }
                catch (Exception e) { Engine.Report(d.Method.DeclaringType?.Name ?? "?", d.Method.Name, e); }
            }
        }

        internal static void ClearLoaded() { sceneLoaded = null; }
    }
}
