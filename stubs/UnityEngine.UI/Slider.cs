// Stand-in for UnityEngine.UI.Slider (Unity UI): holds its value and maximum.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;

        public float maxValue = 1f;
    }
}
