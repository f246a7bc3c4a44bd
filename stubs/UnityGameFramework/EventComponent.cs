// Stand-in for UnityGameFramework.Runtime's EventComponent over the framework event pool (replacement for UnityGameFramework).
using System;
using GameFramework;
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    public sealed class EventComponent : GameFrameworkComponent
    {
        private EventManager m_EventManager;

        protected override void Awake()
        {
            base.Awake();
            m_EventManager = new EventManager();
            GameFrameworkEntry.RegisterModule(m_EventManager);
        }

        public bool Check(int id, EventHandler<GameEventArgs> handler)
        {
            return m_EventManager.Check(id, handler);
        }

        public void Subscribe(int id, EventHandler<GameEventArgs> handler)
        {
            m_EventManager.Subscribe(id, handler);
        }

        public void Unsubscribe(int id, EventHandler<GameEventArgs> handler)
        {
            m_EventManager.Unsubscribe(id, handler);
        }

        /// <summary>
        /// Queues the event; it is dispatched on the next framework update, then returned to the ReferencePool.
        /// </summary>
        public void Fire(object sender, GameEventArgs e)
        {
            m_EventManager.Fire(sender, e);
        }

        public void FireNow(object sender, GameEventArgs e)
        {
            m_EventManager.FireNow(sender, e);
        }
    }
}
