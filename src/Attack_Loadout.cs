/*
 * Keeps the player's two weapons: one equipped, attached at its body location with a live attack
 * holder, and one stored. Start builds both from the shared attack dictionary, then listens for
 * the X key. Each press runs a swap coroutine. It raises OnWeaponSwap, tears down the current
 * attack holder and waits half the swap delay. It then exchanges the equipped and stored weapons
 * and their IDs, repositions both, waits the other half and spawns the new attack holder. The
 * swappingWeapons flag blocks another swap until the coroutine finishes.
 */
using System.Collections;
using UnityEngine;

public class Attack_Loadout : MonoBehaviour
{
    private GameObject equipedWeapon;
    private GameObject equipedIAttackHolder;
    private PlayerAttack equipedAttackID;

    private GameObject storedWeapon;
    private PlayerAttack storedWeaponAttackID;
    private GameObject storediAttackHolder;

    /// <summary>
    /// Total swap time in seconds, split into two equal waits, so 1 gives 0.5 s before the exchange
    /// and 0.5 s before the new attack spawns.
    /// </summary>
    [SerializeField] float swapDelay;

    /// <summary>
    /// Set when a swap starts and cleared only at the end of the coroutine, so key presses in
    /// between are ignored.
    /// </summary>
    private bool swappingWeapons;

    /// <summary>
    /// Raised at the very start of a swap, before the old attack holder is destroyed.
    /// </summary>
    public event System.EventHandler OnWeaponSwap;

    private void Start()
    {

        // Order matters: the first call fills the equipped slot and spawns its attack holder, and
        // the second fills the stored slot.
        SetUpWeapon(PlayerAttack.ComboAttack);
        SetUpWeapon(PlayerAttack.CrossbowAttack);

        GetComponent<Player_Input>().OnXKeyDown += OnXKeyDown;
    }
    void OnXKeyDown(object sender, System.EventArgs e)
    {
        if (!swappingWeapons)
        {
            swappingWeapons = true;
            StartCoroutine(SwapWeapon());
        }
    }
    IEnumerator SwapWeapon()
    {
        OnWeaponSwap?.Invoke(this, System.EventArgs.Empty);
        // The old holder's listeners are removed while it is still the controller's current
        // attack, before SpawnIAttack replaces it.
        DespawnIAttack(GetComponent<Player_Controller>());
        yield return new WaitForSeconds(swapDelay / 2);


        // Temporary copies let the equipped and stored slots trade contents without losing the
        // stored values.
        GameObject swappingGO = storedWeapon;
        PlayerAttack swappingAttackID = storedWeaponAttackID;

        storedWeapon = equipedWeapon;
        // Moves the old equipped weapon into storage and records its ID as the stored one.
        SetPosotionOfStoredWeapon(equipedWeapon, equipedAttackID);

        equipedWeapon = swappingGO;
        equipedAttackID = swappingAttackID;
        AttackStruct attackStruct = Attack_SO_HOLDER.instance.KingAttacks.iAttackDictionary[swappingAttackID];
        Transform bodyLocation = GetComponent<Smart_Locations>().bodyLocations[attackStruct.bodyLocation];
        SetPositionOfEquipedWeapon(swappingGO, attackStruct, bodyLocation);

        yield return new WaitForSeconds(swapDelay / 2);

        // Runs only after the second wait, once the weapon already sits at its equipped body
        // location.
        swappingGO.GetComponent<Weapon_Storage>().TurnOnBehaviors();

        // SpawnIAttack reads equipedWeapon, so that slot must already hold the swapped-in weapon
        // at this point.
        equipedIAttackHolder = SpawnIAttack(GetComponent<Player_Controller>(), attackStruct);
        swappingWeapons = false;
    }
    private void SetUpWeapon(PlayerAttack attackID)
    {
        AttackStruct attackStruct = Attack_SO_HOLDER.instance.KingAttacks.iAttackDictionary[attackID];
        Transform bodyLocation = GetComponent<Smart_Locations>().bodyLocations[attackStruct.bodyLocation];
        // Empty slots decide where the weapon goes; a call with both slots filled only logs a
        // warning and spawns nothing.
        if (equipedWeapon == null)
        {
            equipedWeapon = SpawnWeaponGraphic(attackStruct, bodyLocation);
            equipedAttackID = attackID;
            equipedIAttackHolder = SpawnIAttack(GetComponent<Player_Controller>(), attackStruct);
        }
        else if (storedWeapon == null)
        {
            // The weapon is spawned at its equipped pose first and then moved into storage
            // straight away.
            storedWeapon = SpawnWeaponGraphic(attackStruct, bodyLocation);
            SetPosotionOfStoredWeapon(storedWeapon, attackID);
        }
        else
        {
            Debug.LogWarning("More than 2 weapons attempted to be equiped, Not yet implemented");
        }

    }

    private void SetPosotionOfStoredWeapon(GameObject go, PlayerAttack attackID)
    {
        storedWeapon.GetComponent<Weapon_Storage>().StoreWeapon(GetComponent<Smart_Locations>());
        storedWeaponAttackID = attackID;
    }

    private GameObject SpawnWeaponGraphic(AttackStruct attackStruct, Transform bodyLocation)
    {


        // Instantiated without a parent; SetPositionOfEquipedWeapon then parents it to the body
        // location.
        GameObject weapon = Instantiate(attackStruct.weaponGameObject);
        SetPositionOfEquipedWeapon(weapon, attackStruct, bodyLocation);

        return weapon;
    }

    private void SetPositionOfEquipedWeapon(GameObject go, AttackStruct attackStruct, Transform bodyLocation)
    {
        // The world rotation is the body location's rotation times the configured Euler offset.
        // After parenting, weaponPosition is set as a local offset from that body location.
        go.transform.rotation = bodyLocation.rotation * Quaternion.Euler(attackStruct.weaponRotation);
        go.transform.parent = bodyLocation;
        go.transform.localPosition = attackStruct.weaponPosition;
    }

    private GameObject SpawnIAttack(Player_Controller pc, AttackStruct attackStruct)
    {
        // The holder is parented to the player, so its components can reach player components
        // through GetComponentInParent.
        GameObject newIAttackHolder = Instantiate(attackStruct.iAttackGameObject, transform.position, Quaternion.identity);
        newIAttackHolder.transform.parent = transform;
        IAttack iAttack = newIAttackHolder.GetComponent<IAttack>();
        // currentAttack must be assigned before both SetAttackListeners calls, because they
        // subscribe to it.
        pc.currentAttack = iAttack;
        pc.SetAttackListeners();
        GetComponent<Player_Animator>().SetAttackListeners();
        GetComponent<Player_Animator>().SetRigArms(attackStruct.rigArms);
        // Passes the equipped weapon's first child as the fire point, so the weapon prefab needs
        // at least one child.
        iAttack.Init(equipedWeapon.transform.GetChild(0).gameObject);
        return newIAttackHolder;
    }

    private void DespawnIAttack(Player_Controller pc)
    {
        pc.CancelAttack();
        pc.RemoveAttackListeners();
        GetComponent<Player_Animator>().RemoveAttackListeners();
        Debug.Log(equipedIAttackHolder.name + "is being destroyed");
        Destroy(equipedIAttackHolder);
        equipedIAttackHolder = null;

    }
    //Switches Attacks not prefabs
    private void ChangeWeapon()
    {
        switch (equipedAttackID)
        {
            case PlayerAttack.CrossbowAttack:
                ApplyAttackStructToPlayer(PlayerAttack.ComboAttack);
                equipedAttackID = PlayerAttack.ComboAttack;
                break;
            case PlayerAttack.ComboAttack:
                ApplyAttackStructToPlayer(PlayerAttack.CrossbowAttack);
                equipedAttackID = PlayerAttack.CrossbowAttack;
                break;
            default:
                ApplyAttackStructToPlayer(PlayerAttack.CrossbowAttack);
                equipedAttackID = PlayerAttack.CrossbowAttack;
                break;

        }
        Debug.Log("Changed Attack to: " + equipedAttackID.ToString());

    }


    private void ApplyAttackStructToPlayer(PlayerAttack attackID)
    {
        Player_Controller pc = GetComponent<Player_Controller>();
        if (equipedIAttackHolder != null)
        {

            DespawnIAttack(pc);

            Destroy(equipedIAttackHolder);
        }
        if (equipedWeapon != null)
        {
            Destroy(equipedWeapon);
        }
        AttackStruct attackStruct = Attack_SO_HOLDER.instance.KingAttacks.iAttackDictionary[attackID];
        Transform bodyLocation = GetComponent<Smart_Locations>().bodyLocations[attackStruct.bodyLocation];
        equipedWeapon = SpawnWeaponGraphic(attackStruct, bodyLocation);
        equipedIAttackHolder = SpawnIAttack(pc, attackStruct);
    }


}
