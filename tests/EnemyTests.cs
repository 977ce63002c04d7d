/*
 * Tests for the enemy behaviours: each test loads a scene through the static Play helpers, spawns
 * enemies, moves the player and steps frames, then checks positions, facing, destinations, states
 * and attack events. Private state, such as a state machine's current state, is read by field name
 * and compared as the text of its ToString. A renamed field or enum member therefore fails a test
 * at run time, not at build time. CountAttacks and FramesUntil are shared by most tests: the first
 * counts attack events and the second steps frames until a condition holds. Each test calls Load
 * before spawning anything.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Play;

public class EnemyTests
{
    /// <summary>
    /// Reads the named private field, "state" by default, and returns its ToString, so callers
    /// compare against enum member names such as "IDLE" or "Move". A null field value would throw
    /// on the ToString call.
    /// </summary>
    private static string State(object machine, string field = "state") => Field<object>(machine, field).ToString();

    private static Master_Enemy_StateMachine Master(GameObject enemy) => enemy.GetComponent<Master_Enemy_StateMachine>();

    /// <summary>
    /// Horizontal distance with both heights dropped to zero, so hovering, burrowing or jumping
    /// does not count. For example, (0, 5, 0) and (3, -2, 4) give 5.
    /// </summary>
    private static float Flat(Vector3 a, Vector3 b) => Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z));

    /// <summary>Counts the attack's starts, ends, and starts while another attack ran.</summary>
    private static int[] CountAttacks(GameObject enemy)
    {
        // Slot 0 counts starts, slot 1 counts ends and slot 2 counts starts that came while an
        // earlier attack had not ended. The handlers capture this array, so the caller's copy
        // keeps updating as frames run.
        int[] count = new int[3];
        IAttack attack = enemy.GetComponent<IAttack>();
        // Post-increment compares the starts seen before this one with the ends. With start, end,
        // start the values are 0 = 0 and then 1 = 1, so nothing is flagged. With start, start the
        // second start compares 1 with 0, which raises slot 2.
        attack.OnAttackStart += (s, e) => { if (count[0]++ != count[1]) count[2]++; };
        attack.OnAttackEnd += (s, e) => count[1]++;
        return count;
    }

    private static void FramesUntil(Func<bool> done, int limit = 500)
    {
        // The condition is checked before each frame, so no frame runs if it already holds, and at
        // most limit frames run. The final assert fails the test instead of letting it loop
        // forever.
        for (int i = 0; i < limit && !done(); i++) Frames(1);
        Assert.True(done());
    }

    [Fact]
    public void Job13_PatrolsNearItsSpawnTargetsThePlayerAndDropsIt()
    {
        Load();
        GameObject mage = Enemy("Mage");
        object patrol = Field<object>(Master(mage), "patrolMachine");
        // The first IDLE marks arrival at a waypoint, and the assertions that follow expect it
        // within 3 units of (0, 22..28) on the ground plane.
        FramesUntil(() => State(patrol) == "IDLE");
        Vector3 waypoint = mage.transform.position;
        Assert.InRange(waypoint.x, -3f, 3f);
        Assert.InRange(waypoint.z, 22f, 28f);
        // The enemy must not move for 145 frames and must be back in MOVINGTOWAYPOINT by frame
        // 153, which pins the idle pause to that window.
        Frames(145);
        Assert.Equal(waypoint, mage.transform.position);
        Frames(8);
        Assert.Equal("MOVINGTOWAYPOINT", State(patrol));

        // No Frames call separates placing the player from the checks, so the switch to Fight with
        // the player as target, and the switch back to Patrol with a null target once the player
        // sits at the origin, are both expected without a frame being stepped.
        PlacePlayer(mage.transform.position + new Vector3(0, 0, -5));
        Assert.Equal(Master_Enemy_StateMachine.State.Fight, Master(mage).GetState());
        Assert.Equal(Player, Master(mage).target);
        PlacePlayer(Vector3.zero);
        Assert.Equal(Master_Enemy_StateMachine.State.Patrol, Master(mage).GetState());
        Assert.Null(Master(mage).target);
        FramesUntil(() => State(patrol) == "IDLE");
    }

    [Fact]
    public void Job14_StopAndShootMovesToItsRangeAimsShootsAndChecksAgain()
    {
        Load();
        GameObject mage = Enemy("Mage");
        ICombat_Stop_And_Shoot combat = mage.GetComponent<ICombat_Stop_And_Shoot>();
        int[] attacks = CountAttacks(mage);
        // Starting 2 units from the player, the mage must be in Move after one frame and open its
        // first attack about 6 units away. Precision 1 rounds both numbers to one decimal, so 5.96
        // passes and 6.06 fails. It must also face within 5 degrees of the player.
        PlacePlayer(mage.transform.position + new Vector3(0, 0, -2));
        Frames(1);
        Assert.Equal("Move", State(combat));
        FramesUntil(() => attacks[0] == 1);
        Assert.Equal(6f, Flat(mage.transform.position, Player.transform.position), 1);
        Vector3 toPlayer = Player.transform.position - mage.transform.position;
        Assert.InRange(Vector3.Angle(mage.transform.forward, toPlayer), 0f, 5f);
        Frames(30);
        Assert.Equal(1, Flying());

        // Placing the player 2 units ahead makes the range wrong again. One frame after the attack
        // ends, the state must be back to Move, so the range is checked after each attack.
        PlacePlayer(mage.transform.position + mage.transform.forward * 2);
        FramesUntil(() => attacks[1] == 1);
        Frames(1);
        Assert.Equal("Move", State(combat));
    }

    [Fact]
    public void Job15_StrafeAndShootFacesThePlayerAndShootsOneAtATime()
    {
        Load();
        GameObject strafer = Enemy("Strafer");
        int[] attacks = CountAttacks(strafer);
        PlacePlayer(strafer.transform.position + new Vector3(0, 0, -5));
        FramesUntil(() => attacks[0] == 1);
        Vector3 toPlayer = Player.transform.position - strafer.transform.position;
        // Facing is checked against the flattened direction, so height differences between strafer
        // and player are ignored.
        Assert.InRange(Vector3.Angle(strafer.transform.forward, new Vector3(toPlayer.x, 0, toPlayer.z)), 0f, 5f);
        // Over 200 more frames, 3 to 5 attacks in all must start, none of them while another runs,
        // and the strafer must hold 6 units from the player.
        Frames(200);
        Assert.InRange(attacks[0], 3, 5);
        Assert.Equal(0, attacks[2]);
        Assert.Equal(6f, Flat(strafer.transform.position, Player.transform.position), 1);

        // Back in range after leaving, it still turns to the player and shoots.
        PlacePlayer(strafer.transform.position + new Vector3(0, 0, -20));
        PlacePlayer(strafer.transform.position + new Vector3(5, 0, 0));
        int shots = attacks[0];
        FramesUntil(() => attacks[0] > shots);
    }

    [Fact]
    public void Job16_HideAndShootBurrowsRisesShootsAndRuns()
    {
        Load();
        GameObject burrower = Enemy("Burrower");
        int[] attacks = CountAttacks(burrower);
        // The third child is taken as the bar that is hidden while burrowed.
        GameObject bar = burrower.transform.GetChild(2).gameObject;
        // With the player 3.5 units away, after 55 frames the burrower must sit exactly at height
        // -2 with its bar hidden and its NavMeshAgent off. When its attack starts it must be at
        // height 0 with the bar shown.
        PlacePlayer(burrower.transform.position + new Vector3(0, 0, -3.5f));
        Frames(55);
        Assert.Equal(-2f, burrower.transform.position.y);
        Assert.False(bar.activeSelf);
        Assert.False(burrower.GetComponent<NavMeshAgent>().enabled);
        FramesUntil(() => attacks[0] == 1);
        Assert.Equal(0f, burrower.transform.position.y);
        Assert.True(bar.activeSelf);
        FramesUntil(() => attacks[1] == 1);
        // One frame after the attack ends, the agent is back on and its destination lies 5 units
        // from where the attack ended (within rounding to one decimal). The burrower then sinks
        // below -1.9 after covering 4.6 to 5.1 units of that run.
        Vector3 from = burrower.transform.position;
        Frames(1);
        Assert.True(burrower.GetComponent<NavMeshAgent>().enabled);
        Assert.Equal(5f, Flat(from, burrower.GetComponent<NavMeshAgent>().destination), 1);
        FramesUntil(() => burrower.transform.position.y < -1.9f);
        Assert.InRange(Flat(from, burrower.transform.position), 4.6f, 5.1f);

        // Left while hidden, it comes up and patrols again.
        PlacePlayer(Vector3.zero);
        FramesUntil(() => State(Field<object>(Master(burrower), "patrolMachine")) == "IDLE");
    }

    [Fact]
    public void Job17_StopAndAttackChasesToItsPositionTurnsAndAttacks()
    {
        Load();
        GameObject brute = Enemy("Brute");
        int[] attacks = CountAttacks(brute);
        PlacePlayer(brute.transform.position + new Vector3(0, 0, -6));
        FramesUntil(() => attacks[0] == 1);
        // Precision 0 rounds the distance to a whole number, so any position within 0.5 of the
        // spot 5 units in front of the player along z passes.
        Assert.Equal(0f, Vector3.Distance(Player.transform.position + Vector3.forward * 5, brute.transform.position), 0);
        Vector3 toPlayer = Player.transform.position - brute.transform.position;
        Assert.InRange(Vector3.Angle(brute.transform.forward, toPlayer), 0f, 5f);
        // The player is shifted 2 units sideways during the attack. Two frames after the attack
        // ends, the destination must follow the new player position, so the spot is recomputed
        // after each attack.
        Player.transform.position += Vector3.right * 2;
        FramesUntil(() => attacks[1] == 1);
        Frames(2);
        Assert.Equal(Player.transform.position + Vector3.forward * 5, brute.GetComponent<NavMeshAgent>().destination);
    }

    [Fact]
    public void StopAndAttackPositionsAroundThePlayer()
    {
        // Entries 0 and 3 are overwritten inside the loop. Entry 0 is replaced by the direction
        // from player to brute, and entry 3 by left or right according to the side field.
        Vector3[] expected = { Vector3.zero, Vector3.forward, Vector3.back, Vector3.zero };
        for (int position = 0; position < 4; position++)
        {
            // Each attackPosition value gets a fresh scene. The agent is enabled only after a
            // first frame, so its destination comes from the frame after that.
            Load();
            GameObject brute = StillEnemy("Brute");
            Inspector.Set(brute.GetComponent<ICombat_Stop_And_Attack>(), "attackPosition", position);
            Player.transform.position = brute.transform.position + new Vector3(3, 0, -3);
            Frames(1);
            brute.GetComponent<NavMeshAgent>().enabled = true;
            Frames(1);
            Vector3 direction = expected[position];
            // The player stands at brute + (3, 0, -3), so position 0 points along (-3, 0, 3)
            // normalized, about (-0.71, 0, 0.71). The expected destination is then about 3.54
            // units back along x and forward along z from the player.
            if (position == 0) direction = (brute.transform.position - Player.transform.position).normalized;
            if (position == 3) direction = Field<int>(brute.GetComponent<ICombat_Stop_And_Attack>(), "side") == 0 ? Vector3.left : Vector3.right;
            Assert.Equal(Player.transform.position + direction * 5, brute.GetComponent<NavMeshAgent>().destination);
        }
    }

    [Fact]
    public void Job18_FlyerCirclesApproachesAttacksAndJumpsHalfWayRound()
    {
        Load();
        GameObject flyer = Enemy("Flyer");
        ICombat_Base_Flyer combat = flyer.GetComponent<ICombat_Base_Flyer>();
        int[] attacks = CountAttacks(flyer);
        int target = -1;
        // This extra handler records the location index the flyer was aiming at when its attack
        // began, for the check after the attack.
        flyer.GetComponent<IAttack>().OnAttackStart += (s, e) => target = Field<int>(combat, "currentPlayerLocationTarget");
        PlacePlayer(flyer.transform.position + new Vector3(0, 0, 5));
        Smart_Locations locations = Player.GetComponent<Smart_Locations>();
        // Checked with no frame stepped: the first destination is 4 units from the player along
        // the direction of attack location 1.
        Assert.Equal(Player.transform.position + 4 * locations.attackPositions[1].direction, flyer.GetComponent<NavMeshAgent>().destination);
        Frames(60);
        Assert.Equal("Circle", State(combat));
        FramesUntil(() => attacks[0] == 1);
        Assert.InRange(Flat(flyer.transform.position, Player.transform.position), 0f, 0.32f);
        FramesUntil(() => attacks[1] == 1);
        Assert.Equal("Circle", State(combat));
        // After an attack the flyer moves half way round the 8 locations plus one. For example, an
        // attack from index 6 leads to (6 + 4 + 1) % 8 = 3.
        Assert.Equal((target + 4 + 1) % 8, Field<int>(combat, "currentPlayerLocationTarget"));
    }

    [Fact]
    public void Job19_WallHiderHeadsForTheNearestEdge()
    {
        Load();
        GameObject wallHider = Enemy("WallHider");
        PlacePlayer(wallHider.transform.position + new Vector3(0, 0, 5));
        Frames(1);
        // One frame after the player appears 5 units ahead, the destination's x must be exactly
        // -50. After 100 more frames the wall hider must have passed x = -30.
        Assert.Equal(-50f, wallHider.GetComponent<NavMeshAgent>().destination.x);
        Frames(100);
        Assert.True(wallHider.transform.position.x < -30f);
    }

    [Fact]
    public void Job20_RangedAttackWindsUpShootsAndEnds()
    {
        Load();
        GameObject mage = StillEnemy("Mage");
        int[] attacks = CountAttacks(mage);
        // StartAttack raises OnAttackStart at once, with no frame stepped.
        mage.GetComponent<IAttack>().StartAttack();
        Assert.Equal(1, attacks[0]);
        // Nothing is in flight after 23 frames, and exactly one projectile exists after 26. It
        // appears within 0.5 of the first child's position, moving along the mage's forward at
        // speed 12. The attack is still running then and has ended 25 frames later.
        Frames(23);
        Assert.Equal(0, Flying());
        Frames(3);
        Simple_Projectile shot = Assert.Single(UnityEngine.Object.FindObjectsOfType<Simple_Projectile>());
        Assert.Equal(0f, Vector3.Distance(mage.transform.GetChild(0).position, shot.transform.position), 0);
        Assert.Equal(mage.transform.forward * 12, shot.GetComponent<Rigidbody>().velocity);
        Assert.Equal(0, attacks[1]);
        Frames(25);
        Assert.Equal(1, attacks[1]);

        GameObject strafer = StillEnemy("Strafer");
        strafer.GetComponent<IAttack>().StartAttack();
        Frames(26);
        Simple_Projectile[] shots = UnityEngine.Object.FindObjectsOfType<Simple_Projectile>();
        // The six projectiles include the mage's earlier shot, which the loop skips. Every other
        // one must leave within 14.2 degrees of the strafer's forward direction.
        Assert.Equal(6, shots.Length);
        foreach (Simple_Projectile pellet in shots)
        {
            if (pellet != shot) Assert.InRange(Vector3.Angle(strafer.transform.forward, pellet.GetComponent<Rigidbody>().velocity), 0f, 14.2f);
        }
    }

    [Fact]
    public void Job21_StunLaunchesLandsSlidesAndFightsAgain()
    {
        Load();
        GameObject mage = Enemy("Mage");
        NavMeshAgent agent = mage.GetComponent<NavMeshAgent>();
        PlacePlayer(mage.transform.position + new Vector3(0, 0, -2));
        Frames(1);
        Vector3 destination = agent.destination;
        // The stun vector (0, 4, 3) launches the mage upward and forward along z. The state turns
        // to Stunned and the agent switches off at once.
        mage.GetComponent<StunHandler>().Stun(new Vector3(0, 4, 3));
        Assert.Equal(Master_Enemy_StateMachine.State.Stunned, Master(mage).GetState());
        Assert.False(agent.enabled);
        // After 20 frames the mage must be above 0.5, and after 60 in total it must be back near
        // the ground. Its z still grows over the next 5 frames, so it keeps sliding after landing.
        Frames(20);
        Assert.True(mage.transform.position.y > 0.5f);
        Frames(40);
        Assert.InRange(mage.transform.position.y, 0f, 0.2f);
        Vector3 landed = mage.transform.position;
        Frames(5);
        Assert.True(mage.transform.position.z > landed.z);
        // Once the stun ends, the mage must be fighting again with its agent on and the same
        // destination it had before the stun.
        FramesUntil(() => Master(mage).GetState() != Master_Enemy_StateMachine.State.Stunned);
        Assert.Equal(Master_Enemy_StateMachine.State.Fight, Master(mage).GetState());
        Assert.True(agent.enabled);
        Assert.Equal(destination, agent.destination);

        // A stun with no target ends back on patrol, and nothing throws.
        GameObject brute = Enemy("Brute");
        brute.GetComponent<StunHandler>().Stun(Vector3.zero);
        string log = Log(() => { FramesUntil(() => Master(brute).GetState() != Master_Enemy_StateMachine.State.Stunned); Frames(50); });
        Assert.Equal(Master_Enemy_StateMachine.State.Patrol, Master(brute).GetState());
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void TriggersDuringAStunWaitForItsEnd()
    {
        Load();
        GameObject mage = Enemy("Mage");
        // The player arrives and then leaves while the mage is stunned. The stun must end in
        // Patrol with the mage on the ground, so a trigger seen during the stun is not acted on
        // until it ends.
        PlacePlayer(mage.transform.position + new Vector3(0, 0, -2));
        mage.GetComponent<StunHandler>().Stun(new Vector3(0, 4, 3));
        PlacePlayer(Vector3.zero);
        Assert.Equal(Master_Enemy_StateMachine.State.Stunned, Master(mage).GetState());
        FramesUntil(() => Master(mage).GetState() != Master_Enemy_StateMachine.State.Stunned);
        Assert.Equal(Master_Enemy_StateMachine.State.Patrol, Master(mage).GetState());
        Assert.InRange(mage.transform.position.y, 0f, 0.2f);

        GameObject brute = Enemy("Brute");
        brute.GetComponent<StunHandler>().Stun(Vector3.zero);
        // The reverse case: the brute is stunned before the player comes within 6 units, and it
        // must come out of the stun fighting with the player as its target.
        PlacePlayer(brute.transform.position + new Vector3(0, 0, -6));
        Assert.Equal(Master_Enemy_StateMachine.State.Stunned, Master(brute).GetState());
        FramesUntil(() => Master(brute).GetState() != Master_Enemy_StateMachine.State.Stunned);
        Assert.Equal(Master_Enemy_StateMachine.State.Fight, Master(brute).GetState());
        Assert.Equal(Player, Master(brute).target);

        // A collider with no parent is targeted itself.
        GameObject wallHider = Enemy("WallHider");
        GameObject stray = new GameObject("Stray") { layer = Scenes.PLAYER };
        stray.transform.position = wallHider.transform.position + Vector3.up;
        stray.AddComponent<BoxCollider>();
        // The stray needs a Rigidbody because the physics step skips every pair in which neither
        // collider has one. Gravity is off so the stray stays 1 unit above the wall hider.
        stray.AddComponent<Rigidbody>().useGravity = false;
        Assert.DoesNotContain("Exception", Log(() => Frames(2)));
        Assert.Equal(stray, Master(wallHider).target);
    }

    [Fact]
    public void Job22_MageAnimatorFollowsSpeedAttackAndDeath()
    {
        Load();
        GameObject mage = Enemy("Mage");
        Animator animator = mage.GetComponent<Animator>();
        FramesUntil(() => mage.GetComponent<NavMeshAgent>().velocity.magnitude > 0);
        Frames(1);
        // One frame after the agent starts moving, Speed Percent must equal the agent's speed
        // divided by 3, to three decimals.
        Assert.Equal(mage.GetComponent<NavMeshAgent>().velocity.magnitude / 3f, animator.GetFloat("Speed Percent"), 3);
        Assert.False(animator.GetBool("Attack Trigger"));
        // After 30 damage, the Attack Trigger bool must read true.
        mage.GetComponentInChildren<ColliderHealth>().Damage(30, Vector3.forward);
        Assert.True(animator.GetBool("Attack Trigger"));

        // A fresh scene shows that StartAttack alone sets the trigger, with no frame stepped.
        Load();
        mage = Enemy("Mage");
        mage.GetComponent<IAttack>().StartAttack();
        Assert.True(mage.GetComponent<Animator>().GetBool("Attack Trigger"));
    }

    [Fact]
    public void Job25_StatsInitializeBuildsBothTables()
    {
        Stats stats = ScriptableObject.CreateInstance<Stats>();
        // Inspector.Set takes field names and values in pairs, here two global entries and one
        // local entry.
        Inspector.Set(stats,
            "globalStatsList", new[] { new StatStruct { statKey = Stats.Stat.MaxHealth, value = 100 }, new StatStruct { statKey = Stats.Stat.Strength, value = 7 } },
            "localStatsList", new[] { new StatStruct { statKey = Stats.Stat.Health, value = 80 } });
        stats.Initialize();
        Assert.Equal(100f, stats.globalStats[Stats.Stat.MaxHealth]);
        Assert.Equal(7f, stats.globalStats[Stats.Stat.Strength]);
        Assert.Equal(80f, Assert.Single(stats.localStats).Value);
    }
}
