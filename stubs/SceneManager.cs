// Stand-in for Unity's scene loading, not the engine itself: the scenes are built by the host, so
// loading one destroys the scene's objects, but those kept by DontDestroyOnLoad, and records its name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in Host.roots.ToArray())
            {
                if (!root.kept)
                {
                    Object.Destroy(root);
                }
            }
            active = new Scene { name = sceneName };
        }
    }
}
