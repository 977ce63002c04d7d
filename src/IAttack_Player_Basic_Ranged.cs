/*
 * Adapts the shared ranged attack to the player. Init receives the weapon's fire point and looks
 * up player components in parents and the static cameras. If the right mouse button is already
 * held, it switches to the aiming camera at once. It also subscribes to click and blocking events,
 * and OnDestroy undoes those subscriptions and restores the follow camera. A left click fires only
 * when grounded and strafing. Each projectile flies along the fire point's forward direction and
 * is destroyed after its lifetime.
 */
using System;
using UnityEngine;

public class IAttack_Player_Basic_Ranged : IAttack_Basic_Ranged, IAttack
{
    private Ground_Detection groundDetector;
    private Player_Controller playerController;
    private Player_Input input;
    private GameObject followCamera;
    private GameObject aimingCamera;

    public override void Init(GameObject firePoint)
    {
        this.firePoint = firePoint.transform;
        input = GetComponentInParent<Player_Input>();
        groundDetector = GetComponentInParent<Ground_Detection>();
        playerController = GetComponentInParent<Player_Controller>();
        followCamera = Camera_Ref.Follow_Camera;
        aimingCamera = Camera_Ref.Aiming_Camera;
        if (input.mouseRightButtonDown)
        {
            followCamera.SetActive(false);
            aimingCamera.SetActive(true);
        }
        input.OnLeftClickDown += OnLeftMouseClick;
        // The controller's blocking events serve as aim start and end, toggling which camera is
        // active.
        playerController.OnStartBlocking += OnStartAiming;
        playerController.OnEndBlocking += OnEndAiming;
    }

    private void OnDestroy()
    {
        input.OnLeftClickDown -= OnLeftMouseClick;
        playerController.OnStartBlocking -= OnStartAiming;
        playerController.OnEndBlocking -= OnEndAiming;
        followCamera.SetActive(true);
        aimingCamera.SetActive(false);
    }
    public override void Attack()
    {
        playerController.MovementMode_Strafing();
    }

    private void OnLeftMouseClick(object sender, EventArgs e)
    {
        if (groundDetector.grounded && playerController.movementMode == Player_Controller.MovementMode.STRAFING)
        {
            StartAttack();
        }

    }

    protected override void LaunchProjectile()
    {
        GameObject projectileTemp = Instantiate(projectile, firePoint.position, Quaternion.identity);
        projectileTemp.GetComponent<IProjectile>().SetUp(firePoint.forward);
        Destroy(projectileTemp, lifeTime);
    }

    void OnStartAiming(object sender, EventArgs e)
    {
        followCamera.SetActive(false);
        aimingCamera.SetActive(true);
    }
    void OnEndAiming(object sender, EventArgs e)
    {
        followCamera.SetActive(true);
        aimingCamera.SetActive(false);
    }
}
