/*
 * Animates the skeletal mage from its NavMeshAgent and attack. Start subscribes to the attack's
 * start and end events and to the death event of the first ColliderHealth among its children.
 * Update sends the agent's current speed as a fraction of its maximum, so moving at half of
 * agent.speed sets 0.5.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class SkeletalMageAnimationController : MonoBehaviour
{

    private NavMeshAgent agent;
    private Animator anim;
    private IAttack attack;
    private float speedPercent;
    private const string TRIGGER_ATTACK = "Attack Trigger";
    private const string TRIGGER_DEATH = "Attack Trigger";
    private const string SPEED_PERCENT = "Speed Percent";
    // Start is called before the first frame update
    void Start()
    {

        attack = GetComponent<IAttack>();
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        attack.OnAttackStart += OnAttackStart;
        attack.OnAttackEnd += OnAttackEnd;
        GetComponentInChildren<ColliderHealth>().OnEnemyDeath += OnDeathStart;
    }

    // Update is called once per frame
    void Update()
    {
        speedPercent = agent.velocity.magnitude / agent.speed;
        anim.SetFloat(SPEED_PERCENT, speedPercent);
    }

    void OnAttackStart(object sender, EventArgs e)
    {
        anim.SetTrigger(TRIGGER_ATTACK);
    }
    void OnAttackEnd(object sender, EventArgs e)
    {

    }

    void OnDeathStart(object sender, EventArgs e)
    {
        anim.SetTrigger(TRIGGER_ATTACK);
    }


}
