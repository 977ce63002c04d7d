/*
 * Launches a projectile along a given direction at a fixed speed when SetUp is called, and
 * destroys it after projectileLifetime seconds.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Simple_Projectile : MonoBehaviour, IProjectile
{
    [SerializeField] private float speed;
    [SerializeField] private float projectileLifetime;
    private Rigidbody body;

    public void SetUp(Vector3 forward)
    {
        transform.forward = forward;
        body = GetComponent<Rigidbody>();
        // Speed scales the given vector, so the speed is exact only for a unit-length direction.
        body.velocity = forward * speed;
        Destroy(gameObject, projectileLifetime);
    }

}
