/*
 * Replaces the single shot of the basic ranged attack with numOfProjectiles shots from the fire
 * point. Each shot gets a random pitch and yaw within MaxSpreadAngle degrees of forward, and debug
 * lines in the Scene view show the aim and every shot.
 */
using UnityEngine;

public class IAttack_ShotGun : IAttack_Basic_Ranged
{
    [Header("ShotGunSettings")]
    [SerializeField] private int numOfProjectiles;
    [SerializeField] private float MaxSpreadAngle;
    protected override void LaunchProjectile(){
        Vector3 attackVector = transform.forward;

        // The green line marks the unspread forward direction for one second.
        Debug.DrawLine(firePoint.position, firePoint.position + attackVector * 4, Color.green, 1);

        for(int i = 0; i < numOfProjectiles; i++){        
            // Each shot turns from the firing direction, so every shot stays within MaxSpreadAngle
            // of forward.
            attackVector = Quaternion.Euler(
                Random.Range(-MaxSpreadAngle, MaxSpreadAngle),
                Random.Range(-MaxSpreadAngle, MaxSpreadAngle), 0) * transform.forward;

            GameObject instance = Instantiate(projectile, firePoint.position, Quaternion.identity);
            instance.GetComponent<IProjectile>().SetUp(attackVector);
            Destroy(instance, lifeTime);

            Debug.DrawLine(firePoint.position, firePoint.position + attackVector * 4, Color.red, 1);
        }
    }
}
