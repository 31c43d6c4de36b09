// Stand-in for UnityEngine.SceneManagement: SceneManager, Scene and LoadSceneMode. A scene is a builder
// registered with StandIn.AddScene; a load completes at the end of the frame (see Engine.Load).
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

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
            Engine.loads.Enqueue(sceneBuildIndex);
            return new AsyncOperation();
        }

        internal static void RaiseLoaded(Scene scene) { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }

        internal static void ClearLoaded() { sceneLoaded = null; }
    }
}
