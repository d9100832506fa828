using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using valteRo.AppBuilder;
using Xunit;

public class ViewTests : SceneTest
{
    static BillboardObject Billboard(BillboardObject.eAxisType axis, bool reversed)
    {
        var go = Inactive("Billboard");
        // Five units right of the camera's axis, so the expected facing is not straight back.
        go.transform.position = new Vector3(5, 0, 0);
        var billboard = go.AddComponent<BillboardObject>();
        billboard.axis = axis;
        billboard.reversedGraphic = reversed;
        go.SetActive(true);
        return billboard;
    }

    [Fact]
    public void BillboardFacesTheCameraAboutAllAxesOrOnlyAboutY()
    {
        var cam = MainCamera(new Vector3(0, 0, -10));
        var all = Billboard(BillboardObject.eAxisType.XYZ, false);
        StandIn.Run(0.1f);
        // From (5, 0, 0) to the camera at (0, 0, -10) is (-5, 0, -10), of length sqrt(125).
        Near(new Vector3(-5, 0, -10) / MathF.Sqrt(125), Forward(all.transform));

        cam.transform.position = new Vector3(0, 10, -10);
        // Raised camera: the Y-axis billboard ignores the height, keeps up as up, and shows
        // reversal as an x scale of -1.
        var upright = Billboard(BillboardObject.eAxisType.YAxis, true);
        StandIn.Run(0.1f);
        Near(new Vector3(-5, 0, -10) / MathF.Sqrt(125), Forward(upright.transform));
        Near(Vector3.up, upright.transform.rotation * Vector3.up);
        Assert.Equal(-1, upright.transform.localScale.x);
    }

    [Fact]
    public void Button3DRaisesPressAndReleaseOnlyForClicksOverItsCollider()
    {
        MainCamera(Vector3.zero);
        var go = Inactive("Button");
        // Straight ahead of the camera at the origin: the centre ray hits it, the ray at (100,
        // 100) misses.
        go.transform.position = new Vector3(0, 0, 5);
        go.AddComponent<SphereCollider>();
        var button = go.AddComponent<Button3D>();
        int presses = 0, releases = 0;
        button.onPress.AddListener(() => presses++);
        button.onRelease.AddListener(() => releases++);
        go.SetActive(true);

        Input.mousePosition = new Vector3(960, 540);
        Input.SetMouseButton(0, true);
        StandIn.Frame();
        Assert.Equal((1, 0), (presses, releases));
        Input.SetMouseButton(0, false);
        StandIn.Frame();
        Assert.Equal((1, 1), (presses, releases));

        Click(new Vector3(100, 100));
        Assert.Equal((1, 1), (presses, releases));
    }

    [Fact]
    public void ButtonSceneLoadsTheNamedScene()
    {
        var button = new GameObject("Tour Button").AddComponent<ButtonScene>();
        // Adding ButtonScene brings a Button with it.
        Assert.NotNull(button.GetComponent<Button>());
        button.LoadScene("Tour");
        Assert.Equal("Tour", SceneManager.loadedScene);
        // Loading the scene destroys the button, and a destroyed object compares equal to null.
        Assert.True(button == null);
    }

    [Fact]
    public void GyroCameraTurnsWithTheMouseWithoutAGyroscope()
    {
        Screen.dpi = 200;
        var cam = MainCamera(Vector3.zero).gameObject.AddComponent<GyroCamera>();
        StandIn.Frame();
        Input.mousePosition = new Vector3(500, 500);
        Input.SetMouseButton(0, true);
        StandIn.Frame();
        // 100 px at 200 dpi is half an inch: 2280 * 0.5 / 60, about 19 degrees.
        Input.mousePosition = new Vector3(600, 500);
        StandIn.Frame();
        // Dragging right turns the view by -19 degrees, which reads as 341.
        Assert.Equal(360 - 19f, cam.transform.localEulerAngles.y, 2);
    }

    [Fact]
    public void GyroCameraFollowsTheGyroscopesAttitude()
    {
        // With a gyroscope the camera follows Input.gyro.attitude instead of the mouse.
        SystemInfo.supportsGyroscope = true;
        var cam = MainCamera(Vector3.zero).gameObject.AddComponent<GyroCamera>();
        StandIn.Run(0.1f);
        // Lying flat, screen up: the view looks down.
        Near(new Vector3(0, -1, 0), Forward(cam.transform));
        Input.gyro.attitude = Quaternion.AngleAxis(90, Vector3.right);
        StandIn.Frame();
        // 90 degrees about X brings the view level, looking along +Z.
        Near(Vector3.forward, Forward(cam.transform));
    }

    static TransformPin Pin(Vector3 target)
    {
        MainCamera(Vector3.zero);
        var go = Inactive("Label");
        var pin = go.AddComponent<TransformPin>();
        pin.pinnedObject = new GameObject("Target").transform;
        pin.pinnedObject.position = target;
        go.SetActive(true);
        StandIn.Frame();
        return pin;
    }

    [Fact]
    public void PinKeepsTheLabelOverItsObjectInLandscapeAndPortrait()
    {
        // At depth 10 the view is 10 * tan(30) tall from the centre: this target sits at (0.75, 0.75).
        float half = 5 * MathF.Tan(MathF.PI / 6);
        var rt = Pin(new Vector3(half * 16 / 9, half, 10)).GetComponent<RectTransform>();
        Assert.Equal(0.5f, rt.anchorMin.x);
        Assert.Equal(0.5f, rt.anchorMax.y);
        // A quarter-screen offset from the centre anchor comes out as (512, 288).
        Near(new Vector3(512, 288), new Vector3(rt.anchoredPosition.x, rt.anchoredPosition.y), 0.1f);

        // Clearing removes the first camera and restores the screen before the portrait case.
        StandIn.Clear();
        Screen.width = 1080;
        Screen.height = 1920;
        rt = Pin(new Vector3(half * 9 / 16, half, 10)).GetComponent<RectTransform>();
        // In portrait, 1154 * 0.25 = 288.5 across and 16/9 of that, about 512.9, up.
        Near(new Vector3(288.5f, 1154 * 0.25f * 16 / 9), new Vector3(rt.anchoredPosition.x, rt.anchoredPosition.y), 0.1f);
    }

    [Fact]
    public void CreatePinnedObjectMakesANewPinAndWarnsWhenOneWasSet()
    {
        // The object stays inactive: CreatePinnedObject is expected to work without it running.
        var pin = Inactive("Label").AddComponent<TransformPin>();
        var log = new StringWriter();
        var console = Console.Out;
        // Console output is captured to read the warning and restored in finally for later tests.
        Console.SetOut(log);
        try
        {
            pin.CreatePinnedObject();
            var first = pin.pinnedObject;
            Assert.Equal("Pin - Label", first.name);
            Assert.Equal("", log.ToString());
            pin.CreatePinnedObject();
            // A second call replaces the pinned object with a new one and warns.
            Assert.NotSame(first, pin.pinnedObject);
            Assert.Contains("Label pinned object already exists.", log.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    [Fact]
    public void WebcamImageShowsTheCamerasPlayingFeed()
    {
        var go = new GameObject("Webcam");
        var image = go.AddComponent<RawImage>();
        go.AddComponent<WebcamImage>();
        // One frame lets the feed be created and started.
        StandIn.Frame();
        var feed = Assert.IsType<WebCamTexture>(image.texture);
        Assert.True(feed.isPlaying);
    }
}
