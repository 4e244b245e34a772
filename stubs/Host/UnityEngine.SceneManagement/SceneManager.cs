// Stand-in for UnityEngine.SceneManagement: the loaded scene's name and index, as Application reports them.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => Application.loadedLevelName;
        public int buildIndex => Application.loadedLevel;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}
