// Stand-in for UnityEngine.Gizmos (Unity engine): editor drawing, which does nothing here.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { set { } }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
