// Stand-in for UnityEngine.Video's VideoPlayer (replacement for the Unity engine): becomes prepared, then reaches its loop point over the next frames.
namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1
    }

    public enum VideoAudioOutputMode
    {
        None = 0,
        AudioSource = 1,
        Direct = 2,
        APIOnly = 3
    }

    public enum VideoRenderMode
    {
        CameraFarPlane = 0,
        CameraNearPlane = 1,
        RenderTexture = 2,
        MaterialOverride = 3,
        APIOnly = 4
    }

    /// <summary>
    /// No video is decoded, drawn or played as sound here, and nothing is written to targetTexture
    /// or to the target audio sources. Preparing and reaching the end of the clip are counted in
    /// frames by EngineUpdate. Unity's player reads the clip or url and raises loopPointReached at
    /// the clip's real end.
    /// </summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        private AudioSource[] m_AudioTargets = new AudioSource[1];
        private bool m_Preparing;
        private int m_PlayFrames;

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event EventHandler started;

        public VideoSource source { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;
        public ushort controlledAudioTrackCount { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public string url { get; set; }
        public RenderTexture targetTexture { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
            if (trackIndex >= m_AudioTargets.Length)
            {
                System.Array.Resize(ref m_AudioTargets, trackIndex + 1);
            }
            m_AudioTargets[trackIndex] = source;
        }

        public AudioSource GetTargetAudioSource(ushort trackIndex)
        {
            return trackIndex < m_AudioTargets.Length ? m_AudioTargets[trackIndex] : null;
        }

        public void Prepare()
        {
            if (!isPrepared)
            {
                m_Preparing = true;
            }
        }

        public void Play()
        {
            // Calling Play on a player that is already prepared leaves m_Preparing false, so
            // started is never raised here. Unity raises started when playback begins.
            Prepare();
            isPlaying = true;
            m_PlayFrames = 0;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
            isPrepared = false;
            m_Preparing = false;
        }

        internal override bool HasEngineUpdate
        {
            get { return true; }
        }

        // one frame to prepare, the next frame playing, then the end of the clip
        internal override void EngineUpdate(float deltaTime)
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            if (m_Preparing)
            {
                m_Preparing = false;
                isPrepared = true;
                prepareCompleted?.Invoke(this);
                if (isPlaying)
                {
                    started?.Invoke(this);
                }
                return;
            }
            if (isPlaying && isPrepared && ++m_PlayFrames >= 2)
            {
                m_PlayFrames = 0;
                if (!isLooping)
                {
                    isPlaying = false;
                }
                loopPointReached?.Invoke(this);
            }
        }
    }
}
