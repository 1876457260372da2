// Stand-in for UnityEngine.UI.CanvasScaler (Unity UI): holds the reference resolution; scales nothing.
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}
