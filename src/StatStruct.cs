/*
 * Pairs a stat key with a float value, and defines PlayerAttack identifiers.
 */
using System;

[Serializable]
public struct StatStruct
{
    public Stats.Stat statKey;
    public float value;
}

public enum PlayerAttack
{
    CrossbowAttack = 0,
    ComboAttack = 1,
}
