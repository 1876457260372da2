// Stand-in for UnityEngine.UI.Graphic (Unity UI): the shared state of Image and Text; draws nothing.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public bool raycastTarget = true;      // false: pointer events pass through (the host skips it)

        public RectTransform rectTransform => transform as RectTransform;
    }
}
