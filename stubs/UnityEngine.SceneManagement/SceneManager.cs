// Stand-in for UnityEngine.SceneManagement.SceneManager: scene loads drop the objects that were
// not kept by DontDestroyOnLoad, make the new scene active and raise sceneLoaded, where the start
// program builds the scene's objects (scene files are not available to this stand-in).
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeSceneName = "";

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = activeSceneName }; }

        public static void LoadScene(string sceneName)
        {
            FramePump.endOfFrameActions.Add(() => Load(sceneName));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Action step = null;
            step = () =>
            {
                op.progressValue = Mathf.Min(op.progressValue + 0.45f, 0.9f);
                if (op.progressValue >= 0.9f && op.allowSceneActivation)
                {
                    Load(sceneName);
                    op.done = true;
                }
                else FramePump.endOfFrameActions.Add(step);
            };
            FramePump.endOfFrameActions.Add(step);
            return op;
        }

        static void Load(string sceneName)
        {
            foreach (GameObject go in FramePump.LiveObjects())
                if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) go.DestroyNow();
            activeSceneName = sceneName;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
