/*
 * Plays the VideoPlayer on this object into its RawImage and routes the sound to its AudioSource.
 * Each time the object is enabled, StartVid shows the loading icon, configures the player once
 * through InitVideo and prepares it. It then assigns the video texture, shows the play button and
 * plays if autoPlay is set. PlayRoutine waits while the player is playing and then raises
 * onVideoEnd. Disabling the object stops the player, so the next enable prepares it again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;
using UnityEngine.UI;

[RequireComponent(typeof(VideoPlayer))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(RawImage))]
public class UIVideo : MonoBehaviour
{
    private VideoPlayer _videoPlayer;
    private AudioSource _audioSource;
    private RawImage _image;

    public VideoPlayer videoPlayer
    {
        get
        {
            // Cached on first use; RequireComponent keeps this component present.
            if (_videoPlayer == null)
            {
                _videoPlayer = GetComponent<VideoPlayer>();
            }
            return _videoPlayer;
        }
    }
    public AudioSource audioSource
    {
        get
        {
            if (_audioSource == null)
            {
                _audioSource = GetComponent<AudioSource>();
            }
            return _audioSource;
        }
    }

    public RawImage image
    {
        get
        {
            if (_image == null)
            {
                _image = GetComponent<RawImage>();
            }
            return _image;
        }
    }

    public GameObject playButton;
    public GameObject loadingIcon;

    public bool autoPlay = true;
    public bool canPause = true;
    public UnityEvent onVideoEnd;
    bool inited;

    public void InitVideo()
    {
        // Disable Play on Awake for both Video and Audio
        videoPlayer.playOnAwake = false;
        audioSource.playOnAwake = false;
        audioSource.Pause();

        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        videoPlayer.EnableAudioTrack(0, true);
        videoPlayer.SetTargetAudioSource(0, audioSource);
        // Stops StartVid from repeating this setup on later enables.
        inited = true;
    }

    public void SetSize()
    {
        float aspect = 16f/9;
        if(videoPlayer.source == VideoSource.VideoClip && videoPlayer.clip != null)
        {
            // Example: a 1920x1080 clip gives 1.78, so a width of 1600 becomes a height of 900.
            // URL sources keep the 16:9 default.
            aspect = (float)videoPlayer.clip.width/(float)videoPlayer.clip.height;
        }
        float x = image.rectTransform.sizeDelta.x;
        image.rectTransform.sizeDelta = new Vector2(x, x / aspect);
    }


    void OnEnable()
    {
        StartCoroutine("StartVid");
    }

    IEnumerator StartVid()
    {

        //Set Video To Play then prepare Audio to prevent Buffering
        Application.runInBackground = true;
        playButton.SetActive(false);
        loadingIcon.SetActive(true);
        if (!inited)
        {
            InitVideo();
        }
        videoPlayer.Prepare();

        // Wait until video is prepared
        while (!videoPlayer.isPrepared)
        {

            // Polls once per frame until preparation completes, and the loading icon stays visible
            // meanwhile.
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("Done Preparing Video");

        // Assign the Texture from Video to RawImage to be displayed
        image.texture = videoPlayer.texture;
        Debug.Log("Video Ready");
        playButton.SetActive(true);
        loadingIcon.SetActive(false);
        if (autoPlay)
        {
            Play();
        }
        yield break;
    }

    public void Play()
    {
        StartCoroutine("PlayRoutine");
    }

    public IEnumerator PlayRoutine()
    {
        videoPlayer.Play();
        audioSource.Play();
        playButton.SetActive(false);
        loadingIcon.SetActive(false);
        // The loop ends as soon as isPlaying turns false, which happens on a pause as well as at
        // the end of the clip.
        while (videoPlayer.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        onVideoEnd.Invoke();
    }

    public void Pause()
    {
        // With canPause off, Pause does nothing and playback continues.
        if (!canPause) return;
        Debug.Log("Pause Video");
        videoPlayer.Pause();
        audioSource.Pause();
        playButton.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDisable()
    {
        videoPlayer.Stop();
    }
}
