// Test helpers: start the program through the host's scene table, on fresh saves, and step frames.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>Fresh saves in a new folder, then the host's start.</summary>
    public static void Boot()
    {
        string dir = Path.Combine(Path.GetTempPath(), "excavator-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        Scenes.Boot();
    }

    /// <summary>Steps frames until the condition holds; fails after the limit.</summary>
    public static void Until(Func<bool> done, int maxFrames = 500)
    {
        for (int i = 0; i < maxFrames && !done(); i++) Engine.Step();
        Assert.True(done(), "condition not reached in " + maxFrames + " frames");
    }

    public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }
}
