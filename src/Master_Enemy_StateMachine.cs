using UnityEngine;
using UnityEngine.AI;
[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(ICombat_State_Machine))]
[RequireComponent(typeof(Ground_Detection))]
public class Master_Enemy_StateMachine : MonoBehaviour
{

    //Components
    public GameObject target;
    private NavMeshAgent agent;
    [SerializeField] private LayerMask walkMask;

    [SerializeField] private State state;

    //Patrol Settings
    [Header("Patrol Settings")]
    [SerializeField] private float radius;
    [SerializeField] private float speed;

    //Behaviours
    [Header("AttackType")]
    private ICombat_State_Machine attackStateMachine;
    private Patrol_State patrolMachine;
    private ColliderHealth health;
    private IStun stun;
    private Vector3 patrolDestination;

    public State GetState(){
        return state;
    }
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        // The patrol gets this agent and mask at Start, so changing radius later has no effect.
        patrolMachine = new Patrol_State(radius, transform, walkMask, agent);
        stun = new IStun_Launch();
        attackStateMachine = GetComponent<ICombat_State_Machine>();
        health = GetComponent<ColliderHealth>();
        GetComponent<StunHandler>().OnStunStarted += OnStunStarted;
        GetComponent<StunHandler>().OnStunEnded += OnStunEnded;
    }

    void Update()
    {
        switch (state)
        {
            case State.Patrol:
                patrolMachine.Run();
                // Kept so the patrol's path can be given back to the agent when a fight ends.
                patrolDestination = agent.destination;
                break;

            case State.Fight:
                attackStateMachine.Run();
                break;

            case State.Stunned:
                stun.Run();
                break;
        }

    }

    private void OnTriggerEnter(Collider other) {
        // Already fighting: other triggers are ignored so the current target is kept.
        if (state == State.Fight){
            return;
        }
        Debug.Log("Targeting " + other.name);
        // Targets the collider's parent, the player root, or the collider's own object if it has none.
        target = (other.transform.parent != null ? other.transform.parent : other.transform).gameObject;
        attackStateMachine.SetPlayer(target.transform);
        // While stunned the stun runs on and ends in Fight with this target.
        if (state != State.Stunned)
        {
            state = State.Fight;
        }
    }

    private void OnTriggerExit(Collider other){
        Debug.Log("Lost Target " + other.name);
        // Any trigger leaving drops the target, even if it is not the current target; while
        // stunned the stun runs on and ends in Patrol. A fight may have left the agent off and
        // sent it elsewhere, so it is turned on and sent back along the patrol's path.
        if (state != State.Stunned)
        {
            state = State.Patrol;
            agent.enabled = true;
            agent.SetDestination(patrolDestination);
        }
        target = null;
    }

    /// <summary>
    /// Stun takes over from any state until OnStunEnded.
    /// </summary>
    private void OnStunStarted(object sender, StunHandler.EventArgsOnStunnedStarted e){
        state = State.Stunned;
        
        stun.StartStun(transform, agent, e.stunMoveVector, GetComponent<Ground_Detection>());
    }

    private void OnStunEnded(object sender, System.EventArgs e)
    {
        stun.EndStun();
        // A stun ends in Fight when there is a target, else back on patrol.
        state = target != null ? State.Fight : State.Patrol;
        agent.enabled = true;
    }

    public enum State
    {
        Patrol,
        Fight,
        Stunned,
    }
}
