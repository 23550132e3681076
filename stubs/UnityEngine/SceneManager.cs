// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): a scene is loaded at the
// end of the frame by the builder that the player registered for its name (Engine.RegisterScene).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestScene(sceneName);
        }
    }
}
