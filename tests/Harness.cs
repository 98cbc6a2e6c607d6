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

    public static string PrefsFile { get; } = Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid() + ".txt");

    /// <summary>A new run of the example; fresh settings unless keepSettings.</summary>
    public Run(bool keepSettings = false)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
        if (!keepSettings) File.Delete(PrefsFile);
        session = Session.Start(output);
    }

    /// <summary>Runs the commands and returns what they printed, one entry a line.</summary>
    public List<string> Do(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string c in commands) session.Execute(c);
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToList();
    }

    /// <summary>The value of name= in the last status line, or in print's output.</summary>
    public string Value(string name, params string[] commands)
    {
        List<string> lines = Do(commands);
        lines.Reverse();
        foreach (string line in lines)
            foreach (string field in line.Split(' '))
                if (field.StartsWith(name + "=")) return field.Substring(name.Length + 1);
        throw new Exception("no " + name + " in:\n" + string.Join("\n", lines));
    }

    public string Print(string name) => Value(name, "print");

    public float Number(string name, params string[] commands) =>
        float.Parse(Value(name, commands), System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>From the menu into Level 1.</summary>
    public Run Play()
    {
        Do("frames 1", "click Play", "frames 2");
        return this;
    }
}
