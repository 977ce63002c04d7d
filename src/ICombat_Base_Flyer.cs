/*
 * Flying enemy that circles the player through waypoints, then heads for the player and attacks.
 * SetPlayer starts it in Circle with a random circle time. Circle steps through the player's
 * attackPositions until that time has passed, Approach chases the player's position, and
 * StartAttack fires once. Attack then calls attack.Attack each frame until OnAttackEnd sends it
 * back to circling from the far side.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
public class ICombat_Base_Flyer : ICombat_BaseMachine, ICombat_State_Machine
{
    [Header("Circle Settings")]
    [SerializeField] private float circleRadius;
    [SerializeField] private float circleTimeMax, circleTimeMin;
    private float timer, currentCircleTime;
    private int currentPlayerLocationTarget;
    private State state;

    public override void SetPlayer(Transform player){
        base.SetPlayer(player);

        currentPlayerLocationTarget = 0;
        state = State.Circle;
        SetNextCircleWayPoint();

        // Removing the handler before adding it keeps a single subscription when SetPlayer runs
        // again for a new target.
        attack.OnAttackEnd -= OnAttackEnd;
        attack.OnAttackEnd += OnAttackEnd;
        currentCircleTime = UnityEngine.Random.Range(circleTimeMin, circleTimeMax);
    }

    public override void Run(){
        switch(state){
            case State.Circle:
                Circle();
                break;

            case State.Approach:
                Approach();
                break;

            case State.StartAttack:
                StartAttack();
                break;
            
            
            case State.Attack:
                attack.Attack();
                break;
        }
    }

    private void SetNextCircleWayPoint(){
        currentPlayerLocationTarget++;
        // The index wraps: with 8 positions, index 7 steps to 0. The first waypoint is index 1,
        // because the counter is incremented before it is used.
        currentPlayerLocationTarget %= playerLocations.attackPositions.Length;

        // Each waypoint is placed around where the player stands at the moment it is picked.
        Vector3 wayPoint = player.position + circleRadius * playerLocations.attackPositions[currentPlayerLocationTarget].direction;
        SetDestination(wayPoint);
    }

    private void Circle(){
        timer += Time.deltaTime;
        if (timer > currentCircleTime){
            state = State.Approach;
        }

        float SQUARE_THRESHOLD = 0.1f;
        // Within about 0.32 units (the square root of 0.1) of the waypoint, the next waypoint is
        // chosen.
        if (GetSqrDistanceToDestination() < SQUARE_THRESHOLD){
            SetNextCircleWayPoint();
        }
    }

    private void Approach(){
        Vector3 attackLocation = player.position;

        // The destination is reset to the player's position every frame, so the flyer tracks a
        // moving player until it is within about 0.32 units.
        SetDestination(attackLocation);

        float distanceToAttackLocationSq = GetSqrDistanceToDestination();

        float SQUARE_THRESHOLD = 0.1f;

        if (distanceToAttackLocationSq < SQUARE_THRESHOLD){
            state = State.StartAttack;
        }
    }

    private void StartAttack(){
        attack.StartAttack();
        state = State.Attack;
    }

    private void OnAttackEnd(object sender, EventArgs e){
        state = State.Circle;
        // Adding half the count jumps to the opposite side. With 8 positions at index 2 this gives
        // 6, and SetNextCircleWayPoint then moves it to 7.
        currentPlayerLocationTarget += playerLocations.attackPositions.Length/2;
        SetNextCircleWayPoint();
        currentCircleTime = UnityEngine.Random.Range(circleTimeMin, circleTimeMax);
        timer = 0;
    }

    private enum State{
        Circle,
        Approach,
        StartAttack,
        Attack,
    }
}
