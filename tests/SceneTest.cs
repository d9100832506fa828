using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time, each from a cleared stand-in.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected SceneTest() => StandIn.Clear();

    /// <summary>
    /// An object as a scene holds it before loading: inactive while its fields are set.
    /// </summary>
    protected static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    protected static Camera MainCamera(Vector3 position)
    {
        var cam = new GameObject("Main Camera").AddComponent<Camera>();
        cam.transform.position = position;
        return cam;
    }

    protected static void Click(Vector3 screenPoint)
    {
        Input.mousePosition = screenPoint;
        Input.SetMouseButton(0, true);
        StandIn.Frame();
        Input.SetMouseButton(0, false);
        StandIn.Frame();
    }

    protected static Vector3 Forward(Transform t) => t.rotation * Vector3.forward;

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        var d = expected - actual;
        Assert.True(System.MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z) < tolerance, $"expected {expected}, got {actual}");
    }
}
