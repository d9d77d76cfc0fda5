using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: `dotnet run --project host [--api HOST:PORT] [--server HOST:PORT] [--prefs FILE]
/// [--screen WxH] [--scene NAME]`. Loads the scene (default "Login"), runs frames in real time and
/// executes one command a line from standard input between frames; ends on `quit`,
/// Application.Quit, or the end of the input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string api = "127.0.0.1:8080", server = "127.0.0.1:9933", prefs = "prefs.json", screen = "960x640", scene = "Login";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--api": api = args[i + 1]; break;
                case "--server": server = args[i + 1]; break;
                case "--prefs": prefs = args[i + 1]; break;
                case "--screen": screen = args[i + 1]; break;
                case "--scene": scene = args[i + 1]; break;
                default:
                    Console.Error.WriteLine("usage: host [--api HOST:PORT] [--server HOST:PORT] [--prefs FILE] [--screen WxH] [--scene NAME]");
                    return 2;
            }
        }
        var size = screen.ToLowerInvariant().Split('x');
        Host.Setup(api, server, System.IO.Path.GetFullPath(prefs), int.Parse(size[0]), int.Parse(size[1]));

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Host.Start(scene);
        while (!Application.QuitRequested)
        {
            if (lines.TryTake(out var command))
            {
                if (command.Trim() == "") continue;
                Console.WriteLine("> " + command);
                Console.Write(Host.Run(command));
            }
            else if (lines.IsCompleted) break;
            Host.Frame();
        }
        Console.Out.Flush();
        Environment.Exit(0);
        return 0;
    }
}
