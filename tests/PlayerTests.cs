/*
 * Player tests that drive the MainMenu and Sewer scenes with held keys. They check movement,
 * jumping, dodging, body locations and when attacks are allowed. Each test runs counted frames and
 * then asserts on the rigidbody, the transforms, animator values or Player_Controller state, so
 * the frame counts are the timings the code is expected to keep.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Animations.Rigging;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class PlayerTests
{
    /// <summary>
    /// Invokes the button's onClick directly rather than simulating a press; First throws if no
    /// button has that name.
    /// </summary>
    private static void Click(string name) =>
        Object.FindObjectsOfType<Button>().First(b => b.name == name).onClick.Invoke();

    [Fact]
    public void Job1_PlayGoesThroughTheLoadingSceneToSewerAndQuitEnds()
    {
        Load("MainMenu");
        Click("Play");
        // Each frame advances one scene: LoadingScene after the first and Sewer after the second.
        Frames(1);
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
        Frames(1);
        Assert.Equal("Sewer", SceneManager.GetActiveScene().name);

        Load("MainMenu");
        Click("Quit");
        // No frame is run because the Quit click sets the flag at once; Load cleared it
        // beforehand.
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void Job2_WalkSprintTurnAndLook()
    {
        Load();
        Frames(100, KeyCode.W);
        // After 100 held frames the speed has settled at 3 units per second walking, 6 sprinting
        // and -3 backing.
        Assert.Equal(3f, Player.GetComponent<Rigidbody>().velocity.z, 2);
        Frames(100, KeyCode.W, KeyCode.LeftShift);
        Assert.Equal(6f, Player.GetComponent<Rigidbody>().velocity.z, 2);
        Frames(100, KeyCode.S);
        Assert.Equal(-3f, Player.GetComponent<Rigidbody>().velocity.z, 2);

        Frames(51, KeyCode.D);
        Transform cameraTarget = Player.transform.GetChild(0);
        Assert.Equal(90f, Player.transform.rotation.eulerAngles.y, 0);
        Assert.Equal(90f, cameraTarget.rotation.eulerAngles.y, 0);

        Input.SetMouse(0, -10);
        // The same mouse delta stays in effect for all 200 frames, and the pitch is expected to
        // end at 60 degrees rather than keep rising.
        Frames(200);
        Assert.Equal(60f, cameraTarget.rotation.eulerAngles.x, 1);
    }

    [Fact]
    public void Job3_BlockingStrafesAndTurnsWithTheCamera()
    {
        Load();
        // Holding the right button blocks, so D strafes at 2 units per second while the body keeps
        // facing 0 degrees instead of turning.
        Frames(50, KeyCode.Mouse1, KeyCode.D);
        Assert.Equal(Player_Controller.MovementMode.STRAFING, Controller.movementMode);
        Assert.Equal(2f, Player.GetComponent<Rigidbody>().velocity.x, 2);
        Assert.Equal(0f, Player.transform.rotation.eulerAngles.y, 1);

        Input.SetMouse(1, 0);
        Frames(11, KeyCode.Mouse1);
        Assert.Equal(18f, Player.transform.GetChild(0).rotation.eulerAngles.y, 0);
        // The body follows the camera of the step before.
        Assert.Equal(16.2f, Player.transform.rotation.eulerAngles.y, 1);

        // No key is held here, so releasing the block returns the mode to forward-and-backward
        // movement.
        Frames(1);
        Assert.Equal(Player_Controller.MovementMode.FORWARDANDBACKWARD, Controller.movementMode);
    }

    [Fact]
    public void Job4_JumpLeavesTheGroundAndLandsGrounded()
    {
        Load();
        Frames(1, KeyCode.Space);
        Assert.Equal(Player_Controller.State.IN_AIR, Controller.state);
        Frames(25);
        Assert.True(Player.transform.position.y > 1f);
        Assert.False(Player.GetComponent<Ground_Detection>().grounded);
        // Forty more frames, 66 since the jump, bring the player back to rest at height 0.
        Frames(40);
        Assert.Equal(Player_Controller.State.GROUNDED, Controller.state);
        Assert.Equal(0f, Player.transform.position.y, 2);

        // A missed landing event is mended by the periodic broadcast.
        Inspector.Set(Controller, "<state>k__BackingField", Player_Controller.State.IN_AIR);
        // The player is standing still on the ground, so no new landing can happen; the state has
        // to recover within these 30 frames.
        Frames(30);
        Assert.Equal(Player_Controller.State.GROUNDED, Controller.state);
    }

    [Fact]
    public void Job5_DodgeRollWhileBlocking()
    {
        Load();
        RigBuilder rig = Player.GetComponentInChildren<RigBuilder>();
        Frames(5, KeyCode.Mouse1, KeyCode.D);
        // Five frames of block with D reach strafing first, and Space while strafing starts a
        // roll.
        Frames(1, KeyCode.Mouse1, KeyCode.D, KeyCode.Space);
        Assert.Equal(Player_Controller.MovementMode.DODGING, Controller.movementMode);
        Assert.True(PlayerAnimator.GetBool("Dodge Roll"));
        Assert.False(rig.enabled);
        // Ten frames into the roll the speed is 8 units per second. Twenty frames later the roll
        // has ended in strafing, because the block is still held.
        Frames(10, KeyCode.Mouse1);
        Assert.Equal(8f, Player.GetComponent<Rigidbody>().velocity.magnitude, 1);
        Frames(20, KeyCode.Mouse1);
        Assert.Equal(Player_Controller.MovementMode.STRAFING, Controller.movementMode);
        Assert.True(rig.enabled);

        // Block released and pressed again mid-roll: the roll still ends.
        Frames(1, KeyCode.Mouse1, KeyCode.D, KeyCode.Space);
        Frames(1, KeyCode.D);
        Frames(30, KeyCode.Mouse1);
        Assert.Equal(Player_Controller.MovementMode.STRAFING, Controller.movementMode);
        Assert.True(rig.enabled);
    }

    [Fact]
    public void Job23_SmartLocationsAroundTheBody()
    {
        Load();
        Smart_Locations locations = Player.GetComponent<Smart_Locations>();
        Assert.Equal("Head", locations.bodyLocations[Smart_Locations.BodyLocations.Head].name);
        Frames(30, KeyCode.D);
        Frames(100, KeyCode.W);
        Vector3 forward = Player.transform.forward;
        Assert.Equal(forward, locations.getDirectionFront());
        Assert.Equal(Player.transform.right, locations.getDirectionRight());
        Assert.Equal(-forward, locations.getDirectionBack());
        Assert.Equal(-Player.transform.right, locations.getDirectionLeft());
        Vector3 velocity = Player.GetComponent<Rigidbody>().velocity;
        // GetFuturePosition extrapolates along the rigidbody velocity: argument 2 gives a quarter
        // second ahead, 7 half a second and 20 a whole second.
        Assert.Equal(Player.transform.position + velocity * 0.25f, locations.GetFuturePosition(2));
        Assert.Equal(Player.transform.position + velocity * 0.5f, locations.GetFuturePosition(7));
        Assert.Equal(Player.transform.position + velocity, locations.GetFuturePosition(20));
    }

    [Fact]
    public void SmartLocationsSpaceAnyCountEvenly()
    {
        Load();
        GameObject body = new GameObject("Body");
        body.AddComponent<Rigidbody>();
        Smart_Locations locations = Inspector.Set(body.AddComponent<Smart_Locations>(), "numerOfDirecitons", 7, "BodyLocationsList", new BodyLocationsStruct[0]);
        Frames(1);
        // Seven directions step by 360/7, about 51.43 degrees. The last one is 6 steps, about
        // 308.57 degrees, round, which is 51.43 degrees from front by the unsigned angle.
        Vector3 last = locations.attackPositions[6].direction;
        Assert.Equal(360f / 7, Vector3.Angle(last, locations.getDirectionFront()), 2);
    }

    [Fact]
    public void Job24_AirAttackHitsForwardAndChains()
    {
        Load();
        GameObject brute = Enemy("Brute");
        brute.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        PlacePlayer(brute.transform.position - new Vector3(0, 0, 2));
        Frames(1, KeyCode.Space);
        Frames(5);
        IAttack_Player_Basic_Melee melee = Player.GetComponent<IAttack_Player_Basic_Melee>();
        string log = Log(() =>
        {
            Frames(1, KeyCode.Mouse0);
            Assert.True(Field<bool>(melee, "attacking"));
            // Holding the button through the attack chains another, so attacking is still true
            // after these 21 frames; 21 frames without a click end it.
            Frames(21, KeyCode.Mouse0);
        });
        Assert.Contains("Attack Hit Hurtbox", log);
        Assert.True(Field<bool>(melee, "attacking"));
        Frames(21);
        Assert.False(Field<bool>(melee, "attacking"));
    }

    [Fact]
    public void AttacksAreRefusedOutsideTheirStateAndMode()
    {
        Load();
        IAttack_Player_Basic_Melee melee = Player.GetComponent<IAttack_Player_Basic_Melee>();
        // On the ground the click starts the ground attack, shown by the ATTACKING mode, while the
        // air attack's flag stays false. Forty frames let that attack finish.
        Frames(1, KeyCode.Mouse0);
        Assert.False(Field<bool>(melee, "attacking"));
        Assert.Equal(Player_Controller.MovementMode.ATTACKING, Controller.movementMode);
        Frames(40);

        Frames(1, KeyCode.Space);
        Frames(5);
        // Five frames after a jump the click must not switch the mode to ATTACKING; the 60 frames
        // that follow let the player land.
        Frames(1, KeyCode.Mouse0);
        Assert.NotEqual(Player_Controller.MovementMode.ATTACKING, Controller.movementMode);
        Frames(60);

        Frames(5, KeyCode.Mouse1);
        Frames(1, KeyCode.Mouse1, KeyCode.D, KeyCode.Space);
        // A click during a roll is refused and the roll continues.
        Frames(1, KeyCode.Mouse1, KeyCode.Mouse0);
        Assert.Equal(Player_Controller.MovementMode.DODGING, Controller.movementMode);
    }
}
