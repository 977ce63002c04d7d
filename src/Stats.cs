/*
 * Stat asset holding two inspector lists of stat/value pairs, which Initialize turns into the
 * globalStats and localStats dictionaries. Both dictionaries stay null until Initialize runs.
 */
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
    /// Builds globalStats and localStats from scratch from the two lists.
    /// </summary>
    public void Initialize(){
        globalStats = new Dictionary<Stat, float>();
        localStats = new Dictionary<Stat, float>();
        foreach(StatStruct statStruct in globalStatsList){
            // Add throws on a repeated statKey, so each stat may appear only once in each list.
            globalStats.Add(statStruct.statKey, statStruct.value);
        }

        foreach(StatStruct statStruct in localStatsList){
            localStats.Add(statStruct.statKey, statStruct.value);
        }
    }
}
