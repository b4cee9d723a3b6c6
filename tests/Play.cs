// Test helpers: start the program through the host's scene table, on fresh saves, and step frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>The game talks to a leaderboard server on this machine: the one LEADERBOARD_URL
    /// names (.ci/run starts it), else one started here.</summary>
    static Play()
    {
        if (Environment.GetEnvironmentVariable("LEADERBOARD_URL") == null)
            Environment.SetEnvironmentVariable("LEADERBOARD_URL", StartServer());
    }

    /// <summary>A new, empty server stand-in on a free port; its address.</summary>
    public static string StartServer()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        new Thread(new LeaderboardServer(port, null).Run) { IsBackground = true }.Start();
        return "http://127.0.0.1:" + port;
    }

    /// <summary>Fresh saves in a new folder, then the host's start.</summary>
    public static void Boot()
    {
        string dir = Path.Combine(Path.GetTempPath(), "excavator-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        Restart();
    }

    static List<KeyValuePair<FieldInfo, object>> s_statics;

    /// <summary>The host's start in a new process, on the same saves: the game's static state is
    /// back to its first values.</summary>
    public static void Restart()
    {
        if (s_statics == null)
        {
            s_statics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type t in typeof(GameSave).Assembly.GetTypes())
            {
                if (t.ContainsGenericParameters) continue;
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) s_statics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
            }
        }
        // The old process's objects go first, while the statics they use still stand.
        Engine.Reset();
        foreach (var s in s_statics) s.Key.SetValue(null, s.Value);
        Scenes.Boot();
    }

    /// <summary>Steps frames until the condition holds; fails after the limit.</summary>
    public static void Until(Func<bool> done, int maxFrames = 500)
    {
        for (int i = 0; i < maxFrames && !done(); i++) Engine.Step();
        Assert.True(done(), "condition not reached in " + maxFrames + " frames");
    }

    public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }

    /// <summary>Boots and runs until MainScene has started.</summary>
    public static void ToMain()
    {
        Boot();
        Until(() => Application.loadedLevelName == "MainScene");
        Frames(2);
    }

    /// <summary>A click as NGUI's camera gives it: "OnClick" to the object, unless its button is
    /// disabled. Then a frame runs. False if the button was disabled.</summary>
    public static bool Click(GameObject go)
    {
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return false;
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Frames(1);
        return true;
    }
}
