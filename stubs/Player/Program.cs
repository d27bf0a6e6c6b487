// The host's part: stands in for the Unity player that starts the game.
// Usage: Player [frames]  (frames of 1/30 s, run at that pace; the default reaches the garden).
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
            for (int i = 0; i < frames; i++)
            {
                host.Frame();
            }
            EngineLoop.ApplicationQuit();
        }
        Console.WriteLine("Player: quit after " + frames + " frames in scene " + SceneManager.GetActiveScene().name);
        return 0;
    }
}
