/*
 * Enemy that chases to a point near the player, turns to face the player, attacks, and goes back
 * to chasing when the attack raises OnAttackEnd. The serialized attackPosition picks the chase
 * point: toward this enemy's side of the player, in front, behind, or on a side chosen at random
 * on each SetPlayer.
 */
using System;
using UnityEngine;

public class ICombat_Stop_And_Attack : ICombat_BaseMachine, ICombat_State_Machine
{
    [SerializeField] private AttackPosition attackPosition;
    private State state;
    private const int LEFT = 0;
    private const int RIGHT = 1;
    private int side;

    public override void SetPlayer(Transform player){
        base.SetPlayer(player);

        attack.OnAttackEnd -= OnAttackEnd;
        attack.OnAttackEnd += OnAttackEnd;

        // With int arguments, Random.Range excludes the maximum, so side is 0 (LEFT) or 1 (RIGHT).
        side = UnityEngine.Random.Range(0, 2);
        state = State.Chase;
    }

    public override void Run(){
        switch(state){
            case State.Chase:
                Chase();
                break;
            
            case State.RotateAndAttack:
                RotateAndAttack();
                break;

            case State.StartAttack:
                StartAttack();
                break;

            case State.AttackWait:
                attack.Attack();
                break;
        }
    }

    private Vector3 getPlayerAttackPosition(){
        switch(attackPosition){
            case AttackPosition.None:
                // The point stops one unit short of idealRange. With an idealRange of 3, the
                // offset is 2 times the direction Smart_Locations returns.
                return player.position + (idealRange - 1) * playerLocations.getPlayerPointingDirection(transform.position);

            case AttackPosition.Front:
                return player.position + (idealRange - 1) * playerLocations.getDirectionFront();

            case AttackPosition.Back:
                return player.position + (idealRange - 1) * playerLocations.getDirectionBack();

            case AttackPosition.Side:
                return side == LEFT ? player.position + (idealRange - 1) * playerLocations.getDirectionLeft() : player.position + (idealRange - 1) * playerLocations.getDirectionRight();

            default:
                return player.position;
        }
    }

    private void Chase(){

        // The point is recomputed every frame, so the chase follows the player's movement.
        Vector3 chaseDest = getPlayerAttackPosition();

        SetDestination(chaseDest);

        float distanceToAttackLocationSq = GetSqrDistanceToDestination();

        // 0.2 squared units is about 0.45 units.
        float SQUARE_THRESHOLD = 0.2f;

        if (distanceToAttackLocationSq < SQUARE_THRESHOLD){
            state = State.RotateAndAttack;
        }
        
    }

    private void RotateAndAttack(){

        // Here the enemy faces the player's current position, not a predicted one.
        if(RotateTowardsPlayer(player.position, agent.angularSpeed) < attackAngleThreshold){
            state = State.StartAttack;
        }
    }

    private void StartAttack(){
        attack.StartAttack();

        state = State.AttackWait;
    }

    private void OnAttackEnd(object sender, EventArgs e){
        // Going straight back to Chase restarts the approach with no pause between attacks.
        state = State.Chase;
    }

    private enum AttackPosition{
        None,
        Front,
        Back,
        Side,
    }

    private enum State{
        Chase,
        RotateAndAttack,
        StartAttack,
        AttackWait,
    }
}
