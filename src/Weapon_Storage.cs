using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts a weapon away on the body and turns its behaviours off until it is back in hand.
/// </summary>
public class Weapon_Storage : MonoBehaviour
{
    [SerializeField] private Smart_Locations.BodyLocations storedLocation = Smart_Locations.BodyLocations.Back;
    [SerializeField] private Vector3 storedPosition;
    [SerializeField] private Vector3 storedRotation;
    [SerializeField] private List<Behaviour> behaviours = new List<Behaviour>();

    public void StoreWeapon(Smart_Locations locations)
    {
        Transform bodyLocation = locations.bodyLocations[storedLocation];
        // Set as Attack_Loadout sets an equipped weapon: rotation before parenting, position after.
        transform.rotation = bodyLocation.rotation * Quaternion.Euler(storedRotation);
        transform.parent = bodyLocation;
        transform.localPosition = storedPosition;
        foreach (Behaviour behaviour in behaviours)
        {
            behaviour.enabled = false;
        }
    }

    public void TurnOnBehaviors()
    {
        foreach (Behaviour behaviour in behaviours)
        {
            behaviour.enabled = true;
        }
    }
}
