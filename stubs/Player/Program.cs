// The host's part: stands in for the Unity player that starts the game.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("Player: the game's start is not in the build yet.");
        return 0;
    }
}
