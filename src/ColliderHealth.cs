/*
 * Tracks integer hit points for an object and announces each hit and the death through events.
 * Damage lowers health, refreshes one shared argument object and raises OnDamageTaken, which an
 * optional spawned health bar listens to. The hit that first takes health to zero or below raises
 * OnEnemyDeath and schedules the parent object for removal. Start must run before Damage, since
 * Start fills health and creates the argument object.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ColliderHealth : MonoBehaviour
{


    #region Instances/Events


    public class EventArgs_OnDamageTaken : EventArgs
    {
        public float Damage;
        public float healthPercent;
    }

    public event EventHandler<EventArgs_OnDamageTaken> OnDamageTaken;
    public event EventHandler OnEnemyDeath;

    /// <summary>
    /// A single instance is reused for every hit, so a listener that keeps it sees it overwritten
    /// on the next Damage call.
    /// </summary>
    private EventArgs_OnDamageTaken damageEventArgs;

    #endregion

    [Header("Health Settings")]
    [SerializeField] private int maxHealth;
    private int currentHealth;

    [Header("Death Settings")]
    [SerializeField] private float corpseTime;


    [Header("Healthbar Settings")]
    [SerializeField] private GameObject healthBar;
    [SerializeField] private Vector3 healthBarOffset;



    private void Start()
    {

        currentHealth = maxHealth;

        if(healthBar != null)
        {
            SetupHealthBar();
        }

        damageEventArgs = new EventArgs_OnDamageTaken();
    }

    private void SetupHealthBar()
    {
        // Replaces the prefab reference with the spawned instance, which is parented to this
        // object's parent so it sits beside this object.
        healthBar = Instantiate(healthBar, transform.position, Quaternion.identity);
        healthBar.transform.position += healthBarOffset;
        healthBar.transform.parent = transform.parent;
        OnDamageTaken += healthBar.GetComponent<HealthBar>().OnDamageTaken;
    }

    public void Damage(float damage, Vector3 sourceDir)
    {
        Debug.Log("Applying Damage");
        // The cast drops the fraction: 2.9 damage removes 2 points, while the event still reports
        // 2.9.
        int damageUnits = (int) damage;

        //Damage
        currentHealth -= damageUnits;

        //apply numeric event
        damageEventArgs.Damage = damage;
        // Float division: 70 of 100 gives 0.7, and health at or below zero gives 0 or less.
        damageEventArgs.healthPercent = (float)currentHealth / maxHealth;
        OnDamageTaken?.Invoke(this, damageEventArgs);

        //Death, only on the hit that takes health to zero, so a corpse hit does not die again
        if (currentHealth <= 0 && currentHealth + damageUnits > 0)
        {
            Die();
        }
    }

    private void Die()
    {
        OnEnemyDeath?.Invoke(this, EventArgs.Empty);
        // Removes the parent object, not just this one, after corpseTime seconds.
        Destroy(transform.parent.gameObject, corpseTime);
    }

}
