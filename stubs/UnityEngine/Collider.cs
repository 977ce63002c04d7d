// Stand-in for Unity's Collider: an axis-aligned shape in world space (rotation left out) for queries and contacts.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        private static int nextId;
        internal readonly int id = ++nextId;
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal bool Live => enabled && !destroyed && gameObject.inScene && gameObject.activeInHierarchy;

        /// <summary>The point of this shape nearest to the given point (the point itself when inside).</summary>
        internal abstract Vector3 ClosestPoint(Vector3 point);

        internal abstract bool Contains(Vector3 point);

        /// <summary>Distance along the unit direction to the surface, entering from outside.</summary>
        internal abstract bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal);

        /// <summary>The world box that holds this shape.</summary>
        internal abstract void GetBounds(out Vector3 center, out Vector3 extents);
    }
}
