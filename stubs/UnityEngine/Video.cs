// A plain stand-in of the Unity engine for running these scripts here: video playback as a
// clock, with no decoding. Not the engine.
namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip,
        Url,
    }

    public enum VideoAudioOutputMode
    {
        None,
        AudioSource,
    }

    public class VideoClip : Object
    {
        public uint width { get; }
        public uint height { get; }
        public double length { get; }

        /// <summary>
        /// Stands for an imported asset of that size and length in seconds.
        /// </summary>
        public VideoClip(uint width, uint height, double length)
        {
            this.width = width;
            this.height = height;
            this.length = length;
        }
    }

    public class VideoPlayer : Behaviour
    {
        public bool playOnAwake = true;
        public VideoSource source = VideoSource.VideoClip;
        public VideoClip clip;
        public string url;
        public VideoAudioOutputMode audioOutputMode;
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public Texture texture { get; private set; }
        internal double time;
        internal bool audioTrack;
        internal AudioSource targetAudioSource;
        bool enabling;

        public void EnableAudioTrack(ushort trackIndex, bool enabled) => audioTrack = enabled;

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) => targetAudioSource = source;

        public void Prepare()
        {
            bool clipSource = source == VideoSource.VideoClip;
            isPrepared = clipSource ? clip != null : !string.IsNullOrEmpty(url);
            if (isPrepared) texture = clipSource ? new Texture((int)clip.width, (int)clip.height) : new Texture(0, 0);
        }

        public void Play()
        {
            if (!isPrepared) Prepare();
            isPlaying = isPrepared;
        }

        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        // Like the engine's, playOnAwake starts playback after the frame's scripts have run.
        void OnEnable() => enabling = true;

        void OnDisable()
        {
            enabling = false;
            Stop();
        }

        internal void Advance()
        {
            if (enabling && playOnAwake) Play();
            enabling = false;
            if (!isPlaying) return;
            time += Time.deltaTime;
            // A URL's length is unknown here: it plays until paused or stopped.
            if (source == VideoSource.VideoClip && (clip == null || time >= clip.length)) Stop();
        }
    }
}
