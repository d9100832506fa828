using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using valteRo.AppBuilder;
using Xunit;

public class VideoTests : SceneTest
{
    static UIVideo BuildUIVideo(bool autoPlay, bool canPause)
    {
        var go = Inactive("UI Video");
        var video = go.AddComponent<UIVideo>();
        video.playButton = new GameObject("Play");
        video.loadingIcon = new GameObject("Loading");
        video.autoPlay = autoPlay;
        video.canPause = canPause;
        // A 2:1 clip lasting 2 s: width 800 gives height 400, and it ends within the test.
        video.videoPlayer.clip = new VideoClip(1000, 500, 2);
        video.image.rectTransform.sizeDelta = new Vector2(800, 0);
        go.SetActive(true);
        return video;
    }

    /// <summary>
    /// Play shows only after a frame; Pause applies at once and brings the button back.
    /// </summary>
    static void PlayThenPause(VideoPlayer player, GameObject playButton, System.Action play, System.Action pause)
    {
        play();
        StandIn.Frame();
        Assert.True(player.isPlaying);
        Assert.False(playButton.activeSelf);
        pause();
        Assert.False(player.isPlaying);
        Assert.True(playButton.activeSelf);
    }

    [Fact]
    public void UIVideoPlaysOnEveryEnableAndRaisesOnVideoEndAtTheEnd()
    {
        var video = BuildUIVideo(true, true);
        int ends = 0;
        video.onVideoEnd.AddListener(() => ends++);
        // The player starts after the frame's scripts run, so one frame is needed.
        StandIn.Frame();
        Assert.NotNull(video.image.texture);
        Assert.Same(video.videoPlayer.texture, video.image.texture);
        Assert.False(video.loadingIcon.activeSelf);
        Assert.False(video.playButton.activeSelf);
        Assert.True(video.videoPlayer.isPlaying);

        // The clip lasts 2 s: after 1.8 s no end yet, after 2.2 s exactly one.
        StandIn.Run(1.8f);
        Assert.Equal(0, ends);
        StandIn.Run(0.4f);
        Assert.Equal(1, ends);
        Assert.False(video.videoPlayer.isPlaying);

        // Disabling stops the player and re-enabling plays it again after one frame.
        video.gameObject.SetActive(false);
        video.gameObject.SetActive(true);
        StandIn.Frame();
        Assert.True(video.videoPlayer.isPlaying);
    }

    [Fact]
    public void UIVideoWithoutAutoPlayWaitsForPlayAndPausesOnlyWhenAllowed()
    {
        var video = BuildUIVideo(false, true);
        StandIn.Run(0.5f);
        Assert.False(video.videoPlayer.isPlaying);
        Assert.True(video.playButton.activeSelf);
        PlayThenPause(video.videoPlayer, video.playButton, video.Play, video.Pause);

        // With canPause off, Pause leaves the video playing and the button hidden.
        var locked = BuildUIVideo(true, false);
        StandIn.Frame();
        locked.Pause();
        Assert.True(locked.videoPlayer.isPlaying);
        Assert.False(locked.playButton.activeSelf);
    }

    [Fact]
    public void SetSizeFollowsTheClipsAspectAndKeeps16To9WithoutOne()
    {
        var video = BuildUIVideo(false, true);
        video.SetSize();
        // 800 * 500 / 1000 = 400.
        Assert.Equal(400, video.image.rectTransform.sizeDelta.y);
        video.videoPlayer.clip = null;
        video.SetSize();
        // Without a clip, 800 * 9 / 16 = 450.
        Assert.Equal(450, video.image.rectTransform.sizeDelta.y);
    }

    static VideoUI BuildVideoUI(bool withButton)
    {
        var go = Inactive("URL Video");
        var video = go.AddComponent<VideoUI>();
        video.videoURL = "file:///videos/intro.mp4";
        if (withButton)
        {
            video.playButton = new GameObject("Play").AddComponent<Button>();
        }
        go.SetActive(true);
        // 0.1 s lets the enable and the player's delayed start take effect.
        StandIn.Run(0.1f);
        return video;
    }

    [Fact]
    public void VideoUIWithoutAButtonPlaysTheUrlAtOnce()
    {
        var video = BuildVideoUI(false);
        var player = video.GetComponent<VideoPlayer>();
        Assert.Equal("file:///videos/intro.mp4", player.url);
        Assert.True(player.isPlaying);
        Assert.Same(player.texture, video.GetComponent<RawImage>().texture);
    }

    [Fact]
    public void VideoUIWithAButtonWaitsTogglesAndRaisesVideoFinishedWhenPlaybackStops()
    {
        var video = BuildVideoUI(true);
        var player = video.GetComponent<VideoPlayer>();
        Assert.False(player.isPlaying);
        Assert.True(video.playButton.gameObject.activeSelf);

        video.TogglePlay();
        Assert.True(player.isPlaying);
        video.TogglePlay();
        Assert.False(player.isPlaying);

        int finished = 0;
        video.videoFinished.AddListener(() => finished++);
        video.Play();
        // A URL has no length here, so it still plays after 1 s.
        StandIn.Run(1f);
        Assert.True(player.isPlaying);
        Assert.Equal(0, finished);
        // Stopping playback by Pause counts as finishing; the event shows on the next frame.
        video.Pause();
        StandIn.Frame();
        Assert.Equal(1, finished);
    }

    static PlaneVideo BuildPlaneVideo(bool autoPlay)
    {
        var go = Inactive("Plane Video");
        var video = go.AddComponent<PlaneVideo>();
        video.mRenderer.sharedMaterial = new Material();
        video.playButton = new GameObject("Play");
        video.loadingIcon = new GameObject("Loading");
        video.autoPlay = autoPlay;
        // A 16:9 clip on a plane scaled 1.6 wide: SetSize gives z = 1.6 * 900 / 1600 = 0.9.
        video.videoPlayer.clip = new VideoClip(1600, 900, 5);
        go.transform.localScale = new Vector3(1.6f, 1, 1);
        go.SetActive(true);
        StandIn.Frame();
        return video;
    }

    [Fact]
    public void PlaneVideoShowsThePlayersVideoOnTheMaterialAndAutoPlays()
    {
        var video = BuildPlaneVideo(true);
        Assert.Same(video.videoPlayer.texture, video.mRenderer.material.mainTexture);
        StandIn.Frame();
        Assert.True(video.videoPlayer.isPlaying);
        video.SetSize();
        Near(new Vector3(1.6f, 1, 0.9f), video.transform.localScale);
    }

    [Fact]
    public void PlaneVideoWithAPlayButtonWaitsForPlayAndPauses()
    {
        var video = BuildPlaneVideo(false);
        StandIn.Frame();
        Assert.False(video.videoPlayer.isPlaying);
        Assert.True(video.playButton.activeSelf);
        PlayThenPause(video.videoPlayer, video.playButton, video.Play, video.Pause);
    }
}
