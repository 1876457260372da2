// Stand-in for UnityEngine.RectTransform (Unity engine): a UI transform whose anchoredPosition is the local x and y.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPos.x, localPos.y);
            set => localPos = new Vector3(value.x, value.y, localPos.z);
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    }
}
