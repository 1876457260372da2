// Stand-in for UnityEngine.Collider2D (Unity engine): a 2D shape tested in world space through its transform.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        /// <summary>True when the world point lies inside the shape; a disabled or inactive collider holds nothing.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Transform t = transform;
            Vector3 d = Quaternion.Inverse(t.rotation) * ((Vector3)point - t.TransformPoint(offset));
            return Contains(new Vector2(d.x, d.y), t.lossyScale);
        }

        /// <summary>d: the point from the shape's centre, in the shape's axes; scale: its world scale.</summary>
        internal abstract bool Contains(Vector2 d, Vector3 scale);
    }
}
