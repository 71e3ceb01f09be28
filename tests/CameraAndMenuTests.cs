/*
 * Each test starts the level and drives it with Run commands: held keys, mouse positions, scroll
 * axis input, buttons and sliders. It then checks the main camera's position, the two audio
 * mixers, the menu and scenery objects, or the text Run returns. The last two tests build their
 * own inactive holder objects, fill in private fields through EngineHost.Set, and only then switch
 * the holders on and call their methods directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 11 to 14: the camera, the ESC menu, hover and scenery, and the parts the level doesn't place.</summary>
public class CameraAndMenuTests : LevelTest
{
    private Vector3 Cam => Level.Camera.transform.position;

    /// <summary>
    /// The out value stays 0 when "main" has never been set, since the call's result is ignored.
    /// </summary>
    private float Mixer(UnityEngine.Audio.AudioMixer mixer)
    {
        mixer.GetFloat("main", out var value);
        return value;
    }

    [Fact]
    public void KeysPanTheCameraShiftDoublesAndTerrainBlocksIt()
    {
        Start();
        float z = Cam.z;
        Run("hold D 5");
        // Five steps of D move the camera 3 along z. With Shift, the same five steps move it 6
        // more, reaching z + 9.
        Assert.Equal(z + 3, Cam.z, 2);
        Run("hold D LeftShift 5");
        Assert.Equal(z + 9, Cam.z, 2);
        Run("hold S 100");
        // Holding S for a long time stops with y between 0 and 1. After a sideways move with A and
        // Shift, holding S again carries the camera below -10.
        Assert.InRange(Cam.y, 0f, 1f);
        Run("hold A LeftShift 7", "hold S 30");
        Assert.True(Cam.y < -10);
    }

    [Fact]
    public void TheMouseInTheEdgeBandsPansTheCamera()
    {
        Start();
        var start = Cam;
        // None of these positions pans: x at 1900 or 20, y at 1069, and y at 1081, past the top.
        // One pixel further into each band does pan, as the steps below show.
        Run("mouse 1900 540", "mouse 20 540", "mouse 960 1069", "mouse 960 1081");
        Assert.True(Cam == start);
        Run("mouse 1901 540");
        Assert.True(Cam.z > start.z);
        // The left band is entered twice so that the leftward pan outweighs the single rightward
        // step before it.
        Run("mouse 19 540", "mouse 19 540");
        Assert.True(Cam.z < start.z);
        Run("mouse 960 1070");
        Assert.True(Cam.y > start.y);
    }

    [Fact]
    public void TheScrollWheelZoomsWithin5And30AndMovesTheFollowOffset()
    {
        Start();
        // Scrolling one way for 100 steps stops x at 5, and the other way stops it at 30. While
        // driving, the camera keeps that 30 as its x offset from the car.
        Run("axis \"Mouse ScrollWheel\" 5 100");
        Assert.Equal(5f, Cam.x, 1);
        Run("axis \"Mouse ScrollWheel\" -5 100");
        Assert.Equal(30f, Cam.x, 1);
        Run("button Drive", "wait 100");
        Assert.Equal(30f, Cam.x - Level.Car.transform.position.x, 1);
        Run("button Build");
        Assert.Equal(30f, Cam.x, 1);
    }

    [Fact]
    public void TheEscMenuShowsTheLevelSetsAndSavesTheMixersAndExits()
    {
        Start();
        var menu = Run("button Menu");
        Assert.Contains("text Title: Menu - Level1\n", menu);
        Assert.Contains("text Star1 Requirement: = finish level\n", menu);
        Assert.Contains("text Star2 Requirement: = have $400 left or more\n", menu);
        Assert.Contains("text Star3 Requirement: = have $600 left or more\n", menu);
        Assert.Contains("text Difficulty: Easy\n", menu);
        Assert.Contains("menu animation: open\n", menu);
        Run("slider Music -20", "slider Effects -10");
        Assert.Contains("menu animation: closed\n", Run("button Resume"));
        // Resume starts the closing animation, but the menu object stays active until the wait
        // lets the animation finish.
        Assert.True(Level.EscMenu.activeSelf);
        Run("wait 35");
        Assert.False(Level.EscMenu.activeSelf);
        Run("button Menu");
        Assert.Equal(-20f, Mixer(Level.MusicMixer));
        Assert.Equal(-10f, Mixer(Level.EffectsMixer));
        Assert.Contains("the game has quit", Run("button Exit"));
        // A fresh Start still reads -20 and -10, so the slider values outlive the restart.
        Start();
        Run("button Menu");
        Assert.Equal(-20f, Mixer(Level.MusicMixer));
        Assert.Equal(-10f, Mixer(Level.EffectsMixer));
    }

    [Fact]
    public void MusicAndEffectsAtTheirMinimumMuteAndStayMuted()
    {
        Start();
        Run("button Menu", "slider Music -40", "slider Effects -40");
        // The slider minimum of -40 is written to the mixers as -1000, while the slider itself
        // comes back at -40 after a restart.
        Assert.Equal(-1000f, Mixer(Level.MusicMixer));
        Assert.Equal(-1000f, Mixer(Level.EffectsMixer));
        Start();
        Run("button Menu");
        Assert.Equal(-1000f, Mixer(Level.MusicMixer));
        Assert.Equal(-1000f, Mixer(Level.EffectsMixer));
        Assert.Equal(-40f, Level.EscMenu.transform.Cast<Transform>().Single(t => t.name == "Music").GetComponent<Slider>().value);
    }

    [Fact]
    public void HoverHighlightsAGridPointAndTheSceneryMoves()
    {
        Start();
        // Hover shows only when the pointer is on a grid point; (3.5, 2.5) lies between points.
        Assert.Contains("hover: (3,2)\n", Run("point 3 2"));
        Assert.Contains("hover: none\n", Run("point 3.5 2.5"));
        float boat = Level.Boat.transform.position.z;
        var water = Level.Water.GetComponent<MeshRenderer>().material;
        // Over the wait, the boat moves more than 2 along z, the water texture scrolls, and the
        // selector on the clicked point (0,0) is shown and turned.
        Run("click 0 0", "wait 50");
        Assert.True(Level.Boat.transform.position.z > boat + 2);
        Assert.True(water.GetTextureOffset("_MainTex").x > 0.25f);
        var selector = Level.GridPoints.transform.GetChild(0).GetChild(1);
        Assert.True(selector.gameObject.activeSelf);
        Assert.True(selector.rotation.z > 0.1f);
    }

    [Fact]
    public void CostPreviewsKeepOneHolderMoveItAreRedOnlyWhenShortAndRemoveIt()
    {
        Start();
        var holders = new GameObject("Cost Previews");
        // The holder stays inactive while its fields are filled in and is switched on only
        // afterwards.
        holders.SetActive(false);
        var preview = holders.AddComponent<ShowCostPreview>();
        var label = holders.AddComponent<ResourcePreviewUI>();
        var text = new GameObject("Cost").AddComponent<Text>();
        EngineHost.Set(preview, "moneyDisplay", EngineHost.Prefab("Money Display"));
        EngineHost.Set(preview, "text", text);
        EngineHost.Set(label, "text", text);
        holders.SetActive(true);
        // The later call passes true, and the text ends white.
        label.SetText("50$", false);
        label.SetText("50$", true);
        Assert.Equal(Color.white, text.color);
        preview.ShowObject(new Vector3(1, 2, 3));
        // A second ShowObject moves the one existing clone instead of adding another.
        preview.ShowObject(new Vector3(4, 5, 6));
        var holder = Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Money Display(Clone)");
        Assert.True(holder.position == new Vector3(4, 5, 6));
        preview.SetMoney(100, false);
        preview.SetMoney(50, true);
        Assert.Equal("50", text.text);
        Assert.Equal(Color.white, text.color);
        preview.HideObject();
        // One frame is run so that the holder removed by HideObject is really destroyed before it
        // is compared with null.
        Session.Frames(1);
        Assert.True(holder == null);
    }

    [Fact]
    public void EnableDisableRigidbodyFreesAndFreezesTheCar()
    {
        Start();
        var holder = new GameObject("Car Switch");
        holder.SetActive(false);
        var toggler = holder.AddComponent<EnableDisableRigidbody>();
        EngineHost.Set(toggler, "rigidbodyController", Level.CarController);
        EngineHost.Set(toggler, "alphaOfRenders", Level.Car.GetComponent<SetAlphaOfRenderers>());
        holder.SetActive(true);
        // Enabling gives the car a moving, gravity-driven body at full opacity. Disabling makes
        // the body kinematic, turns off the controller and lowers the alpha below 1.
        toggler.EnablePlayerControls();
        Assert.False(Body.isKinematic);
        Assert.True(Body.useGravity);
        Assert.Equal(1f, Level.Car.GetComponent<MeshRenderer>().material.color.a);
        toggler.DisablePlayerControls();
        Assert.True(Body.isKinematic);
        Assert.False(Level.CarController.enabled);
        Assert.True(Level.Car.GetComponent<MeshRenderer>().material.color.a < 1);
    }
}
