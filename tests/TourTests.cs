using UnityEngine;
using UnityEngine.Video;
using valteRo.AppBuilder;
using Xunit;

public class TourTests : SceneTest
{
    Sphere360 tour;
    Shot360 lobby, garden, river, lake;

    static Shot360 Photo(string name) => new Shot360 { shotName = name, photo = new Texture2D(2, 1) };

    static Shot360 Video(string name) =>
        new Shot360 { shotName = name, type = ShotType360.Video360, video = new VideoClip(2048, 1024, 30) };

    void Build()
    {
        MainCamera(Vector3.zero);
        lobby = Photo("Lobby");
        garden = Photo("Garden");
        river = Video("River");
        lake = Video("Lake");
        // AddDest appends a null destination at position zero, filled in just below.
        lobby.AddDest();
        Assert.Null(lobby.dst[0]);
        Assert.Equal(Vector3.zero, lobby.dstPos[0]);
        lobby.dst[0] = garden;
        lobby.dstPos[0] = new Vector3(0, 0, 5);
        lobby.dst.Add(river);
        lobby.dstPos.Add(new Vector3(3, 0, 4));

        var hotspot = Inactive("Hotspot");
        hotspot.AddComponent<SphereCollider>();
        hotspot.AddComponent<Button3D>();
        var go = Inactive("Sphere");
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        go.AddComponent<VideoPlayer>();
        go.AddComponent<Animator>();
        tour = go.AddComponent<Sphere360>();
        // List order gives the room indices: lobby 0, garden 1.
        tour.shots.AddRange(new[] { lobby, garden, river, lake });
        tour.destinationPrefab = hotspot;
        go.SetActive(true);
        StandIn.Frame();
    }

    Texture SphereTexture => tour.rend.sharedMaterial.mainTexture;

    [Fact]
    public void TourOpensAtRoom0AndShowsPhotoAndVideoShotsWithTheirHotspots()
    {
        Build();
        Assert.Same(lobby, tour.currentShot);
        Assert.Same(lobby.photo, SphereTexture);
        Assert.False(tour.player.enabled);
        Assert.Equal(2, tour.destinations.Count);
        Assert.Equal(2, tour.transform.childCount);
        // Hotspot 1 sits at its dstPos (3, 0, 4), 5 from the camera, and faces along (3, 0, 4) /
        // 5.
        Near(new Vector3(3, 0, 4), tour.destinations[1].position);
        Near(new Vector3(0.6f, 0, 0.8f), Forward(tour.destinations[1]));

        tour.currentShot = river;
        StandIn.Frame();
        // A video shot clears the sphere's texture and, with no destinations, leaves no hotspots.
        Assert.Null(SphereTexture);
        Assert.True(tour.player.enabled);
        Assert.Same(river.video, tour.player.clip);
        Assert.True(tour.player.isPlaying);
        Assert.Equal(0, tour.transform.childCount);

        tour.currentShot = lake;
        StandIn.Frame();
        Assert.Same(lake.video, tour.player.clip);
        Assert.True(tour.player.isPlaying);

        // Going to a photo applies without a frame and stops the player.
        tour.currentShot = garden;
        Assert.Same(garden.photo, SphereTexture);
        Assert.False(tour.player.isPlaying);

        tour.currentShot = lobby;
        // No shot gives index -1 and clears texture, player and hotspots.
        tour.currentShot = null;
        Assert.Equal(-1, tour.selectedIndex);
        Assert.Null(SphereTexture);
        Assert.False(tour.player.enabled);
        Assert.Equal(0, tour.transform.childCount);
        Assert.Empty(tour.destinations);
    }

    [Fact]
    public void TourOpensAtTheSavedRoom()
    {
        // A saved RoomIndex of 1 opens at garden, the second shot.
        PlayerPrefs.SetInt("RoomIndex", 1);
        Build();
        Assert.Same(garden, tour.currentShot);
        Assert.Same(garden.photo, SphereTexture);
    }

    [Fact]
    public void ClickingAHotspotFadesToItsShotAndIgnoresClicksDuringTheTransition()
    {
        Build();
        var triggers = tour.GetComponent<Animator>().triggers;
        var centre = new Vector3(960, 540);
        // The centre ray from the camera at the origin meets hotspot 0 at (0, 0, 5), which leads
        // to garden.
        Click(centre);
        Assert.Equal(new[] { "Fade In" }, triggers);
        StandIn.Run(0.1f);
        Assert.Same(lobby, tour.currentShot);
        // This click falls inside the transition and must add no trigger.
        Click(centre);
        StandIn.Run(0.15f);
        Assert.Same(garden, tour.currentShot);
        Assert.Same(garden.photo, SphereTexture);
        Assert.Equal(new[] { "Fade In", "Fade Out" }, triggers);
        StandIn.Run(1f);
        Assert.Equal(2, triggers.Count);
    }

    [Fact]
    public void HotspotsBuiltWhenNotPlayingGetNoClickHandler()
    {
        Build();
        // Hotspots rebuilt while not playing get no click handler, so the click below does
        // nothing.
        Application.isPlaying = false;
        tour.currentShot = lobby;
        Click(new Vector3(960, 540));
        StandIn.Run(0.5f);
        Assert.Empty(tour.GetComponent<Animator>().triggers);
        Assert.Same(lobby, tour.currentShot);
    }
}
