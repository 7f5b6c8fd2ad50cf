// Shared scene building for the tests: each test starts from an empty scene and runs frames.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene : IDisposable
{
    protected const float Dt = 0.02f;

    protected Scene() => Engine.Reset();

    // A script's exception is logged by the engine, as in Unity; a test fails on any.
    public void Dispose() => Assert.Empty(Engine.Errors);

    protected static void Frames(int count = 1, float dt = Dt)
    {
        for (int i = 0; i < count; i++) Engine.Frame(dt);
    }

    protected static void Press(KeyCode key)
    {
        Engine.Press(key);
        Engine.Frame(Dt);
    }

    protected static GameObject Make(string name, Vector3 position = default)
    {
        var g = new GameObject(name);
        g.transform.position = position;
        return g;
    }

    protected static Rigidbody Body(GameObject g, bool gravity = false)
    {
        Rigidbody rb = g.AddComponent<Rigidbody>();
        rb.useGravity = gravity;
        return rb;
    }
}
