/*
 * Copies the target's position, not its rotation, onto this object every frame.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
    public Transform target;

    private void Update()
    {
        transform.position = target.position;
    }
}
