using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Stats")]
public class Stats : ScriptableObject
{
    public enum Stat{
        MaxHealth,
        Health,
        Strength,
        Dexterity,
        Constituion,
    }

    public Stat stat;

    [SerializeField] private List<StatStruct> globalStatsList;
    [SerializeField] private List<StatStruct> localStatsList;

    public Dictionary<Stat, float> globalStats;
    public Dictionary<Stat, float> localStats;

    /// <summary>
    /// globalStats and localStats are never created here, so they must be assigned before this
    /// runs.
    /// </summary>
    public void Initialize(){
        foreach(StatStruct statStruct in globalStatsList){
            // Add throws if a stat key appears twice in the same list.
            globalStats.Add(statStruct.statKey, statStruct.value);
        }

        foreach(StatStruct statStruct in localStatsList){
            localStats.Add(statStruct.statKey, statStruct.value);
        }
    }
}
