// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): a load takes effect at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);

        public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);
    }
}
