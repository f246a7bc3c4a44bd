// Stand-in for UnityGameFramework.Runtime's components with no behaviour the game uses, and the profiler helper (replacement for UnityGameFramework).
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityGameFramework.Runtime
{
    public sealed class DataNodeComponent : GameFrameworkComponent
    {
    }

    public sealed class DataTableComponent : GameFrameworkComponent
    {
    }

    public sealed class DebuggerComponent : GameFrameworkComponent
    {
        public DebuggerActiveWindowType ActiveWindowType { get; set; } = DebuggerActiveWindowType.Auto;
    }

    public sealed class ObjectPoolComponent : GameFrameworkComponent
    {
    }

    /// <summary>
    /// Profiler samples of one thread: BeginSample/EndSample nest; each ended sample adds its time to LastSampleMilliseconds.
    /// </summary>
    public class DefaultProfilerHelper
    {
        private readonly Thread m_Thread;
        private readonly Stack<KeyValuePair<string, Stopwatch>> m_Samples = new Stack<KeyValuePair<string, Stopwatch>>();

        public DefaultProfilerHelper(Thread thread)
        {
            m_Thread = thread;
        }

        public double LastSampleMilliseconds { get; private set; }

        public string LastSampleName { get; private set; }

        public void BeginSample(string name)
        {
            m_Samples.Push(new KeyValuePair<string, Stopwatch>(name, Stopwatch.StartNew()));
        }

        public void EndSample()
        {
            if (m_Samples.Count == 0)
            {
                return;
            }
            KeyValuePair<string, Stopwatch> sample = m_Samples.Pop();
            LastSampleName = sample.Key;
            LastSampleMilliseconds = sample.Value.Elapsed.TotalMilliseconds;
        }
    }
}
