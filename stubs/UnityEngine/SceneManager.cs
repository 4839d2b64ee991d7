// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode); scenes come from Engine.RegisterScene (the engine is not rebuilt).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        private readonly int _handle;

        internal Scene(int buildIndex)
        {
            _handle = buildIndex + 1;
        }

        /// <summary>-1 for a scene that is not valid.</summary>
        public int buildIndex
        {
            get { return _handle - 1; }
        }

        public string name
        {
            get { return Engine.SceneName(buildIndex); }
        }

        public bool isLoaded
        {
            get { return Engine.IsSceneLoaded(buildIndex); }
        }

        public bool IsValid()
        {
            return _handle > 0;
        }
    }

    public static class SceneManager
    {
        public static int sceneCount
        {
            get { return Engine.LoadedSceneCount; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveSceneIndex);
        }

        /// <summary>The index-th of the loaded scenes, in load order.</summary>
        public static Scene GetSceneAt(int index)
        {
            return new Scene(Engine.LoadedSceneAt(index));
        }

        /// <summary>Only loaded scenes are found; otherwise an invalid scene.</summary>
        public static Scene GetSceneByName(string name)
        {
            int index = Engine.SceneIndex(name);
            return Engine.IsSceneLoaded(index) ? new Scene(index) : new Scene(-1);
        }

        public static bool SetActiveScene(Scene scene)
        {
            return Engine.SetActiveScene(scene.buildIndex);
        }

        /// <summary>The scene loads at the start of the next frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.QueueSceneLoad(sceneName, LoadSceneMode.Single, false);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.QueueSceneLoad(Engine.SceneName(sceneBuildIndex), LoadSceneMode.Single, false);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Engine.QueueSceneLoad(sceneName, mode, true);
        }
    }
}
