// The start. It does Unity's part and no more: loads "InitScene" and runs frames for the given
// number of seconds (default 10) at the engine's pace, printing each scene load and the Debug log.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10;
        Engine.sceneLoading += name => Console.WriteLine("[scene] " + name);
        Scenes.Boot();
        var clock = Stopwatch.StartNew();
        int frames = (int)Math.Round(seconds / Engine.step);
        for (int i = 1; i <= frames; i++)
        {
            Engine.Step();
            int wait = (int)(i * Engine.step * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }
    }
}
