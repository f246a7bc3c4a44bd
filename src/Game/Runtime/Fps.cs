namespace Game.Runtime
{
    /// <summary>
    /// Frames per second measured over updateInterval seconds of real time.
    /// </summary>
    public class Fps
    {
        private readonly float m_UpdateInterval;
        private float m_Accumulator;
        private int m_Frames;

        /// <summary>
        /// updateInterval is in seconds of real time; CurrentFps stays 0 until the first interval
        /// completes.
        /// </summary>
        public Fps(float updateInterval)
        {
            m_UpdateInterval = updateInterval;
        }

        public float CurrentFps { get; private set; }

        public void Update(float elapseSeconds, float realElapseSeconds)
        {
            m_Frames++;
            m_Accumulator += realElapseSeconds;
            if (m_Accumulator >= m_UpdateInterval)
            {
                // E.g. 30 frames over 0.5 s give 60; frames and time then restart from zero.
                CurrentFps = m_Frames / m_Accumulator;
                m_Frames = 0;
                m_Accumulator = 0f;
            }
        }
    }
}
