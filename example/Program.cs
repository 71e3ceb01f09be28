using System;

/// <summary>
/// The start: loads Level1, with the car's controller that the argument names (xbox or simple), then
/// reads the player's input lines from standard input and prints, after each, what changed on screen.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var session = new Session(controller: args.Length > 0 ? args[0] : null);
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
