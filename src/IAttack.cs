/*
 * Declares the attack contract and two serializable records of attack setup. AttackStructListItem
 * carries the same fields as AttackStruct plus an ID, so an inspector list of items can become a
 * keyed collection of AttackStruct values.
 */
using System;

using UnityEngine;

[Serializable]
public struct AttackStructListItem
{
    /// <summary>
    /// Identifies the entry; AttackStruct drops this field because the collection key holds it.
    /// </summary>
    public PlayerAttack ID;
    public GameObject iAttackGameObject;
    public bool rigArms;
    public System.Collections.Generic.List<AnimationClip> animationList;
    public Smart_Locations.BodyLocations bodyLocation;
    public GameObject weaponGameObject;
    public Vector3 weaponPosition;
    public Vector3 weaponRotation;
}

/// <summary>
/// Exposes start and end events, setup from a fire point, two attack calls and a combo count.
/// </summary>
public interface IAttack
{
    event EventHandler OnAttackStart;
    event EventHandler OnAttackEnd;
    void Init(GameObject firePoint);
    void StartAttack();
    void Attack();
    int GetComboNumber();
}

/// <summary>
/// One attack's data as AttackDictionary_SO.Init copies it from an AttackStructListItem, keyed by its ID.
/// </summary>
[Serializable]
public struct AttackStruct
{
    public GameObject iAttackGameObject;
    public bool rigArms;
    public System.Collections.Generic.List<AnimationClip> animationList;
    public Smart_Locations.BodyLocations bodyLocation;
    public GameObject weaponGameObject;
    public Vector3 weaponPosition;
    public Vector3 weaponRotation;
}
