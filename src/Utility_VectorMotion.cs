using UnityEngine;

public static class Utility_VectorMotion
{
    /// <summary>
    /// Turns about the up axis toward the flattened direction by at most angularSpeed degrees per
    /// second, and returns the angle still left.
    /// </summary>
    public static float RotateTransformTowardsTarget(Transform transform, Vector3 direction, float angularSpeed, float angleThreshold)
    {
        Vector3 flatDirection = new Vector3(direction.x, 0, direction.z);
        Vector3 flatForward = new Vector3(transform.forward.x, 0, transform.forward.z);
        float angle = Vector3.SignedAngle(flatForward, flatDirection, Vector3.up);
        if (Mathf.Abs(angle) < angleThreshold)
        {
            return Mathf.Abs(angle);
        }
        float maxTurn = angularSpeed * Time.deltaTime;
        float turn = Mathf.Clamp(angle, -maxTurn, maxTurn);
        transform.rotation = Quaternion.AngleAxis(turn, Vector3.up) * transform.rotation;
        return Mathf.Abs(angle - turn);
    }

    public static Vector3 GetRandomInPlaneDirection()
    {
        return Quaternion.Euler(0, Random.Range(0f, 360f), 0) * Vector3.forward;
    }
}
