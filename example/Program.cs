using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the engine would on a phone: scene 0, then frames as commands ask for them.
/// Arguments: the persistent data folder, and optionally a seed for Random.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string data = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HoopsGame");
        int? seed = args.Length > 1 ? int.Parse(args[1]) : (int?)null;
        Commands.Launch(data, seed);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            if (!Commands.Run(line)) break;
        }
        EngineHost.Quit();
    }
}
