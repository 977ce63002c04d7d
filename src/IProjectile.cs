/*
 * Declares a projectile that receives a forward direction vector through SetUp.
 */
using UnityEngine;

public interface IProjectile
{
    void SetUp(Vector3 forward);
}
