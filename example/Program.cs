using System;

/// <summary>
/// The start: plays the engine's part for the game's scripts, reading one command a line from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args);
        string line;
        while ((line = Console.ReadLine()) != null)
            Host.Execute(line);
    }
}
