// Stand-in for Unity's NavMesh: one flat walkable rectangle at a height, which the host sets.
using System;

namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;
        private static float minX, maxX, minZ, maxZ, height;

        /// <summary>Stand-in's own, for the host: the walkable area, as Unity would bake it from the scene.</summary>
        public static void SetWalkableArea(float fromX, float toX, float fromZ, float toZ, float atHeight)
        {
            minX = fromX; maxX = toX; minZ = fromZ; maxZ = toZ; height = atHeight;
        }

        internal static Vector3 Nearest(Vector3 point) => new Vector3(Math.Clamp(point.x, minX, maxX), height, Math.Clamp(point.z, minZ, maxZ));

        /// <summary>
        /// The areaMask is ignored, unlike Unity, which samples only the masked areas.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            Vector3 nearest = Nearest(sourcePosition);
            float distance = Vector3.Distance(nearest, sourcePosition);
            hit = new NavMeshHit { position = nearest, distance = distance, hit = distance <= maxDistance };
            return hit.hit;
        }

        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            Vector3 p = Nearest(sourcePosition);
            float[] gaps = { p.x - minX, maxX - p.x, p.z - minZ, maxZ - p.z };
            int side = Array.IndexOf(gaps, Math.Min(Math.Min(gaps[0], gaps[1]), Math.Min(gaps[2], gaps[3])));
            Vector3 edge = side == 0 ? new Vector3(minX, height, p.z) : side == 1 ? new Vector3(maxX, height, p.z)
                : side == 2 ? new Vector3(p.x, height, minZ) : new Vector3(p.x, height, maxZ);
            hit = new NavMeshHit { position = edge, distance = Vector3.Distance(edge, sourcePosition), hit = true };
            return true;
        }
    }
}
