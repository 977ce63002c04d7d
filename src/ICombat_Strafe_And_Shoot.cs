/*
 * Enemy that walks to its ideal-range point every frame. With the player in range, it also turns
 * its body by hand toward the player's predicted position and fires whenever it is aimed and no
 * attack is running. StartAttack returns straight to Zone, and the attacking flag, cleared by
 * OnAttackEnd, holds off the next attack until the current one ends.
 */
using System;
using UnityEngine;

public class ICombat_Strafe_And_Shoot : ICombat_BaseMachine
{
    private bool attacking;
    private float agentAngularSpeed;

    private State state;
    public override void SetPlayer(Transform player){
        base.SetPlayer(player);

        attack.OnAttackEnd -= OnAttackEnd;
        attack.OnAttackEnd += OnAttackEnd;

        // Saves the agent's turning speed and zeroes it so the body can face the player while it
        // walks; a speed an earlier engagement left at zero is not saved over the real one.
        if (agent.angularSpeed != 0)
        {
            agentAngularSpeed = agent.angularSpeed;
        }
        agent.angularSpeed = 0;

        state = State.Zone;
    }

    public override void Run(){
        base.Run();
        switch(state){
            case State.Zone:
                Zone();
                break;

            case State.StartAttack:
                StartAttack();
                break;
        }
    }

    private void Zone(){
        bool playerDetected = checkIfPlayerIsInRange();

        Vector3 idealPosition = CalculateIdealPosition();

        SetDestination(idealPosition);

        if(playerDetected){

            Rotate();
        }
        else{
            // Out of range the saved speed is restored, so the agent turns along its path as
            // usual.
            agent.angularSpeed = agentAngularSpeed;
        }
    }

    private void Rotate(){
        agent.angularSpeed = 0;

        // The manual turn uses the saved agent speed, so the body turns as fast as the agent
        // itself would.
        if(RotateTowardsPlayer(playerLocations.GetFuturePosition(distanceToPlayer), agentAngularSpeed) < attackAngleThreshold && !attacking){
            state = State.StartAttack;
        }
    }

    private void StartAttack(){
        attack.StartAttack();
        attacking = true;
        state = State.Zone;
    }

    private void OnAttackEnd(object sender, EventArgs e){
        attacking = false;
    }

    private enum State{
        Zone,
        StartAttack,
    }
}
