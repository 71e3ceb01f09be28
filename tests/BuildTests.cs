/*
 * Each test starts the level fresh and drives it through Run with text commands such as click,
 * point, down, up, hold, key, button and wait. It then checks the text Run returns, together with
 * the roads in the scene and the money left. Grid positions go through Session.GridPoint, so a
 * straight road one grid step long costs 50 out of the starting 1000.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 5: the grid, building, refusals, removing and undoing roads.</summary>
public class BuildTests : LevelTest
{
    [Fact]
    public void GridSpawnsWithoutTheCoveredPointsAndHidesWhileDriving()
    {
        Start();
        // Passing true also collects inactive points, so the same array can be checked again after
        // Drive hides them.
        var points = Level.GridPoints.GetComponentsInChildren<GridItem>(true);
        Assert.Equal(46, points.Length);
        Assert.DoesNotContain(points, p => p.transform.position == Session.GridPoint(4, 3));
        Run("button Drive");
        Assert.All(points, p => Assert.False(p.gameObject.activeSelf));
        Run("button Build");
        Assert.All(points, p => Assert.True(p.gameObject.activeSelf));
    }

    [Fact]
    public void TwoClicksBuildAChargedRoadWithPreviewSelectorAndFloatingCost()
    {
        Start();
        // The first click fixes the start at (0,0). Pointing between grid points and then at (1,0)
        // makes the preview, the selector and the cost label follow the pointer before anything is
        // bought.
        var placing = Run("click 0 0", "point 0.5 0.5", "point 1 0");
        Assert.Contains("text Cost Text: 50$\n", placing);
        Assert.Contains("preview road: (0,0)-(1,0)", placing);
        Assert.Contains("selector: (0,0)", placing);
        var built = Run("click 1 0");
        Assert.Contains("sound: Build", built);
        Assert.Contains("text Money: 950/1000", built);
        Assert.Contains("text Floating Text(Clone): -50 (red)", built);
        Assert.Contains("selector: none", built);
        Assert.Contains("preview road: none", built);
        var road = Assert.Single(Roads);
        Assert.Equal(50, road.GetRoadCost());
        // The road sits at the midpoint of its two ends, and its z scale is half its length: 0.5
        // for the one-step road from (0,0) to (1,0).
        Assert.True(road.transform.position == Session.GridPoint(0.5f, 0));
        Assert.Equal(0.5f, road.transform.localScale.z, 3);
        // After the wait the floating cost label has been destroyed.
        Assert.Contains("text Floating Text(Clone): (gone)", Run("wait 80"));
    }

    [Fact]
    public void PressDragAndReleaseBuildsARoad()
    {
        Start();
        // Pressing at (0,1), dragging and releasing at (0,2) builds the same one-step road as two
        // clicks: cost 50, leaving 950.
        Run("point 0 1", "down 0", "point 0.5 0.5", "point 0 2", "up 0", "wait 1");
        Assert.Equal(50, Assert.Single(Roads).GetRoadCost());
        Assert.Equal(950, Money);
    }

    [Fact]
    public void CostIsTheDistanceFlooredToTenths()
    {
        Start();
        BuildRoad(0, 0, 3, 1);
        Assert.Equal(150, Assert.Single(Roads).GetRoadCost());
        Assert.Equal(850, Money);
    }

    [Fact]
    public void ShortMoneyShowsARedCostAndBuildsNothing()
    {
        Start();
        // This leaves 1000 - 980 = 20, below the 50 the road needs, so the label turns red and the
        // second click is refused.
        Level.Resource.DetractResource(980);
        Assert.Contains("text Cost Text: 50$ (red)", Run("click 0 0", "point 0.5 0.5", "point 1 0"));
        Assert.Contains("sound: Cannot Build", Run("click 1 0"));
        Assert.Empty(Roads);
        Assert.Equal(20, Money);
    }

    [Fact]
    public void ClicksDoNothingInTheBottomTenthWithTheMenuOpenOrWhileDriving()
    {
        Start();
        // Holding W moves the camera until grid point (1,1) lies in the bottom tenth of the
        // screen, which the assertion confirms before the clicks are tried there.
        Run("hold W 13");
        Assert.True(Camera.main.WorldToScreenPoint(Session.GridPoint(1, 1)).y < Screen.height * 0.1f);
        BuildRoad(0, 0, 1, 1);
        // Holding S for the same time brings the camera back, so the next refusal comes from the
        // open menu alone.
        Run("hold S 13", "button Menu");
        BuildRoad(0, 0, 1, 0);
        Run("button Resume", "button Drive");
        BuildRoad(0, 0, 1, 0);
        Assert.Empty(Roads);
        Assert.Equal(1000, Money);
    }

    [Fact]
    public void RightClickCancelsAPlacementOrRemovesTheRoadUnderTheMouse()
    {
        Start();
        Assert.Contains("selector: none", Run("click 0 0", "down 1", "up 1"));
        BuildRoad(0, 0, 2, 0);
        BuildRoad(0, 1, 3, 1);
        var first = Roads.Single(r => r.GetRoadCost() == 100);
        // (1,0) lies on the road from (0,0) to (2,0), so the right-click removes that road and
        // refunds its 100: 1000 - 100 - 150 + 100 = 850. The label is numbered #3 because the two
        // builds made the first two.
        Session.Point(1, 0);
        var removed = Run("down 1", "up 1");
        Assert.Contains("text Floating Text(Clone) #3: +100 (green)", removed);
        Assert.True(first == null);
        Assert.Equal(150, Assert.Single(Roads).GetRoadCost());
        Assert.Equal(850, Money);
    }

    [Fact]
    public void CtrlZUndoesTheNewestRoadOnlyWhileBuilding()
    {
        Start();
        BuildRoad(0, 0, 2, 0);
        BuildRoad(0, 1, 3, 1);
        // The undo removes the 150 road built last and returns its cost: 1000 - 100 = 900.
        Run("key LeftControl Z");
        Assert.Equal(100, Assert.Single(Roads).GetRoadCost());
        Assert.Equal(900, Money);
        // In Drive mode Ctrl+Z does nothing, and Z pressed alone does nothing in either mode.
        Run("button Drive", "key LeftControl Z");
        Assert.Single(Roads);
        Run("key Z");
        Assert.Single(Roads);
    }

    [Fact]
    public void TheInvokerRunsOneQueuedCommandAFrame()
    {
        Start();
        var invoker = Level.BuildRoad.GetComponent<CommandInvoker>();
        // Two commands are queued at once, yet each frame builds only one. Both are charged 50, so
        // 900 is left.
        invoker.AddCommand(new InstantiateRoadCommand(Session.GridPoint(0, 0), Session.GridPoint(1, 0), 50, Level.RoadPrefab, Level.Resource));
        invoker.AddCommand(new InstantiateRoadCommand(Session.GridPoint(0, 1), Session.GridPoint(1, 1), 50, Level.RoadPrefab, Level.Resource));
        Session.Frames(1);
        Assert.Single(Roads);
        Session.Frames(1);
        Assert.Equal(2, Roads.Length);
        Assert.Equal(900, Money);
    }

    [Fact]
    public void TheObstacleRemovesARoadBuiltIntoItWithARefund()
    {
        Start();
        // The road from (3,4) to (6,4) runs into the obstacle. After one wait it is gone and its
        // 150 has been refunded in full.
        BuildRoad(3, 4, 6, 4);
        Run("wait 1");
        Assert.Empty(Roads);
        Assert.Equal(1000, Money);
    }
}
