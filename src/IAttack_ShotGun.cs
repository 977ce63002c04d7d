using UnityEngine;

public class IAttack_ShotGun : IAttack_Basic_Ranged
{
    [Header("ShotGunSettings")]
    [SerializeField] private int numOfProjectiles;
    [SerializeField] private float MaxSpreadAngle;
    /// <summary>
    /// Fires numOfProjectiles shots, each with a random spread from the firing direction.
    /// </summary>
    protected override void LaunchProjectile(){
        Vector3 attackVector = transform.forward;

        Debug.DrawLine(firePoint.position, firePoint.position + attackVector * 4, Color.green, 1);

        for(int i = 0; i < numOfProjectiles; i++){        
            // The rotation is applied to the previous shot's vector, so spread builds up across
            // the volley rather than staying within MaxSpreadAngle of forward.
            attackVector = Quaternion.Euler(
                Random.Range(-MaxSpreadAngle, MaxSpreadAngle),
                Random.Range(-MaxSpreadAngle, MaxSpreadAngle), 0) * attackVector;

            GameObject instance = Instantiate(projectile, firePoint.position, Quaternion.identity);
            instance.GetComponent<IProjectile>().SetUp(attackVector);
            Destroy(instance, lifeTime);

            Debug.DrawLine(firePoint.position, firePoint.position + attackVector * 4, Color.red, 1);
        }
    }
}
