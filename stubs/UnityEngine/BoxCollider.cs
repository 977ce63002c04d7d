// Stand-in for Unity's BoxCollider: a box around center of the given size, axis-aligned in world space.
using System;

namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void GetBounds(out Vector3 worldCenter, out Vector3 extents)
        {
            worldCenter = transform.TransformPoint(center);
            Vector3 scale = transform.lossyScale;
            // The box keeps the world axes and only scale changes it; Unity's BoxCollider turns
            // with the transform's rotation.
            extents = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) / 2f;
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            GetBounds(out Vector3 c, out Vector3 e);
            return new Vector3(Math.Clamp(point.x, c.x - e.x, c.x + e.x), Math.Clamp(point.y, c.y - e.y, c.y + e.y), Math.Clamp(point.z, c.z - e.z, c.z + e.z));
        }

        internal override bool Contains(Vector3 point) => (ClosestPoint(point) - point).sqrMagnitude < 1e-12f;

        internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            GetBounds(out Vector3 c, out Vector3 e);
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            float[] min = { c.x - e.x, c.y - e.y, c.z - e.z }, max = { c.x + e.x, c.y + e.y, c.z + e.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) { distance = 0; normal = Vector3.zero; return false; }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                float entry = Math.Min(t1, t2), exit = Math.Max(t1, t2);
                if (entry > near) { near = entry; axis = i; sign = d[i] > 0 ? -1 : 1; }
                far = Math.Min(far, exit);
            }
            distance = near;
            float[] n = new float[3];
            n[axis] = sign;
            normal = new Vector3(n[0], n[1], n[2]);
            return near >= 0 && near <= far;
        }
    }
}
