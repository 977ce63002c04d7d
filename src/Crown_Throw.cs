/*
 * Registers with Player_Input for its configured key; each press spawns a crown throw effect that
 * follows the player and is destroyed when its path follower reports the end of the path.
 */
using UnityEngine;

public class Crown_Throw : MonoBehaviour, IAbility
{
    [SerializeField] private GameObject CrownThrowEffect;
    [SerializeField] private KeyCode key;
    private void Start()
    {
        GetComponent<Player_Input>().SetIAbilityKey(key, this);
    }

    public void OnKeyPressed(object sender, System.EventArgs e)
    {
        GameObject crownThrow = Instantiate(CrownThrowEffect, transform.position, transform.rotation);
        crownThrow.GetComponentInChildren<Crown_Path_Follow_And_Return>().OnEndOfPathReached += OnAffectEnded;
        crownThrow.GetComponent<FollowTarget>().target = transform;

    }

    void OnAffectEnded(object sender, System.EventArgs e)
    {
        // The sender sits on a child of the spawned effect, so its parent is the instantiated
        // root.
        Destroy((sender as MonoBehaviour).gameObject.transform.parent.gameObject);
    }
}
