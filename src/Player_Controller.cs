/*
 * Drives a third-person player body from Player_Input and Ground_Detection events. Input events
 * set flags and switch between walking, strafing while blocking, dodging and attacking, and
 * FixedUpdate then runs the handler for the current grounded or airborne state. Movement keeps a
 * local in-plane velocity that WASD accelerates, that slows on idle axes, and that is clamped to
 * the current maximum speed. This velocity is written to the Rigidbody, which keeps its own
 * vertical velocity. The camera target's yaw and pitch are stored as two angles and rewritten each
 * step. An attack in currentAttack must be hooked up with SetAttackListeners before it can switch
 * the mode to attacking.
 */
using System;
using UnityEngine;

public class Player_Controller : MonoBehaviour
{
    private Player_Input input;
    private Rigidbody rigidBody;

    [Header("Walk Sprint Settings")]
    //Walking Movement
    [SerializeField] private float acceleration;
    [SerializeField] private float maxWalkSpeed;
    [SerializeField] private float maxSprintSpeed;
    /// <summary>
    /// Chosen by SetMaxSpeed from the walk, sprint and block values, or set directly by an attack.
    /// </summary>
    private float currentMaxSpeed;
    /// <summary>
    /// x is sideways speed and y is forward speed in the player's own frame, not on world axes.
    /// </summary>
    private Vector2 inPlaneVelocity;
    private bool sprinting;

    //SpeedWhenBlocking
    [Header("Blocking Settings")]
    [SerializeField] private float blockWalkingSpeed;
    [SerializeField] private float blockSprintSpeed;
 
    //Jumping
    [Header ("Jump Settings")]
    [Range(0, 20)]
    [SerializeField] private float jumpVelocity;

    //Dodging
    [Header("Dodge Settings")]
    [Range(0, 20)]
    [SerializeField] private float dodgeSpeed;
    [SerializeField] private float dodgeCooldown;
    /// <summary>
    /// Counts time spent in the current roll; dodgeCooldown is compared against it as the roll's
    /// length.
    /// </summary>
    private float dodgeTimer;
    private Vector3 currentDodgeVelocity;

    //Attacking
    [Header("Attacks")]
    [SerializeField] private PlayerAttack attack;
    public IAttack currentAttack;

    [Header("Camera/Look Settings")]
    //Camera and Looks
    [SerializeField] private GameObject cameraFollowTarget;
    [SerializeField] private float rotationSpeed;
    [SerializeField] private float maxVerticalAngle;
    [SerializeField] private float minVerticalAngle;
    private float horizontalAngle;
    private float verticalAngle;

    public enum MovementMode
    {
        FORWARDANDBACKWARD,
        STRAFING,
        DODGING,
        ATTACKING
    }
    public MovementMode movementMode { get; private set; }

    public enum State
    {
        GROUNDED,
        IN_AIR,
        STUNNED
    }
    public State state { get; private set; }

    public event EventHandler OnStartBlocking;
    public event EventHandler OnEndBlocking;
    public bool strafing { get; private set; }
    public event EventHandler OnStartDodgeRoll;
    public event EventHandler OnEndDodgeRoll;
    private void Start()
    {
        //set startting values
        currentMaxSpeed = maxWalkSpeed;

        //get
        input = GetComponent<Player_Input>();
        // Player_Input, Rigidbody and Ground_Detection are all fetched from this GameObject and
        // must be on it before Start.
        rigidBody = GetComponent<Rigidbody>();

        //get Angles
        horizontalAngle = 0;
        verticalAngle = 0;

        //Subscribe Events
        input.OnRightClickDown += OnMouseRightClickDown;
        input.OnRightClickUp += OnMouseRightClickUp;
        input.OnSpacebarDown += OnSpaceBarDown;
        input.OnShiftKeyDown += OnShiftKeyDown;
        input.OnShiftKeyUp += OnShiftKeyUp;
        GetComponent<Ground_Detection>().OnGroundedChangedToFalse += OnGroundedChangedToFalse;
        GetComponent<Ground_Detection>().OnGroundedChangedToTrue += OnGroundedChangedToTrue;
        GetComponent<Ground_Detection>().OnGroundedBroadCasted += UpdateGrounded;
    }


    public void SetAttackListeners()
    {
        // currentAttack must be assigned first, and RemoveAttackListeners must be called before
        // swapping attacks, or the old attack keeps changing the mode.
        currentAttack.OnAttackStart += OnStartAttack;
        currentAttack.OnAttackEnd += OnEndAttack;
    }

    public void RemoveAttackListeners()
    {
        currentAttack.OnAttackStart -= OnStartAttack;
        currentAttack.OnAttackEnd -= OnEndAttack;
    }

    private void FixedUpdate()
    {
        switch (state)
        {
            case State.GROUNDED:
                GroundedModeController();
                break;
            // While airborne no movement input is applied, so the body keeps its momentum; only a
            // running attack continues.
            case State.IN_AIR:
                
                //if attacking still can attack in the air
                if(MovementMode.ATTACKING == movementMode)
                {
                    currentAttack.Attack();
                   
                }
          
                break;
            // Stunned runs nothing here and leaves the body to physics.
            case State.STUNNED:
                break;
        }
    }




    private void GroundedModeController()
    {
        switch (movementMode)
        {
            case MovementMode.FORWARDANDBACKWARD:
                MovementMode_ForwardBackward();
                break;
            case MovementMode.STRAFING:
                MovementMode_Strafing();
                break;
            case MovementMode.DODGING:
                HorizontalCameraRotation();
                VerticalCameraRotation();
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so a dodgeCooldown of 0.5
                // at 0.02 per step lasts about 25 steps.
                dodgeTimer += Time.deltaTime;
                // Reapplying the stored velocity every step holds the roll at its set speed.
                rigidBody.velocity = currentDodgeVelocity;
                if (dodgeTimer > dodgeCooldown)
                {
                    // One strafing step runs on the roll's last step, so the body's velocity is
                    // taken from the in-plane velocity again.
                    MovementMode_Strafing();
                    OnEndDodgeRoll?.Invoke(this, EventArgs.Empty);
                    dodgeTimer = 0;
                    // The mode after the roll depends on whether the block button is still held.
                    if (strafing)
                    {
                        movementMode = MovementMode.STRAFING;
                    }
                    else
                    {
                        movementMode = MovementMode.FORWARDANDBACKWARD;
                    }
                }
                break;
            case MovementMode.ATTACKING:
                currentAttack.Attack();
                break;
        }
    }


    public void MovementMode_ForwardBackward()
    {
        Walk();
        // In this mode the camera yaw follows the body, so A and D turn the player and the camera
        // follows.
        LockCameraHorizontalRotationToPlayerRotation();
        VerticalCameraRotation();
    }


    public void MovementMode_Strafing()
    {
        WalkAndStrafe();
        // HorizontalCameraRotation writes the rotation with zero pitch, so VerticalCameraRotation
        // must come after it to restore the pitch.
        HorizontalCameraRotation();
        VerticalCameraRotation();
    }



    private void OnStartAttack(object Sender, EventArgs e)
    {
        // Set from the attack's start event; it overrides walking, strafing or a roll.
        movementMode = MovementMode.ATTACKING;
    }

    private void OnEndAttack(object Sender, EventArgs e)
    {
        CancelAttack();
    }

    public void CancelAttack()
    {
        // Only the attacking mode is left here; other modes are unchanged by an end event.
        if (movementMode != MovementMode.ATTACKING) { return; }
        if (strafing)
        {
            movementMode = MovementMode.STRAFING;
        }
        else
        {
            movementMode = MovementMode.FORWARDANDBACKWARD;
        }
    }

    /// <summary>
    /// SetMaxSpeed returns early while attacking, so this value holds until the next shift or block
    /// change after the attack.
    /// </summary>
    public void SetMaxSpeedFromAttack(float maxSpeed)
    {
        currentMaxSpeed = maxSpeed;
    }

    private void SetMaxSpeed()
    {
        if(movementMode == MovementMode.ATTACKING) { return; }
        if (strafing)
        {
            if (sprinting)
            {
                currentMaxSpeed = blockSprintSpeed;
            }
            else
            {
                currentMaxSpeed = blockWalkingSpeed;
            }
        }
        else
        {
            if (sprinting)
            {
                currentMaxSpeed = maxSprintSpeed;
            }
            else
            {
                currentMaxSpeed = maxWalkSpeed;
            }
        }

    }

    //----------------------
    //EVENT Handler
    //----------------------
    private void OnShiftKeyDown(object sender, EventArgs e)
    {
        sprinting = true;
        SetMaxSpeed();
    }

    private void OnShiftKeyUp(object sender, EventArgs e)
    {
        sprinting = false;
        SetMaxSpeed();
    }

    private void OnMouseRightClickDown(object sender, EventArgs e)
    {
        
        // Entering strafing here also cancels an attack that is running; a dodge that is running
        // finishes and then returns to strafing.
        if (movementMode != MovementMode.DODGING)
        {
            movementMode = MovementMode.STRAFING;
        }
        OnStartBlocking?.Invoke(this, EventArgs.Empty);
        strafing = true;
        SetMaxSpeed();
    }

    private void OnMouseRightClickUp(object sender, EventArgs e)
    {
        // Only strafing drops back here; a roll or an attack keeps its mode and later picks
        // forward mode because strafing is then false.
        if (movementMode == MovementMode.STRAFING)
        {
            movementMode = MovementMode.FORWARDANDBACKWARD;
        }
        OnEndBlocking?.Invoke(this, EventArgs.Empty);
        strafing = false;
        SetMaxSpeed();
    }

    private void OnGroundedChangedToTrue(object sender, EventArgs e)
    {
        state = State.GROUNDED;
    }

    private void OnGroundedChangedToFalse(object sender, EventArgs e)
    {
        state = State.IN_AIR;
    }

    private void OnSpaceBarDown(object sender, EventArgs e)
    {
        // Presses in the air are ignored, and in dodging or attacking mode the press does nothing.
        if(state != State.GROUNDED) {return; }
        switch (movementMode)
        {
            case MovementMode.FORWARDANDBACKWARD:
                Jump();
                break;
            case MovementMode.STRAFING:
                DodgeRoll();
                break;



        }
    }

    private void UpdateGrounded(object sender, Ground_Detection.EventArgsOnGroundedBroadCasted e)
    {
        // The broadcast only catches a missed landing and never moves the player into the air.
        if (e.isGrounded && state == State.IN_AIR)
        {
            state = State.GROUNDED;
        }
    }



    //--------------------
    // Animation Related Things
    //--------------------
    public float GetLeftRightVelocityPercent()
    {
        // Sideways speed as a fraction of blockSprintSpeed, and below that forward speed as a
        // fraction of maxSprintSpeed; for example, an x of 3 with a block sprint speed of 6 gives
        // 0.5, and moving left or back gives negative values.
        return inPlaneVelocity.x / blockSprintSpeed;
    }

    public float GetForwardBackwardPercent()
    {
        return inPlaneVelocity.y / maxSprintSpeed;
    }


    private void Jump()
    {
        rigidBody.velocity = new Vector3(rigidBody.velocity.x, jumpVelocity, rigidBody.velocity.z);
        // Set at once so a second press cannot jump before ground detection reports leaving; the
        // grounded broadcast can still set GROUNDED again if the ray keeps hitting.
        state = State.IN_AIR;
    }

    private void DodgeRoll()
    {
        if(movementMode == MovementMode.DODGING || state == State.IN_AIR) { return; }
        movementMode = MovementMode.DODGING;
        // This runs from a keyboard event, before Player_Input refreshes WASD in that frame, so it
        // holds the previous frame's keys; with no keys held the normalized vector is zero and the
        // roll has no speed.
        Vector3 velocity = transform.forward * input.WASD.y + transform.right * input.WASD.x;
        currentDodgeVelocity = dodgeSpeed * velocity.normalized;
        // The roll's velocity is pushed to the body first so the turn below faces the roll.
        rigidBody.velocity = currentDodgeVelocity;
        SetPlayerRotationToVelocity();
        OnStartDodgeRoll?.Invoke(this, EventArgs.Empty);
    }

    //----------------------
    //Basic Movement & Helper Functions
    //----------------------

    private void SetPlayerRotationToVelocity()
    {
        Vector3 normalizedVelocity = rigidBody.velocity;
        normalizedVelocity.y = 0;
        // Dropping y keeps the body upright while it faces its movement.
        transform.forward = normalizedVelocity.normalized;

        cameraFollowTarget.transform.rotation = Quaternion.Euler(verticalAngle, horizontalAngle, 0);
    }

    public void LockCameraHorizontalRotationToPlayerRotation()
    {
        // Taking the yaw from the body's facing keeps horizontalAngle in step, so strafing starts
        // from where the player looks.
        horizontalAngle = Quaternion.LookRotation(transform.forward, Vector3.up).eulerAngles.y;
        cameraFollowTarget.transform.rotation = Quaternion.Euler(verticalAngle, horizontalAngle, 0);
    }

    public void HorizontalCameraRotation()
    {
        // For example, mouse 0.5 × rotationSpeed 90 × step 0.02 turns by 0.9 degrees.
        horizontalAngle += input.mouseDeltaX * rotationSpeed * Time.deltaTime;
        cameraFollowTarget.transform.rotation = Quaternion.Euler(0, horizontalAngle, 0);

    }

    public void VerticalCameraRotation()
    {
        verticalAngle -= input.mouseDeltaY * rotationSpeed * Time.deltaTime;
        // Clamped on every step, so pitch stays between minVerticalAngle and maxVerticalAngle.
        verticalAngle = Mathf.Clamp(verticalAngle, minVerticalAngle, maxVerticalAngle);

        cameraFollowTarget.transform.rotation = Quaternion.Euler(verticalAngle, horizontalAngle, 0);

    }

    private void MoveForwardAndBackWards()
    {
        // This mode has no sideways input, so sideways speed always decays.
        DecellurateX();
        if (input.WASD.y == 0) DecellurateY();

        inPlaneVelocity += new Vector2(0, acceleration * input.WASD.y * Time.deltaTime);

        ClampAndApplyInPlaneVelocity();
    }
    private void MoveInPlane()
    {
        if (input.WASD.x == 0) DecellurateX();
        if (input.WASD.y == 0) DecellurateY();

        // For example, with acceleration 10, W and D held and a step of 0.02, 0.2 is added to both
        // axes.
        inPlaneVelocity += new Vector2(acceleration * input.WASD.x * Time.deltaTime, acceleration * input.WASD.y * Time.deltaTime);

        ClampAndApplyInPlaneVelocity();
    }


    public void Walk()
    {
        MoveForwardAndBackWards();
        // A and D turn the body instead of moving it sideways.
        transform.rotation *= Quaternion.Euler(0, input.WASD.x * rotationSpeed * Time.deltaTime, 0);

    }

    public void WalkAndStrafe()
    {
        MoveInPlane();
        // Uses the camera target's facing from the previous step, since HorizontalCameraRotation
        // runs after this in strafing mode.
        Vector3 camforward = cameraFollowTarget.transform.forward;
        camforward.y = 0;
        transform.forward = camforward;

    }

    private void ApplyInPlaneVelocity()
    {
        Vector3 vel = inPlaneVelocity.x * transform.right + inPlaneVelocity.y * transform.forward;
        // Keeps the Rigidbody's vertical velocity, so gravity and jumps are not cancelled.
        rigidBody.velocity = new Vector3(vel.x, rigidBody.velocity.y, vel.z);
    }

    private void ClampInPlaneVelocity()
    {
        // Each axis is clamped on its own, so a diagonal can reach about 1.41 times the limit; at
        // a limit of 5, (5, 5) has length 7.07.
        inPlaneVelocity.x = Mathf.Clamp(inPlaneVelocity.x, -currentMaxSpeed, currentMaxSpeed);
        inPlaneVelocity.y = Mathf.Clamp(inPlaneVelocity.y, -currentMaxSpeed, currentMaxSpeed);
    }


    public void DecellurateX()
    {
        // Below 0.2 the axis snaps to zero instead of stepping past it.
        float treshHold = 0.2f;
        if (Mathf.Abs(inPlaneVelocity.x) < treshHold)
            inPlaneVelocity.x = 0;
        else
        {
            // Braking on each axis scales with that axis's part of the normalized vector; at (3,
            // 4) the x part is 0.6, so acceleration 10 and a step of 0.02 remove 0.12.
            inPlaneVelocity.x += acceleration * Time.deltaTime * -inPlaneVelocity.normalized.x;
        }
    }
    public void DecellurateY()
    {
        float treshHold = 0.2f;
        if (Mathf.Abs(inPlaneVelocity.y) < treshHold)
            inPlaneVelocity.y = 0;
        else
        {
            inPlaneVelocity.y += acceleration * Time.deltaTime * -inPlaneVelocity.normalized.y;
        }
    }

    public void ClampAndApplyInPlaneVelocity()
    {
        ClampInPlaneVelocity();
        ApplyInPlaneVelocity();
    }






}
