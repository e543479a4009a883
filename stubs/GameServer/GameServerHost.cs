// Stands in for the game's server: starts GameServer on loopback, in-process (Start) or as a console program (Main).
using System;
using System.Threading;

public static class GameServerHost
{
    /// <summary>Serves http://127.0.0.1:port/ until the returned object is disposed.</summary>
    public static GameServer Start(int port, string configPath = null) => new GameServer(port, configPath);

    /// <summary>Port: the first argument, else GAME_SERVER_PORT, else 8620; config: the second argument, else
    /// config.json. Runs until stdin closes (when it is a terminal), Ctrl-C or the process is killed.</summary>
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int p) ? p : 8620;
        using (Start(port, args.Length > 1 ? args[1] : null))
        {
            Console.WriteLine($"game server on http://127.0.0.1:{port}/");
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            if (!Console.IsInputRedirected)
                new Thread(() => { while (Console.ReadLine() != null) { } done.Set(); }) { IsBackground = true }.Start();
            done.Wait();
        }
    }
}
