// Stand-in for UnityEngine's ParticleSystem (replacement for the Unity engine): holds its settings, emits nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        internal bool m_Loop = true;
        internal float m_Duration = 5f;
        internal float m_StartDelay;
        internal float m_StartLifetime = 5f;
        internal MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        internal bool m_EmissionEnabled = true;
        internal float m_RateOverTime = 10f;
        private bool m_Playing;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public bool enableEmission
        {
            get { return m_EmissionEnabled; }
            set { m_EmissionEnabled = value; }
        }

        public float emissionRate
        {
            get { return m_RateOverTime; }
            set { m_RateOverTime = value; }
        }

        public float startDelay
        {
            get { return m_StartDelay; }
            set { m_StartDelay = value; }
        }

        public float startLifetime
        {
            get { return m_StartLifetime; }
            set { m_StartLifetime = value; }
        }

        public Color startColor
        {
            get { return m_StartColor.color; }
            set { m_StartColor = new MinMaxGradient(value); }
        }

        public float duration
        {
            get { return m_Duration; }
        }

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        /// <summary>
        /// Only sets the flag: nothing is emitted, and a non-looping system stays playing past its
        /// duration until Stop. The flag also starts false, where Unity plays a system on awake by
        /// default.
        /// </summary>
        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        internal override void CopyBuiltinFrom(Component source)
        {
            ParticleSystem p = (ParticleSystem)source;
            m_Loop = p.m_Loop;
            m_Duration = p.m_Duration;
            m_StartDelay = p.m_StartDelay;
            m_StartLifetime = p.m_StartLifetime;
            m_StartColor = p.m_StartColor;
            m_EmissionEnabled = p.m_EmissionEnabled;
            m_RateOverTime = p.m_RateOverTime;
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
            public float startDelayMultiplier { get { return m_System.m_StartDelay; } set { m_System.m_StartDelay = value; } }
            public float startLifetimeMultiplier { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
            public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
            public float rateOverTimeMultiplier { get { return m_System.m_RateOverTime; } set { m_System.m_RateOverTime = value; } }
        }
    }
}
