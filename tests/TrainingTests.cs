/*
 * Exercises the training-scene components one at a time, each wired to shared objects made in the
 * constructor. These are two grabbables, one hand interactor, a text field, an inactive and an
 * active target object, and two audio sources used as the previous and next cue. Hold builds the
 * two-hand hold variants with common settings, so the tests differ only in the extra fields they
 * add. Time is advanced with Engine.Run and Step, and collisions and triggers are sent as
 * messages, so each assertion reads state at a known simulated time.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR.Interaction.Toolkit;
using Xunit;

/// <summary>
/// The training scene's jobs, each on objects wired as the scene would wire them.
/// </summary>
public class TrainingTests : EngineTest
{
    private readonly XRGrabInteractable left;
    private readonly XRGrabInteractable right;
    private readonly XRDirectInteractor hand;
    private readonly TextMeshProUGUI text;
    private readonly GameObject activate;
    private readonly GameObject deactivate;
    private readonly AudioSource previous;
    private readonly AudioSource next;

    public TrainingTests()
    {
        left = Make<XRGrabInteractable>();
        right = Make<XRGrabInteractable>();
        hand = Make<XRDirectInteractor>();
        text = Make<TextMeshProUGUI>();
        activate = new GameObject("Activate");
        // Activate starts off and Deactivate on, so a finished task shows as the two flipping.
        activate.SetActive(false);
        deactivate = new GameObject("Deactivate");
        previous = Make<AudioSource>();
        next = Make<AudioSource>();
    }

    /// <summary>
    /// A two-hand hold of one second over left and right.
    /// </summary>
    private T Hold<T>(params (string, object)[] fields) where T : MonoBehaviour
    {
        // The one-second minHoverTime is the threshold every hold test times against.
        var hold = Make<T>(("leftHand", left), ("rightHand", right), ("canvasText", text), ("hoverText", "Done"),
            ("noHoverText", "Hold both"), ("minHoverTime", 1f), ("activate", activate), ("deactivate", deactivate));
        // Extra fields are applied after the common ones, so a caller can add to them or override
        // them.
        Engine.Set(hold, fields);
        // Both grabbables are hovered by the same hand from the start, so the countdown begins on
        // the first frame.
        left.hoveringInteractors.Add(hand);
        right.hoveringInteractors.Add(hand);
        return hold;
    }

    [Fact]
    public void TwoHandHoldCountsDownAndRestartsWhenAHandLetsGo()
    {
        Hold<CheckForCorrectPos>();
        // After 0.4 s of the 1 s hold, 0.6 s remain. Letting one hand go resets the text and the
        // timer, so 0.8 s after regrabbing is still short and 1.1 s finishes.
        Engine.Run(0.4f);
        Assert.Equal("Keep holding for 0.6 seconds", text.text);
        right.hoveringInteractors.Clear();
        Engine.Step();
        Assert.Equal("Hold both", text.text);
        right.hoveringInteractors.Add(hand);
        Engine.Run(0.8f);
        Assert.False(activate.activeSelf);
        Engine.Run(0.3f);
        Assert.Equal("Done", text.text);
        Assert.True(activate.activeSelf && !deactivate.activeSelf);
    }

    [Fact]
    public void HoldWithSoundsMutesThePreviousAndPlaysTheNext()
    {
        Hold<HandMovement>(("prevSound", previous), ("nextsound", next));
        Engine.Run(0.5f);
        Assert.Equal("Keep holding (0.5s)", text.text);
        Engine.Run(0.6f);
        Assert.Equal("Done", text.text);
        Assert.True(activate.activeSelf && !deactivate.activeSelf && previous.mute && next.isPlaying);
        // Stopping the next cue after completion and running on shows the component does not start
        // it again every frame.
        next.Stop();
        Engine.Run(0.2f);
        Assert.False(next.isPlaying);
    }

    [Fact]
    public void HoldAtTheEndArmsBothDoors()
    {
        var doors = new[] { Make<Whoaah>(), Make<Whoaah>() };
        Hold<HandMovementEnd>(("prevSound", previous), ("nextsound", next), ("leftScript", doors[0].gameObject),
            ("rightScript", doors[1].gameObject));
        Engine.Run(0.5f);
        // Neither door is armed before the hold finishes at 1 s.
        Assert.False(doors[0].enabler);
        Engine.Run(0.6f);
        Assert.True(doors[0].enabler && doors[1].enabler && next.isPlaying);
        next.Stop();
        Engine.Run(0.2f);
        Assert.False(next.isPlaying);
    }

    [Fact]
    public void ArmedDoorHitByThePlayerUnlocksTheBackpackAndDisarmsTheOther()
    {
        var backpack = Make<XRGrabInteractable>();
        backpack.enabled = false;
        var other = Make<Whoaah>(("enabler", true));
        var door = Make<Whoaah>(("playAudio", next), ("muteAudio", previous), ("otherDoor", other.gameObject),
            ("canvasText", text), ("endText", "Jump"), ("backpackCollider", backpack), ("enabler", true));
        var player = new GameObject("Player") { tag = "Player" }.AddComponent<BoxCollider>();
        // A collider without the Player tag leaves everything as it was; only the player's hit
        // unlocks the backpack, swaps the cues, sets the end text and disarms both doors.
        door.gameObject.SendMessage("OnCollisionEnter", new Collision(Make<BoxCollider>(), Vector3.zero, Vector3.up));
        Assert.False(backpack.enabled);
        door.gameObject.SendMessage("OnCollisionEnter", new Collision(player, Vector3.zero, Vector3.up));
        Assert.True(backpack.enabled && previous.mute && next.isPlaying);
        Assert.Equal("Jump", text.text);
        Assert.False(door.enabler || other.enabler);
    }

    [Fact]
    public void GrabbingAllStrapsArmsTheRipcordPractice()
    {
        var straps = Enumerable.Range(0, 3).Select(i => Make<XRGrabInteractable>()).ToArray();
        var practise = Make<DeployPractise>();
        practise.enabled = false;
        var pull = Make<XRGrabInteractable>();
        pull.enabled = false;
        Make<allStrapsChecked>(("leftStrap", straps[0].gameObject.AddComponent<strapActivater>()),
            ("rightStrap", straps[1].gameObject.AddComponent<strapActivater>()),
            ("downStrap", straps[2].gameObject.AddComponent<strapActivater>()), ("canvasText", text),
            ("prevAudio", previous), ("nextAudio", next), ("deactivate", deactivate), ("pullScript", practise.gameObject),
            ("pullCollider", pull), ("nextText", "Pull"));
        Engine.Step();
        Engine.Select(hand, straps[0]);
        Engine.Select(hand, straps[1]);
        // Two straps grabbed, then one let go, is not enough to arm the practice.
        Engine.Deselect(hand, straps[0]);
        Engine.Step();
        Assert.False(practise.toggler);
        // Once the third strap is grabbed the practice arms even though the first was let go, so
        // the check counts straps grabbed at any point rather than those held now.
        Engine.Select(hand, straps[2]);
        Engine.Step();
        Assert.True(practise.toggler && pull.enabled && previous.mute && next.isPlaying && !deactivate.activeSelf);
        Assert.Equal("Pull", text.text);
        next.Stop();
        Engine.Step();
        Assert.False(next.isPlaying);
    }

    [Fact]
    public void ArmedRipcordPracticeCompletesOnAPull()
    {
        var backpack = new GameObject("Backpack");
        var basePoint = new GameObject("Base");
        basePoint.transform.SetParent(backpack.transform);
        basePoint.transform.localPosition = new Vector3(0, -0.3f, 0);
        var ball = new GameObject("Ball");
        // The ball sits 0.4 below the base point, and with it there, one step after arming counts
        // as a completed pull.
        ball.transform.position = new Vector3(0, -0.7f, 0);
        var helmet = Make<XRGrabInteractable>();
        helmet.enabled = false;
        var pullBall = Make<XRGrabInteractable>();
        var practise = Make<DeployPractise>(("parentAttachPoint", backpack.transform), ("baseAttachPoint", basePoint.transform),
            ("pullableAttachPoint", ball.transform), ("muteAudio", previous), ("playAudio", next), ("canvasText", text),
            ("endText", "Well done"), ("helmet", helmet), ("pullBall", pullBall));
        Engine.Step();
        Assert.False(next.isPlaying);
        // Nothing happens while toggler is false; setting it completes the practice in one step
        // and clears it again.
        practise.toggler = true;
        Engine.Step();
        Assert.True(next.isPlaying && previous.mute && helmet.enabled && !pullBall.enabled && !practise.toggler);
        Assert.Equal("Well done", text.text);
    }

    [Fact]
    public void ItemInTheSocketCantBeGrabbedUnlessHeld()
    {
        var socket = Make<BoxCollider>();
        var disabler = Make<DisableGrabInSocket>(("grabInteractable", left), ("socketCollider", socket));
        Engine.Step();
        Engine.Select(hand, left);
        // While the hand holds the item, staying in the socket keeps it grabbable; once it is
        // released inside the socket it is disabled, and leaving the socket enables it again.
        disabler.gameObject.SendMessage("OnTriggerStay", socket);
        Assert.True(left.enabled);
        Engine.Deselect(hand, left);
        disabler.gameObject.SendMessage("OnTriggerStay", socket);
        Assert.False(left.enabled);
        disabler.gameObject.SendMessage("OnTriggerExit", socket);
        Assert.True(left.enabled);
    }

    [Fact]
    public void ResetPromptShowsAfterItsWaitForItsTime()
    {
        Make<CanvasResetPrompt>(("canvas", activate));
        // The canvas appears between 2.9 s and 3.1 s and is hidden again by 8.1 s.
        Engine.Run(2.9f);
        Assert.False(activate.activeSelf);
        Engine.Run(0.2f);
        Assert.True(activate.activeSelf);
        Engine.Run(5);
        Assert.False(activate.activeSelf);
    }

    [Fact]
    public void FlyingSoundPlaysOnceForThePlayer()
    {
        var trigger = Make<flyingAudio>(("playAudio", next));
        // An untagged collider is ignored; the player starts the sound, and a second player entry
        // after stopping it does not replay it.
        trigger.gameObject.SendMessage("OnTriggerEnter", Make<BoxCollider>());
        Assert.False(next.isPlaying);
        var player = new GameObject("Player") { tag = "Player" }.AddComponent<BoxCollider>();
        trigger.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.True(next.isPlaying);
        next.Stop();
        trigger.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.False(next.isPlaying);
    }

    [Fact]
    public void LeavingTheTrainingFadesThenLetsTheHeldSceneIn()
    {
        var screen = Screen();
        var asyncScene = Make<AsyncScene>(("sceneId", 2));
        var exit = Make<OnboardingSceneSwitch>(("screen", screen), ("asyncScene", asyncScene));
        Engine.Step();
        // The held scene is not let in at 1.4 s but is by 1.6 s, and the screen is left fully
        // opaque.
        exit.gameObject.SendMessage("OnTriggerEnter");
        Engine.Run(1.4f);
        Assert.Equal(-1, SceneManager.GetActiveScene().buildIndex);
        Engine.Run(0.2f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, screen.GetComponent<Renderer>().material.GetColor("_Color").a);
    }

    [Fact]
    public void ScreenFadesFromColourAndMutesOnStart()
    {
        var screen = Screen(true);
        screen.audioSource.volume = 0.8f;
        // After the first step the screen is opaque. The volume ranges at 0.1 s and 0.75 s show a
        // gradual fall from 0.8 rather than a jump, and both alpha and volume reach 0 by 2.25 s.
        Engine.Step();
        var material = screen.GetComponent<Renderer>().material;
        Assert.Equal(1f, material.GetColor("_Color").a);
        Engine.Run(0.1f);
        Assert.InRange(screen.audioSource.volume, 0.01f, 0.79f);
        Engine.Run(0.65f);
        Assert.InRange(screen.audioSource.volume, 0.3f, 0.5f);
        Engine.Run(1.5f);
        Assert.Equal(0f, material.GetColor("_Color").a);
        Assert.Equal(0f, screen.audioSource.volume);
    }

    [Fact]
    public void SoundFadesOutThenStopsAtItsStartingVolume()
    {
        next.volume = 0.8f;
        next.Play();
        // Over a one-second fade, the volume near the midpoint lies around half of 0.8 and the
        // source still plays; once the fade is done the source is stopped and its volume put back
        // to 0.8.
        Make<FadeOnboarding>().StartCoroutine(AudioFadeOut.FadeOut(next, 1f));
        Engine.Run(0.5f);
        Assert.InRange(next.volume, 0.3f, 0.5f);
        Assert.True(next.isPlaying);
        Engine.Run(0.6f);
        Assert.False(next.isPlaying);
        Assert.Equal(0.8f, next.volume);
    }
}
