// Stand-in for Unity's NavMeshHit: the point found on the NavMesh.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
        public float distance;
        public bool hit;
    }
}
