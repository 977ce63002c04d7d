/*
 * Publishes the two scene cameras assigned in the inspector as static properties during Awake, so
 * attacks can switch between follow and aiming views without holding their own references.
 */
using UnityEngine;

public class Camera_Ref : MonoBehaviour
{
    public enum PlayerCameras
    {
        FOLLOW,
        AIMING
    }
    public static GameObject Follow_Camera { get; private set; }
    public static GameObject Aiming_Camera { get; private set; }

    [SerializeField] private GameObject followCamera;
    [SerializeField] private GameObject AimingCamera;

    private void Awake()
    {
        Follow_Camera = followCamera;
        Aiming_Camera = AimingCamera;
    }
}
