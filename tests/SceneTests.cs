/*
 * Checks the exit kit check and the scene-loading components by advancing a simulated clock and
 * reading the active scene. The constructor builds one shared exit. Four grabbable straps, each
 * with a strapActivater, feed an allStrapsCheckedFreeFall, and two sockets carry
 * ToggleSocketFreeFall. A SceneSwitchFreeFall ties these to a fade screen, a hidden reasons panel,
 * its text and an AsyncScene held for build index 4. The two kit-check tests differ only in what
 * is done before the player enters the exit trigger.
 */
using System.Linq;
using TMPro;
using Tracker;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR.Interaction.Toolkit;
using Xunit;

/// <summary>
/// The kit check at the exit and the scene switches.
/// </summary>
public class SceneTests : EngineTest
{
    private readonly XRGrabInteractable[] straps;
    private readonly XRSocketInteractor helmet;
    private readonly XRSocketInteractor backpack;
    private readonly GameObject strapParent;
    private readonly GameObject reasons;
    private readonly TextMeshProUGUI text;
    private readonly FadeAndMute screen;
    private readonly SceneSwitchFreeFall exit;

    public SceneTests()
    {
        // The fourth activater is wired as the computer, so the check waits on four items, not
        // only the three body straps.
        straps = Enumerable.Range(0, 4).Select(i => Make<XRGrabInteractable>()).ToArray();
        var activaters = straps.Select(strap => strap.gameObject.AddComponent<strapActivater>()).ToArray();
        strapParent = new GameObject("Straps");
        var check = Make<allStrapsCheckedFreeFall>(("leftStrap", activaters[0]), ("rightStrap", activaters[1]),
            ("downStrap", activaters[2]), ("computer", activaters[3]), ("strapParent", strapParent));
        helmet = Make<XRSocketInteractor>();
        backpack = Make<XRSocketInteractor>();
        reasons = new GameObject("Reasons");
        // The panel starts hidden so the failing test can show that the exit turned it on.
        reasons.SetActive(false);
        text = Make<TextMeshProUGUI>();
        exit = Make<SceneSwitchFreeFall>(("straps", check), ("helmet", helmet.gameObject.AddComponent<ToggleSocketFreeFall>()),
            ("backpack", backpack.gameObject.AddComponent<ToggleSocketFreeFall>()), ("screen", screen = Screen()),
            ("TextGameObject", reasons), ("canvasText", text), ("_asyncScene", Make<AsyncScene>(("sceneId", 4))));
        Engine.Step();
    }

    [Fact]
    public void KitCheckLetsTheHeldSceneInWhenAllIsDone()
    {
        foreach (var strap in straps)
            Engine.Select(null, strap);
        Engine.Select(helmet, null);
        Engine.Select(backpack, null);
        Engine.Step();
        Assert.False(strapParent.activeSelf);
        // With all four items grabbed and both sockets filled, entering the exit lets the held
        // scene in within 1.6 s and keeps the reasons hidden.
        exit.gameObject.SendMessage("OnTriggerEnter");
        Engine.Run(1.6f);
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        Assert.False(reasons.activeSelf);
    }

    [Fact]
    public void KitCheckShowsWhatIsMissingThenGoesBackToTheMainScene()
    {
        // Skipping the first strap and taking the backpack back out leaves two faults, which the
        // text lists in order, each followed by a blank line.
        foreach (var strap in straps.Skip(1))
            Engine.Select(null, strap);
        Engine.Select(helmet, null);
        Engine.Select(backpack, null);
        Engine.Deselect(backpack, null);
        Engine.Step();
        exit.gameObject.SendMessage("OnTriggerEnter");
        Engine.Run(1f);
        // Traced from the first entry: at 1.6 s the reasons and the opaque screen are up, at 8.4 s
        // no build scene is active yet, and by 8.7 s the main scene has loaded.
        exit.gameObject.SendMessage("OnTriggerEnter");
        Engine.Run(0.6f);
        Assert.True(reasons.activeSelf);
        Assert.Equal(1f, screen.GetComponent<Renderer>().material.GetColor("_Color").a);
        Assert.Equal("You did not adjust your backpack correctly\n\nYou did not put on your backpack\n\n", text.text);
        Engine.Run(6.8f);
        Assert.Equal(-1, SceneManager.GetActiveScene().buildIndex);
        Engine.Run(0.3f);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ChangeSceneLoadsByIndex()
    {
        Make<ChangeScene>().MoveToScene(3);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SceneSwitchFadeRestartsTimeAndLoadsAfterTheFadeAndTheMenuHidesThePanel()
    {
        var switcher = Make<SceneSwitchFade>(("screen", Screen()));
        Engine.Step();
        Time.timeScale = 0;
        // GoToScene puts the time scale back to 1, so the fade runs even when it is called while
        // paused; the scene arrives between 1.4 s and 1.6 s.
        switcher.GoToScene(5);
        Assert.Equal(1f, Time.timeScale);
        Engine.Run(1.4f);
        Assert.Equal(-1, SceneManager.GetActiveScene().buildIndex);
        Engine.Run(0.2f);
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);

        var panel = new GameObject("Panel");
        Make<OffboardingUI>(("_toggle", panel)).TriggerBackToMenu();
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void AsyncSceneIsHeldUntilLoad()
    {
        // The scene is held after loading: one second later it is still not active, and only Load
        // lets it in on the next step.
        var scene = Make<AsyncScene>(("sceneId", 2), ("_mode", LoadSceneMode.Additive));
        Engine.Run(1);
        Assert.Equal(-1, SceneManager.GetActiveScene().buildIndex);
        scene.Load();
        Engine.Step();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }
}
