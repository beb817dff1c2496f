// Stand-in for the game engine: SceneManager over the stand-in's registry of scene builders (StandInEngine.RegisterScene).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }

        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return StandInEngine.ActiveScene;
        }

        // Destroys every root object not kept by DontDestroyOnLoad, then runs the scene's builder.
        // Immediate in the stand-in (the engine loads on the next frame).
        public static void LoadScene(string sceneName)
        {
            int index = StandInEngine.SceneIndex(sceneName);
            if (index >= 0)
            {
                StandInEngine.LoadScene(index);
            }
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            StandInEngine.LoadScene(sceneBuildIndex);
        }

        // The load happens at the end of the current frame.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return StandInEngine.LoadSceneAtEndOfFrame(StandInEngine.SceneIndex(sceneName));
        }
    }
}
