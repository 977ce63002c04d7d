/*
 * Pairs a body-location key with a Transform as one serializable entry.
 */
using UnityEngine;

[System.Serializable]
public struct BodyLocationsStruct
{
    public Smart_Locations.BodyLocations originKey;
    public Transform transform;
}
