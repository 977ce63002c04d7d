/*
 * Detects whether the object stands on ground by casting a short downward ray against a layer mask
 * on every physics step. A change in that result raises one event for landing and another for
 * leaving the ground. If broadcasting is enabled, the current value is also sent on a timer so
 * that listeners can resynchronise.
 */
using UnityEngine;
using System;
public class Ground_Detection : MonoBehaviour
{
    public class EventArgsOnGroundedBroadCasted : EventArgs
    {
        public bool isGrounded;
    }
    [SerializeField] private LayerMask groundMask;
    [Range(0, 1)]
    [SerializeField] private float groundDetectionDistance;
    [SerializeField] private bool broadCastGrounded = true;
    [Range(0, 5)]
    [SerializeField] private float groundedUpdateBroadCastRate;
    private float groundedTimer;


    public event EventHandler OnGroundedChangedToTrue;
    public event EventHandler OnGroundedChangedToFalse;
    public event EventHandler<EventArgsOnGroundedBroadCasted> OnGroundedBroadCasted;
    /// <summary>
    /// Shown in the Inspector through its backing field, but only this class changes it.
    /// </summary>
    [field: SerializeField] public bool grounded { get; private set; }

    private void Update()
    {
        if (broadCastGrounded)
        {
            groundedTimer += Time.deltaTime;
            // The comparison is strict, so a rate of 0 broadcasts on every frame.
            if (groundedTimer > groundedUpdateBroadCastRate)
            {
                groundedTimer = 0;
                EventArgsOnGroundedBroadCasted args = new EventArgsOnGroundedBroadCasted();
                args.isGrounded = grounded;
                OnGroundedBroadCasted?.Invoke(this, args);
            }
        }
    }

    private void ChangeGroundedToTrue()
    {
        grounded = true;
        OnGroundedChangedToTrue?.Invoke(this, EventArgs.Empty);
    }

    private void ChangeGroundedToFalse()
    {
        grounded = false;
        OnGroundedChangedToFalse?.Invoke(this, EventArgs.Empty);
    }

    private void FixedUpdate()
    {
        RaycastHit hit;
        // The ray starts 1 - d above the object and is 1 long, so it reaches d below it; with d =
        // 0.2 it starts 0.8 up and ends 0.2 down.
        if (Physics.Raycast(transform.position + Vector3.up * (1 - groundDetectionDistance), Vector3.down, out hit, 1, groundMask))
        {
                // Events fire only when the result changes, not on every step that agrees with the
                // last one.
                if (!grounded)
                {
                ChangeGroundedToTrue();
                }
        }
        else
        {
            if (grounded)
            {
                ChangeGroundedToFalse();
            }
        }


    }


}
