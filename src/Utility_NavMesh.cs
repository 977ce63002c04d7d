using UnityEngine;
using UnityEngine.AI;

public static class Utility_NavMesh
{
    /// <summary>
    /// The NavMesh point nearest the wanted waypoint within distance, or the current position when
    /// there is none.
    /// </summary>
    public static Vector3 validateWaypoint(Vector3 position, Vector3 waypoint, float distance, NavMeshAgent agent)
    {
        if (NavMesh.SamplePosition(waypoint, out NavMeshHit hit, distance, NavMesh.AllAreas))
        {
            return hit.position;
        }
        return position;
    }

    public static Vector3 FindClosestEdge(Vector3 position, NavMeshAgent agent)
    {
        NavMesh.FindClosestEdge(position, out NavMeshHit hit, NavMesh.AllAreas);
        return hit.position;
    }

    /// <summary>
    /// Drops the (x, z) point onto the ground on mask; y is 0 where no ground is hit.
    /// </summary>
    public static Vector3 getPointOnHorizontalPlane(Vector2 point, LayerMask mask)
    {
        float rayHeight = 100f;
        if (Physics.Raycast(new Vector3(point.x, rayHeight, point.y), Vector3.down, out RaycastHit hit, 2 * rayHeight, mask))
        {
            return hit.point;
        }
        return new Vector3(point.x, 0, point.y);
    }
}
