using UnityEngine;

/// <summary>
/// One direction around the body, rewritten each frame by Smart_Locations.
/// </summary>
[System.Serializable]
public struct AttackPosition
{
    public Vector3 direction;
}
