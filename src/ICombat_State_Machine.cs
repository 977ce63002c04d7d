/*
 * Declares a combat state machine that takes a player Transform, exposes an IAttack and has Run.
 */
using UnityEngine;

public interface ICombat_State_Machine
{
    public void SetPlayer(Transform player);
    public IAttack GetIAttack();
    public void Run();
}
