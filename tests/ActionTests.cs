/*
 * Each test builds a fresh Run, mostly one already in the first level, and sends it command
 * strings: hold keys, move the mouse, advance frames, fire animation events, click menu items and
 * set sliders or toggles. It then compares the state strings the run reports. Settings only reach
 * play by being saved in the controls menu first, so SavedThenPlay edits, saves and plays in one
 * go. The last test skips the menu and builds a one-off scene with Engine directly, to watch three
 * scene helper components across a load, a reload and a reset.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The weapon wheel, weapon switching, aiming and shooting modes, the camera, slow motion and the scene helpers.</summary>
public class ActionTests
{
    /// <summary>
    /// A run already playing the first level, as most tests here start.
    /// </summary>
    static Run Level1() => new Run().Play();

    /// <summary>Rebinds or sets controls in the menu scene, saves, and plays.</summary>
    static Run SavedThenPlay(params string[] controlsMenuCommands)
    {
        var run = new Run();
        // One frame lets the menu scene come up before Options is clicked.
        run.Do("frames 1", "click Options", "click Controls");
        run.Do(controlsMenuCommands);
        // Save comes before the two Backs because leaving the controls menu unsaved throws the
        // edits away; the two frames after Play let the level start before the caller's input.
        run.Do("click Save", "click Back", "click Back", "click Play", "frames 2");
        return run;
    }

    [Fact]
    public void HoldingTheWheelKeySlowsTimeAndTheMouseAngleHighlightsAnItemThatReleaseSelects()
    {
        Run run = Level1();
        run.Do("frames 2", "hold Tab", "frames 1");
        // One frame after Tab is held, the wheel is open and time runs at a tenth of its rate.
        Assert.Equal("WEAPON_WHEEL_OPENED", run.Value("general"));
        Assert.Equal("IN_SLOWMOTION", run.Value("game"));
        Assert.Equal("0.10", run.Value("timeScale"));
        // The physics step shrinks with time: 0.02 × 0.10 = 0.002.
        Assert.Equal("0.002", run.Print("fixedDeltaTime"));
        Assert.StartsWith("True,", run.Print("wheel"));
        // The post-process weight has reached 1 after 100 more frames of the wheel being open.
        Assert.Equal("1.00", run.Value("postProcess", "frames 100", "print"));

        // One point on each side of 960,540 highlights each of the four items; the second field is
        // the highlighted item.
        Assert.Equal("True,1,0", run.Value("wheel", "mouse 960 900", "frames 1", "print"));
        Assert.Equal("True,2,0", run.Value("wheel", "mouse 700 540", "frames 1", "print"));
        Assert.Equal("True,3,0", run.Value("wheel", "mouse 960 200", "frames 1", "print"));
        Assert.Equal("True,0,0", run.Value("wheel", "mouse 1200 540", "frames 1", "print"));

        // A bare hold lets Tab go, and releasing over item 1 selects it.
        run.Do("mouse 960 900", "frames 1", "hold", "frames 1");
        Assert.Equal("SECONDARY_WEAPON", run.Value("weapon"));
        Assert.Equal("NONE", run.Value("general"));
        Assert.Equal("1.00", run.Value("timeScale"));
        Assert.Equal("RESUMED", run.Value("game"));
        // The last field now holds the selected item: 1 for the secondary weapon here, 3 for the
        // primary in the switching test below.
        Assert.Equal("False,1,1", run.Print("wheel"));
        Assert.Equal("0.00", run.Value("postProcess", "frames 60", "print"));
    }

    [Fact]
    public void TheWheelStaysShutWhileASwitchRunsOrTheGameIsPaused()
    {
        Run run = Level1();
        run.Press("Alpha2");
        // With a switch still running after Alpha2, holding Tab for three frames neither opens the
        // wheel nor slows time.
        Assert.StartsWith("False,", run.Value("wheel", "hold Tab", "frames 3", "print"));
        Assert.Equal("1.00", run.Value("timeScale"));

        run = Level1();
        // Paused, Tab does nothing either, and the game stays PAUSED.
        run.Press("Escape");
        Assert.StartsWith("False,", run.Value("wheel", "hold Tab", "frames 3", "print"));
        Assert.Equal("PAUSED", run.Value("game"));
    }

    [Fact]
    public void NumberKeysSwitchWeaponsThroughTheAnimationEvents()
    {
        Run run = Level1();
        run.Press("Alpha2");
        Assert.Equal("PRIMARY_WEAPON", run.Value("weapon"));
        // Layer 3 carries the switch toward the primary weapon until the hold-layer event.
        Assert.Equal("True", run.Print("animator.Switching Weapon"));
        Assert.Equal("True", run.Print("animator.Is Holding Primary Weapon"));
        Assert.Equal("1.00,0.00,0.00,1.00,0.00,0.00,0.00", run.Print("layers"));
        Assert.EndsWith(",3", run.Print("wheel"));

        // A number key pressed while a switch runs is ignored, so the weapon stays primary.
        run.Press("Alpha3");
        Assert.Equal("PRIMARY_WEAPON", run.Value("weapon"));

        // The game-object event shows the primary weapon's object; the hold-layer event then moves
        // the weight from layer 3 to layer 5 and ends the switch.
        Assert.Equal("PrimaryWeapon", run.Value("weapons", "event AnimEvent_EnableDisableWeaponGameobject", "print"));
        run.Do("event AnimEvent_EnableDisableWeaponHoldLayer");
        Assert.Equal("1.00,0.00,0.00,0.00,0.00,1.00,0.00", run.Print("layers"));
        Assert.Equal("False", run.Print("animator.Switching Weapon"));

        // Going back to unarmed needs both events too, after which only the base layer keeps
        // weight.
        run.Press("Alpha1");
        Assert.Equal("UNARMED", run.Value("weapon"));
        run.Do("event AnimEvent_EnableDisableWeaponGameobject", "event AnimEvent_EnableDisableWeaponHoldLayer");
        Assert.Equal("none", run.Print("weapons"));
        Assert.Equal("1.00,0.00,0.00,0.00,0.00,0.00,0.00", run.Print("layers"));
    }

    [Fact]
    public void TheSecondaryWeaponUsesTheBackHandLayers()
    {
        Run run = Level1();
        run.Press("Alpha3");
        // The secondary weapon switches on layer 4 and holds on layer 6, where the primary used 3
        // and 5.
        Assert.Equal("1.00,0.00,0.00,0.00,1.00,0.00,0.00", run.Print("layers"));
        run.Do("event AnimEvent_EnableDisableWeaponHoldLayer");
        Assert.Equal("1.00,0.00,0.00,0.00,0.00,0.00,1.00", run.Print("layers"));
    }

    [Fact]
    public void ShootingModeOutlastsTheFireKeyAndTheOverrideKeysEndIt()
    {
        Run run = Level1();
        // Five frames of the fire key start shooting mode.
        Assert.Equal("True", run.Value("shooting", "hold Mouse0", "frames 5"));
        // After the key is let go, the mode still lasts 40 frames, and it has ended 6 frames
        // later.
        Assert.Equal("True", run.Value("shooting", "hold", "frames 40"));
        Assert.Equal("False", run.Value("shooting", "frames 6"));
        Assert.Equal("True", run.Value("shooting", "hold Mouse0", "frames 2"));
        // Sprint with the fire key held ends the mode at once; so does jump after it is started
        // again.
        Assert.Equal("False", run.Value("shooting", "hold Mouse0 LeftShift", "frames 1"));
        Assert.Equal("True", run.Value("shooting", "hold Mouse0", "frames 1"));
        Assert.Equal("False", run.Value("shooting", "hold Mouse0 Space", "frames 1"));
    }

    [Fact]
    public void AimingFollowsTheRebindableAimKeyAndTheCameraPitch()
    {
        Run run = Level1();
        Assert.Equal("AIMING", run.Value("action", "hold Mouse1", "frames 2"));
        // At the default camera pitch the aim angle settles between 160 and 165 after 120 frames.
        Assert.InRange(run.Number("animator.AimAngle", "frames 120", "print"), 160, 165.01f);
        // Pitching up past the horizontal moves the angle on past 180, not round to -180.
        Camera.main.transform.eulerAngles = new Vector3(-5, 0, 0);
        Assert.InRange(run.Number("animator.AimAngle", "frames 30", "print"), 175, 185);

        // Once Aim is rebound to Q, Q aims and the right mouse button no longer does.
        run = SavedThenPlay("click Aim", "hold Q", "frames 1", "hold");
        Assert.Equal("AIMING", run.Value("action", "hold Q", "frames 2"));
        Assert.Equal("NONE", run.Value("action", "hold Mouse1", "frames 2"));
    }

    [Fact]
    public void RebindingMeleeShootAndTheOverrideKeysMovesShootingWithThem()
    {
        Run run = SavedThenPlay("click MeleeShoot", "hold F", "frames 1", "hold", "click Sprint", "hold G", "frames 1", "hold");
        // With MeleeShoot on F and Sprint on G, the left mouse button no longer shoots; LeftShift
        // no longer cancels it, and G does.
        Assert.Equal("False", run.Value("shooting", "hold Mouse0", "frames 2"));
        Assert.Equal("True", run.Value("shooting", "hold F LeftShift", "frames 2"));
        Assert.Equal("False", run.Value("shooting", "hold F G", "frames 1"));
    }

    [Fact]
    public void TheFreeLookTakesTheSavedMouseSettings()
    {
        // Fields are two mouse speeds and the X and Y inversion flags; by default Y is inverted
        // and X is not.
        Assert.Equal("200.00,2.00,False,True", Level1().Value("freeLook", "frames 1", "print"));
        Run run = SavedThenPlay("slider MouseSensitivity 0.8", "toggle InvertedMouseX on", "toggle InvertedMouseY on");
        // Doubling the sensitivity from its default 0.40 to 0.8 doubles both speeds: 200 to 400
        // and 2 to 4.
        Assert.Equal("400.00,4.00,True,True", run.Value("freeLook", "frames 1", "print"));
    }

    [Fact]
    public void TheCameraOffsetEasesTowardTheTargetOfEachState()
    {
        // After 40 frames of walking forward the offset's z lies between -0.5 and -0.2; sprinting
        // pulls it further back, to between -1 and -0.5.
        Assert.InRange(Run.Vector(Level1().Value("cameraOffset", "hold W", "frames 40", "print")).z, -0.5f, -0.2f);
        Assert.InRange(Run.Vector(Level1().Value("cameraOffset", "hold W LeftShift", "frames 40", "print")).z, -1f, -0.5f);
        Run run = Level1();
        run.Press("C");
        // Crouching with C moves the camera forward instead, to a z between 0.3 and 0.5.
        Assert.InRange(Run.Vector(run.Value("cameraOffset", "frames 60", "print")).z, 0.3f, 0.5f);
        // Aiming shifts it sideways, down a little and forward by more than two units.
        Vector3 aiming = Run.Vector(Level1().Value("cameraOffset", "hold Mouse1", "frames 60", "print"));
        Assert.InRange(aiming.x, 0.7f, 0.75f);
        Assert.InRange(aiming.y, -0.25f, -0.23f);
        Assert.InRange(aiming.z, 2.1f, 2.25f);
    }

    [Fact]
    public void RightControlTogglesSlowMotion()
    {
        Run run = Level1();
        run.Press("RightControl");
        Assert.Equal("0.10", run.Value("timeScale"));
        Assert.Equal("IN_SLOWMOTION", run.Value("game"));
        Assert.Equal("0.002", run.Print("fixedDeltaTime"));
        // The cursor stays hidden while slowed.
        Assert.Equal("False", run.Print("cursorVisible"));
        // Pausing and resuming ends the slowed time and its slowed physics step alike.
        run.Press("Escape");
        run.Do("click Resume", "frames 1");
        Assert.Equal("1.00", run.Value("timeScale"));
        Assert.Equal("0.020", run.Print("fixedDeltaTime"));
        // After the resume, RightControl toggles slow motion off again rather than on, leaving
        // time and the physics step at their normal rates.
        run.Press("RightControl");
        Assert.Equal("1.00", run.Value("timeScale"));
        Assert.Equal("RESUMED", run.Value("game"));
        Assert.Equal("0.020", run.Print("fixedDeltaTime"));
    }

    class CountsStarts : MonoBehaviour
    {
        public static int starts;
        void Start() => starts++;
    }

    [Fact]
    public void SceneHelpersKeepRemoveAndEraseThroughThePlayerLoop()
    {
        // The run is only made for its setup; Engine.Reset below drops its scene before the test
        // registers its own.
        new Run();
        PlayerPrefs.SetInt("kept", 1);
        PlayerPrefs.Save();
        Engine.Reset();
        CountsStarts.starts = 0;
        Engine.RegisterScene("A", () =>
        {
            var settings = new GameObject("Settings") { tag = "Settings" };
            settings.AddComponent<DontDestroyOnLoad>();
            var doomed = new GameObject("Doomed");
            doomed.AddComponent<DestroyGameobjectWhenGameStarts>();
            doomed.AddComponent<CountsStarts>();
            new GameObject("Eraser").AddComponent<DeleteSavedPlayerPrefs>();
        });
        Engine.LoadScene("A");
        Engine.Frame();
        // The object marked to go when the game starts is gone before its Start ever ran.
        Assert.Equal(0, CountsStarts.starts);
        Assert.DoesNotContain(Engine.AllObjects, g => g.name == "Doomed");
        // The eraser has wiped the key saved above.
        Assert.Equal(0, PlayerPrefs.GetInt("kept", 0));

        // Loading A again builds a second Settings object, yet only one survives, and it sits in
        // the DontDestroyOnLoad scene.
        Engine.LoadScene("A");
        Engine.Frame();
        Engine.Frame();
        Assert.Single(Engine.AllObjects, g => g.name == "Settings");
        Assert.Equal("DontDestroyOnLoad", System.Linq.Enumerable.First(Engine.AllObjects, g => g.name == "Settings").scene.name);

        Engine.Reset();
        // After a reset the key is still gone, in memory and in the file, so the erasure was saved
        // and not only held in memory.
        Assert.Equal(0, PlayerPrefs.GetInt("kept", 0));
        Assert.DoesNotContain("kept", File.ReadAllText(Run.PrefsFile));
    }
}
