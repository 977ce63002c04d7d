using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Simple patrol state machine: pick a random reachable point near the spawn, walk there, idle,
/// repeat. Call Run once per frame.
/// </summary>
public class Patrol_State
{
    public string debugMessage;
    private enum State
    {
        MOVINGTOWAYPOINT, IDLE, CHANGINGWAYPOINT
    }
    private LayerMask walkingMask;
    private NavMeshAgent agent;
    private float radius;
    private Transform transform;
    private float idleTime;
    private float idleTimer;
    private State state;
    private Vector3 waypoint;
    private Vector3 startingPosition;
    public Patrol_State(float radius, Transform transform, LayerMask walkingMask, NavMeshAgent agent)
    {
        debugMessage = "";
        // Starting in CHANGINGWAYPOINT makes the first Run pick a destination straight away.
        this.state = State.CHANGINGWAYPOINT;
        // Captured once, so every waypoint stays within radius of the spawn point, not of the
        // current position.
        startingPosition = transform.position;
        idleTime = 3f;
        this.radius = radius;
        this.walkingMask = walkingMask;
        this.transform = transform;
        this.agent = agent;
    }

    ///<summary>
    ///Runs all the functionality for the enemies patrolling
    ///</summary>
    public void Run()
    {
        switch (state)
        {
            default:
                break;
            case State.MOVINGTOWAYPOINT:
                CheckDestination();
                break;
            case State.IDLE:
                Wait();
                break;
            case State.CHANGINGWAYPOINT:
                ChangeWaypoint();
                break;
        }
    }

    /// <summary>
    /// Sits and waits at a waypoint for a certain amount of time to simulate the enemy taking in its surroundings.
    /// </summary>
    private void Wait()
    {
        // Accumulates frame time, so idleTime is in seconds whatever the frame rate.
        idleTimer += Time.deltaTime;
        if (idleTimer > idleTime)
        {
            state = State.CHANGINGWAYPOINT;
            idleTimer = 0;
        }
    }

    /// <summary>
    /// Checks if the destination is within a certain range
    /// </summary>
    private void CheckDestination()
    {
        // Squared distance avoids a square root; 0.1 squared units is roughly 0.32 units of real
        // distance.
        if((waypoint - transform.position).sqrMagnitude < 0.1f)
        {
            // Snaps onto the waypoint so the enemy idles at the exact point rather than just short
            // of it.
            transform.position = waypoint;
            state = State.IDLE;
        }

    }

    /// <summary>
    /// Changes the enemies current waypoint to a random waypoint within the specified radius
    /// </summary>
    private void ChangeWaypoint()
    {
        // The offset is a square of side 2 * radius around the start, not a circle; with radius 5
        // the corners lie about 7.07 units away.
        Vector2 randomPoint = new Vector2(startingPosition.x + Random.Range(-radius, radius), startingPosition.z + Random.Range(-radius, radius));
        waypoint = Utility_NavMesh.getPointOnHorizontalPlane(randomPoint, walkingMask);
        float heightTolerance = 3f;
        // Heights differing from the current position by more than 3 units are passed to
        // validateWaypoint as the tolerance.
        waypoint = Utility_NavMesh.validateWaypoint(transform.position, waypoint, heightTolerance, agent);

        agent.SetDestination(waypoint);
        state = State.MOVINGTOWAYPOINT;
    }
}
