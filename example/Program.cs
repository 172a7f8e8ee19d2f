using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Does Unity's part of the start: points Application's paths at the sample data, runs the
    /// [RuntimeInitializeOnLoadMethod] methods, creates the first scene's GameObject with
    /// Fenralia.Hall.Bootstrap, runs frames and quits. Usage: example [frames] (default 120).
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var frames = args.Length > 0 ? int.Parse(args[0]) : 120;
            var data = Path.Combine(AppContext.BaseDirectory, "data");
            Application.dataPath = Path.Combine(data, "base.apk");
            Application.persistentDataPath = Path.Combine(data, "persistent");
            Application.temporaryCachePath = Path.Combine(data, "cache");
            Directory.CreateDirectory(Application.persistentDataPath);

            Player.RuntimeInitialize(typeof(Blaze.Bootstrap).Assembly);
            var scene = new GameObject("Bootstrap");
            scene.AddComponent<Fenralia.Hall.Bootstrap>();
            Player.Run(frames);
            Player.Quit();

            var errors = Debug.Lines.Count(l => l.StartsWith("Error:"));
            Console.WriteLine("[example] ran {0} frames ({1:F1} s of game time), {2} error(s); exit.", Time.frameCount, Time.time, errors);
            return errors == 0 ? 0 : 1;
        }
    }
}
