using UnityEngine.SceneManagement;

public static class CustomSceneManager
{
    /// <summary>
    /// Loads the scene. The loading screen and fade that the two flags ask for are not part of
    /// these scripts.
    /// </summary>
    public static void LoadScene(string name, bool showLoadingScreen, bool fade)
    {
        SceneManager.LoadScene(name);
    }
}
