/*
 * Shared base for enemy combat behaviours. SetPlayer caches the player, its Smart_Locations, the
 * NavMeshAgent and the IAttack, and must run first. Run refreshes the vector and distance to the
 * player, which the range, ideal-position and aiming helpers read.
 */
using UnityEngine;
using UnityEngine.AI;

public class ICombat_BaseMachine : MonoBehaviour, ICombat_State_Machine
{
    [Header("Attack Setings")]
    [SerializeField] protected float idealRange;
    [SerializeField] private float minRange, maxRange;
    [Range(1, 10), SerializeField] protected float attackAngleThreshold;

    protected Transform player;
    protected Smart_Locations playerLocations;
    protected NavMeshAgent agent;
    private Vector3 destination;

    protected Vector3 playerPointingVector;
    protected float distanceToPlayer;
    protected IAttack attack;

    public virtual IAttack GetIAttack(){
        return attack;
    }

    public virtual void SetPlayer(Transform player){
        this.player = player;
        playerLocations = player.GetComponent<Smart_Locations>();
        agent = GetComponent<NavMeshAgent>();
        attack = GetComponent<IAttack>();
    }

    public virtual void Run(){
        playerPointingVector = player.position - transform.position;
        distanceToPlayer = playerPointingVector.magnitude;
    }

    protected bool checkIfPlayerIsInRange(){
        // The range check is inclusive: with minRange 3 and maxRange 8, any distance from 3
        // through 8 counts as in range.
        if (distanceToPlayer > maxRange || distanceToPlayer < minRange){
            return false;
        }
        return true;
    }

    protected Vector3 CalculateIdealPosition(){
        // This is the unit vector from the player toward this enemy. With the enemy 10 units east
        // and an idealRange of 4, the result lies 4 units east of the player. A distance of 0
        // makes the division give non-finite components.
        Vector3 playerPointingNormalized = -playerPointingVector / distanceToPlayer;
        return player.position + playerPointingNormalized * idealRange;
    }

    protected float GetSqrDistanceToDestination(){
        return (destination - transform.position).sqrMagnitude;
    }

    protected void SetDestination(Vector3 destination){
        float raycastDistance = 3f;
        // The stored destination is the point after validateWaypoint has adjusted it. This means
        // GetSqrDistanceToDestination measures against the point the agent was actually sent to.
        destination = Utility_NavMesh.validateWaypoint(transform.position, destination, raycastDistance, agent);
        this.destination = destination;
        agent.SetDestination(destination);
    }

    protected float RotateTowardsPlayer(Vector3 rotateTarget, float angularSpeed){
        Vector3 rotateVector = rotateTarget - transform.position;
        return Utility_VectorMotion.RotateTransformTowardsTarget(transform, rotateVector, angularSpeed, attackAngleThreshold);
    }
    
    protected bool RotateTowardsPlayerFuturePosition(){
        // Aims at the position Smart_Locations predicts for the current distance. distanceToPlayer
        // is the value from the last Run.
        if (RotateTowardsPlayer(playerLocations.GetFuturePosition(distanceToPlayer), agent.angularSpeed) < attackAngleThreshold){
            return true;
        }
        return false;
    }


}
