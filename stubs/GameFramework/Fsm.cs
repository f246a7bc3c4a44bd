// Stand-in for GameFramework.Fsm: finite state machines, their states and manager (replacement for GameFramework).
using System;
using System.Collections.Generic;

namespace GameFramework.Fsm
{
    public interface IFsm<T> where T : class
    {
        string Name { get; }

        T Owner { get; }

        bool IsRunning { get; }

        bool IsDestroyed { get; }

        FsmState<T> CurrentState { get; }

        float CurrentStateTime { get; }

        void Start(Type stateType);

        FsmState<T> GetState(Type stateType);

        bool HasData(string name);

        TData GetData<TData>(string name);

        void SetData<TData>(string name, TData data);

        bool RemoveData(string name);
    }

    public abstract class FsmState<T> where T : class
    {
        protected virtual void OnInit(IFsm<T> fsm)
        {
        }

        protected virtual void OnEnter(IFsm<T> fsm)
        {
        }

        protected virtual void OnUpdate(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds)
        {
        }

        protected virtual void OnLeave(IFsm<T> fsm, bool isShutdown)
        {
        }

        protected virtual void OnDestroy(IFsm<T> fsm)
        {
        }

        protected void ChangeState<TState>(IFsm<T> fsm) where TState : FsmState<T>
        {
            ChangeState(fsm, typeof(TState));
        }

        protected void ChangeState(IFsm<T> fsm, Type stateType)
        {
            Fsm<T> fsmImplement = fsm as Fsm<T>;
            if (fsmImplement == null)
            {
                throw new GameFrameworkException("FSM is invalid.");
            }
            fsmImplement.ChangeState(stateType);
        }

        internal void InternalInit(IFsm<T> fsm) { OnInit(fsm); }

        internal void InternalEnter(IFsm<T> fsm) { OnEnter(fsm); }

        internal void InternalUpdate(IFsm<T> fsm, float e, float r) { OnUpdate(fsm, e, r); }

        internal void InternalLeave(IFsm<T> fsm, bool isShutdown) { OnLeave(fsm, isShutdown); }

        internal void InternalDestroy(IFsm<T> fsm) { OnDestroy(fsm); }
    }

    /// <summary>
    /// Untyped view of a state machine for the manager.
    /// </summary>
    public abstract class FsmBase
    {
        public abstract string Name { get; }

        public abstract Type OwnerType { get; }

        public abstract bool IsRunning { get; }

        public abstract bool IsDestroyed { get; }

        internal abstract void Update(float elapseSeconds, float realElapseSeconds);

        internal abstract void Shutdown();
    }

    public sealed class Fsm<T> : FsmBase, IFsm<T> where T : class
    {
        private readonly Dictionary<Type, FsmState<T>> m_States = new Dictionary<Type, FsmState<T>>();
        private readonly List<FsmState<T>> m_StateOrder = new List<FsmState<T>>();
        private readonly Dictionary<string, object> m_Datas = new Dictionary<string, object>();
        private string m_Name;
        private T m_Owner;
        private FsmState<T> m_CurrentState;
        private float m_CurrentStateTime;
        private bool m_IsDestroyed;

        /// <summary>
        /// Called after each state change with the state left and the state entered.
        /// </summary>
        public Action<FsmState<T>, FsmState<T>> StateChanged;

        public static Fsm<T> Create(string name, T owner, params FsmState<T>[] states)
        {
            if (owner == null)
            {
                throw new GameFrameworkException("FSM owner is invalid.");
            }
            if (states == null || states.Length < 1)
            {
                throw new GameFrameworkException("FSM states is invalid.");
            }
            Fsm<T> fsm = new Fsm<T>();
            fsm.m_Name = name ?? string.Empty;
            fsm.m_Owner = owner;
            foreach (FsmState<T> state in states)
            {
                if (state == null)
                {
                    throw new GameFrameworkException("FSM states is invalid.");
                }
                if (fsm.m_States.ContainsKey(state.GetType()))
                {
                    throw new GameFrameworkException("FSM '" + name + "' state '" + state.GetType().FullName + "' is already exist.");
                }
                fsm.m_States.Add(state.GetType(), state);
                fsm.m_StateOrder.Add(state);
                state.InternalInit(fsm);
            }
            return fsm;
        }

        public override string Name { get { return m_Name; } }

        public T Owner { get { return m_Owner; } }

        public override Type OwnerType { get { return typeof(T); } }

        public override bool IsRunning { get { return m_CurrentState != null; } }

        public override bool IsDestroyed { get { return m_IsDestroyed; } }

        public FsmState<T> CurrentState { get { return m_CurrentState; } }

        public float CurrentStateTime { get { return m_CurrentStateTime; } }

        public void Start(Type stateType)
        {
            if (IsRunning)
            {
                throw new GameFrameworkException("FSM is running, can not start again.");
            }
            FsmState<T> state = GetState(stateType);
            if (state == null)
            {
                throw new GameFrameworkException("FSM '" + m_Name + "' can not start state '" + stateType.FullName + "' which is not exist.");
            }
            m_CurrentStateTime = 0f;
            m_CurrentState = state;
            if (StateChanged != null)
            {
                StateChanged(null, state);
            }
            m_CurrentState.InternalEnter(this);
        }

        public FsmState<T> GetState(Type stateType)
        {
            FsmState<T> state;
            return stateType != null && m_States.TryGetValue(stateType, out state) ? state : null;
        }

        public bool HasData(string name)
        {
            return m_Datas.ContainsKey(name);
        }

        /// <summary>
        /// Any stored object works here, and a missing name or another type gives default(TData);
        /// GameFramework's FSM holds Variable objects, rejects an empty name and casts the value,
        /// so another type throws there.
        /// </summary>
        public TData GetData<TData>(string name)
        {
            object data;
            return m_Datas.TryGetValue(name, out data) && data is TData ? (TData)data : default(TData);
        }

        public void SetData<TData>(string name, TData data)
        {
            m_Datas[name] = data;
        }

        public bool RemoveData(string name)
        {
            return m_Datas.Remove(name);
        }

        internal void ChangeState(Type stateType)
        {
            if (m_CurrentState == null)
            {
                throw new GameFrameworkException("Current state is invalid.");
            }
            FsmState<T> state = GetState(stateType);
            if (state == null)
            {
                throw new GameFrameworkException("FSM '" + m_Name + "' can not change state to '" + (stateType != null ? stateType.FullName : "null") + "' which is not exist.");
            }
            FsmState<T> previous = m_CurrentState;
            previous.InternalLeave(this, false);
            m_CurrentStateTime = 0f;
            m_CurrentState = state;
            if (StateChanged != null)
            {
                StateChanged(previous, state);
            }
            m_CurrentState.InternalEnter(this);
        }

        internal override void Update(float elapseSeconds, float realElapseSeconds)
        {
            if (m_CurrentState == null)
            {
                return;
            }
            m_CurrentStateTime += elapseSeconds;
            m_CurrentState.InternalUpdate(this, elapseSeconds, realElapseSeconds);
        }

        internal override void Shutdown()
        {
            if (m_CurrentState != null)
            {
                m_CurrentState.InternalLeave(this, true);
            }
            foreach (FsmState<T> state in m_StateOrder)
            {
                state.InternalDestroy(this);
            }
            m_States.Clear();
            m_StateOrder.Clear();
            m_Datas.Clear();
            m_CurrentState = null;
            m_CurrentStateTime = 0f;
            m_IsDestroyed = true;
        }
    }

    public sealed class FsmManager : GameFrameworkModule
    {
        private readonly List<FsmBase> m_Fsms = new List<FsmBase>();

        public override int Priority
        {
            get { return 1; }
        }

        public IFsm<T> CreateFsm<T>(string name, T owner, params FsmState<T>[] states) where T : class
        {
            if (HasFsm<T>(name))
            {
                throw new GameFrameworkException("Already exist FSM '" + typeof(T).FullName + "." + name + "'.");
            }
            Fsm<T> fsm = Fsm<T>.Create(name, owner, states);
            m_Fsms.Add(fsm);
            return fsm;
        }

        public bool HasFsm<T>(string name) where T : class
        {
            return GetFsm<T>(name) != null;
        }

        public IFsm<T> GetFsm<T>(string name) where T : class
        {
            foreach (FsmBase fsm in m_Fsms)
            {
                if (fsm.OwnerType == typeof(T) && fsm.Name == (name ?? string.Empty))
                {
                    return (IFsm<T>)fsm;
                }
            }
            return null;
        }

        public bool DestroyFsm<T>(string name) where T : class
        {
            FsmBase fsm = (FsmBase)GetFsm<T>(name);
            if (fsm == null)
            {
                return false;
            }
            fsm.Shutdown();
            return m_Fsms.Remove(fsm);
        }

        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            foreach (FsmBase fsm in m_Fsms.ToArray())
            {
                if (!fsm.IsDestroyed)
                {
                    fsm.Update(elapseSeconds, realElapseSeconds);
                }
            }
        }

        public override void Shutdown()
        {
            FsmBase[] fsms = m_Fsms.ToArray();
            m_Fsms.Clear();
            foreach (FsmBase fsm in fsms)
            {
                fsm.Shutdown();
            }
        }
    }
}
