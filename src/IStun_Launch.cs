/*
 * Knockback stun that takes an enemy off its NavMeshAgent and moves its transform by hand.
 * StartStun stores the agent's destination, disables the agent and starts from the given velocity.
 * Run applies gravity in the air or friction on the ground, then moves the enemy. EndStun
 * re-enables the agent and restores the stored destination.
 */
using UnityEngine;
using UnityEngine.AI;

public class IStun_Launch : IStun
{
    private Transform transform;
    private NavMeshAgent agent;
    private Ground_Detection groundDetection;
    private Vector3 destination;

    private const float GRAVITY = 9.8f;
    private Vector3 velocity;
    /// <summary>
    /// Subscribes to landing on every call; EndStun unsubscribes.
    /// </summary>
    public void StartStun(Transform transform, NavMeshAgent agent, Vector3 stunInputVector, Ground_Detection groundDetection){
        Debug.Log(transform.name + ": Stun Has Started");
        this.transform = transform;
        this.agent = agent;
        this.groundDetection = groundDetection;
        groundDetection.OnGroundedChangedToTrue += landed;
        destination = agent.destination;
        agent.enabled = false;

        velocity = stunInputVector;
    }

    public void EndStun(){
        groundDetection.OnGroundedChangedToTrue -= landed;
        agent.enabled = true;
        agent.SetDestination(destination);
    }

    public void Run(){
        if (!groundDetection.grounded)
        {
            ApplyGravity();  
        }else{
            ApplyFriction();
        } 

        ApplyVelocity();
    }

    private void ApplyVelocity(){

        Vector3 velocityPlane = velocity;
        velocityPlane.y = 0;
        // A hit within 1 unit along the horizontal velocity stops horizontal motion but keeps
        // vertical speed, so sliding stops at an obstacle while any fall continues.
        if(Physics.Raycast(transform.position, velocityPlane, 1)){
            velocity.z = 0;
            velocity.x = 0;
        }

        transform.position += velocity * Time.deltaTime;
    }

    private void ApplyGravity(){

        // Example: at 50 frames per second, each frame adds 9.8 × 0.02 = 0.196 units/s of downward
        // speed.
        velocity += Vector3.down * GRAVITY * Time.deltaTime;

    }

    private void landed(object sender, System.EventArgs e){
        velocity.y = 0;
    }

    private void ApplyFriction(){
        float FRICTION = 3;
        // Slows by 3 units/s each second and stops at zero.
        velocity = Vector3.MoveTowards(velocity, Vector3.zero, Time.deltaTime * FRICTION);
    }
}
