/*
 * Tests the flight's smaller scripts one at a time, each on only the objects it reads. Each test
 * builds those objects with Make and Engine.Set, advances time with Engine.Step or Engine.Run, and
 * asserts on the state the script leaves. The base class resets the engine before each test, so no
 * objects carry over between tests.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.XR.Interaction.Toolkit;
using Xunit;

/// <summary>
/// The flight's smaller parts, each on objects wired as its scene would wire it.
/// </summary>
public class FlightPartsTests : EngineTest
{
    [Fact]
    public void VoiceOverCutsInAndEachHoopTriggerPlaysOnce()
    {
        // The manager and its AudioSource share one object, and the source is handed to the
        // manager explicitly, so the clip checks read the same source the manager plays through.
        var source = Make<AudioSource>();
        var manager = source.gameObject.AddComponent<VoiceOverManager>();
        Engine.Set(manager, ("audioSource", source));
        AudioClip hoopLine = new AudioClip(), otherLine = new AudioClip();
        var trigger = Make<HoopPlayVoiceOver>(("voiceOverManager", manager), ("voiceOverClip", hoopLine));
        trigger.gameObject.SendMessage("OnTriggerEnter");
        Assert.Same(hoopLine, source.clip);
        Assert.True(source.isPlaying);

        // ForceClip replaces the hoop line. Entering the same trigger again must leave otherLine
        // in place, which shows that a trigger plays only once.
        manager.ForceClip(otherLine);
        trigger.gameObject.SendMessage("OnTriggerEnter");
        Assert.Same(otherLine, source.clip);
    }

    [Fact]
    public void AltimeterShowsTheFlooredHeightOrMinusInfinity()
    {
        // WatchController is never given the player: this object is only tagged "Player".
        var player = new GameObject("Player") { tag = "Player" };
        var meters = Make<TextMeshProUGUI>();
        Make<WatchController>(("meters", meters));
        player.transform.position = new Vector3(0, 12.7f, 0);
        Engine.Step();
        Assert.Equal("12", meters.text);
        player.transform.position = new Vector3(0, 0.9f, 0);
        // At 12.7 the display shows the floor, 12. At 0.9 the floor would be 0, but the expected
        // text is "-∞".
        Engine.Step();
        Assert.Equal("-∞", meters.text);
    }

    [Fact]
    public void LandingLightsBlinkOnThenOff()
    {
        var lamp = new GameObject("Lamp");
        var light = Make<Light>();
        // The Light sits on a child of the listed lamp, so the script has to reach lights under
        // each object in warningLights.
        light.transform.SetParent(lamp.transform);
        Make<LandingLights>(("onTimer", 0.5f), ("offTimer", 0.3f), ("warningLights", new[] { lamp }));
        // With 0.5 s on and 0.3 s off, one cycle lasts 0.8 s. At 0.4 s the light is on, at 0.6 s
        // and 0.7 s it is off, and at 1.0 s it is on again in the second cycle.
        Engine.Run(0.4f);
        Assert.True(light.enabled);
        Engine.Run(0.2f);
        Assert.False(light.enabled);
        Engine.Run(0.1f);
        Assert.False(light.enabled);
        Engine.Run(0.3f);
        Assert.True(light.enabled);
    }

    [Fact]
    public void LockXRotationFollowsTheCameraYawOnly()
    {
        var cameraObject = new GameObject("Camera");
        cameraObject.transform.position = new Vector3(1, 2, 3);
        cameraObject.transform.eulerAngles = new Vector3(30, 90, 10);
        var follower = Make<LockXRotation>(("cameraTrans", cameraObject), ("offset", new Vector3(0, 1, 0)));
        // The camera at (1,2,3) minus the offset (0,1,0) gives (1,1,3). The rotation keeps the 90°
        // yaw and drops the 30° pitch and 10° roll.
        Engine.Step();
        Assert.Equal(new Vector3(1, 1, 3), follower.transform.position);
        Assert.Equal(0f, Quaternion.Angle(follower.transform.rotation, Quaternion.Euler(0, 90, 0)), 2);
    }

    [Fact]
    public void LookAtObjectFacesAwayFromIt()
    {
        var target = new GameObject("Target");
        target.transform.position = new Vector3(0, 0, 10);
        var looker = Make<LookAtObject>(("_object", target));
        Engine.Step();
        // The target is 10 units ahead on +z, yet the looker's rotated forward must come out as z
        // = −1, pointing away.
        Assert.Equal(-1f, (looker.transform.rotation * new Vector3(0, 0, 1)).z, 3);
    }

    [Fact]
    public void TargetFollowerClosesThreePercentEachStep()
    {
        var target = new GameObject("Target");
        target.transform.position = new Vector3(100, 0, 0);
        var follower = Make<TargetFollower>(("target", target.transform));
        Engine.Step();
        // Starting at x = 0, one step towards x = 100 ends at x = 3, three percent of the gap.
        Assert.Equal(3f, follower.transform.position.x, 3);
    }

    [Fact]
    public void ContinousRotationTurnsTenTimesTurnspeedEachStep()
    {
        var spinner = Make<ContinousRotation>(("Turnspeed", new Vector3(0, 1, 0)));
        Engine.Step();
        // A Turnspeed of 1 on y gives 10° of yaw after a single step.
        Assert.Equal(10f, spinner.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void CordRunsFromTheTopToTheMovingBottomAndResets()
    {
        var top = new GameObject("Top");
        var bottom = new GameObject("Bottom");
        top.transform.localPosition = new Vector3(0, 1, 0);
        bottom.transform.localPosition = new Vector3(0, -1, 0);
        var cord = Make<ToggleCord>(("endPointTop", top.transform), ("endPointBottom", bottom.transform));
        cord.transform.position = new Vector3(0, 0, 5);
        Engine.Step();
        bottom.transform.localPosition = new Vector3(0, -3, 0);
        Engine.Step();
        var line = cord.GetComponent<LineRenderer>();
        Assert.Equal(2, line.positionCount);
        Assert.Equal(new Vector3(0, 1, 0), line.GetPosition(0));
        // Point 0 is the top's (0,1,0) as set. Point 1 is the bottom's (0,-3,0) less the cord's
        // (0,0,5), giving (0,-3,-5).
        Assert.Equal(new Vector3(0, -3, -5), line.GetPosition(1));
        // ResetPosition puts the bottom back at (0,-1,0), where it was at the first step, not at
        // its current (0,-3,0).
        cord.ResetPosition();
        Assert.Equal(new Vector3(0, -1, 0), bottom.transform.localPosition);
    }

    [Fact]
    public void HandPosesFollowTheirInputs()
    {
        var animator = Make<Animator>();
        InputAction pinch = new InputAction(), grip = new InputAction(), select = new InputAction();
        pinch.SetValue(0.25f);
        grip.SetValue(0.75f);
        select.SetValue(1f);
        // PinchAnimatinAction is matched as written. Pinch feeds the "Trigger" float and grip the
        // "Grip" float.
        Make<AnimateHandOnInput>(("PinchAnimatinAction", new InputActionProperty(pinch)),
            ("gripAnimationAction", new InputActionProperty(grip)), ("handAnimator", animator));
        var handAnimator = Make<Animator>();
        var hand = handAnimator.gameObject.AddComponent<Hand>();
        Engine.Set(hand, ("animator", handAnimator));
        var controller = Make<HandController>(("hand", hand));
        // selectAction is set on the controller's own ActionBasedController after Make but before
        // the step that reads it. The select value 1 reaches the Hand's animator as "Grip".
        controller.GetComponent<ActionBasedController>().selectAction = new InputActionProperty(select);
        Engine.Step();
        Assert.Equal(0.25f, animator.GetFloat("Trigger"));
        Assert.Equal(0.75f, animator.GetFloat("Grip"));
        Assert.Equal(1f, handAnimator.GetFloat("Grip"));
    }

    [Fact]
    public void RigFallsUntilGroundLayerIsUnderIt()
    {
        var ground = Make<BoxCollider>();
        // The ground is a 10 × 1 × 10 box centred at y −0.5, so its top face is at y 0.
        ground.gameObject.layer = 6;
        ground.size = new Vector3(10, 1, 10);
        ground.transform.position = new Vector3(0, -0.5f, 0);
        var otherLayer = Make<BoxCollider>();
        // This box at y 1.5 stays outside the mask 1 << 6 (64, layer 6 alone), so the rig must
        // fall through it.
        otherLayer.transform.position = new Vector3(0, 1.5f, 0);
        var character = Make<CharacterController>();
        character.center = new Vector3(0, 1, 0);
        character.radius = 0.3f;
        character.transform.position = new Vector3(0, 3, 0);
        character.gameObject.AddComponent<continousMoveGravity>().groundLayer = 1 << 6;
        Engine.Run(0.5f);
        Assert.InRange(character.transform.position.y, 1.5f, 2f);
        Engine.Run(1);
        float landed = character.transform.position.y;
        Engine.Run(0.2f);
        // Once landed, the rig rests between y 0 and 0.31 and does not move in the next 0.2 s.
        Assert.InRange(landed, 0f, 0.31f);
        Assert.Equal(landed, character.transform.position.y);
    }

    [Fact]
    public void AngleHelpersWrapAndClamp()
    {
        var parachute = Make<Parachute>();
        // −30 wraps to 330, and 725 wraps to 725 − 720 = 5.
        Assert.Equal(330f, parachute.FixAngleOverflow(-30));
        Assert.Equal(5f, parachute.FixAngleOverflow(725));
        // 280 is 80° below zero, past the 65 limit, so it clamps to −65, written as 295. 100
        // clamps to 65, and 20 is already inside the limit.
        Assert.Equal(295f, parachute.ClampAngle(280, 65));
        Assert.Equal(65f, parachute.ClampAngle(100, 65));
        Assert.Equal(20f, parachute.ClampAngle(20, 65));
        // The static Clamp has a default limit of 0.75 and clamps both signs, so −3 with a limit
        // of 1.1 gives −1.1.
        Assert.Equal(0.75f, Parachute.Clamp(2));
        Assert.Equal(-1.1f, Parachute.Clamp(-3, 1.1f));
        Assert.Equal(0.5f, Parachute.Clamp(0.5f));
    }
}
