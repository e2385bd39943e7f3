// Stand-in for the Unity engine: SceneManager (the load happens at the end of the frame, as in Unity).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
