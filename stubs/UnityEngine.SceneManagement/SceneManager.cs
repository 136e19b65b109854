// Stand-in for Unity's scene manager (no Unity here): scenes are built by the host's registered
// builders; a load happens at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene { }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void ClearHandlers() => sceneLoaded = null;
        internal static void OnLoaded() => sceneLoaded?.Invoke(new Scene(), LoadSceneMode.Single);

        public static void LoadScene(string name) => Engine.pendingScene = name;

        /// <summary>Loads within a frame, then waits at progress 0.9 until activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            Engine.pendingScene = name;
            return Engine.pendingLoad = new AsyncOperation { allowSceneActivation = true };
        }
    }
}
