// Stand-in for GameFramework.Event: game event args and the event pool (replacement for GameFramework).
using System;
using System.Collections.Generic;

namespace GameFramework.Event
{
    public abstract class GameEventArgs : BaseEventArgs
    {
    }

    /// <summary>
    /// Handlers by event id. Fire queues the event until the next Update; FireNow dispatches at once.
    /// Dispatched args go back to the ReferencePool (cleared).
    /// </summary>
    public sealed class EventManager : GameFrameworkModule
    {
        private readonly Dictionary<int, List<EventHandler<GameEventArgs>>> m_Handlers = new Dictionary<int, List<EventHandler<GameEventArgs>>>();
        private readonly Queue<KeyValuePair<object, GameEventArgs>> m_Events = new Queue<KeyValuePair<object, GameEventArgs>>();

        public override int Priority
        {
            get { return 100; }
        }

        public bool Check(int id, EventHandler<GameEventArgs> handler)
        {
            List<EventHandler<GameEventArgs>> handlers;
            return handler != null && m_Handlers.TryGetValue(id, out handlers) && handlers.Contains(handler);
        }

        public void Subscribe(int id, EventHandler<GameEventArgs> handler)
        {
            if (handler == null)
            {
                throw new GameFrameworkException("Event handler is invalid.");
            }
            List<EventHandler<GameEventArgs>> handlers;
            if (!m_Handlers.TryGetValue(id, out handlers))
            {
                handlers = new List<EventHandler<GameEventArgs>>();
                m_Handlers.Add(id, handlers);
            }
            // A handler subscribed twice is ignored here; GameFramework's event manager throws for
            // it.
            if (!handlers.Contains(handler))
            {
                handlers.Add(handler);
            }
        }

        /// <summary>
        /// Removes the handler; a handler that is not subscribed is ignored.
        /// </summary>
        public void Unsubscribe(int id, EventHandler<GameEventArgs> handler)
        {
            List<EventHandler<GameEventArgs>> handlers;
            // GameFramework throws for a null handler or for one that is not subscribed.
            if (handler != null && m_Handlers.TryGetValue(id, out handlers))
            {
                handlers.Remove(handler);
            }
        }

        public void Fire(object sender, GameEventArgs e)
        {
            if (e == null)
            {
                throw new GameFrameworkException("Event is invalid.");
            }
            lock (m_Events)
            {
                m_Events.Enqueue(new KeyValuePair<object, GameEventArgs>(sender, e));
            }
        }

        public void FireNow(object sender, GameEventArgs e)
        {
            if (e == null)
            {
                throw new GameFrameworkException("Event is invalid.");
            }
            HandleEvent(sender, e);
        }

        /// <summary>
        /// Dispatches the events queued before this call; events fired by the handlers wait for the next update.
        /// </summary>
        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            int count;
            lock (m_Events)
            {
                count = m_Events.Count;
            }
            while (count-- > 0)
            {
                KeyValuePair<object, GameEventArgs> item;
                lock (m_Events)
                {
                    if (m_Events.Count == 0)
                    {
                        break;
                    }
                    item = m_Events.Dequeue();
                }
                HandleEvent(item.Key, item.Value);
            }
        }

        public override void Shutdown()
        {
            lock (m_Events)
            {
                m_Events.Clear();
            }
            m_Handlers.Clear();
        }

        private void HandleEvent(object sender, GameEventArgs e)
        {
            try
            {
                List<EventHandler<GameEventArgs>> handlers;
                if (m_Handlers.TryGetValue(e.Id, out handlers) && handlers.Count > 0)
                {
                    EventHandler<GameEventArgs>[] snapshot = handlers.ToArray();
                    foreach (EventHandler<GameEventArgs> handler in snapshot)
                    {
                        handler(sender, e);
                    }
                }
            }
            finally
            {
                ReferencePool.Release(e);
            }
        }
    }
}
