/*
 * Runs a looping melee combo whose steps are configured in the attacks array. A left click starts
 * a step only when the controller's state and movement mode each appear in the allowed lists. Each
 * frame Attack advances the current step's timer and applies damage once, after the step's damage
 * fraction. After the full duration it moves to the next step, wrapping at the end. A scheduled
 * ResetCombo returns to the first step unless a new step cancels it. Start spawns one visual
 * effect per step, indexed like attacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;

public class IAttack_Player_Melee_Combo : MonoBehaviour, IAttack
{
    public event EventHandler OnAttackStart;
    public event EventHandler OnAttackEnd;

    [Header("Allowed States and Movement Modes")]
    [SerializeField] private Player_Controller.State[] states;
    [SerializeField] private Player_Controller.MovementMode[] movementModes;
    [Header("Hitable Targets")]
    [SerializeField] private LayerMask attackMask;
    /// <summary>
    /// Maximum speed handed to the controller while a step is running.
    /// </summary>
    [SerializeField] private float attackMoveSpeed;
    [Header("Define Different Attacks")]
    [SerializeField]
    AttackStruct[] attacks;
    [SerializeField] GameObject attackEffect;
    [Header("Combo Settings")]
    [SerializeField] private float comboResetTime;
    /// <summary>
    /// Inside this class, this nested type replaces the AttackStruct used by Attack_Loadout; each
    /// element configures one combo step.
    /// </summary>
    [Serializable]
    struct AttackStruct
    {
        public float duration; //total duration until end of attack;
        public float damage;
        [HideInInspector] public float timer; //internal timer of the elapsed time for the attack;
        [Range(0, 1)] public float applyDamagePercent;
        public float arcAngle;
        public Vector3 attackEffectOffset;
        public Vector3 hitBoxDimensions;
        public float hitboxDistance;
        public LayerMask hitMask; //Layer mask of the targets this attack can hit in the attack area. Should be set up for each individual attack to add control
    }

    private bool attacking;
    private int currentAttack;
    private List<VisualEffect> attackEffectGameobjectList;
    #region Comonent Variables
    private Player_Input input;
    private Player_Controller playerController;
    #endregion
    /// <summary>
    /// Set once per step when damage lands; it also switches Attack from the damage check to the
    /// end-of-step check.
    /// </summary>
    private bool appliedDamage;
    #region InitializeMethod
    public void Init(GameObject firePoint)
    {
        return;
    }
    #endregion
    #region Unity Listeners
    // Start is called before the first frame update
    void Start()
    {
        playerController = GetComponentInParent<Player_Controller>();
        input = GetComponentInParent<Player_Input>();
        input.OnLeftClickDown += OnLeftMouseDown;
        // Spawning the effects reads transform.parent, so this component must sit on a child of
        // the player.
        SpawnCurrentEffect();

    }

    private void OnDestroy()
    {
        input.OnLeftClickDown -= OnLeftMouseDown;
    }
    #endregion
    #region Getters
    public int GetComboNumber()
    {
        return currentAttack;
    }
    #endregion
    #region Melee Attack Logic
    private void OnLeftMouseDown(object sender, EventArgs e)
    {
        if (!attacking)
        {
            StartAttack();
        }

    }
    public void StartAttack()
    {
        bool stateAllowed = false;
        foreach (Player_Controller.State allowedState in states)
        {
            if (playerController.state == allowedState)
            {
                stateAllowed = true;
            }
        }

        bool modeAllowed = false;
        foreach (Player_Controller.MovementMode mode in movementModes)
        {
            if (playerController.movementMode == mode)
            {
                modeAllowed = true;
            }
        }

        // An empty states or movementModes array blocks every attack, because membership is found
        // only by looping.
        if (stateAllowed && modeAllowed && !attacking)
        {
            attacking = true;
            appliedDamage = false;
            OnAttackStart?.Invoke(this, EventArgs.Empty);
            playerController.SetMaxSpeedFromAttack(attackMoveSpeed);
            // Cancels the pending ResetCombo, so a chained step keeps the current index.
            CancelInvoke();
        }

    }

    private void ApplyDamage(AttackStruct attackStats)
    {
        attackEffectGameobjectList[currentAttack].Play();

        // The offset uses the parent's axes, with z along forward, x along right and y along up,
        // so (0, 1, 2) means 2 units ahead and 1 up.
        Vector3 pos = transform.position + attackStats.attackEffectOffset.z * transform.parent.forward +
                                                attackStats.attackEffectOffset.x * transform.parent.right +
                                                attackStats.attackEffectOffset.y * transform.parent.up;
        //Physics boxcast layermask of enemy and the hitBox dimensions of the current attack color is green
        Collider[] colliders = Physics.OverlapBox(pos, attackStats.hitBoxDimensions / 2f, transform.parent.rotation, attackStats.hitMask, QueryTriggerInteraction.UseGlobal);

        Debug.DrawLine(transform.position, pos, Color.green, 10f);
        // Only colliders carrying a ColliderHealth take damage, pushed along this object's forward
        // direction.
        foreach (Collider collider in colliders)
        {
            if (collider.TryGetComponent(out ColliderHealth ch))
            {
                ch.Damage(attackStats.damage, transform.forward);
            }

        }

    }
    #endregion
    #region Attack Logic

    public void Attack()
    {
        attacks[currentAttack].timer += Time.deltaTime;
        PlayerMovement();
        if (!appliedDamage)
        {
            // Example: with duration 0.6 and applyDamagePercent 0.5, damage lands on the first
            // frame after 0.3 s, and the step ends on a later frame after 0.6 s.
            if (attacks[currentAttack].timer > attacks[currentAttack].duration * attacks[currentAttack].applyDamagePercent)
            {
                appliedDamage = true;
                ApplyDamage(attacks[currentAttack]);
            }
        }
        else if (attacks[currentAttack].timer > attacks[currentAttack].duration)
        {
            IncrementAttack();
        }
    }

    void SpawnCurrentEffect()
    {
        attackEffectGameobjectList = new List<VisualEffect>();
        foreach (AttackStruct attackStruct in attacks)
        {
            GameObject go = Instantiate(attackEffect, transform.position, Quaternion.identity);
            // Uses the same offset mapping as ApplyDamage, so each step's effect spawns where that
            // step hits.
            go.transform.position += attackStruct.attackEffectOffset.z * transform.parent.forward +
                                        attackStruct.attackEffectOffset.x * transform.parent.right +
                                        attackStruct.attackEffectOffset.y * transform.parent.up;
            go.transform.parent = transform;
            go.transform.rotation = transform.parent.rotation;
            // Rolls each effect about its forward axis by the step's arcAngle.
            go.transform.rotation *= Quaternion.Euler(0f, 0f, attackStruct.arcAngle);
            // Keeps the first VisualEffect under each instance; the list index matches the attacks
            // index that ApplyDamage plays.
            attackEffectGameobjectList.Add(go.GetComponentInChildren<VisualEffect>());

        }
    }
    void PlayerMovement()
    {
        playerController.MovementMode_Strafing();
    }
    void ResetCombo()
    {
        currentAttack = 0;
        attacking = false;
    }
    void IncrementAttack()
    {
        OnAttackEnd?.Invoke(this, EventArgs.Empty);
        attacking = false;
        // Scheduled before any chained StartAttack, which cancels it again.
        Invoke("ResetCombo", comboResetTime);
        // Zeroes the finished step's timer so the step starts fresh on its next turn.
        attacks[currentAttack].timer = 0;
        // Wraps to 0, so with three steps the index runs 0, 1, 2, 0.
        currentAttack = (currentAttack + 1) % attacks.Length;
        if (input.mouseLeftButtonDown)
        {
            StartAttack();
        }
    }
    #endregion
}
