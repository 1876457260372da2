// Stand-in for UnityEngine.BoxCollider2D (Unity engine): a box of size (1, 1) by default, centred on offset.
namespace UnityEngine
{
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override bool Contains(Vector2 d, Vector3 scale)
            => Mathf.Abs(d.x) <= Mathf.Abs(size.x * scale.x) / 2f && Mathf.Abs(d.y) <= Mathf.Abs(size.y * scale.y) / 2f;
    }
}
