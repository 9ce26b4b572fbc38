using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's state is static: every test starts from a reset engine, outside free flight.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        Engine.Reset();
        Utils.FREE_FLIGHT = false;
    }

    /// <summary>
    /// A new object holding T, its fields set as the scene would.
    /// </summary>
    protected static T Make<T>(params (string, object)[] fields) where T : Component
    {
        var component = new GameObject(typeof(T).Name).AddComponent<T>();
        Engine.Set(component, fields);
        return component;
    }

    /// <summary>
    /// A black screen fader with its renderer and sound.
    /// </summary>
    protected static FadeAndMute Screen(bool fadeOnStart = false)
    {
        var screen = Make<FadeAndMute>(("FadeOnStart", fadeOnStart), ("FadeColor", new Color(0, 0, 0)));
        screen.gameObject.AddComponent<Renderer>();
        screen.audioSource = screen.gameObject.AddComponent<AudioSource>();
        return screen;
    }

    protected static GameObject Child(GameObject parent, string name) =>
        parent.transform.Cast<Transform>().First(child => child.name == name).gameObject;
}
