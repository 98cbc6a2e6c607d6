/*
 * Gives the example fresh settings, runs a scripted session to completion, then checks the main
 * menu status line, the default bindings, that Quit requested an exit, and that output never
 * reached frame 8.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartShowsTheMainMenuAndTheDefaultBindingsAndEndsOnQuit()
    {
        // Made only for its side effects: it deletes the settings file and clears the static pause
        // flag before the scripted session starts.
        new Run();
        var output = new StringWriter();
        Session.Run(new StringReader("frames 1\nprint\nclick Quit\nframes 5\n"), output);
        string text = output.ToString();
        Assert.Contains("frame=1 scene=Menu menu=MainMenu paused=False timeScale=1.00", text);
        Assert.Contains("binding.Vertical_Foot=W,S", text);
        Assert.Contains("binding.Jump=Space,None", text);
        Assert.True(Engine.QuitRequested);
        Assert.DoesNotContain("frame=8", text);
        Assert.Equal(0, Engine.ErrorCount);
    }
}
