using System;

/// <summary>
/// The start: loads Level1, then reads the player's input lines from standard input and prints,
/// after each, what changed on screen.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var session = new Session();
        Console.Write(session.Report());
        string line;
        while (!UnityEngine.EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Console.Write(session.Run(line));
        }
    }
}
