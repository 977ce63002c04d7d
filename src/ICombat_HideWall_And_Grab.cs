/*
 * Combat behaviour that sends its agent toward the closest navmesh edge reported by
 * Utility_NavMesh.FindClosestEdge. state begins at FindWall, the enum's first value, because
 * SetPlayer leaves it unset, so Run repeats that search every frame.
 */
using UnityEngine;
using UnityEngine.AI;

public class ICombat_HideWall_And_Grab : ICombat_BaseMachine, ICombat_State_Machine
{
    private Vector3 wallNormal;

    private State state;
    public override void SetPlayer(Transform player){
        base.SetPlayer(player);
    }
    public override void Run(){
        switch(state){
            case State.FindWall:
                FindWall();
                break;
            
            case State.Move:
                break;
            
            case State.HideInWall:
                break;

            case State.WaitAndAmbush:
                break;

            case State.Grab:
                break;

            case State.AttackAndHold:
                break;

            case State.Run:
                break;
        }
    }

    private void FindWall(){
        Vector3 closestEdgePosition = Utility_NavMesh.FindClosestEdge(transform.position, agent);
        // The agent is called directly rather than through SetDestination, so waypoint validation
        // and the base class's stored destination are skipped.
        agent.SetDestination(closestEdgePosition);
    }

    private void Move(){

    }

    private enum State{
        FindWall,
        Move,
        HideInWall,
        WaitAndAmbush,
        Grab,
        AttackAndHold,
        Run,
    }
}
