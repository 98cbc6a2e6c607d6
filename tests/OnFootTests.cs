/*
 * Drives the Level 1 player through scripted key holds, frame steps, animation events and menu
 * clicks, then checks the on-foot state, speeds, positions, animator flags and IK goals that come
 * back. Every test starts from a fresh Run from Level1, so no state carries between tests. The
 * helpers wrap the same Run so that one call both advances the game and reads a field, which means
 * each read also moves time on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The on-foot character in Level 1: movement, headroom, gravity, jump, fall, land, strafe and foot IK.</summary>
public class OnFootTests
{
    /// <summary>
    /// Each reassignment of run to Level1() starts over from a new Run, so later checks in the same
    /// test don't see earlier movement.
    /// </summary>
    static Run Level1() => new Run().Play();

    /// <summary>
    /// The commands run first and the speed is read after them; with none, it reads the current
    /// frame without advancing.
    /// </summary>
    static float Speed(Run run, params string[] commands) => run.Number("speed", commands);

    /// <summary>Runs single frames until the player stands on the floor; returns that frame's status fields.</summary>
    static Run UntilOnTheFloor(Run run)
    {
        // The body is empty because the condition does the work: each check advances one frame.
        // The 300 cap stops the loop without failing, so a player who never lands just leaves the
        // later asserts to fail.
        for (int i = 0; i < 300 && !(run.Pos("frames 1").y < 0 && run.Value("grounded") == "True"); i++) { }
        return run;
    }

    [Fact]
    public void HeldKeysRunSprintWalkCrouchAndTurn()
    {
        Run run = Level1();
        float early = Speed(run, "hold W", "frames 20");
        Assert.Equal("RUNNING", run.Value("onFoot", "frames 40"));
        // Forty frames on, speed must have grown by at least 0.5 but not passed 6, the run target
        // read next.
        Assert.InRange(Speed(run), early + 0.5f, 6);
        Assert.Equal("6.00", run.Value("target"));
        Assert.True(run.Pos().z > 2);
        float moving = Speed(run);
        Assert.Equal("IDLE", run.Value("onFoot", "hold", "frames 10"));
        Assert.True(Speed(run) < moving);

        run = Level1();
        Assert.Equal("SPRINTING", run.Value("onFoot", "hold W LeftShift", "frames 30"));
        Assert.Equal("10.00", run.Value("target"));

        run = Level1();
        Assert.Equal("WALKING", run.Value("onFoot", "hold W LeftControl", "frames 30"));
        Assert.Equal("3.00", run.Value("target"));

        run = Level1();
        run.Do("hold W", "frames 5");
        run.Press("C", "W");
        Assert.Equal("CROUCHING", run.Value("onFoot", "frames 1"));
        // The first field follows the controller's enabled state (see the last test); the second
        // drops from 1.70 to 1.30 while crouched and returns on the second press.
        Assert.Equal("True,1.30", run.Print("controller"));
        run.Press("C", "W");
        Assert.Equal("RUNNING", run.Value("onFoot", "frames 1"));
        Assert.Equal("True,1.70", run.Print("controller"));

        // Holding D alone turns the character, so it ends up well along +x with little z, unlike
        // the aiming strafe, which keeps z near zero.
        Vector3 turned = Level1().Pos("hold D", "frames 40");
        Assert.True(turned.x > 1.5f && turned.z < 1, turned.ToString());
    }

    [Fact]
    public void IdleKeepsACrouchAsCrouchingIdle()
    {
        Run run = Level1();
        run.Press("C");
        Assert.Equal("CROUCHING_IDLE", run.Value("onFoot", "frames 5"));
        Assert.Equal("0.00", run.Value("target"));
    }

    [Fact]
    public void SavedToggleModesTurnWalkAndSprintOnUntilTheNextPress()
    {
        var run = new Run();
        // The menu path turns the hold options off before Play, so Control and Shift then act as
        // presses that latch until pressed again.
        run.Do("frames 1", "click Options", "click Controls", "toggle WalkHold off", "toggle SprintHold off", "click Save", "click Back", "click Back");
        run.Do("click Play", "frames 2", "hold W", "frames 5");
        run.Press("LeftControl", "W");
        Assert.Equal("WALKING", run.Value("onFoot", "frames 10"));
        run.Press("LeftControl", "W");
        Assert.Equal("RUNNING", run.Value("onFoot", "frames 10"));
        run.Press("LeftShift", "W");
        Assert.Equal("SPRINTING", run.Value("onFoot", "frames 10"));
    }

    [Fact]
    public void UnderTheRoofTheCharacterStaysCrouchedAndCannotWalkSprintOrJump()
    {
        Run run = Level1();
        run.Press("C");
        run.Do("hold W", "frames 40", "hold", "frames 40");
        // This position lies under the roof, where the second C press below is refused and the
        // character stays CROUCHING_IDLE.
        Assert.InRange(run.Pos().z, 1.8f, 3.5f);
        run.Press("C");
        Assert.Equal("CROUCHING_IDLE", run.Value("onFoot", "frames 2"));
        Assert.Equal("CROUCHING", run.Value("onFoot", "hold W LeftShift", "frames 5"));
        Assert.Equal("CROUCHING", run.Value("onFoot", "hold W LeftControl", "frames 5"));
        run.Do("hold", "frames 30");
        run.Press("Space");
        Assert.Equal("CROUCHING_IDLE", run.Value("onFoot"));
        Assert.DoesNotContain("animator.inPlace Jump=True", run.Do("print"));

        // The character creeps forward in short bursts with stops, at most 40 rounds, so it can't
        // overshoot far past 4.3; standing up only succeeds once out there.
        for (int i = 0; i < 40 && run.Pos("hold W", "frames 5", "hold", "frames 10").z < 4.3f; i++) { }
        Assert.InRange(run.Pos().z, 4.3f, 4.9f);
        run.Press("C");
        Assert.Equal("IDLE", run.Value("onFoot", "frames 2"));

        // A ceiling far above leaves room to stand up.
        run = Level1();
        // A 10 by 1 by 10 box at y 12 spans y 11.5 to 12.5, far above the 4.85 standing height, so
        // this is expected not to block standing.
        var ceiling = new GameObject("HighCeiling");
        ceiling.transform.position = new Vector3(0, 12, 0);
        ceiling.AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);
        run.Press("C");
        Assert.Equal("CROUCHING_IDLE", run.Value("onFoot", "frames 2"));
        run.Press("C");
        Assert.Equal("IDLE", run.Value("onFoot", "frames 2"));
    }

    [Fact]
    public void GravityHoldsThePlayerOnThePlatformAndDropsItToTheFloorPastTheEdge()
    {
        Run run = Level1();
        Vector3 standing = run.Pos("frames 10");
        Assert.Equal("True", run.Value("grounded"));
        Assert.Equal(4.85f, standing.y, 2);

        // Eighty frames of W take the player off the platform edge; the next frame must be
        // airborne and FALLING.
        run.Do("hold W", "frames 80", "hold");
        Assert.Equal("False", run.Value("grounded", "frames 1"));
        Assert.Equal("FALLING", run.Value("onFoot"));
        // With the keys let go in the air, limited air control keeps most of the speed.
        float released = Speed(run);
        Assert.True(Speed(run, "frames 10") > 0.9f * released);
        // The floor lies below y 0, which UntilOnTheFloor also uses as its landing test.
        Assert.True(run.Pos("frames 50").y < 0);
        Assert.Equal("True", run.Value("grounded"));
    }

    [Fact]
    public void FallingBesideALedgeTheEdgeCheckPushesThePlayerClear()
    {
        Run run = Level1();
        run.Do("frames 5");
        // The player is moved to the platform height just past the ledge at z 5.1; six frames
        // later it must be beyond 5.15 with x unchanged to three decimals, so the push is along z
        // only.
        Run.Player.transform.position = new Vector3(0, 4.85f, 5.1f);
        Vector3 after = run.Pos("frames 6");
        Assert.Equal("FALLING", run.Value("onFoot"));
        Assert.True(after.z > 5.15f, "pushed away from the ledge behind " + after);
        Assert.Equal(0, after.x, 3);
    }

    [Fact]
    public void AnInPlaceJumpRisesOnTheAnimationEventAndComesBackDown()
    {
        Run run = Level1();
        run.Do("frames 5", "hold Space", "frames 1");
        Assert.Equal("JUMPING", run.Value("onFoot"));
        Assert.Equal("True", run.Value("animator.inPlace Jump", "hold", "print"));
        run.Do("event AnimEvent_ApplyJumpForce");
        // Height rises only after the force event; above 5.2 is more than 0.35 over the 4.85
        // standing height.
        Assert.True(run.Pos("frames 10").y > 5.2f);
        Assert.Equal(4.85f, run.Pos("frames 60").y, 2);
        Assert.Equal("True", run.Print("animator.Perform Normal Landing"));

        // No new jump starts while one runs.
        run.Press("Space");
        Assert.NotEqual("JUMPING", run.Value("onFoot", "hold Space", "frames 1"));
    }

    [Fact]
    public void ARunningJumpKeepsMovingForwardOutOfTheMovementBlendTree()
    {
        Run run = Level1();
        run.Do("hold W", "frames 30");
        // Above 2.7 the jump must go through the Movement Jump branch rather than the in-place
        // one.
        Assert.True(Speed(run) > 2.7f);
        run.Press("Space", "W");
        Assert.Equal("True", run.Print("animator.Movement Jump"));
        Assert.DoesNotContain("animator.inPlace Jump=True", run.Do("print"));
        // The take-off state is forced and the keys let go; the player must still gain more than
        // 0.3 in z over ten frames.
        float z = run.Pos("anim Movement Jump TakeOff", "hold", "frames 1").z;
        Assert.True(run.Pos("frames 10").z > z + 0.3f);
    }

    [Fact]
    public void AMovementJumpTakesItsHeightFromTheTakeOffStateAndRollsOnLanding()
    {
        // Sprinting at take-off gives the sprint height, sqrt(2 * 9.81 * 2.5), though Sprint is let go before the push.
        Run run = Level1();
        run.Do("hold W LeftShift", "frames 30");
        run.Press("Space", "W LeftShift");
        run.Do("hold W", "frames 1", "anim Movement Jump TakeOff", "event AnimEvent_ApplyJumpForce", "frames 1");
        // 2 × 9.81 × 2.5 = 49.05 and its square root is about 7.0036, which matches 7.00 to two
        // decimals, though only W was held at the push.
        Assert.Equal(7.00f, Run.Player.GetComponent<OnFoot_M1_GroundCheckAndGravity>().gravitationalVelocity.y, 2);

        // Running on through the jump and off the platform keeps the run speed as the target, so it rolls.
        run = Level1();
        run.Do("hold W", "frames 30");
        run.Press("Space", "W");
        run.Do("hold W");
        UntilOnTheFloor(run);
        Assert.Equal("6.00", run.Value("target"));
        Assert.Equal("True", run.Print("animator.Perform Roll Landing"));
    }

    [Fact]
    public void RunningOffTheEdgeFallsThenRollsAndLandingBlocksMovementUntilTheEvent()
    {
        Run run = Level1();
        run.Do("hold W");
        UntilOnTheFloor(run);
        Assert.Equal("LANDING", run.Value("onFoot"));
        Assert.Equal("True", run.Print("animator.Perform Roll Landing"));
        // The target is read twice, 20 frames apart, to show it stays at zero for the whole
        // landing rather than easing back up.
        Assert.Equal("0.00", run.Value("target", "frames 20"));
        Assert.Equal("0.00", run.Value("target", "frames 20"));
        run.Do("event AnimEvent_LandingAnimationTriggered");
        // Only after the landing event does the run target of 6 return and the roll flag clear.
        Assert.Equal("6.00", run.Value("target", "frames 2"));
        Assert.Equal("RUNNING", run.Value("onFoot"));
        Assert.Equal("False", run.Print("animator.Perform Roll Landing"));
    }

    [Fact]
    public void ReleasingTheKeysBeforeTouchdownGivesAHardLanding()
    {
        Run run = Level1();
        // Unlike the previous test, where W stays held and the landing is a roll, letting go
        // before touchdown must pick the hard landing.
        run.Do("hold W", "frames 90", "hold");
        UntilOnTheFloor(run);
        Assert.Equal("LANDING", run.Value("onFoot"));
        Assert.Equal("True", run.Print("animator.Perform Hard Landing"));
        Assert.Equal("False", run.Print("animator.Perform Roll Landing"));
    }

    [Fact]
    public void HoldingAimStrafesSidewaysWithTheStrafingLayers()
    {
        Run run = Level1();
        run.Do("frames 5", "hold Mouse1", "frames 2");
        Assert.Equal("AIMING", run.Value("action"));
        // With Mouse1 held, D moves along +x while z stays within 0.01, so the character strafes
        // instead of turning.
        Vector3 p = run.Pos("hold Mouse1 D", "frames 40");
        Assert.True(p.x > 1 && System.Math.Abs(p.z) < 0.01f, "sideways without turning");
        // Aiming switches the second and third layer weights to 1; after letting go they must
        // return to 0 with the first left at 1.
        Assert.StartsWith("1.00,1.00,1.00,", run.Print("layers"));
        run.Press("Space", "Mouse1");
        Assert.DoesNotContain("animator.inPlace Jump=True", run.Do("print"));

        run.Do("hold", "frames 40");
        Assert.Equal("NONE", run.Value("action"));
        Assert.StartsWith("1.00,0.00,0.00,", run.Print("layers"));
    }

    [Fact]
    public void AimingIsRefusedInTheAir()
    {
        Run run = Level1();
        run.Do("hold W", "frames 90");
        // Mouse1 held in mid-air is refused: the state stays FALLING and the action NONE.
        Assert.Equal("FALLING", run.Value("onFoot", "hold W Mouse1", "frames 2"));
        Assert.Equal("NONE", run.Value("action"));
    }

    [Fact]
    public void TheFeetIKGoalsFollowTheGroundDownFromThePlatformToTheFloor()
    {
        Run run = Level1();
        float[] onPlatform = Feet(run.Value("feetIK", "frames 60", "print"));
        // The bones stand at 5.05; the IK goals are lifted toward the ground that the feet's rays hit.
        Assert.True(onPlatform[0] > 5.1f && onPlatform[1] > 5.1f);
        // On flat ground the feet take the character's own rotation.
        Assert.Equal(1, Run.Player.GetComponent<Animator>().GetIKRotation(AvatarIKGoal.LeftFoot).w, 3);
        run.Do("hold W", "frames 90", "hold", "frames 120");
        float[] onFloor = Feet(run.Print("feetIK"));
        // Both goals must drop by 4.7 to 5.3, about the platform's height above the floor.
        Assert.InRange(onPlatform[0] - onFloor[0], 4.7f, 5.3f);
        Assert.InRange(onPlatform[1] - onFloor[1], 4.7f, 5.3f);
    }

    /// <summary>
    /// One y value comes back per entry, in printed order, so index 0 and 1 match the two foot
    /// entries.
    /// </summary>
    static float[] Feet(string value) =>
        value.Split(';').Select(p => Run.Vector(p).y).ToArray();

    [Fact]
    public void DisablingTheOnFootControllerMarksOnVehicleAndTurnsOffTheController()
    {
        Run run = Level1();
        Assert.Equal("True,1.70", run.Value("controller", "frames 2", "print"));
        Assert.Equal("True", run.Print("onFootController"));
        // Disabling the component must set ON_VEHICLE and switch off the character controller,
        // while the second field stays at 1.70.
        Run.Player.GetComponent<OnFootController>().enabled = false;
        Assert.Equal("ON_VEHICLE", run.Value("onFoot", "frames 2"));
        Assert.Equal("False,1.70", run.Print("controller"));
        Assert.Equal("False", run.Print("onFootController"));
    }
}
