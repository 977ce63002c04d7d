/*
 * Builds a lookup of attack setups keyed by ID from an inspector-edited list, copying each entry's
 * fields into a new AttackStruct. iAttackDictionary stays null until Init runs, so Init must be
 * called before any lookup.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName="AttackDictionary")]
public class AttackDictionary_SO : ScriptableObject
{

    [SerializeField] private List<AttackStructListItem> Attacks = new List<AttackStructListItem>();

    public Dictionary<PlayerAttack, AttackStruct> iAttackDictionary;

    public void Init(){
        iAttackDictionary = new Dictionary<PlayerAttack, AttackStruct>();
        Debug.Log("Attack Disctionary Built");

        foreach(AttackStructListItem attack in Attacks){
            AttackStruct atk = new AttackStruct();
            atk.iAttackGameObject = attack.iAttackGameObject;
            atk.rigArms = attack.rigArms;
            atk.animationList = attack.animationList;
            atk.bodyLocation = attack.bodyLocation;
            atk.weaponGameObject = attack.weaponGameObject;
            atk.weaponPosition = attack.weaponPosition;
            atk.weaponRotation = attack.weaponRotation;

            // Dictionary.Add throws on a repeated ID, so each ID may appear only once in the list;
            // calling Init again starts over from a new dictionary.
            iAttackDictionary.Add(attack.ID, atk);
        }
    }

   
}
