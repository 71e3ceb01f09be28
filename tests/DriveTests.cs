/*
 * Drives the car through Level1 in a fresh session per test, feeding scripted input lines to `Run`
 * or setting `Input` keys and stepping `Session.Frames` directly. The tests read the text `Run`
 * returns (buttons, panels, sounds, texts) and inspect the car's `Rigidbody`, wheels, engine and
 * camera. `Finish` and `BuildRoad` come from `LevelTest`, and the end-screen and HUD-star checks
 * depend on how much money the built roads cost.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 6, 7, 8 and 10: Drive, Build and Play again, driving, the finish and the HUD stars.</summary>
public class DriveTests : LevelTest
{
    /// <summary>
    /// Opacity of the car's material, which is 1 in Drive mode and below 1 in Build mode.
    /// </summary>
    private float Alpha => Level.Car.GetComponent<MeshRenderer>().material.color.a;

    [Fact]
    public void DriveAndBuildSwitchTheCarButtonsAndCamera()
    {
        Start();
        var saved = Level.Camera.transform.position;
        // Pressing Drive turns the car from kinematic into a gravity-driven body.
        Assert.Contains("buttons: Menu, Drive, Build\n", Run("button Drive"));
        Assert.False(Body.isKinematic);
        Assert.True(Body.useGravity);
        Assert.Equal(1f, Alpha);
        Run("hold W 20", "wait 30");
        var follow = Level.Camera.transform.position - Level.Car.transform.position;
        // Precision 0 rounds to whole units, so after 30 frames the camera trails the car by about
        // 20 in x and 5 in y.
        Assert.Equal(20f, follow.x, 0);
        Assert.Equal(5f, follow.y, 0);
        // After Build, the car is kinematic again and translucent, and the camera is back at the
        // position saved before driving.
        Assert.Contains("buttons: Menu, Drive, Build (off)\n", Run("button Build"));
        Assert.True(Body.isKinematic);
        Assert.True(Alpha < 1);
        Assert.True(Level.Camera.transform.position == saved);
        Run("button Drive");
        // Driving again after Build starts from z = -4, the same spot PlayAgain resets the car to.
        Assert.Equal(-4f, Level.Car.transform.position.z, 3);
    }

    [Fact]
    public void WPushesTheCarOverTheRoadUpToItsSpeedLimitWithWheelsAndEngine()
    {
        Start();
        // Road from column 0 to 9 on row 0, so the car has ground to drive on.
        BuildRoad(0, 0, 9, 0);
        Run("button Drive");
        Input.SetKey(KeyCode.W, true);
        Session.Frames(40);
        Assert.True(Level.Wheels[0].GetComponent<WheelCollider>().rpm > 200);
        Assert.NotEqual(0f, Level.Wheels[0].transform.localRotation.x);
        Assert.True(Level.Engine.isPlaying);
        Assert.True(Level.Engine.pitch > 1);
        // Takes the highest forward speed over 30 single frames, which must sit near 15, the speed
        // limit.
        float fastest = 0;
        for (int i = 0; i < 30; i++)
        {
            Session.Frames(1);
            fastest = System.Math.Max(fastest, Body.velocity.z);
        }
        Assert.InRange(fastest, 14.5f, 15.5f);
    }

    [Fact]
    public void WithoutARoadTheCarFallsNeverFinishesAndNoKeyPushesIt()
    {
        Start();
        // With no road, 60 frames of W and 20 of waiting leave the car below y = -1.
        Run("button Drive", "hold W 60", "wait 20");
        Assert.True(Level.Car.transform.position.y < -1);
        float speed = Body.velocity.z;
        Run("hold W 30", "hold S 30");
        // Neither W nor S adds forward speed while the car is falling.
        Assert.True(Body.velocity.z <= speed);
        Run("wait 100");
        Assert.False(Level.EndScreen.activeSelf);
    }

    [Fact]
    public void SBacksWithinTheSpeedLimitAndADTiltTheCar()
    {
        Start();
        Run("button Drive", "hold S 20");
        Assert.True(Body.velocity.z < 0);
        Run("hold A 5");
        Assert.True(Body.angularVelocity.x < 0);
        Run("hold D 10");
        Assert.True(Body.angularVelocity.x > 0);
        // Forcing 20 backwards, past the reverse limit, means one frame of S must neither speed it
        // up nor apply motor torque.
        Body.velocity = new Vector3(0, 0, -20);
        Run("hold S 1");
        Assert.True(Body.velocity.z >= -20);
        Assert.Equal(0f, Level.Wheels[0].GetComponent<WheelCollider>().motorTorque);
    }

    [Fact]
    public void XboxTriggersAndTheSimpleControllersAxisDriveTheCar()
    {
        Start(controller: "xbox");
        // With the Xbox controller, no `KeyboardController` is attached to the car.
        Assert.Null(Level.Car.GetComponent<KeyboardController>());
        Run("button Drive", "axis XboxRT 1 20");
        Assert.True(Body.velocity.z > 2);
        // A full trigger value of 1 gives 500 motor torque.
        Assert.Equal(500f, Level.Wheels[0].GetComponent<WheelCollider>().motorTorque);
        Run("axis XboxLT 1 20");
        Assert.True(Body.velocity.z < 0);
        Run("axis XboxVertical 1 5");
        Assert.True(Body.angularVelocity.x > 0);

        // A second `Start` replaces the session, here with the simple controller's Vertical axis.
        Start(controller: "simple");
        Run("button Drive", "axis Vertical 1 20");
        Assert.True(Body.velocity.z > 1);
        Assert.Equal(500f, Level.Wheels[0].GetComponent<WheelCollider>().motorTorque);
    }

    [Fact]
    public void TheFinishStopsTheCarAndTheEndScreenCountsTheScoreAndStars()
    {
        Start();
        var arrived = Finish();
        Assert.True(Body.isKinematic);
        Assert.False(Level.Engine.isPlaying);
        // On arrival the score reads 0; over the next 100 frames it counts up with the Counting
        // sound.
        Assert.Contains("text Score: Your score: 0", arrived);
        Assert.Contains("open panels: End Screen, Leaderboard", arrived);
        var counting = Run("wait 100");
        Assert.Contains("sound: Counting", counting);
        Assert.Matches("Your score: [1-9][0-9]*\n", counting);
        var stars = counting + Run("wait 100");
        // The second Star sound plays at a higher pitch than the first (1.35 against 1.00), and
        // the count ends at 550 with two end stars.
        Assert.Matches("sound: Star \\(pitch 1.00\\)(.|\n)*sound: Star \\(pitch 1.35\\)", stars);
        Assert.Contains("text Score: Your score: 550", stars);
        Assert.Contains("end stars: End Star1, End Star2\n", stars);
        Run("button PlayAgain");
        Assert.False(Level.EndScreen.activeSelf);
        Assert.Equal(-4f, Level.Car.transform.position.z, 3);
        Assert.True(Body.isKinematic);
        // PlayAgain reactivates every grid point, including inactive ones, since `true` is passed.
        Assert.All(Level.GridPoints.GetComponentsInChildren<GridItem>(true), p => Assert.True(p.gameObject.activeSelf));
    }

    [Fact]
    public void StarsCountAtEachRequirement()
    {
        Start();
        // Spending is cumulative: 400 spent keeps three stars, 401 gives two, 600 still two, and
        // 601 one.
        int Stars(int spend)
        {
            Level.Resource.DetractResource(spend);
            return Level.Resource.GetNumberOfStars();
        }
        Assert.Equal(3, Stars(400));
        Assert.Equal(2, Stars(1));
        Assert.Equal(2, Stars(199));
        Assert.Equal(1, Stars(1));
    }

    [Fact]
    public void HudStarsPopUpAndDownWithTheMoney()
    {
        Start();
        // `HudStars[0]` is the second star and `HudStars[1]` the third; one road ends the third
        // and keeps the second, a second road ends it, and Ctrl+Z brings it back.
        var star2 = Level.HudStars[0].GetComponent<Animator>();
        var star3 = Level.HudStars[1].GetComponent<Animator>();
        Assert.True(star2.gameObject.activeSelf && star3.gameObject.activeSelf);
        BuildRoad(0, 0, 9, 0);
        Assert.Equal("EndAnimation", star3.state);
        Assert.Equal("StartAnimation", star2.state);
        BuildRoad(0, 1, 9, 1);
        Assert.Equal("EndAnimation", star2.state);
        Run("key LeftControl Z");
        Assert.Equal("StartAnimation", star2.state);
    }
}
