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

    protected static GameObject Child(GameObject parent, string name) =>
        parent.transform.Cast<Transform>().First(child => child.name == name).gameObject;
}
