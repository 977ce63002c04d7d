// Stand-in for Unity's SphereCollider: a sphere around center.
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        private float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }

        internal override void GetBounds(out Vector3 worldCenter, out Vector3 extents)
        {
            worldCenter = transform.TransformPoint(center);
            extents = Vector3.one * WorldRadius;
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            return Vector3.MoveTowards(transform.TransformPoint(center), point, WorldRadius);
        }

        internal override bool Contains(Vector3 point) => (point - transform.TransformPoint(center)).magnitude <= WorldRadius;

        internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 m = origin - c;
            float b = Vector3.Dot(m, direction);
            float discriminant = b * b - (m.sqrMagnitude - WorldRadius * WorldRadius);
            distance = discriminant < 0 ? -1 : -b - MathF.Sqrt(discriminant);
            normal = (origin + direction * distance - c).normalized;
            return distance >= 0;
        }
    }
}
