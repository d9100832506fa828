/*
 * Plays this object's VideoPlayer onto its mesh material and routes the sound to its AudioSource.
 * Start shows the loading icon, configures and prepares the player, puts the video texture on the
 * material and shows the play button. It plays the video if autoPlay is set. This setup runs only
 * once, in Start, and the end of playback raises no event.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Video;

namespace valteRo.AppBuilder {
    [RequireComponent(typeof(VideoPlayer))]
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(MeshRenderer))]
    public class PlaneVideo : MonoBehaviour
    {
        private VideoPlayer _videoPlayer;
        private AudioSource _audioSource;
        private MeshRenderer _renderer;

        public VideoPlayer videoPlayer
        {
            get
            {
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

        public MeshRenderer mRenderer
        {
            get
            {
                if (_renderer == null)
                {
                    _renderer = GetComponent<MeshRenderer>();
                }
                return _renderer;
            }
        }

        public GameObject playButton;
        public GameObject loadingIcon;

        public bool autoPlay = true;
        public bool canPause = true;


        public void InitVideo()
        {
            // Disable Play on Awake for both Video and Audio
            videoPlayer.playOnAwake = false;
            audioSource.playOnAwake = false;
            // Keeps the AudioSource silent until Play starts the video and the audio together.
            audioSource.Pause();

            videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
            videoPlayer.EnableAudioTrack(0, true);
            // Routes audio track 0 into the AudioSource, so play and pause must act on both
            // components.
            videoPlayer.SetTargetAudioSource(0, audioSource);
        }

        public void SetSize()
        {
            float aspect = 16f / 9;
            if (videoPlayer.source == VideoSource.VideoClip && videoPlayer.clip != null)
            {
                // Clips use their own width-to-height ratio; URL sources keep 16:9.
                aspect = (float)videoPlayer.clip.width / (float)videoPlayer.clip.height;
            }
            float x = transform.localScale.x;
            // Z follows the X scale while Y stays at 1, which fits a mesh lying in its local XZ
            // plane. An X scale of 1.6 at 16:9 gives a Z of 0.9.
            transform.localScale = new Vector3(x, 1,  x / aspect);
        }

        // Use this for initialization
        IEnumerator Start()
        {
            //Set Video To Play then prepare Audio to prevent Buffering
            Application.runInBackground = true;
            playButton.SetActive(false);
            loadingIcon.SetActive(true);
            InitVideo();
            videoPlayer.Prepare();

            // Wait until video is prepared
            while (!videoPlayer.isPrepared)
            {

                // Polls once per frame until preparation completes, and the loading icon stays
                // visible meanwhile.
                yield return new WaitForEndOfFrame();
            }
            Debug.Log("Done Preparing Video");

            // Assign the Texture from Video to the material to be displayed
            mRenderer.material.mainTexture = videoPlayer.texture;
            Debug.Log("Video Ready");
            playButton.SetActive(true);
            loadingIcon.SetActive(false);
            if (autoPlay)
            {
                Play();
            }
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
            // Keeps the coroutine alive only during playback; it ends on a pause or at the end of
            // the clip with no further action.
            while (videoPlayer.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        public void Pause()
        {
            // With canPause off, Pause leaves playback running and the play button hidden.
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
    }
}
