// Stand-in for UnityEngine.SceneManagement.Scene (Unity engine): the scene up, by build index.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex) { this.buildIndex = buildIndex; }

        public int buildIndex { get; }
    }
}
