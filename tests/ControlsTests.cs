/*
 * Walks the menus through a Run in the menu scene, where most tests open the controls menu, rebind
 * a button by clicking it and holding keys for a frame, and read back button labels, bindings and
 * settings. Edits show on the buttons at once but only become the live bindings and settings on
 * Save. Leaving by Back or Escape drops them, and Default restores and saves the defaults. A run
 * made with keepSettings reads back what an earlier run saved. The pause menu reuses the options
 * menus and, through Main Menu and Play, leads back into a level with the persistent Settings
 * object kept single.
 */
using System.Linq;
using Xunit;

/// <summary>Rebindable controls, their settings menu, the menus and the pause menu.</summary>
public class ControlsTests
{
    /// <summary>
    /// One frame first lets the menu scene come up before Options is clicked.
    /// </summary>
    static Run ControlsMenu()
    {
        var run = new Run();
        run.Do("frames 1", "click Options", "click Controls");
        return run;
    }

    static Run Rebind(Run run, string button, string keys)
    {
        // Clicking the button starts the capture; the keys are held one frame and then let go.
        run.Do("click " + button, $"hold {keys}", "frames 1", "hold");
        return run;
    }

    [Fact]
    public void HeldKeysDriveTheSmoothedAndRawAxesByName()
    {
        var run = new Run();
        // Ten frames in, the smoothed axis is at 0.48 while the raw one is already 1; after 30
        // more both read 1.
        Assert.Equal("0.48,1.00", run.Value("axis.Vertical_Foot", "hold W", "frames 10", "print"));
        Assert.Equal("1.00,1.00", run.Value("axis.Vertical_Foot", "frames 30", "print"));
        // The raw value follows S at once, while the smoothed one only eases toward it.
        Assert.EndsWith(",-1.00", run.Value("axis.Vertical_Foot", "hold S", "frames 2", "print"));
        Assert.Equal("0.00,0.00", run.Value("axis.Horizontal_Foot", "print"));
    }

    [Fact]
    public void RebindingShowsTheWaitingTextThenTheCapturedKeyAndAppliesOnlyOnSave()
    {
        Run run = ControlsMenu();
        // While the capture waits, the button reads ???.
        Assert.Equal("???", run.Value("button.Jump", "click Jump", "print"));
        Assert.Equal("J", run.Value("button.Jump", "hold J", "frames 1", "hold", "print"));
        // The label shows J, but the live binding is still Space until Save.
        Assert.Equal("Space,None", run.Print("binding.Jump"));
        Assert.Equal("J,None", run.Value("binding.Jump", "click Save", "print"));
    }

    [Fact]
    public void MouseButtonsAndShiftBindWithTheirLabelsAndEscapeCancels()
    {
        Run run = ControlsMenu();
        Assert.Equal("Right Click", Rebind(run, "Jump", "Mouse1").Print("button.Jump"));
        // A left click over a button keeps the rebind running until the click on it ends it.
        Assert.Equal("Left Click", run.Value("button.Reload", "click Reload", "click Reload", "print"));
        Assert.Equal("LeftShift", Rebind(run, "Walk", "LeftShift").Print("button.Walk"));
        // Escape cancels the capture and leaves Alpha1 in place.
        Assert.Equal("Alpha1", run.Value("button.Unarmed", "click Unarmed", "hold Escape", "frames 1", "hold", "frames 1", "print"));
        // Escape during a capture is used up by it, so the controls menu stays open.
        Assert.Equal("ControlsMenu", run.Value("menu", "frames 1"));
    }

    [Fact]
    public void ABoundKeyThatClashesSwapsWithTheOldKey()
    {
        // Jump takes W from Forward, and Forward gets Jump's old Space; the vehicle's Accelerate
        // keeps W since it may share with on-foot keys.
        Run run = Rebind(ControlsMenu(), "Jump", "W");
        Assert.Equal("Space", run.Print("button.Forward"));
        Assert.Equal("W", run.Print("button.Accelerate"));
    }

    [Fact]
    public void SwapRulesFollowTheGroups()
    {
        // An action key is checked against both movement groups.
        Run run = Rebind(ControlsMenu(), "Reload", "W");
        Assert.Equal("R", run.Print("button.Forward"));
        Assert.Equal("R", run.Print("button.Accelerate"));

        // An on-foot key that swaps with a general key takes the vehicle key on its old code along.
        run = Rebind(ControlsMenu(), "Forward", "LeftShift");
        Assert.Equal("W", run.Print("button.Sprint"));
        Assert.Equal("LeftShift", run.Print("button.Accelerate"));

        // A general key is checked against both movement groups too.
        run = Rebind(ControlsMenu(), "Walk", "D");
        Assert.Equal("LeftControl", run.Print("button.Right"));
        Assert.Equal("LeftControl", run.Print("button.SteerRight"));

        // On-foot and vehicle keys may share a code; a key never swaps with itself.
        run = Rebind(ControlsMenu(), "SteerLeft", "Space");
        Assert.Equal("Space", run.Print("button.Jump"));
        // Binding Jump to its own Space changes nothing, and SteerLeft keeps sharing Space.
        Assert.Equal("Space", Rebind(run, "Jump", "Space").Print("button.Jump"));
        Assert.Equal("Space", run.Print("button.SteerLeft"));
    }

    [Fact]
    public void SavedSettingsComeBackInANewRunAndDefaultRestoresAndSavesThem()
    {
        Run run = Rebind(ControlsMenu(), "Jump", "J");
        run.Do("slider MouseSensitivity 0.8", "toggle CrouchHold on", "click Save");

        // A new run that keeps the settings file reads the saved key, sensitivity and hold toggle
        // back.
        run = new Run(keepSettings: true);
        run.Do("frames 1");
        Assert.Equal("J", run.Print("button.Jump"));
        Assert.Equal("J,None", run.Print("binding.Jump"));
        Assert.Equal("0.80", run.Print("mouseSensitivity"));
        Assert.Equal("True", run.Print("crouchHold"));

        // Default puts back Space, 0.40 and the toggle off in the live settings at once.
        run.Do("click Options", "click Controls", "click Default");
        Assert.Equal("Space,None", run.Print("binding.Jump"));
        Assert.Equal("0.40", run.Print("mouseSensitivity"));
        Assert.Equal("False", run.Print("crouchHold"));
        // The next run still sees Space, so Default also saved the defaults.
        run = new Run(keepSettings: true);
        Assert.Equal("Space", run.Value("button.Jump", "frames 1", "print"));
    }

    [Fact]
    public void LeavingWithoutSavingThrowsTheEditsAway()
    {
        // Back and Escape are each checked on a fresh run.
        foreach (string leave in new[] { "click Back", "hold Escape" })
        {
            Run run = Rebind(ControlsMenu(), "Jump", "K");
            // The rebind to K and the slider change are both dropped on leaving, so reopening the
            // controls menu shows Space and 0.40 again.
            run.Do("slider MouseSensitivity 0.9", leave, "frames 1", "hold", "frames 1");
            Assert.Equal("OptionsMenu", run.Value("menu", "frames 1"));
            run.Do("click Controls");
            Assert.Equal("Space", run.Print("button.Jump"));
            Assert.Equal("Space,None", run.Print("binding.Jump"));
            Assert.Equal("0.40", run.Print("mouseSensitivity"));
        }
    }

    [Fact]
    public void MouseAndHoldSettingsAreSavedToControlsSettings()
    {
        Run run = ControlsMenu();
        run.Do("slider MouseSensitivity 0.8", "toggle InvertedMouseY off", "toggle WalkHold off", "click Save");
        Assert.Equal("0.80", run.Print("mouseSensitivity"));
        Assert.Equal("False", run.Print("invertedMouseY"));
        // Only the toggled settings change; sprint hold keeps its default of on.
        Assert.Equal("False", run.Print("walkHold"));
        Assert.Equal("True", run.Print("sprintHold"));
    }

    [Fact]
    public void TheControlsListOpensAtItsTop()
    {
        Run run = ControlsMenu();
        run.Do("slider ControlsScrollbar 0.3", "click Back", "click Controls");
        // Reopening the menu puts the scrollbar back to 1, its top, whatever it was left at.
        Assert.Equal("1.00", run.Print("controlsScrollbar"));
    }

    [Fact]
    public void MenusOpenAloneAndBackOrEscapeReturnsOneLevel()
    {
        var run = new Run();
        Assert.Equal("MainMenu", run.Value("menu", "frames 1"));
        // Escape is ignored for half a second after the options menu opens.
        Assert.Equal("OptionsMenu", run.Value("menu", "click Options", "frames 20", "hold Escape", "frames 1", "hold", "frames 1"));
        // After ten more frames the half second has passed and Escape goes back to the main menu.
        Assert.Equal("MainMenu", run.Value("menu", "frames 10", "hold Escape", "frames 1", "hold", "frames 1"));
        Assert.Equal("OptionsMenu", run.Value("menu", "click Options"));
        foreach (string sub in new[] { "Audio", "Display", "Graphics", "Controls" })
        {
            // Each options sub-menu is left once by Back and once by Escape, both landing on the
            // options menu.
            Assert.Equal(sub + "Menu", run.Value("menu", "click " + sub));
            Assert.Equal("OptionsMenu", run.Value("menu", "click Back"));
            run.Do("click " + sub);
            Assert.Equal("OptionsMenu", run.Value("menu", "hold Escape", "frames 1", "hold", "frames 1"));
        }
        Assert.Equal("MainMenu", run.Value("menu", "frames 30", "click Back"));
        // The main menu has no level above it, so Escape leaves it open.
        Assert.Equal("MainMenu", run.Value("menu", "hold Escape", "frames 1", "hold", "frames 1"));
    }

    [Fact]
    public void PlayPausesResumesAndGoesBackToTheMenuWithFreshSingletons()
    {
        var run = new Run().Play();
        // In play no menu shows.
        Assert.Equal("none", run.Value("menu", "frames 1"));
        run.Press("Escape");
        // Escape pauses with time stopped and shows the options menu; Escape again resumes.
        Assert.Equal("True", run.Value("paused", "frames 1"));
        Assert.Equal("0.00", run.Value("timeScale"));
        Assert.Equal("PAUSED", run.Value("game"));
        Assert.Equal("OptionsMenu", run.Value("menu"));
        Assert.Equal("False", run.Value("paused", "hold Escape", "frames 1", "hold", "frames 1"));
        run.Press("Escape");
        // Resume clicked in the pause menu also unpauses and gives time back its rate.
        Assert.Equal("False", run.Value("paused", "click Resume"));
        Assert.Equal("1.00", run.Value("timeScale"));

        run.Press("Escape");
        Assert.Equal("ControlsMenu", run.Value("menu", "click Controls"));
        // Escape in a sub-menu of the pause menu goes back to options instead of resuming.
        Assert.Equal("OptionsMenu", run.Value("menu", "hold Escape", "frames 1", "hold", "frames 1"));
        Assert.Equal("True", run.Value("paused"));
        run.Do("click Controls");
        Assert.Equal("OptionsMenu", run.Value("menu", "click Back"));

        run.Do("click Main Menu", "frames 1");
        Assert.Equal("Menu", run.Value("scene"));
        // Back in the menu scene, time runs again, nothing is paused and Settings is the one
        // persistent object.
        Assert.Equal("MainMenu", run.Value("menu", "frames 1"));
        Assert.Equal("1.00", run.Value("timeScale"));
        Assert.Equal("False", run.Value("paused"));
        Assert.Equal("Settings", run.Print("persistent"));

        run.Do("click Play", "frames 2");
        // Playing again still moves the player forward and leaves one Settings object and no
        // errors.
        Assert.True(run.Pos("hold W", "frames 30").z > 1);
        Assert.Equal("Settings", run.Print("persistent"));
        Assert.Equal(0, UnityEngine.Engine.ErrorCount);
    }

    [Fact]
    public void QuitFromThePauseMenuEndsTheRun()
    {
        var run = new Run().Play();
        run.Press("Escape");
        run.Do("click Quit");
        // Quit asks the engine to stop.
        Assert.True(UnityEngine.Engine.QuitRequested);
    }
}
