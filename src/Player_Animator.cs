/*
 * Drives the player's Animator and arm rig from controller and loadout events. Awake caches
 * components and subscribes to the dodge and weapon-swap events. Attack listeners are handled
 * separately: Attack_Loadout replaces controller.currentAttack and calls RemoveAttackListeners and
 * SetAttackListeners around each change. Update feeds velocity percentages into the blend
 * parameters every frame.
 */
using UnityEngine;
using UnityEngine.Animations.Rigging;

public class Player_Animator : MonoBehaviour
{
    private Animator anim;
    private Player_Controller controller;
    private RigBuilder rigBuilder;
    private Rig rig;
    private const string VELOCITY_X = "Velocity X";
    private const string VELOCITY_Z = "Velocity Z";
    private const string TRIGGER_DODGE_ROLL = "Dodge Roll";
    private const string TRIGGER_ATTACK = "Attack";
    private const string COMBO_NUMBER = "Combo Number";
    private const string TRIGGER_WEAPONSWAP = "Swap Weapon";

    /// <summary>
    /// Records whether the current attack wants rigged arms, so the rig comes back after a dodge
    /// only when it should.
    /// </summary>
    bool rigArms = true;

    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
        controller = GetComponent<Player_Controller>();
        rigBuilder = GetComponentInChildren<RigBuilder>();
        rig = GetComponentInChildren<Rig>();
        controller.OnStartDodgeRoll += OnDodgeRollStart;
        controller.OnEndDodgeRoll += OnDodgeRollEnd;
        GetComponent<Attack_Loadout>().OnWeaponSwap += OnWeaponSwap;
    }

    public void SetAttackListeners()
    {
        controller.currentAttack.OnAttackStart += OnAttackStart;
        controller.currentAttack.OnAttackEnd += OnAttackEnd;
    }
    public void RemoveAttackListeners()
    {
        controller.currentAttack.OnAttackStart -= OnAttackStart;
        controller.currentAttack.OnAttackEnd -= OnAttackEnd;
    }
    void OnAttackStart(object sender, System.EventArgs e)
    {
        // The combo number is set before the trigger, so the transition reads the current step.
        anim.SetInteger(COMBO_NUMBER, controller.currentAttack.GetComboNumber());
        anim.SetTrigger(TRIGGER_ATTACK);
    }
    void OnAttackEnd(object sender, System.EventArgs e)
    {

    }

    void OnWeaponSwap(object sender, System.EventArgs e)
    {
        // During a dodge the swap animation and rig change are skipped; SpawnIAttack sets the rig
        // from the new attack afterwards.
        if (controller.movementMode == Player_Controller.MovementMode.DODGING)
        {
            return;
        }
        SetRigArms(false);
        anim.SetTrigger(TRIGGER_WEAPONSWAP);
    }

    // Update is called once per frame
    void Update()
    {

        float leftRightVelocityPercent = controller.GetLeftRightVelocityPercent();
        float forwardBackwardVelocityPercent = controller.GetForwardBackwardPercent();
        // Percentages are doubled, so a full 1 becomes a blend value of 2.
        anim.SetFloat(VELOCITY_X, 2f * leftRightVelocityPercent);
        anim.SetFloat(VELOCITY_Z, 2f * forwardBackwardVelocityPercent);
    }


    void OnDodgeRollStart(object sender, System.EventArgs e)
    {
        rigBuilder.enabled = false;
        anim.SetTrigger(TRIGGER_DODGE_ROLL);

    }
    void OnDodgeRollEnd(object sender, System.EventArgs e)
    {
        if (rigArms)
        {
            rigBuilder.enabled = true;
        }

    }

    /// <summary>
    /// Rigged arms enable the rig and give layer 3 full weight with layer 2 off; unrigged arms do
    /// the reverse.
    /// </summary>
    public void SetRigArms(bool newRigSetting)
    {
        rigArms = newRigSetting;
        if (rigArms)
        {
            rigBuilder.enabled = true;
            anim.SetLayerWeight(2, 0);
            anim.SetLayerWeight(3, 1);
        }
        else
        {
            rigBuilder.enabled = false;
            anim.SetLayerWeight(2, 1);
            anim.SetLayerWeight(3, 0);
        }
    }


}
