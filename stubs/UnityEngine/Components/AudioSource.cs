// Stand-in for UnityEngine's AudioSource and AudioClip (replacement for the Unity engine): they hold values, play nothing audible.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip()
        {
        }

        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private float m_PlayedFor;

        public AudioClip clip { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public int priority { get; set; } = 128;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public bool isPlaying { get; private set; }

        public float time
        {
            get { return m_PlayedFor; }
            set { m_PlayedFor = value; }
        }

        public void Play()
        {
            isPlaying = clip != null;
            m_PlayedFor = 0f;
        }

        public void Stop()
        {
            isPlaying = false;
            m_PlayedFor = 0f;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = clip != null;
        }

        internal override bool HasEngineUpdate
        {
            get { return true; }
        }

        // a non-looping clip stops after its length
        internal override void EngineUpdate(float deltaTime)
        {
            if (!isPlaying || !isActiveAndEnabled)
            {
                return;
            }
            // The time keeps growing past the clip length while a clip loops here, unlike Unity,
            // where time is the position within the clip and wraps.
            m_PlayedFor += deltaTime * pitch;
            if (clip != null && !loop && clip.length > 0f && m_PlayedFor >= clip.length)
            {
                isPlaying = false;
            }
        }

        internal override void CopyBuiltinFrom(Component source)
        {
            AudioSource a = (AudioSource)source;
            clip = a.clip;
            outputAudioMixerGroup = a.outputAudioMixerGroup;
            loop = a.loop;
            mute = a.mute;
            volume = a.volume;
            pitch = a.pitch;
            priority = a.priority;
        }
    }
}
