using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the menu scene, then runs the player loop on commands read one a line,
/// standing in for the keyboard and mouse.
/// </summary>
public class Session
{
    readonly TextWriter output;
    readonly List<KeyCode> held = new List<KeyCode>();

    Session(TextWriter output) => this.output = output;

    /// <summary>A new run: a fresh engine with the two scenes registered and "Menu" loaded.</summary>
    public static Session Start(TextWriter output)
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene("Menu");
        return new Session(output);
    }

    /// <summary>Reads commands until the input ends or the game quits.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        Session session = Start(output);
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null) session.Execute(line);
    }

    public void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "hold":
                var keys = new List<KeyCode>();
                foreach (string word in words.Skip(1))
                {
                    if (!Enum.TryParse(word, out KeyCode key) || int.TryParse(word, out _))
                    {
                        output.WriteLine("unknown key: " + word);
                        return;
                    }
                    keys.Add(key);
                }
                held.Clear();
                held.AddRange(keys);
                Input.Hold(held);
                break;
            case "frames":
                if (words.Length < 2 || !int.TryParse(words[1], out int count)) { output.WriteLine("frames takes a number"); return; }
                RunFrames(count);
                output.WriteLine(Status());
                break;
            case "mouse":
                if (words.Length < 3 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                    || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) { output.WriteLine("mouse takes X Y"); return; }
                Input.mousePosition = new Vector3(x, y, 0);
                EventSystem.current?.PointerRestsOn(null);
                break;
            case "click":
                Click(rest);
                break;
            case "slider":
                SetSlider(words);
                break;
            case "toggle":
                Toggle toggle = Active<Toggle>(words.Length > 1 ? words[1] : "");
                if (toggle == null || words.Length < 3) output.WriteLine("no active toggle " + rest);
                else toggle.isOn = words[2] == "on";
                break;
            case "anim":
                Player?.GetComponent<Animator>().Play(rest);
                break;
            case "event":
                AnimationEvent(rest);
                break;
            case "print":
                Print();
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    void RunFrames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Frame();
    }

    /// <summary>The pointer rests on the button; Mouse0 goes down for one frame and up the next.</summary>
    void Click(string name)
    {
        Button button = Active<Button>(name);
        if (button == null)
        {
            output.WriteLine("no active button " + name);
            return;
        }
        EventSystem.current.PointerRestsOn(button.gameObject);
        Input.Hold(held.Append(KeyCode.Mouse0));
        RunFrames(1);
        Input.Hold(held);
        RunFrames(1);
        output.WriteLine(Status());
    }

    void SetSlider(string[] words)
    {
        string name = words.Length > 1 ? words[1] : "";
        if (words.Length < 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            output.WriteLine("slider takes NAME VALUE");
        else if (Active<Slider>(name) is Slider slider) slider.value = value;
        else if (Active<Scrollbar>(name) is Scrollbar scrollbar) scrollbar.value = value;
        else output.WriteLine("no active slider " + name);
    }

    /// <summary>As an animation clip does: the method runs on every script of the player that has it.</summary>
    void AnimationEvent(string method)
    {
        bool found = false;
        foreach (Component c in Player?.GetComponents() ?? new Component[0])
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) continue;
            found = true;
            m.Invoke(c, null);
        }
        if (!found) output.WriteLine("no method " + method + " on the player");
    }

    static GameObject Player => Engine.AllObjects.FirstOrDefault(g => g.name == "Player");

    static T Active<T>(string name) where T : Component =>
        Engine.AllObjects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    static IEnumerable<T> All<T>() where T : Component =>
        Engine.AllObjects.Select(g => g.GetComponent<T>()).Where(c => c != null);

    static string F(float v) => v.ToString("F2", CultureInfo.InvariantCulture);
    static string V(Vector3 v) => F(v.x) + "," + F(v.y) + "," + F(v.z);

    public string Status()
    {
        MenusManager menus = MenusManager.singleton;
        string menu = "none";
        if (menus != null)
        {
            var open = new[] { menus.MainMenu, menus.OptionsMenu, menus.AudioMenu, menus.DisplayMenu, menus.GraphicsMenu, menus.ControlsMenu }
                .Where(m => m.activeSelf).Select(m => m.name).ToList();
            if (open.Count > 0) menu = string.Join("+", open);
        }
        string line = $"frame={Engine.FrameCount} scene={Engine.ActiveSceneName} menu={menu} paused={PauseMenu.GameIsPaused} timeScale={F(Time.timeScale)}";
        StatesTracking states = StatesTracking.singleton;
        GameObject player = Player;
        if (states == null || player == null) return line;
        var move = player.GetComponent<OnFoot_M2_NormalMovement>();
        return line + $" game={states.getCurrentGameState()} general={states.getCurrentGeneralState()} onFoot={states.getCurrentOnFootState()}"
                    + $" vehicle={states.getCurrentVehicleState()} action={states.getCurrentActionState()} weapon={states.getCurrentWeaponState()}"
                    + $" shooting={states.isInShootingMeleeMode} pos={V(player.transform.position)} speed={F(move.currentSpeed)} target={F(move.targetSpeed)}"
                    + $" grounded={player.GetComponent<OnFoot_M1_GroundCheckAndGravity>().isGrounded}";
    }

    void Print()
    {
        var lines = new List<string>();
        ControlsSettings settings = ControlsSettings.singleton;
        if (settings != null)
        {
            foreach (AssignedKeyInfo axis in settings.listOfAllControls) lines.Add($"binding.{axis.axisName}={axis.pKeyCode},{axis.nKeyCode}");
            foreach (AssignedKeyInfo axis in settings.listOfAllControls)
                lines.Add($"axis.{axis.axisName}={F(CustomInputSystem.singleton.GetAxis(axis.axisName))},{F(CustomInputSystem.singleton.GetAxisRaw(axis.axisName))}");
        }
        foreach (RebindableKeyInfo key in All<RebindableKeyInfo>()) lines.Add($"button.{key.gameObject.name}={key.keyText.text}");
        if (settings != null)
        {
            lines.Add("mouseSensitivity=" + F(settings.getMouseSensitivity()));
            lines.Add("invertedMouseX=" + settings.getInvertedMouseX());
            lines.Add("invertedMouseY=" + settings.getInvertedMouseY());
            lines.Add("walkHold=" + settings.getIsWalkTypeHold());
            lines.Add("sprintHold=" + settings.getIsSprintTypeHold());
            lines.Add("crouchHold=" + settings.getIsCrouchTypeHold());
        }
        Scrollbar scrollbar = All<Scrollbar>().FirstOrDefault(s => s.gameObject.name == "ControlsScrollbar");
        if (scrollbar != null) lines.Add("controlsScrollbar=" + F(scrollbar.value));
        lines.Add("persistent=" + string.Join(",", Engine.AllObjects.Where(g => g.transform.parent == null && g.scene.name == "DontDestroyOnLoad").Select(g => g.name)));

        GameObject player = Player;
        if (player != null)
        {
            CinemachineFreeLook freeLook = All<CinemachineFreeLook>().First();
            lines.Add($"freeLook={F(freeLook.m_XAxis.m_MaxSpeed)},{F(freeLook.m_YAxis.m_MaxSpeed)},{freeLook.m_XAxis.m_InvertInput},{freeLook.m_YAxis.m_InvertInput}");
            lines.Add("cameraOffset=" + V(All<CinemachineCameraOffset>().First().m_Offset));
            lines.Add("postProcess=" + F(All<PostProcessVolume>().First().weight));
            var wheel = player.GetComponent<Action_M1_WheelMenu>();
            lines.Add($"wheel={WeaponWheelData.singleton.wheelMenu.activeSelf},{Scenes.Get(wheel, "currentlyHighlightedMenuItem")},{wheel.currentlySelectedMenuItem}");
            var weapons = Engine.AllObjects.Where(g => g.transform.parent != null && g.transform.parent.gameObject.name == "WeaponsArsenal" && g.activeSelf).Select(g => g.name).ToList();
            lines.Add("weapons=" + (weapons.Count > 0 ? string.Join(",", weapons) : "none"));
            Animator animator = player.GetComponent<Animator>();
            foreach (var (name, value) in animator.Parameters)
                lines.Add($"animator.{name}=" + (value is float f ? F(f) : value.ToString()));
            lines.Add("layers=" + string.Join(",", Enumerable.Range(0, animator.layerCount).Select(i => F(animator.GetLayerWeight(i)))));
            CharacterController controller = player.GetComponent<CharacterController>();
            lines.Add($"controller={controller.enabled},{F(controller.height)}");
            lines.Add("onFootController=" + player.GetComponent<OnFootController>().enabled);
            lines.Add($"feetIK={V(animator.GetIKPosition(AvatarIKGoal.LeftFoot))};{V(animator.GetIKPosition(AvatarIKGoal.RightFoot))}");
            lines.Add("cursorVisible=" + Cursor.visible);
            lines.Add("fixedDeltaTime=" + Time.fixedDeltaTime.ToString("F3", CultureInfo.InvariantCulture));
        }
        foreach (string l in lines) output.WriteLine(l);
    }
}
