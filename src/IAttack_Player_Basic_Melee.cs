/*
 * Runs a single timed melee swing for the player. A left click starts it only when no swing is
 * running, the controller's state matches and its movement mode is one of two allowed modes.
 * StartAttack resets the timer and raises OnAttackStart. It schedules the hit check partway
 * through and the end at the full duration, and spawns a short-lived effect in front of the
 * player. While the swing runs, Attack drives movement, and at the end a held button chains
 * another swing.
 */
using PathCreation;
using System;
using UnityEngine;

public class IAttack_Player_Basic_Melee : MonoBehaviour, IAttack
{
    public event EventHandler OnAttackStart;
    public event EventHandler OnAttackEnd;

    private Player_Input input;
    private Player_Controller playerController;
    private Smart_Locations locations;

    [SerializeField] Player_Controller.State state;
    [SerializeField] Player_Controller.MovementMode movementMode1;
    [SerializeField] Player_Controller.MovementMode movementMode2;
    [SerializeField] LayerMask attackMask;
    /// <summary>
    /// Fraction of duration at which the hit check runs: with duration 0.8 and 0.5 it fires 0.4 s
    /// after the start.
    /// </summary>
    [SerializeField][Range(0, 1)] float damageHitPercent = 0.5f;
    [SerializeField] float range;
    [SerializeField] float duration;

    [SerializeField] GameObject attackEffect;
    private float timer;
    private bool attacking;
    #region Initialization


    public void Init(GameObject FirePoint)
    {
        return;
    }
    #endregion
    #region Get Componennts
    public float GetPercentTimeTillDamage()
    {
        // timer is reset in StartAttack and advanced in Attack.
        return timer / duration;
    }
    public int GetComboNumber()
    {
        return 0;
    }
    #endregion
    #region UnityListeners
    // Start is called before the first frame update
    void Start()
    {
        input = GetComponent<Player_Input>();
        playerController = GetComponent<Player_Controller>();
        locations = GetComponent<Smart_Locations>();

        input.OnLeftClickDown += OnLeftMouseDown;
    }

    void OnLeftMouseDown(object sender, EventArgs e)
    {
        TryStartAttack();
    }
    #endregion
    #region Attack
    private void TryStartAttack()
    {
        if (!attacking && playerController.state == state)
        {
            if (playerController.movementMode == movementMode1 || playerController.movementMode == movementMode2)
            {
                StartAttack();
            }
        }
    }

    public void StartAttack()
    {
        timer = 0;
        attacking = true;
        OnAttackStart?.Invoke(this, EventArgs.Empty);
        // Invoke looks the methods up by their string names, so renaming them silently stops these
        // scheduled calls.
        Invoke("FindTargetAndApplyDamage", duration * damageHitPercent);
        Invoke("EndAttack", duration);

        Transform inFrontLocation = locations.bodyLocations[Smart_Locations.BodyLocations.InFront];
        GameObject effect = Instantiate(attackEffect, inFrontLocation.position, gameObject.transform.rotation);
        effect.transform.parent = inFrontLocation.transform;
        // The effect is destroyed after one duration, so it lasts exactly as long as the swing.
        Destroy(effect, duration);
    }

    private void FindTargetAndApplyDamage()
    {
        if (Physics.Raycast(transform.position, transform.forward, out RaycastHit hit, range, attackMask))
        {
            Debug.Log("Attack Hit " + hit.transform.name);
        }
    }

    void EndAttack()
    {
        attacking = false;
        OnAttackEnd?.Invoke(this, EventArgs.Empty);
        // A new swing is chained only if the button is still held at the moment this one ends.
        if (input.mouseLeftButtonDown)
        {
            TryStartAttack();
        }
    }

    /// <summary>
    /// While attacking, movement follows the controller's strafing flag, choosing strafing or
    /// forward-backward mode each call.
    /// </summary>
    public void Attack()
    {
        timer += Time.deltaTime;
        if (playerController.strafing)
        {
            playerController.MovementMode_Strafing();
        }
        else
        {
            playerController.MovementMode_ForwardBackward();
        }

    }
    #endregion


}
