using System;
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays Level1 through the example's session, with PlayerPrefs and the Steam file in a folder of its own.</summary>
public abstract class LevelTest : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "roadgame-" + Guid.NewGuid().ToString("N"));
    protected Session Session;

    protected LevelTest()
    {
        Directory.CreateDirectory(Folder);
        PlayerPrefs.FilePath = Path.Combine(Folder, "prefs.json");
        PlayerPrefs.Reload();
        SteamServer.FilePath = Path.Combine(Folder, "leaderboards.txt");
        SteamServer.UserName = "You";
    }

    public void Dispose() => Directory.Delete(Folder, true);

    protected Level Level => Session.Level;
    protected int Money => Level.Resource.GetCurrentAmount();
    protected RoadCostContainer[] Roads => UnityEngine.Object.FindObjectsOfType<RoadCostContainer>();
    protected Rigidbody Body => Level.Car.GetComponent<Rigidbody>();

    protected Session Start(bool withSteamManager = true, string controller = null) => Session = new Session(withSteamManager, controller);

    protected string Run(params string[] lines) => string.Concat(lines.Select(Session.Run));

    /// <summary>Two clicks with the mouse leaving the grid between them, as a player's mouse does.</summary>
    protected string BuildRoad(int c1, int r1, int c2, int r2) => Run($"click {c1} {r1}", "point 0.5 0.5", $"click {c2} {r2}");

    protected string Finish()
    {
        BuildRoad(0, 0, 9, 0);
        return Run("button Drive", "hold W 100");
    }
}
