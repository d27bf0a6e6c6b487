// The host's part: stands in for the Unity player that starts the game.
// Usage: Player [frames]  (frames of 1/30 s, run at that pace; the default reaches the garden).
// With standard input given, the user's input is read from it, one command a line, once the game has
// started: tap NAME, drag X Y X2 Y2, back, type NAME TEXT, pick NAME OPTION, wait SECONDS, look (see GameHost.Command); it quits at its end.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public const int DefaultFrames = 300;

    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : DefaultFrames;
        using (GameHost host = GameHost.Start())
        {
            bool input = Console.IsInputRedirected;
            for (int i = 0; i < frames && !(input && GameController.HasInstance && GameController.Instance.GameStarted); i++)
            {
                host.Frame();
            }
            if (input)
            {
                host.Wait(GameHost.StartSettle);
                string line;
                while (!host.HasQuit && (line = Console.ReadLine()) != null)
                {
                    Console.WriteLine("> " + line);
                    host.Command(line);
                }
            }
            if (!host.HasQuit)
            {
                EngineLoop.ApplicationQuit();
            }
        }
        Console.WriteLine("Player: quit in scene " + SceneManager.GetActiveScene().name);
        return 0;
    }
}
