// Stand-in for Unity's ContactPoint: where two colliders touch, and the surface normal there.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }
}
