// Stand-in for UnityEngine.SceneManagement: a mod imports the namespace but calls nothing in it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
