/*
 * Declares a stun that StartStun begins with a transform, NavMeshAgent, input vector and
 * Ground_Detection.
 */
using UnityEngine;
using UnityEngine.AI;

public interface IStun
{
    public void StartStun(Transform transform, NavMeshAgent agent, Vector3 stunInputVector, Ground_Detection groundDetection);
    public void EndStun();
    public void Run();
}
