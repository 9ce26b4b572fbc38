/*
 * Tests whole flights on a FlightScene, which holds the rig, parachute, hoops and results panel.
 * Each test acts through held keys, selections, moved objects or sent collisions, steps the
 * engine, and checks what the scene shows, plays or sets. Opened takes a scene to an open canopy
 * for the tests that start from there. Landings are rated by sending OnCollisionEnter with a built
 * Collision, so most rating tests need not fly all the way down.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;
using UnityEngine.XR.Management;
using Xunit;

/// <summary>
/// The flight jobs, through the example's flight scene as the game wires it.
/// </summary>
public class FlightTests : EngineTest
{
    /// <summary>
    /// Turns the head by cameraYaw, pulls with Space and lets the deploy clip end.
    /// </summary>
    private static FlightScene Opened(bool freeFlight, float cameraYaw = 0)
    {
        var scene = new FlightScene(freeFlight);
        Engine.Step();
        scene.rig.transform.Rotate(0, cameraYaw, 0);
        // Space is held for a single step. The run then lasts 0.1 s past DeployClipSeconds so the
        // deploy clip has ended.
        Engine.HoldKey(KeyCode.Space);
        Engine.Step();
        Engine.ReleaseKey(KeyCode.Space);
        Engine.Run(FlightScene.DeployClipSeconds + 0.1f);
        return scene;
    }

    [Fact]
    public void FreeFallStartsFastAndKeysSteerUntilAHeadsetIsActive()
    {
        var scene = new FlightScene(false);
        Engine.Step();
        // Right after the first step the fall uses drag 0.19 and already moves 39 to 40 units a
        // second downward.
        Assert.Equal(0.19f, scene.rigidbody.drag);
        Assert.InRange(scene.rigidbody.velocity.y, -40f, -39f);

        Engine.HoldKey(KeyCode.W);
        Engine.Run(1);
        // After one second of W, the hl object sits at local y −2.5 and the body has pitched 25°
        // to 31°.
        Assert.Equal(-2.5f, scene.hl.transform.localPosition.y, 3);
        Assert.InRange(scene.body.transform.eulerAngles.x, 25f, 31f);

        Engine.ReleaseKey(KeyCode.W);
        Engine.HoldKey(KeyCode.D);
        Engine.Run(1);
        Assert.Equal(-0.6f, scene.hr.transform.localPosition.y, 3);
        // The turn from D reads as a z angle of 300 to 359 because eulerAngles reports 0–360.
        Assert.InRange(scene.body.transform.eulerAngles.z, 300f, 359f);

        // Any non-null activeLoader counts as an active headset. After it is set, holding S is
        // expected to leave the right controller at local y −0.6.
        XRGeneralSettings.Instance.Manager.activeLoader = new XRLoader();
        Engine.HoldKey(KeyCode.S);
        Engine.Step();
        Assert.Equal(-0.6f, scene.right.transform.localPosition.y, 3);
    }

    [Fact]
    public void PullBallHeldPastTheGracePeriodAndPulledDeploys()
    {
        var scene = new FlightScene(false);
        Engine.Step();
        scene.rig.transform.Rotate(0, 40, 0);
        // A null interactor is enough to select the pull grab, and the ball is then pulled 0.35
        // down.
        Engine.Select(null, scene.pullGrab);
        scene.pullBall.transform.localPosition += new Vector3(0, -0.35f, 0);
        Engine.Run(0.06f);
        // After 0.06 s of holding nothing has deployed, but after 0.16 s in all it has.
        Assert.False(scene.paraDeploy.activeSelf);

        Engine.Run(0.1f);
        Assert.True(scene.paraDeploy.activeSelf);
        Assert.False(scene.pullBall.activeInHierarchy || scene.pullParachute.activeSelf || scene.backpack.activeSelf);
        // Deploying sends amplitude 1 for 1 s to both controllers, and the body takes the rig's
        // 40° yaw.
        Assert.Equal((1f, 1f), scene.left.GetComponent<ActionBasedController>().lastHapticImpulse);
        Assert.Equal((1f, 1f), scene.right.GetComponent<ActionBasedController>().lastHapticImpulse);
        Assert.Equal(40f, scene.body.transform.eulerAngles.y, 2);
        Assert.InRange(scene.tracker.GetDeployLocation(), scene.body.transform.position.y, FlightScene.StartHeight);
    }

    [Fact]
    public void ReleasingThePullBallRearmsTheGracePeriod()
    {
        var scene = new FlightScene(false);
        Engine.Step();
        Engine.Select(null, scene.pullGrab);
        Engine.Run(0.2f);
        // Letting go after 0.2 s and then pulling must not deploy within the next 0.2 s.
        Engine.Deselect(null, scene.pullGrab);
        scene.pullBall.transform.localPosition += new Vector3(0, -0.35f, 0);
        Engine.Run(0.2f);
        Assert.False(scene.paraDeploy.activeSelf);
    }

    [Fact]
    public void DeployClipEndOpensTheCanopy()
    {
        var scene = Opened(false);
        Assert.False(scene.paraDeploy.activeSelf);
        Assert.True(scene.paraMain.activeSelf && scene.handles.activeSelf && scene.parachute.isOpen);
        // Once the canopy opens, drag goes to 0 and the voice-over clip is grabHandles.
        Assert.Equal(0f, scene.rigidbody.drag);
        Assert.Equal("grabHandles", scene.voiceOver.clip.name);

        Engine.Run(4.1f);
        Assert.False(scene.strongWind.isPlaying);
        // 4.1 s later the strong wind has stopped and the descent is between 6 and 8 downward.
        Assert.InRange(scene.rigidbody.velocity.y, -8f, -6f);

        scene.rigidbody.velocity = new Vector3(20, -7, -20);
        Engine.Step();
        // One step cuts each horizontal component from ±20 to ±13 and keeps its sign.
        Assert.Equal(13f, scene.rigidbody.velocity.x, 3);
        Assert.Equal(-13f, scene.rigidbody.velocity.z, 3);
    }

    [Fact]
    public void AutoDeployWarnsThenDeploysEachOnce()
    {
        var scene = new FlightScene(false);
        Engine.Step();
        scene.body.transform.position = new Vector3(0, 590, 0);
        Engine.Step();
        Assert.True(scene.warningSource.isPlaying);
        Assert.False(scene.errorSource.isPlaying);

        // The warning is stopped by hand so that at 440 the test can show it does not start again.
        // The error sound and deployment come instead.
        scene.warningSource.Stop();
        scene.body.transform.position = new Vector3(0, 440, 0);
        Engine.Step();
        Assert.False(scene.warningSource.isPlaying);
        Assert.True(scene.errorSource.isPlaying && scene.paraDeploy.activeSelf);
    }

    [Fact]
    public void NoAlertsOnceTheCanopyIsOpen()
    {
        var scene = Opened(false);
        scene.body.transform.position = new Vector3(0, 400, 0);
        Engine.Step();
        // With the canopy open, neither alert plays even at 400.
        Assert.False(scene.warningSource.isPlaying || scene.errorSource.isPlaying);
    }

    [Fact]
    public void GrabbedHandlesHideTheHighlightAndSnapBackOnRelease()
    {
        var scene = Opened(false, 40);
        var leftHand = scene.left.GetComponent<XRDirectInteractor>();
        var handle = Child(scene.handles, "Left handle").transform;
        Vector3 rest = handle.localPosition;
        // Selecting with a null interactable still counts as the left hand grabbing and hides the
        // left highlight.
        Engine.Select(leftHand, null);
        Assert.False(Child(scene.handles, "Left highlight").activeSelf);

        handle.localPosition = rest + new Vector3(0, -0.3f, 0);
        handle.Rotate(20, 0, 0);
        Engine.Step();
        // While held, the handle keeps the position it was moved to.
        Assert.Equal(rest.y - 0.3f, handle.localPosition.y, 3);
        Engine.Deselect(leftHand, null);
        Engine.Step();
        // On release the handle returns to its rest position and identity rotation. One hand alone
        // keeps the grabHandles clip, and the right hand's grab moves the voice-over on to Hoop1.
        Assert.Equal(rest, handle.localPosition);
        Assert.Equal(0f, Quaternion.Angle(handle.localRotation, Quaternion.identity), 2);
        Assert.Equal("grabHandles", scene.voiceOver.clip.name);

        Engine.Select(scene.right.GetComponent<XRDirectInteractor>(), null);
        Engine.Step();
        Assert.Equal("Hoop1", scene.voiceOver.clip.name);
    }

    [Fact]
    public void HoopCourseShowsPassesMissesAndFades()
    {
        var scene = new FlightScene(false);
        Engine.Step();
        var hoops = scene.hoopController.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
        Assert.Equal(new[] { true, true, false }, hoops.Select(h => h.activeSelf));
        // Of the three hoops, only the first two start active, and hoop 0's arrow points straight
        // down, forward y −1.
        Assert.Equal(-1f, (Child(hoops[0], "Arrow").transform.rotation * new Vector3(0, 0, 1)).y, 3);

        Engine.Run(5);
        Assert.Equal(1, scene.hoopController.GetPassedHoops());
        Assert.Equal("pass", hoops[0].GetComponent<AudioSource>().clip.name);
        // Five seconds of fall pass hoop 0, which plays "pass" and swaps its ring's _BaseMap
        // texture to "inactive".
        Assert.Equal("inactive", Child(hoops[0], "Ring").GetComponent<Renderer>().material.GetTexture("_BaseMap").name);

        // Shifting 50 along x makes the body miss hoop 1. Stepping until the body is at or below
        // 650 carries it 50 past that hoop's height of 700.
        scene.body.transform.position += new Vector3(50, 0, 0);
        while (scene.body.transform.position.y > 650)
            Engine.Step();
        Assert.Equal("miss", hoops[1].GetComponent<AudioSource>().clip.name);
        Assert.True(hoops[2].activeSelf);
        Assert.Equal(700f, hoops[1].transform.position.y);
        Assert.True(hoops[0].transform.position.y > 1000);
        Assert.Equal(3, scene.hoopController.GetHoopCount());
        // One pass out of three hoops is 100/3 ≈ 33.333 percent.
        Assert.Equal(100f / 3, scene.hoopController.PercentageHoops(), 3);

        Engine.Run(6);
        // Six seconds later hoop 0 is inactive.
        Assert.False(hoops[0].activeSelf);
    }

    [Fact]
    public void LandingRatesAndShowsTheFlightFigures()
    {
        var scene = new FlightScene(false);
        // Up to 30000 steps, stopping once the panel shows, let the flight land on its own.
        for (int i = 0; i < 30000 && !scene.panel.activeSelf; i++)
            Engine.Step();
        // Entries 0, 2 and 3 are the header, angle and speed texts the theory below also reads.
        // The last entry shows 3/3.
        Assert.Equal(new[] { "Great Landing!", "Hit", "Good", "Good", "1:08 minutes", "1200 m", "63 km/h", "449 m", "3/3" },
            scene.results.Select(text => text.text));
        // The expected border colour is (46, 204, 113) on the 0–255 scale.
        Assert.Equal(new Color(46f / 255f, 204f / 255f, 113f / 255f), scene.border.color);
        Assert.Equal("landedSucces", scene.voiceOver.clip.name);
        Assert.False(scene.left.activeSelf || scene.strongWind.isPlaying);
        Assert.True(Child(scene.rig, "Right ray").activeSelf && scene.landedWind.isPlaying);

        var terrain = GameObject.FindWithTag("terrain").GetComponent<Collider>();
        // A later sideways collision with terrain leaves the header unchanged.
        scene.body.SendMessage("OnCollisionEnter", new Collision(terrain, new Vector3(20, 0, 0), new Vector3(1, 0, 0)));
        Assert.Equal("Great Landing!", scene.results[0].text);
    }

    [Theory]
    [InlineData("landingzone", 0, 0, "Great Landing!", "Good", "Good")]
    [InlineData("landingzone", 40, 7, "Decent Landing!", "Decent", "Decent")]
    [InlineData("terrain", 0, 0, "Decent Landing!", "Good", "Good")]
    [InlineData("terrain", 0, 9, "OK Landing!", "Good", "Slightly too fast")]
    [InlineData("terrain", 60, 11, "Bad Landing!", "Faceplant", "Way too fast")]
    [InlineData("tree", 0, 0, null, null, null)]
    public void LandingRatingFollowsZoneAngleAndSpeed(string tag, double normalAngle, float speedX, string header,
        string angle, string speed)
    {
        var scene = new FlightScene(false);
        Engine.Step();
        // The ground's tag chooses the zone. With "tree", all three texts stay null.
        var ground = new GameObject("Ground") { tag = tag }.AddComponent<BoxCollider>();
        double radians = normalAngle * Math.PI / 180;
        // The normal tilts normalAngle degrees from straight up in the x–y plane, so 40 gives
        // about (0.643, 0.766, 0). The velocity is (speedX, −5, 0).
        var normal = new Vector3((float)Math.Sin(radians), (float)Math.Cos(radians), 0);
        scene.body.SendMessage("OnCollisionEnter", new Collision(ground, new Vector3(speedX, -5, 0), normal));
        // With a level normal and no sideways speed, landingzone rates Great and terrain Decent. A
        // 40° normal with speedX 7 rates Decent, and 60° rates Faceplant. SpeedX 9 is Slightly too
        // fast and 11 is Way too fast.
        Assert.Equal(new[] { header, angle, speed }, new[] { scene.results[0].text, scene.results[2].text, scene.results[3].text });
    }

    [Fact]
    public void BelowZeroOutsideTheLandIsAWaterLandingThatStopsTime()
    {
        var scene = new FlightScene(false);
        Engine.Step();
        // A point 100 units past the land's half size and 0.5 up is rated as a water landing.
        scene.body.transform.position = new Vector3(FlightScene.LandHalfSize + 100, 0.5f, 0);
        Engine.Run(0.1f);
        Assert.Equal("Landed in the water!", scene.results[0].text);
        Assert.Equal("Missed", scene.results[1].text);
        // The water landing also sets timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void FreeFlightHasNoHoopsAndNoVoiceOvers()
    {
        var scene = Opened(true);
        Assert.False(scene.hoopController.gameObject.activeSelf);
        scene.body.transform.position = new Vector3(0, 0.1f, 0);
        Engine.Run(0.1f);
        // In free flight, entry 8 reads "disabled" in place of the hoop count, the landing still
        // counts as "Hit", and no voice-over clip is ever loaded.
        Assert.Equal("disabled", scene.results[8].text);
        Assert.Equal("Hit", scene.results[1].text);
        Assert.Null(scene.voiceOver.clip);
    }

    [Fact]
    public void RigResetsOnItsActionSendsHapticsAndSwitchesHandsAndRays()
    {
        var scene = new FlightScene(false);
        Engine.Step();
        scene.rig.transform.localPosition = new Vector3(1, 2, 3);
        scene.rig.transform.Rotate(0, 50, 0);
        // The reset action returns the rig to local origin and identity rotation.
        scene.resetAction.Perform();
        Assert.Equal(0f, scene.rig.transform.localPosition.magnitude, 3);
        Assert.Equal(0f, Quaternion.Angle(scene.rig.transform.localRotation, Quaternion.identity), 2);

        var player = scene.rig.GetComponent<PlayerController>();
        player.SendHapticFeedback(true, true, 0, 1);
        player.SendHapticFeedback(false, true, 0.5f, 2);
        // Though the first call sets both flags, its amplitude is 0 and the left impulse stays
        // default. The right ends at (0.5, 2) from the second call.
        Assert.Equal(default, scene.left.GetComponent<ActionBasedController>().lastHapticImpulse);
        Assert.Equal((0.5f, 2f), scene.right.GetComponent<ActionBasedController>().lastHapticImpulse);

        // Switching hides both hand controllers and shows the left ray. Switching again with only
        // the left re-enabled still leaves the right hidden.
        player.SwitchInteractionMode();
        Assert.False(scene.left.activeSelf || scene.right.activeSelf);
        Assert.True(Child(scene.rig, "Left ray").activeSelf);
        scene.left.SetActive(true);
        player.SwitchInteractionMode();
        Assert.False(scene.right.activeSelf);

        // The action outlives the destroyed rig and no longer moves it.
        UnityEngine.Object.Destroy(scene.rig);
        // The destroyed rig's transform can still be written, and the later reset leaves x at 1.
        scene.rig.transform.localPosition = new Vector3(1, 2, 3);
        scene.resetAction.Perform();
        Assert.Equal(1f, scene.rig.transform.localPosition.x);
    }
}
