using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class RotatorTests : SceneTest
{
    /// <summary>
    /// The press point of every drag: its ray meets the front of the radius-3 sphere at (0, 0, -3).
    /// </summary>
    static readonly Vector3 Centre = new Vector3(960, 540);
    Camera cam;
    RotatorHandle rotator;
    Transform model;

    void Build(RotateType type, Quaternion startRotation)
    {
        cam = MainCamera(new Vector3(0, 0, -10));
        var handle = Inactive("Handle");
        rotator = handle.AddComponent<RotatorHandle>();
        model = new GameObject("Model").transform;
        // The parent setter keeps the world pose, so localRotation is set after it to hold exactly
        // startRotation.
        model.parent = handle.transform;
        model.localRotation = startRotation;
        var collider = new GameObject("RotatorCollider").AddComponent<SphereCollider>();
        collider.radius = 3;
        collider.transform.parent = handle.transform;
        rotator.cam = cam;
        rotator.child = model;
        rotator.type = type;
        handle.SetActive(true);
        // One frame lets the enabled handle run its first update before any drag.
        StandIn.Frame();
    }

    /// <summary>
    /// Presses for one frame at from, then holds at to for 1 s; the caller releases.
    /// </summary>
    static void Drag(Vector3 from, Vector3 to)
    {
        Input.mousePosition = from;
        Input.SetMouseButton(0, true);
        StandIn.Frame();
        Input.mousePosition = to;
        StandIn.Run(1f);
    }

    /// <summary>
    /// Angle between two rotations in degrees. The absolute dot counts q and -q as one rotation,
    /// and the clamp keeps rounding above 1 from making Acos NaN.
    /// </summary>
    static float Angle(Quaternion a, Quaternion b)
    {
        float dot = System.Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w);
        return 2 * System.MathF.Acos(System.Math.Min(dot, 1f)) * 57.29578f;
    }

    [Fact]
    public void DragOnAllAxesKeepsTheGrabbedPointUnderTheMouse()
    {
        Build(RotateType.ALL_XYZ, Quaternion.identity);
        var to = new Vector3(1100, 650);
        Drag(Centre, to);

        // The point pressed, the front of the sphere, now lies on the ray through the mouse.
        Vector3 grabbed = model.rotation * new Vector3(0, 0, -3);
        Ray ray = cam.ScreenPointToRay(to);
        // A zero cross product with the ray direction means the grabbed point lies on the mouse
        // ray.
        Near(Vector3.zero, Vector3.Cross(grabbed - ray.origin, ray.direction), 1e-2f);
        Assert.True(grabbed.x > 0.5f && grabbed.y > 0.5f);
    }

    [Fact]
    public void SingleAxisDragTurnsOnlyAboutThatAxis()
    {
        Build(RotateType.Y_ONLY, Quaternion.identity);
        Drag(Centre, new Vector3(1150, 620));

        // An unchanged up axis shows the turn was only about Y.
        Near(Vector3.up, model.rotation * Vector3.up);
        Assert.True((model.rotation * new Vector3(0, 0, -3)).x > 0.5f);
    }

    [Fact]
    public void PressWhileUISelectedIsIgnoredAndLeavingTheColliderEndsTheDrag()
    {
        Build(RotateType.ALL_XYZ, Quaternion.identity);
        var ui = new GameObject("EventSystem").AddComponent<EventSystem>();
        ui.SetSelectedGameObject(new GameObject("Field"));
        Drag(Centre, new Vector3(1100, 650));
        // With a UI object selected the press is ignored and nothing turns.
        Assert.Equal(Quaternion.identity, model.localRotation);

        ui.SetSelectedGameObject(null);
        Input.mousePosition = Centre;
        Input.SetMouseButton(0, true);
        StandIn.Frame();
        // Leaving the collider ends the drag, so the later move to (1100, 650) turns nothing.
        Input.mousePosition = new Vector3(10, 10);
        StandIn.Frame();
        Input.mousePosition = new Vector3(1100, 650);
        StandIn.Run(1f);
        Assert.Equal(Quaternion.identity, model.localRotation);
    }

    [Fact]
    public void ResetEasesBackToTheStartRotationAndAPressCancelsIt()
    {
        var start = Quaternion.Euler(0, 30, 0);
        Build(RotateType.ALL_XYZ, start);
        Drag(Centre, new Vector3(1150, 540));
        Input.SetMouseButton(0, false);
        StandIn.Frame();
        float turned = Angle(start, model.localRotation);
        Assert.True(turned > 10);

        rotator.Reset();
        StandIn.Run(0.5f);
        // Half a second in, 30% to 70% of the turn is left; by 1.1 s it is exactly back.
        Assert.InRange(Angle(start, model.localRotation), 0.3f * turned, 0.7f * turned);
        StandIn.Run(0.6f);
        Assert.Equal(start, model.localRotation);

        Drag(Centre, new Vector3(1150, 540));
        Input.SetMouseButton(0, false);
        StandIn.Frame();
        rotator.Reset();
        StandIn.Run(0.3f);
        // A press anywhere, even off the sphere, stops the easing while more than half the turn
        // remains.
        Click(new Vector3(10, 10));
        StandIn.Run(1f);
        Assert.True(Angle(start, model.localRotation) > 0.5f * turned);
    }
}
