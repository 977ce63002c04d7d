/*
 * Runs a timed attack as a coroutine. StartAttack raises OnAttackStart; the coroutine then counts
 * frame time up to projectileReleasePercent of attackDuration, launches a projectile, counts on to
 * the full attackDuration and raises OnAttackEnd. Combat state machines listen for OnAttackEnd to
 * leave their attack state, and subclasses change the firing by overriding LaunchProjectile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class IAttack_Basic_Ranged : MonoBehaviour, IAttack
{
    [SerializeField] protected Transform firePoint;

    [Range(0, 10), SerializeField] private float attackDuration;

    [Header("Projectile Setings")]
    [SerializeField] protected GameObject projectile;
    [Range(0, 1), SerializeField] private float projectileReleasePercent;
    [SerializeField] protected float lifeTime;
    private float timer;
    private float duration;

    public event System.EventHandler OnAttackStart;
    public event System.EventHandler OnAttackEnd;

    public virtual void Init(GameObject firePoint){}

    public int GetComboNumber(){
        return 0;
    }

    public float GetPercentTimeTillDamage(){
        // Fraction of the wind-up elapsed. Before any attack both values are 0, so the float
        // division gives NaN, and during the second wait the timer keeps counting, so the result
        // passes 1.
        return timer/duration;
    }

    public void StartAttack(){
        OnAttackStart?.Invoke(this, System.EventArgs.Empty);
        StartCoroutine(AttackCoroutine());
    }
    public virtual void Attack(){}

    private IEnumerator AttackCoroutine(){
        timer = 0;
        // Example: a release percent of 0.4 with an attackDuration of 2 fires at 0.8 s. The timer
        // is not reset, so the second loop runs only the remaining 1.2 s.
        duration = projectileReleasePercent * attackDuration;
        while(timer < duration){
            timer += Time.deltaTime;
            yield return null;
        }

        LaunchProjectile();

        while(timer < attackDuration){
            timer += Time.deltaTime;
            yield return null;
        }

        EndAttack();
        timer = 0;
    }

    protected virtual void LaunchProjectile(){
        GameObject instance = Instantiate(projectile, firePoint.position, Quaternion.identity);
        // The projectile flies along this object's forward, not along the fire point's.
        instance.GetComponent<IProjectile>().SetUp(transform.forward);
        Destroy(instance, lifeTime);
    }

    private void EndAttack(){
        OnAttackEnd?.Invoke(this, System.EventArgs.Empty);
    }
}
