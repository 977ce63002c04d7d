// The example's stand-in for Unity's scene and prefab files: builds in code what MainMenu, LoadingScene and
// Sewer hold, with empty objects where art would be.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Animations.Rigging;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VFX;
using PathCreation;

public static class Scenes
{
    /// <summary>
    /// These are both GameObject layers and bit positions for masks. For example, 1 &lt;&lt; ENEMY
    /// is 1024 and 1 &lt;&lt; GROUND is 256.
    /// </summary>
    public const int GROUND = 8, PLAYER = 9, ENEMY = 10, DETECTION = 11, PLAYER_PROJECTILE = 12, ENEMY_PROJECTILE = 13;
    /// <summary>
    /// The seed is reset each time Sewer is built, so every load plays the same random choices.
    /// </summary>
    public const int SEED = 7;

    /// <summary>The enemies Sewer placed, in the order of the status line; a killed one compares equal to null.</summary>
    public static readonly List<GameObject> Enemies = new List<GameObject>();
    public static GameObject Player { get; private set; }
    public static GameObject AimingCamera { get; private set; }

    /// <summary>
    /// The scene names are Loader.Scene enum names and must match the names passed to LoadScene.
    /// </summary>
    public static void Register()
    {
        SceneManager.RegisterScene(Loader.Scene.MainMenu.ToString(), BuildMainMenu);
        SceneManager.RegisterScene(Loader.Scene.LoadingScene.ToString(), () => new GameObject("LoaderCallBack").AddComponent<Loader_CallBack>());
        SceneManager.RegisterScene(Loader.Scene.Sewer.ToString(), BuildSewer);
    }

    /// <summary>
    /// A child takes its parent's layer when it is created. PlayerBody and Hurtbox change theirs
    /// afterwards.
    /// </summary>
    private static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name) { layer = parent.layer };
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    private static GameObject At(string name, Vector3 position, int layer = 0)
    {
        GameObject go = new GameObject(name) { layer = layer };
        go.transform.position = position;
        return go;
    }

    private static void BuildMainMenu()
    {
        GameObject menu = new GameObject("MainMenu");
        Button play = Child(menu, "Play", Vector3.zero).AddComponent<Button>();
        Button quit = Child(menu, "Quit", Vector3.zero).AddComponent<Button>();
        Inspector.Set(menu.AddComponent<Main_Menu_UI>(), "playButton", play, "quitButton", quit);
    }

    private static void BuildSewer()
    {
        // The seed must be set before any of the scene's scripts draw from Random.
        UnityEngine.Random.InitState(SEED);
        // The DETECTION layer ignores every layer except PLAYER, itself included. The enemies'
        // detection triggers therefore meet only the player's body.
        for (int layer = 0; layer < 32; layer++)
        {
            Physics.IgnoreLayerCollision(DETECTION, layer, layer != PLAYER);
        }
        // Player projectiles pass through the player and all projectiles. Enemy projectiles pass
        // through enemies and through each other.
        Physics.IgnoreLayerCollision(PLAYER_PROJECTILE, PLAYER);
        Physics.IgnoreLayerCollision(PLAYER_PROJECTILE, PLAYER_PROJECTILE);
        Physics.IgnoreLayerCollision(PLAYER_PROJECTILE, ENEMY_PROJECTILE);
        Physics.IgnoreLayerCollision(ENEMY_PROJECTILE, ENEMY);
        Physics.IgnoreLayerCollision(ENEMY_PROJECTILE, ENEMY_PROJECTILE);

        // The box spans -1 to 0 in height, so its top is at y = 0. It is 120 wide, reaching ±60,
        // which is wider than the ±50 walkable area.
        BoxCollider floor = At("Floor", Vector3.zero, GROUND).AddComponent<BoxCollider>();
        floor.center = new Vector3(0, -0.5f, 0);
        floor.size = new Vector3(120, 1, 120);
        // The walkable height of 0 matches the floor's top.
        NavMesh.SetWalkableArea(-50, 50, -50, 50, 0);

        Resources.Register("Attack_SO_Holder", BuildAttackHolder());
        Player = BuildPlayer();
        // Child 0 is CameraTarget because BuildPlayer creates it before any other child.
        GameObject cameraTarget = Player.transform.GetChild(0).gameObject;
        GameObject followCamera = Child(cameraTarget, "FollowCamera", new Vector3(0, 0.5f, -4));
        AimingCamera = Child(cameraTarget, "AimingCamera", new Vector3(0.6f, 0.3f, -1.5f));
        // The aiming camera starts inactive, and the status line reads activeSelf to show AIMING
        // or FOLLOW.
        AimingCamera.SetActive(false);
        Inspector.Set(new GameObject("Camera_Ref").AddComponent<Camera_Ref>(), "followCamera", followCamera, "AimingCamera", AimingCamera);

        // The list is cleared so that reloading Sewer does not keep the last run's enemies.
        Enemies.Clear();
        GameObject mage = BuildEnemy("Mage", new Vector3(0, 0, 25), RangedAttack);
        mage.AddComponent<Animator>();
        mage.AddComponent<SkeletalMageAnimationController>();
        Combat<ICombat_Stop_And_Shoot>(mage);
        GameObject strafer = BuildEnemy("Strafer", new Vector3(25, 0, 25), go => Inspector.Set(RangedAttack<IAttack_ShotGun>(go), "numOfProjectiles", 5, "MaxSpreadAngle", 10f));
        Combat<ICombat_Strafe_And_Shoot>(strafer);
        GameObject burrower = BuildEnemy("Burrower", new Vector3(25, 0, 0), RangedAttack);
        Inspector.Set(Combat<ICombat_Hide_And_Shoot>(burrower), "hidingRange", 5f, "hidingDepth", 2f, "burrowSpeed", 2f, "unBurrowSpeed", 2f);
        GameObject brute = BuildEnemy("Brute", new Vector3(25, 0, -25), RangedAttack);
        Inspector.Set(Combat<ICombat_Stop_And_Attack>(brute), "attackPosition", 1);
        // The flyer's body is above the player's head, so it can reach the player's position.
        GameObject flyer = BuildEnemy("Flyer", new Vector3(0, 0, -25), RangedAttack);
        // Child 1 is the Hurtbox, since FirePoint is child 0. Its box now spans 2.1 to 3.1 in
        // height, clear of the player's 0 to 2 body.
        BoxCollider flyerBody = flyer.transform.GetChild(1).GetComponent<BoxCollider>();
        flyerBody.center = new Vector3(0, 2.6f, 0);
        flyerBody.size = Vector3.one;
        Inspector.Set(Combat<ICombat_Base_Flyer>(flyer), "circleRadius", 4f, "circleTimeMin", 1.5f, "circleTimeMax", 3f);
        GameObject wallHider = BuildEnemy("WallHider", new Vector3(-25, 0, 0), RangedAttack);
        Combat<ICombat_HideWall_And_Grab>(wallHider);
    }

    private static GameObject BuildPlayer()
    {
        GameObject player = At("Player", Vector3.zero);
        player.AddComponent<Rigidbody>();
        player.AddComponent<Player_Input>();
        GameObject cameraTarget = Child(player, "CameraTarget", new Vector3(0, 1.6f, 0));
        // Field names must match the serialized fields exactly as spelled. The player starts with
        // ComboAttack equipped.
        Inspector.Set(player.AddComponent<Player_Controller>(),
            "acceleration", 10f, "maxWalkSpeed", 3f, "maxSprintSpeed", 6f, "blockWalkingSpeed", 2f, "blockSprintSpeed", 4f,
            "jumpVelocity", 5f, "dodgeSpeed", 8f, "dodgeCooldown", 0.5f, "attack", PlayerAttack.ComboAttack,
            "cameraFollowTarget", cameraTarget, "rotationSpeed", 90f, "maxVerticalAngle", 60f, "minVerticalAngle", -30f);
        GroundDetection(player);

        List<BodyLocationsStruct> locations = new List<BodyLocationsStruct>();
        // Each spot is taken by the enum's int value. The array needs one entry per BodyLocations
        // value, in order, or indexing throws.
        Vector3[] spots = { new Vector3(0, 1, 1), new Vector3(0, 1.4f, -0.3f), new Vector3(0, 1.8f, 0), new Vector3(0, 1.3f, 0),
            new Vector3(0.4f, 1.1f, 0.3f), new Vector3(-0.4f, 1.1f, 0.3f), new Vector3(0.4f, 1.1f, 0.5f), new Vector3(-0.2f, 0, 0), new Vector3(0.2f, 0, 0) };
        foreach (Smart_Locations.BodyLocations location in Enum.GetValues(typeof(Smart_Locations.BodyLocations)))
        {
            locations.Add(new BodyLocationsStruct { originKey = location, transform = Child(player, location.ToString(), spots[(int)location]).transform });
        }
        Inspector.Set(player.AddComponent<Smart_Locations>(), "BodyLocationsList", locations, "numerOfDirecitons", 8);

        GameObject model = Child(player, "Model", Vector3.zero);
        model.AddComponent<Animator>();
        model.AddComponent<RigBuilder>();
        model.AddComponent<Rig>();
        player.AddComponent<Player_Animator>();
        Inspector.Set(player.AddComponent<Attack_Loadout>(), "swapDelay", 1f);
        Inspector.Set(player.AddComponent<Crown_Throw>(), "CrownThrowEffect", BuildCrownEffect(), "key", KeyCode.Alpha1);
        // The attack mask 1 << ENEMY means this attack hits only enemy hurtboxes.
        Inspector.Set(player.AddComponent<IAttack_Player_Basic_Melee>(),
            "state", Player_Controller.State.IN_AIR, "movementMode1", Player_Controller.MovementMode.FORWARDANDBACKWARD,
            "movementMode2", Player_Controller.MovementMode.STRAFING, "attackMask", 1 << ENEMY, "range", 3f, "duration", 0.4f,
            "attackEffect", Effect("AirSlash"));

        GameObject body = Child(player, "PlayerBody", Vector3.zero);
        // PlayerBody is the only object on the PLAYER layer, so it is the only thing the detection
        // triggers can see.
        body.layer = PLAYER;
        BoxCollider collider = body.AddComponent<BoxCollider>();
        collider.center = new Vector3(0, 1, 0);
        collider.size = new Vector3(0.6f, 2, 0.6f);
        return player;
    }

    /// <summary>
    /// Only the GROUND layer counts as ground.
    /// </summary>
    private static void GroundDetection(GameObject go) =>
        Inspector.Set(go.AddComponent<Ground_Detection>(), "groundMask", 1 << GROUND, "groundDetectionDistance", 0.2f, "groundedUpdateBroadCastRate", 0.5f);

    private static GameObject Effect(string name)
    {
        GameObject effect = new GameObject(name);
        effect.AddComponent<VisualEffect>();
        return Engine.MakePrefab(effect);
    }

    private static GameObject BuildCrownEffect()
    {
        GameObject root = new GameObject("CrownThrow");
        root.AddComponent<FollowTarget>();
        PathCreator path = Child(root, "CrownPath", Vector3.zero).AddComponent<PathCreator>();
        // The path is closed: it starts and ends at (0, 1, 0.5) and reaches 5.5 ahead. Each of its
        // four segments is about 2.92 long, about 11.66 in total. At speed 5 the throw takes about
        // 2.3 s, and Stop leaves the crown back at the start.
        path.points = new[] { new Vector3(0, 1, 0.5f), new Vector3(1.5f, 1, 3), new Vector3(0, 1, 5.5f), new Vector3(-1.5f, 1, 3), new Vector3(0, 1, 0.5f) };
        Crown_Path_Follow_And_Return crown = Child(root, "Crown", Vector3.zero).AddComponent<Crown_Path_Follow_And_Return>();
        Inspector.Set(crown, "speed", 5f, "rotationSpeed", 360f, "pathCreator", path, "endOfPathInstruction", EndOfPathInstruction.Stop);
        // On the PLAYER_PROJECTILE layer the crown ignores the player. It is a trigger with a
        // kinematic Rigidbody, so it is moved only by its path.
        crown.gameObject.layer = PLAYER_PROJECTILE;
        SphereCollider hit = crown.gameObject.AddComponent<SphereCollider>();
        hit.isTrigger = true;
        hit.radius = 0.3f;
        crown.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        Inspector.Set(crown.gameObject.AddComponent<ColliderDamage>(), "damage", 10f);
        return Engine.MakePrefab(root);
    }

    /// <summary>
    /// The collider's own GameObject becomes the projectile prefab. It has no gravity and lives for
    /// 3 s.
    /// </summary>
    private static GameObject Projectile(string name, int layer, float speed, Collider collider, int collisionType, float damage)
    {
        GameObject projectile = collider.gameObject;
        projectile.name = name;
        projectile.layer = layer;
        projectile.AddComponent<Rigidbody>().useGravity = false;
        Inspector.Set(projectile.AddComponent<Simple_Projectile>(), "speed", speed, "projectileLifetime", 3f);
        Inspector.Set(projectile.AddComponent<ColliderDamage>(), "collisionType", collisionType, "damage", damage);
        return Engine.MakePrefab(projectile);
    }

    private static GameObject Weapon(string name, Vector3 firePoint, Vector3 storedPosition, Vector3 storedRotation, params Behaviour[] behaviours)
    {
        GameObject weapon = new GameObject(name);
        Child(weapon, name + "FirePoint", firePoint);
        Inspector.Set(weapon.AddComponent<Weapon_Storage>(), "storedPosition", storedPosition, "storedRotation", storedRotation, "behaviours", behaviours);
        return weapon;
    }

    private static GameObject BuildAttackHolder()
    {
        GameObject combo = new GameObject("ComboAttack");
        // The three swings differ only in arc, at 0, 60 and -60 degrees. Each applies 10 damage
        // halfway through its 0.5 s.
        object[] swing(float arcAngle) => new object[] { "duration", 0.5f, "damage", 10f, "applyDamagePercent", 0.5f, "arcAngle", arcAngle,
            "attackEffectOffset", new Vector3(0, 1, 1), "hitBoxDimensions", new Vector3(2, 2, 2), "hitboxDistance", 1f, "hitMask", 1 << ENEMY };
        Inspector.Set(combo.AddComponent<IAttack_Player_Melee_Combo>(),
            "states", new[] { Player_Controller.State.GROUNDED },
            "movementModes", new[] { Player_Controller.MovementMode.FORWARDANDBACKWARD, Player_Controller.MovementMode.STRAFING },
            "attackMask", 1 << ENEMY, "attackMoveSpeed", 1f, "attacks", new[] { swing(0), swing(60), swing(-60) },
            "attackEffect", Effect("SwordSlash"), "comboResetTime", 1f);

        GameObject bolt = Projectile("Bolt", PLAYER_PROJECTILE, 20, ProjectileShape<BoxCollider>(new Vector3(0.2f, 0.2f, 0.5f)), 1, 10);
        GameObject crossbow = new GameObject("CrossbowAttack");
        Inspector.Set(crossbow.AddComponent<IAttack_Player_Basic_Ranged>(), "attackDuration", 0.6f, "projectile", bolt, "projectileReleasePercent", 0.5f, "lifeTime", 3f);

        GameObject sword = Weapon("Sword", new Vector3(0, 0, 1), Vector3.zero, new Vector3(0, 0, 45));
        GameObject reticle = new GameObject("Reticle");
        GameObject reticleMark = Child(reticle, "ReticleMark", Vector3.zero);
        // The reticle mark starts hidden.
        reticleMark.SetActive(false);
        Look_At_Camera look = reticle.AddComponent<Look_At_Camera>();
        look.camera = Camera_Ref.PlayerCameras.AIMING;
        Inspector.Set(look, "lookObject", reticleMark);
        GameObject crossbowWeapon = Weapon("Crossbow", new Vector3(0, 0.1f, 0.5f), new Vector3(0.2f, 0, 0), new Vector3(0, 0, -45), look);
        reticle.transform.parent = crossbowWeapon.transform;
        // The reticle sits 5 ahead of the crossbow and faces the aiming camera.
        reticle.transform.localPosition = new Vector3(0, 0.3f, 5);

        AttackDictionary_SO dictionary = ScriptableObject.CreateInstance<AttackDictionary_SO>();
        // Each ID must be a PlayerAttack value the player can equip. Both weapons attach at the
        // right hand.
        Inspector.Set(dictionary, "Attacks", new[] {
            new AttackStructListItem { ID = PlayerAttack.ComboAttack, iAttackGameObject = Engine.MakePrefab(combo), rigArms = true,
                animationList = new List<AnimationClip>(), bodyLocation = Smart_Locations.BodyLocations.RightHand, weaponGameObject = Engine.MakePrefab(sword) },
            new AttackStructListItem { ID = PlayerAttack.CrossbowAttack, iAttackGameObject = Engine.MakePrefab(crossbow), rigArms = false,
                animationList = new List<AnimationClip>(), bodyLocation = Smart_Locations.BodyLocations.RightHand, weaponGameObject = Engine.MakePrefab(crossbowWeapon) } });
        GameObject holder = new GameObject("Attack_SO_Holder");
        holder.AddComponent<Attack_SO_HOLDER>().KingAttacks = dictionary;
        return Engine.MakePrefab(holder);
    }

    private static T ProjectileShape<T>(Vector3 size) where T : Collider
    {
        T collider = new GameObject("Projectile").AddComponent<T>();
        if (collider is BoxCollider box) box.size = size;
        // A sphere uses size.x as its radius, so the shot's radius is 0.2.
        if (collider is SphereCollider sphere) sphere.radius = size.x;
        return collider;
    }

    private static GameObject BuildEnemy(string name, Vector3 position, Action<GameObject> attack)
    {
        // The enemy root is on DETECTION, so its 8-radius trigger meets only the player.
        GameObject enemy = At(name, position, DETECTION);
        Inspector.Set(enemy.AddComponent<NavMeshAgent>(), "speed", 3f, "angularSpeed", 240f);
        GroundDetection(enemy);
        // FirePoint must stay child 0. RangedAttack reads GetChild(0), and attack(enemy) runs
        // after this line.
        Child(enemy, "FirePoint", new Vector3(0, 1, 0.8f));
        attack(enemy);
        Inspector.Set(enemy.AddComponent<Master_Enemy_StateMachine>(), "walkMask", 1 << GROUND, "radius", 3f, "speed", 2f);
        Inspector.Set(enemy.AddComponent<StunHandler>(), "stunTime", 1.5f);
        SphereCollider detection = enemy.AddComponent<SphereCollider>();
        detection.isTrigger = true;
        detection.radius = 8;

        GameObject hurtbox = Child(enemy, "Hurtbox", Vector3.zero);
        // On the ENEMY layer, the hurtbox is hit by player attacks masked 1 << ENEMY and ignored
        // by enemy projectiles.
        hurtbox.layer = ENEMY;
        BoxCollider box = hurtbox.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(1, 2, 1);
        GameObject healthBar = new GameObject("HealthBar");
        GameObject bar = Child(healthBar, "Bar", Vector3.zero);
        Inspector.Set(healthBar.AddComponent<HealthBar>(), "Bar", bar.transform);
        // Each enemy has 30 health, so three 10-damage hits kill it.
        Inspector.Set(hurtbox.AddComponent<ColliderHealth>(), "maxHealth", 30, "corpseTime", 2f, "healthBar", Engine.MakePrefab(healthBar), "healthBarOffset", new Vector3(0, 2.5f, 0));
        Enemies.Add(enemy);
        return enemy;
    }

    private static void RangedAttack(GameObject enemy) => RangedAttack<IAttack_Basic_Ranged>(enemy);

    private static T RangedAttack<T>(GameObject enemy) where T : IAttack_Basic_Ranged
    {
        GameObject shot = Projectile("Shot", ENEMY_PROJECTILE, 12, ProjectileShape<SphereCollider>(new Vector3(0.2f, 0, 0)), 0, 5);
        return Inspector.Set(enemy.AddComponent<T>(), "firePoint", enemy.transform.GetChild(0), "attackDuration", 1f,
            "projectile", shot, "projectileReleasePercent", 0.5f, "lifeTime", 3f);
    }

    /// <summary>
    /// Every enemy keeps to 3–9 from its target, preferring 6, and attacks within 5 degrees of
    /// facing.
    /// </summary>
    private static T Combat<T>(GameObject enemy) where T : ICombat_BaseMachine =>
        Inspector.Set(enemy.AddComponent<T>(), "idealRange", 6f, "minRange", 3f, "maxRange", 9f, "attackAngleThreshold", 5f);
}
