// Stand-in for UnityGameFramework's main-thread hand-over of network, web request and download results (replacement for UnityGameFramework).
using System;
using System.Collections.Concurrent;
using GameFramework;
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// A framework module holding work posted from socket/HTTP threads; it runs that work on the main thread
    /// in the framework update, before the event manager (so events fired here are dispatched the same frame).
    /// An operation takes Current on the main thread when it starts and posts to it; after a framework
    /// shutdown the old queue is never drained, so nothing leaks into the next run.
    /// </summary>
    internal sealed class NetworkMainThread : GameFrameworkModule
    {
        private readonly ConcurrentQueue<Action> m_Queue = new ConcurrentQueue<Action>();
        private volatile bool m_Shutdown;

        public override int Priority => 110;

        /// <summary>The registered dispatcher (registered on first use). Main thread only.</summary>
        public static NetworkMainThread Current
        {
            get
            {
                NetworkMainThread dispatcher = GameFrameworkEntry.GetModule<NetworkMainThread>();
                if (dispatcher == null)
                {
                    dispatcher = new NetworkMainThread();
                    GameFrameworkEntry.RegisterModule(dispatcher);
                }

                return dispatcher;
            }
        }

        public void Post(Action action)
        {
            if (!m_Shutdown)
            {
                m_Queue.Enqueue(action);
            }
        }

        /// <summary>Runs the actions queued before this call; actions they post run at the next update.</summary>
        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            int count = m_Queue.Count;
            while (count-- > 0 && !m_Shutdown && m_Queue.TryDequeue(out Action action))
            {
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    UnityEngine.Debug.LogError(exception.ToString());
                }
            }
        }

        public override void Shutdown()
        {
            m_Shutdown = true;
            m_Queue.Clear();
        }

        public static void Fire(object sender, GameEventArgs e)
        {
            EventComponent eventComponent = GameEntry.GetComponent<EventComponent>();
            if (eventComponent != null)
            {
                eventComponent.Fire(sender, e);
            }
            else
            {
                ReferencePool.Release(e);
            }
        }
    }
}
