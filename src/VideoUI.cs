/*
 * Streams the video at videoURL through this object's VideoPlayer into its RawImage and routes the
 * audio to its AudioSource. Start hides the play button and starts PlayVideo, which prepares the
 * player. When preparation is done, PlayVideo shows the button, or plays at once if no button is
 * assigned. Play, TogglePlay and Pause drive the player and the audio together, and PlayRoutine
 * raises videoFinished when playback stops.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;
using UnityEngine.UI;

[RequireComponent(typeof(VideoPlayer))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(RawImage))]
public class VideoUI : MonoBehaviour
{
    private RawImage image;
    public VideoClip videoToPlay;
    public string videoURL;

    private VideoPlayer videoPlayer;
    private VideoSource videoSource;

    private AudioSource audioSource;
    public Button playButton;

    public UnityEvent videoFinished;

    // Use this for initialization
    void Start()
    {
        Application.runInBackground = true;
        if(playButton)
            playButton.gameObject.SetActive(false);
        image = GetComponent<RawImage>();
        videoPlayer = GetComponent<VideoPlayer>();
        audioSource = GetComponent<AudioSource>();
        StartCoroutine("PlayVideo");
    }

    public void TogglePlay()
    {
        // Chooses what to do from the player's current state, so one button can both start and
        // pause playback.
        if (!videoPlayer.isPlaying)
        {
            Debug.Log("Toggle Play Video");
            videoPlayer.Play();
            audioSource.Play();
        }
        else
        {
            Debug.Log("Toggle Pause Video");
            videoPlayer.Pause();
            audioSource.Pause();
        }
    }

    public void Play()
    {
        StartCoroutine("PlayRoutine");
    }

    public IEnumerator PlayRoutine()
    {
        Debug.Log("Play Video");
        // if change source, this seems to start again
        videoPlayer.enabled = false;
        videoPlayer.enabled = true;
        videoPlayer.Play();
        audioSource.Play();
        // wait until finished
        while (!videoPlayer.isPlaying)
        {
            // Waits until playback has actually begun; without this wait, the next loop could end
            // immediately and raise videoFinished before anything plays.
            yield return new WaitForEndOfFrame();
        }

        while (videoPlayer.isPlaying)
        {
            // The loop ends when isPlaying turns false, which a pause causes as well as the end of
            // the clip.
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("Play Video Finished");
        videoFinished.Invoke();
    }

    public void Pause()
    {
        Debug.Log("Pause Video");
        videoPlayer.Pause();
        audioSource.Pause();
    }

    IEnumerator PlayVideo()
    {
        videoPlayer.playOnAwake = false;
        audioSource.playOnAwake = false;
        audioSource.Pause();
    
        
        videoPlayer.source = VideoSource.Url;
        videoPlayer.url = videoURL;

        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        videoPlayer.EnableAudioTrack(0, true);
        // Audio track 0 goes to the AudioSource, which is why every play and pause here also acts
        // on audioSource.
        videoPlayer.SetTargetAudioSource(0, audioSource);

        videoPlayer.Prepare();

        while (!videoPlayer.isPrepared)
        {
            // wait 
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("Done Preparing Video");
        // Assign the Texture from Video to RawImage to be displayed
        image.texture = videoPlayer.texture;
        // Play Video
        Debug.Log("Video Ready");

        if (playButton)
        {
            playButton.gameObject.SetActive(true);
        }
        else
        {
            // Autoplay
            Debug.Log("AutoPlay Video");
            videoPlayer.Play();
            audioSource.Play();

            // Autoplay waits out playback here but, unlike PlayRoutine, raises no videoFinished.
            while (videoPlayer.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
}
