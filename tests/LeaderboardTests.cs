/*
 * Checks the level's Steam leaderboard by writing the fake Steam file with `Players` before a
 * session starts. The tests then finish the level and read the rendered rows back as "rank name
 * score" strings. They cover upload and best-score keeping, the friends and global views, the
 * saved toggle, and play without a Steam manager.
 */
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 9: the score on the level's Steam board, the two views and the friends toggle.</summary>
public class LeaderboardTests : LevelTest
{
    /// <summary>
    /// Each file line is tab-separated: "entry", the board name, then name, friend or other, and
    /// score.
    /// </summary>
    private const string BOARD = "entry\tLevel1 - Lowest Budget\t";

    /// <summary>
    /// Joins each score bar's texts with spaces, such as "1 Alice 700".
    /// </summary>
    private string[] Rows => Level.Rows.GetComponentsInChildren<SetScoreBarUI>()
        .Select(r => string.Join(" ", r.GetComponentsInChildren<Text>().Select(t => t.text))).ToArray();

    private void Players(params string[] lines) => File.WriteAllLines(SteamServer.FilePath, lines.Select(l => BOARD + l));

    [Fact]
    public void TheFinishUploadsToTheLevelsBoardAndTheBestScoreIsKept()
    {
        Players("Alice\tfriend\t700", "Bob\tother\t300");
        Start();
        Finish();
        Run("wait 2");
        Assert.Equal(new[] { "1 Alice 700", "2 You 550", "3 Bob 300" }, Rows);
        Run("button PlayAgain");
        BuildRoad(0, 1, 9, 1);
        // The second run scores 100, below the stored 550, so the board and file still hold 550.
        Run("button Drive", "hold W 100", "wait 2");
        Assert.Equal(100, Level.Resource.GetScore());
        Assert.Equal(new[] { "1 Alice 700", "2 You 550", "3 Bob 300" }, Rows);
        Assert.Contains(BOARD + "You\tother\t550", File.ReadAllLines(SteamServer.FilePath));
    }

    [Fact]
    public void FriendsViewShowsListPositionsAndTheToggleIsSavedAndRestored()
    {
        Players("Bob\tother\t800", "Alice\tfriend\t700", "Carol\tother\t100");
        Start();
        Finish();
        // The friends view lists only friends and the user, ranked from 1 within that list.
        Run("toggle Friends on", "wait 2");
        Assert.Equal(new[] { "1 Alice 700", "2 You 550" }, Rows);
        Run("toggle Friends off", "wait 2");
        Assert.Equal(new[] { "1 Bob 800", "2 Alice 700", "3 You 550", "4 Carol 100" }, Rows);
        // The toggle state outlives the session, and a new `Start` shows it on.
        Run("toggle Friends on");
        Start();
        Assert.True(Level.Leaderboard.GetComponentInChildren<Toggle>(true).isOn);
    }

    [Fact]
    public void GlobalViewShowsFourAboveTheUserAndFiveBelowWithGlobalRanks()
    {
        // P1–P7 score 999–993 and P8–P13 score 492–487, so 550 ranks 8th; the view shows ranks
        // 4–13, leaving out P13 at rank 14.
        Players(Enumerable.Range(1, 13).Select(i => $"P{i}\tother\t{(i <= 7 ? 1000 - i : 500 - i)}").ToArray());
        Start();
        Finish();
        Run("wait 2");
        Assert.Equal(10, Rows.Length);
        Assert.Equal("4 P4 996", Rows[0]);
        Assert.Equal("8 You 550", Rows[4]);
        Assert.Equal("13 P12 488", Rows[9]);
    }

    [Fact]
    public void WithoutSteamThePanelStillOpensAndNothingIsUploaded()
    {
        // Without the Steam manager, the panel still opens and no board file is written.
        Start(withSteamManager: false);
        Finish();
        Assert.True(Level.Leaderboard.activeInHierarchy);
        Assert.False(File.Exists(SteamServer.FilePath));
    }
}
