using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's own session in-process, one run at a time, with its settings in a file of its own.</summary>
public class Run
{
    readonly StringWriter output = new StringWriter();
    readonly Session session;
    List<string> last = new List<string>();

    public static string PrefsFile { get; } = Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid() + ".txt");

    /// <summary>A new run of the example; fresh settings unless keepSettings.</summary>
    public Run(bool keepSettings = false)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
        if (!keepSettings) File.Delete(PrefsFile);
        PauseMenu.GameIsPaused = false;   // a static, which only a new process would clear
        session = Session.Start(output);
    }

    /// <summary>Runs the commands and returns what they printed, one entry a line.</summary>
    public List<string> Do(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string c in commands) session.Execute(c);
        Assert.True(Engine.ErrorCount == 0, "a script threw; see the log");
        last = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToList();
        return new List<string>(last);
    }

    /// <summary>The value of name= in the last status line or print line of the commands' output (with none, of the last output).</summary>
    public string Value(string name, params string[] commands)
    {
        List<string> lines = commands.Length > 0 ? Do(commands) : new List<string>(last);
        lines.Reverse();
        foreach (string line in lines)
        {
            if (line.StartsWith(name + "=") && !line.StartsWith("frame=")) return line.Substring(name.Length + 1);
            foreach (string field in line.Split(' '))
                if (field.StartsWith(name + "=")) return field.Substring(name.Length + 1);
        }
        throw new Exception("no " + name + " in:\n" + string.Join("\n", lines));
    }

    public string Print(string name) => Value(name, "print");

    public float Number(string name, params string[] commands) =>
        float.Parse(Value(name, commands), System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>Presses keys for one frame and releases them for one, with the others held throughout.</summary>
    public List<string> Press(string keys, string alsoHeld = "") =>
        Do($"hold {alsoHeld} {keys}", "frames 1", $"hold {alsoHeld}", "frames 1");

    /// <summary>The player's position after the commands.</summary>
    public Vector3 Pos(params string[] commands)
    {
        return Vector(Value("pos", commands));
    }

    /// <summary>An "x,y,z" value as printed.</summary>
    public static Vector3 Vector(string value)
    {
        float[] p = value.Split(',').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        return new Vector3(p[0], p[1], p[2]);
    }

    public static GameObject Player => Engine.AllObjects.First(g => g.name == "Player");

    /// <summary>From the menu into Level 1.</summary>
    public Run Play()
    {
        Do("frames 1", "click Play", "frames 2");
        return this;
    }
}
