/*
 * Enemy that keeps its distance from the player between minRange and maxRange. Zone either walks
 * to the ideal-range point or stops and turns toward the player's predicted position. Then the
 * attack starts once, and the machine waits in Attacking until OnAttackEnd returns it to Zone.
 * base.Run refreshes the distance each frame for the range check and aiming.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class ICombat_Stop_And_Shoot : ICombat_BaseMachine, ICombat_State_Machine
{

    
    protected State state;

    public override void SetPlayer(Transform player){
        base.SetPlayer(player);
        attack.OnAttackEnd -= OnAttackEnd;
        attack.OnAttackEnd += OnAttackEnd;
        state = State.Zone;
    }

    public override void Run(){
        base.Run();
        switch(state){
            case State.Zone:
                Zone();
                break;

            case State.Move:
                Move();
                break;

            case State.Rotate:
                Rotate();
                break;

            case State.StartAttack:
                attack.StartAttack();
                state = State.Attacking;
                break;

            case State.Attacking:
                attack.Attack();
                break;
        }
    }

    private void Zone(){
        if (!checkIfPlayerIsInRange()){
            Vector3 idealPosition = CalculateIdealPosition();
            SetDestination(idealPosition);
            state = State.Move;
        }
        else{
            // ResetPath stops the agent, so it stands still while turning to aim.
            agent.ResetPath();
            state = State.Rotate;
        }
        
    }

    private void Move(){
        float SQUARE_THRESHOLD = 0.1f;
        if (GetSqrDistanceToDestination() < SQUARE_THRESHOLD){
            // Once within about 0.32 units, the enemy snaps onto the agent's destination, so the
            // next Zone check runs from the exact spot.
            transform.position = agent.destination;
            state = State.Zone;
        }
    }

    private void Rotate(){
        if(RotateTowardsPlayerFuturePosition()){
            state = State.StartAttack;
        }
    }

    private void OnAttackEnd(object sender, EventArgs e){
        state = State.Zone;
    }

    protected enum State{
        Zone,
        Move,
        Rotate,
        StartAttack,
        Attacking,
    }
}
