/*
 * Provides a lazily created singleton: the first read of instance loads the Attack_SO_Holder
 * prefab from Resources, instantiates it and initializes its attack dictionary once, and later
 * reads return that same object.
 */
using UnityEngine;

public class Attack_SO_HOLDER : MonoBehaviour
{
    public AttackDictionary_SO KingAttacks;

    private static Attack_SO_HOLDER _instance;
    public static Attack_SO_HOLDER instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (Instantiate(Resources.Load("Attack_SO_Holder")) as GameObject).GetComponent<Attack_SO_HOLDER>();
                _instance.KingAttacks.Init();
                return _instance;
            }
            else
            {
                return _instance;
            }
        }

    }

}
