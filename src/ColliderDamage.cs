/*
 * Deals damage to objects that carry ColliderHealth, either through a physics collision or through
 * a trigger overlap. A collision is handled only once. It first applies the chosen hit effect,
 * which is either bouncing under gravity or sticking into the hit object. It then damages along
 * the contact normal. A trigger overlap damages on every entry, pushing from this object toward
 * the other.
 */
using UnityEngine;

public class ColliderDamage : MonoBehaviour
{
    private enum CollisionType
    {
        BOUNCE,
        STICK
    }

    [SerializeField] private CollisionType collisionType;
    [SerializeField] private float damage;
    private bool collided;

    /// <summary>
    /// Captured once in Start, so the stick tilt builds on the launch facing.
    /// </summary>
    private Vector3 forwardDirection;
    // Start is called before the first frame update
    void Start()
    {
        forwardDirection = transform.forward;
    }
    private void OnCollisionEnter(Collision collision)
    {
        // After the first contact this flag makes every later contact a no-op, so a bouncing
        // object cannot damage twice.
        if(collided) {  return; }
        ColliderHealth health;
        bool hasHealth = collision.collider.transform.TryGetComponent(out health);

        ApplyHitEffect(collision);
        if (hasHealth)
        {
            health.Damage(damage, collision.GetContact(0).normal);
        }
            collided = true;
    }

    private void ApplyHitEffect(Collision collision)
    {
        switch (collisionType)
        {
            case CollisionType.BOUNCE:
                GetComponent<Rigidbody>().useGravity = true;
                break;
            case CollisionType.STICK:
                GetComponent<Rigidbody>().isKinematic = true;
                GetComponentInChildren<Collider>().enabled = false;
                // The integer overload of Random.Range picks whole degrees from -10 to 9 on each
                // axis.
                Vector3 forwardNormal = Quaternion.Euler(Random.Range(-10, 10), Random.Range(-10, 10), Random.Range(-10, 10)) * forwardDirection;
                transform.forward = forwardNormal;
                float randomModifier = Random.Range(-.5f, .5f);
                // Offsets the object by up to half a unit along its new facing; for example, a
                // roll of -0.3 leaves it 0.3 behind the contact point.
                transform.position = collision.GetContact(0).point + randomModifier * forwardNormal;
                // Parenting keeps the stuck object moving with whatever it hit.
                transform.parent = collision.collider.transform;
                break;
        }
     }


    private void OnTriggerEnter(Collider other)
    {
        ColliderHealth health;
        bool hasHealth = other.transform.TryGetComponent(out health);
        if (hasHealth)
        {
            health.Damage(damage, (other.transform.position - transform.position).normalized);
        }
    }
}
