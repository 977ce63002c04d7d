using System;
using UnityEngine;

/// <summary>
/// Starts a stun with a launch vector and ends it stunTime later.
/// </summary>
public class StunHandler : MonoBehaviour
{
    public class EventArgsOnStunnedStarted : EventArgs
    {
        public Vector3 stunMoveVector;
    }

    public event EventHandler<EventArgsOnStunnedStarted> OnStunStarted;
    public event EventHandler OnStunEnded;

    [SerializeField] private float stunTime;

    public void Stun(Vector3 stunMoveVector)
    {
        EventArgsOnStunnedStarted args = new EventArgsOnStunnedStarted();
        args.stunMoveVector = stunMoveVector;
        OnStunStarted?.Invoke(this, args);
        Invoke("EndStun", stunTime);
    }

    private void EndStun()
    {
        OnStunEnded?.Invoke(this, EventArgs.Empty);
    }
}
