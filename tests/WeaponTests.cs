/*
 * Weapon and enemy tests in the Sewer scene, covering melee combo steps, crossbow aiming and
 * firing, weapon swapping, the crown effect, projectile hits and enemy health. Tests hold an enemy
 * still, place the player at an offset from it, drive keys for counted frames, then read health,
 * animator values and private fields through Field. Crossbow tests press X and run 60 frames
 * before aiming so the swap has finished.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Animations.Rigging;
using Xunit;
using static Play;

public class WeaponTests
{
    /// <summary>
    /// Reads a GameObject field of the Attack_Loadout by name; the tests pass equipedWeapon or
    /// storedWeapon.
    /// </summary>
    private static GameObject Equipped(string field) => Field<GameObject>(Player.GetComponent<Attack_Loadout>(), field);

    [Fact]
    public void Job6_ComboStepsDamageAndResets()
    {
        Load();
        GameObject mage = StillEnemy("Mage");
        // The player stands 1.5 units on the -z side of the still mage, facing it.
        PlacePlayer(mage.transform.position - new Vector3(0, 0, 1.5f));
        IAttack combo = Controller.currentAttack;
        Frames(1, KeyCode.Mouse0);
        Assert.Equal(Player_Controller.MovementMode.ATTACKING, Controller.movementMode);
        Assert.True(PlayerAnimator.GetBool("Attack"));
        // Thirteen more frames with the button held land the first hit, which takes 10 health and
        // leaves the mage at 20.
        Frames(13, KeyCode.Mouse0);
        Assert.Equal(20, Health(mage));
        Frames(12, KeyCode.Mouse0);
        Assert.Equal(1, combo.GetComboNumber());
        Assert.Equal(1, PlayerAnimator.GetInteger("Combo Number"));
        // With the button still held the second step follows and hits for 10 more; 26 idle frames
        // then reset the combo and the movement mode.
        Frames(26, KeyCode.Mouse0);
        Assert.Equal(2, combo.GetComboNumber());
        Assert.Equal(10, Health(mage));
        Frames(26);
        Assert.Equal(0, combo.GetComboNumber());
        Assert.Equal(Player_Controller.MovementMode.FORWARDANDBACKWARD, Controller.movementMode);
    }

    [Fact]
    public void ComboResetsAfterComboResetTimeWithoutAClick()
    {
        Load();
        IAttack combo = Controller.currentAttack;
        Frames(1, KeyCode.Mouse0);
        // Each click followed by 30 idle frames advances the combo by one. After the second step,
        // 51 idle frames are enough for the reset.
        Frames(30);
        Assert.Equal(1, combo.GetComboNumber());
        Frames(1, KeyCode.Mouse0);
        Frames(30);
        Assert.Equal(2, combo.GetComboNumber());
        Frames(51);
        Assert.Equal(0, combo.GetComboNumber());
    }

    [Fact]
    public void Job7_CrossbowAimsAndShootsABolt()
    {
        Load();
        Frames(1, KeyCode.X);
        Frames(60);
        Frames(5, KeyCode.Mouse1);
        Assert.True(Camera_Ref.Aiming_Camera.activeSelf);
        Assert.False(Camera_Ref.Follow_Camera.activeSelf);
        // The reticle is the weapon's second child, and its first child is what is shown while
        // aiming.
        Assert.True(Equipped("equipedWeapon").transform.GetChild(1).GetChild(0).gameObject.activeSelf);
        Frames(1, KeyCode.Mouse1, KeyCode.Mouse0);
        Frames(12, KeyCode.Mouse1);
        // Twelve frames after the click no bolt is in flight yet; it appears within the next five.
        Assert.Equal(0, Flying());
        Frames(5, KeyCode.Mouse1);
        Simple_Projectile bolt = UnityEngine.Object.FindObjectsOfType<Simple_Projectile>().Single();
        Transform firePoint = Equipped("equipedWeapon").transform.GetChild(0);
        // The bolt leaves from the weapon's first child at 20 units per second along that point's
        // forward.
        Assert.Equal(firePoint.forward * 20, bolt.GetComponent<Rigidbody>().velocity);
        Assert.Equal(Player_Controller.MovementMode.ATTACKING, Controller.movementMode);
        Frames(15, KeyCode.Mouse1);
        // Once the shot ends, aiming still held drops the mode back to strafing. One frame after
        // release the follow camera returns.
        Assert.Equal(Player_Controller.MovementMode.STRAFING, Controller.movementMode);
        Frames(1);
        Assert.True(Camera_Ref.Follow_Camera.activeSelf);
        Assert.False(Camera_Ref.Aiming_Camera.activeSelf);
    }

    [Fact]
    public void Job8_SwapMovesTheWeaponsAndTheAttack()
    {
        Load();
        Smart_Locations locations = Player.GetComponent<Smart_Locations>();
        GameObject sword = Equipped("equipedWeapon"), crossbow = Equipped("storedWeapon");
        IAttack combo = Controller.currentAttack;
        Frames(1, KeyCode.X);
        Assert.True(PlayerAnimator.GetBool("Swap Weapon"));
        Assert.Null(Player.GetComponentInChildren<IAttack_Player_Melee_Combo>());
        // At 25 frames the weapons have changed places, but the crossbow's reticle and the ranged
        // attack only arrive at 50.
        Frames(25);
        Assert.Equal(locations.bodyLocations[Smart_Locations.BodyLocations.Back], sword.transform.parent);
        Assert.Equal(locations.bodyLocations[Smart_Locations.BodyLocations.RightHand], crossbow.transform.parent);
        Assert.False(crossbow.GetComponentInChildren<Look_At_Camera>().enabled);
        Assert.Null(Player.GetComponentInChildren<IAttack_Player_Basic_Ranged>());
        Frames(25);
        Assert.True(crossbow.GetComponentInChildren<Look_At_Camera>().enabled);
        Assert.NotNull(Player.GetComponentInChildren<IAttack_Player_Basic_Ranged>());
        Assert.False(Player.GetComponentInChildren<RigBuilder>().enabled);

        // The destroyed attack keeps no listener of the animator.
        Delegate onStart = Field<Delegate>(combo, "OnAttackStart");
        // A null delegate means no subscribers, and the empty array stands in for it.
        Assert.DoesNotContain(onStart?.GetInvocationList() ?? new Delegate[0], d => d.Target is Player_Animator);

        Frames(1, KeyCode.X);
        Frames(50);
        Assert.Equal(sword, Equipped("equipedWeapon"));
        Assert.Equal(locations.bodyLocations[Smart_Locations.BodyLocations.Back], crossbow.transform.parent);
        Assert.NotNull(Player.GetComponentInChildren<IAttack_Player_Melee_Combo>());
        Assert.True(Player.GetComponentInChildren<RigBuilder>().enabled);
    }

    [Fact]
    public void Job9_CrownFollowsThePlayerAlongItsPathAndIsRemoved()
    {
        Load();
        Frames(1, KeyCode.Alpha1);
        FollowTarget effect = UnityEngine.Object.FindObjectsOfType<FollowTarget>().Single();
        Transform crown = effect.GetComponentInChildren<Crown_Path_Follow_And_Return>().transform;
        Frames(58, KeyCode.W);
        Assert.Equal(Player.transform.position, effect.transform.position);
        Assert.InRange(crown.position.z - Player.transform.position.z, 5f, 5.5f);
        Quaternion turn = crown.rotation;
        Frames(1);
        Assert.NotEqual(turn.eulerAngles, crown.rotation.eulerAngles);
        // The spin is about the crown's own up, on top of the path's rotation.
        Crown_Path_Follow_And_Return follow = crown.GetComponent<Crown_Path_Follow_And_Return>();
        Quaternion onPath = Field<PathCreation.PathCreator>(follow, "pathCreator").path.GetRotationAtDistance(Field<float>(follow, "distanceTravelled"), PathCreation.EndOfPathInstruction.Stop);
        // Right-multiplying by the spin turns about the crown's local up after the path rotation.
        // The path lookup stops at the path's end instead of looping.
        Vector3 spun = onPath * Quaternion.AngleAxis(Field<float>(follow, "rotationAngle"), Vector3.up) * Vector3.forward;
        Assert.InRange(Vector3.Angle(spun, crown.forward), 0f, 0.1f);
        Frames(60);
        // Unity's overloaded == reports a destroyed object as null, so this checks that the effect
        // was destroyed within 60 frames.
        Assert.True(effect == null);
    }

    [Fact]
    public void Job10_BoltSticksAndDamagesOnceShotBouncesCrownDamagesOnEntry()
    {
        Load();
        GameObject mage = StillEnemy("Mage");
        PlacePlayer(mage.transform.position - new Vector3(0, 0, 4));
        Frames(1, KeyCode.X);
        Frames(60);
        Frames(5, KeyCode.Mouse1);
        Frames(1, KeyCode.Mouse1, KeyCode.Mouse0);
        Frames(30, KeyCode.Mouse1);
        Simple_Projectile bolt = UnityEngine.Object.FindObjectsOfType<Simple_Projectile>().Single(p => p.gameObject.layer == Scenes.PLAYER_PROJECTILE);
        Assert.True(bolt.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("Hurtbox", bolt.transform.parent.name);
        Assert.Equal(20, Health(mage));
        // The stuck bolt is parented to the hurtbox, so moving the mage one unit right carries the
        // bolt with it and keeps the same offset.
        Vector3 offset = bolt.transform.position - mage.transform.position;
        mage.transform.position += Vector3.right;
        Assert.Equal(offset, bolt.transform.position - mage.transform.position);

        // The mage's own projectile prefab is spawned one unit up and two ahead of the player and
        // sent along -z toward it.
        GameObject shot = UnityEngine.Object.Instantiate(Field<GameObject>(mage.GetComponent<IAttack_Basic_Ranged>(), "projectile"), Player.transform.position + new Vector3(0, 1, 2), Quaternion.identity);
        shot.GetComponent<IProjectile>().SetUp(Vector3.back);
        Frames(10);
        // Ten frames later the shot is expected to use gravity, which is the bounce named in the
        // test.
        Assert.True(shot.GetComponent<Rigidbody>().useGravity);

        PlacePlayer(mage.transform.position + new Vector3(-1.5f, 0, -3));
        // From 1.5 units left of the mage and 3 units in front of it, the crown reaches the mage,
        // and one more hit of 10 takes it from 20 to 10.
        Frames(1, KeyCode.Alpha1);
        Frames(60);
        Assert.Equal(10, Health(mage));
    }

    [Fact]
    public void Job11_DamageMovesTheBarAndDeathRemovesTheEnemy()
    {
        Load();
        GameObject mage = StillEnemy("Mage");
        ColliderHealth health = mage.GetComponentInChildren<ColliderHealth>();
        Transform bar = mage.GetComponentInChildren<HealthBar>().transform;
        float percent = 1;
        int deaths = 0;
        health.OnDamageTaken += (s, e) => percent = e.healthPercent;
        health.OnEnemyDeath += (s, e) => deaths++;
        // Health is counted in whole numbers: 10.9 damage takes the mage from 30 to 20. The
        // percent is then 20/30, about 0.667, and the bar's fill child scales to match.
        health.Damage(10.9f, Vector3.forward);
        Frames(1);
        Assert.Equal(20f / 30, percent, 3);
        Assert.Equal(20f / 30, bar.GetChild(0).localScale.x, 3);
        Assert.Equal((Camera_Ref.Follow_Camera.transform.position - bar.position).normalized, bar.forward);
        health.Damage(25, Vector3.forward);
        // The 25 damage kills the mage, and the later 5 must not raise a second death event.
        health.Damage(5, Vector3.forward);
        Assert.Equal(1, deaths);
        Assert.Equal(0, bar.GetChild(0).localScale.x);
        // Removal comes 100 frames after the death: the mage still exists after 99 frames and is
        // gone after one more.
        Frames(99);
        Assert.False(mage == null);
        Frames(1);
        Assert.True(mage == null);
    }

    [Fact]
    public void Job12_ReticleTurnsToItsCameraAndHidesWhileItIsOff()
    {
        Load();
        // Before any swap, the crossbow on the back holds the only Look_At_Camera in the scene,
        // and its visible child starts hidden.
        Assert.False(UnityEngine.Object.FindObjectsOfType<Look_At_Camera>().Single().transform.GetChild(0).gameObject.activeSelf);
        Frames(1, KeyCode.X);
        Frames(60);
        Transform reticle = Equipped("equipedWeapon").transform.GetChild(1);
        Assert.False(reticle.GetChild(0).gameObject.activeSelf);
        Frames(3, KeyCode.Mouse1);
        // Three frames of aiming show the reticle facing the aiming camera; two frames after
        // release hide it again.
        Assert.True(reticle.GetChild(0).gameObject.activeSelf);
        Assert.Equal((Camera_Ref.Aiming_Camera.transform.position - reticle.position).normalized, reticle.forward);
        Frames(2);
        Assert.False(reticle.GetChild(0).gameObject.activeSelf);
    }
}
