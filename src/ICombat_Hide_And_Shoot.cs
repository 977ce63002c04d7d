/*
 * Burrowing enemy that cycles through hiding, aiming, surfacing to attack, and moving to a new
 * spot. Hide sinks it by hidingDepth and hides its health bar. Rotate waits until it faces the
 * player's predicted position with the player in range. StartAttack raises it to the surface and
 * fires, and OnAttackEnd re-enables the agent and sends it a random hidingRange away, where Move
 * starts the next burrow. Run calls base.Run first so the range and aim checks use the current
 * distance.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class ICombat_Hide_And_Shoot : ICombat_BaseMachine, ICombat_State_Machine
{
    private State state;

    [Header("Hide Settings")]
    [SerializeField] private float hidingRange, hidingDepth, burrowSpeed, unBurrowSpeed;

    private float targetDepth;
    private float surfaceDepth;

    private HealthBar healthBar;

    public override void SetPlayer(Transform player){
        base.SetPlayer(player);
        attack.OnAttackEnd -= OnAttackEnd;
        attack.OnAttackEnd += OnAttackEnd;

        state = State.Hide;
        surfaceDepth = transform.position.y;
        // Example: standing at y 2 with a hidingDepth of 1.5 gives a target depth of y 0.5.
        targetDepth = transform.position.y - hidingDepth;
        // The agent stays off until OnAttackEnd. While it is off, only Hide and StartAttack move
        // the transform, and they set its position directly.
        agent.enabled = false;
        healthBar = GetComponentInChildren<HealthBar>();
    }

    public override void Run(){
        base.Run();
        switch(state){
            case State.Hide:
                Hide();
                break;
            
            case State.Rotate:
                Rotate();
                break;
            
            case State.StartAttack:
                StartAttack();
                break;
            
            case State.Attacking:
                attack.Attack();
                break;
            
            case State.Run:
                Move();
                break;
        }
    }

    private void Hide(){
        transform.position += Vector3.down * Time.deltaTime * burrowSpeed;

        // Any overshoot past targetDepth in the last frame is snapped back, so the burrow ends at
        // exactly that depth.
        if (transform.position.y < targetDepth){
            transform.position = new Vector3(transform.position.x, targetDepth, transform.position.z);
            
            if (healthBar != null){
                healthBar.gameObject.SetActive(false);
            }

            state = State.Rotate;
        }
    }


    private void Rotate(){
        if(RotateTowardsPlayerFuturePosition() && checkIfPlayerIsInRange()){
            state = State.StartAttack;
        }
    }

    private void StartAttack(){
        // Only the turning matters here, so the enemy keeps tracking the player while rising. Any
        // state change from Rotate would set StartAttack, which is already the state.
        Rotate();

        transform.position += Vector3.up * Time.deltaTime * unBurrowSpeed;

        if (transform.position.y > surfaceDepth){
            transform.position = new Vector3(transform.position.x, surfaceDepth, transform.position.z);
            attack.StartAttack();

            if (healthBar != null){
                healthBar.gameObject.SetActive(true);
            }

            state = State.Attacking;
        }

        

    }

    private void OnAttackEnd(object sender, EventArgs e){
        agent.enabled = true;
        SetRandomDestination();
        state = State.Run;
    }

    private void SetRandomDestination(){
        Vector3 randomInPlaneDirection = Utility_VectorMotion.GetRandomInPlaneDirection();
        Vector3 randomDestination = transform.position + randomInPlaneDirection * hidingRange;
        SetDestination(randomDestination);
    }

    private void Move(){

        float SQUARE_THRESHOLD = 0.1f;
        // Arrival within about 0.32 units ends the run. Both depths are recomputed from the
        // current height, so the next burrow is measured from where the enemy now stands.
        if (GetSqrDistanceToDestination() < SQUARE_THRESHOLD){
            surfaceDepth = transform.position.y;
            targetDepth = transform.position.y - hidingDepth;

            state = State.Hide;
            agent.enabled = false;
        }
    }
    private enum State{
        Hide,
        Rotate,
        StartAttack,
        Attacking,
        Run,
    }
}
