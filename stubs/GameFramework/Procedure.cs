// Stand-in for GameFramework.Procedure: procedures as states of the procedure FSM (replacement for GameFramework).
using System;
using GameFramework.Fsm;

namespace GameFramework.Procedure
{
    /// <summary>
    /// The stub interface exposes only CurrentProcedure, while GameFramework's IProcedureManager
    /// also declares Initialize, StartProcedure, HasProcedure and GetProcedure.
    /// </summary>
    public interface IProcedureManager
    {
        ProcedureBase CurrentProcedure { get; }

    }

    public abstract class ProcedureBase : FsmState<IProcedureManager>
    {
    }

    /// <summary>
    /// Owns the procedure FSM (run by the FsmManager) and logs every procedure change.
    /// </summary>
    public sealed class ProcedureManager : GameFrameworkModule, IProcedureManager
    {
        private FsmManager m_FsmManager;
        private IFsm<IProcedureManager> m_ProcedureFsm;

        public override int Priority
        {
            get { return -10; }
        }

        public ProcedureBase CurrentProcedure
        {
            get { return m_ProcedureFsm != null ? (ProcedureBase)m_ProcedureFsm.CurrentState : null; }
        }

        public void Initialize(FsmManager fsmManager, params ProcedureBase[] procedures)
        {
            if (fsmManager == null)
            {
                throw new GameFrameworkException("FSM manager is invalid.");
            }
            m_FsmManager = fsmManager;
            // Unlike GameFramework, which creates the FSM directly and fails when one already
            // exists, the stub first destroys a procedure FSM left from an earlier run.
            if (m_FsmManager.HasFsm<IProcedureManager>(string.Empty))
            {
                m_FsmManager.DestroyFsm<IProcedureManager>(string.Empty);
            }
            m_ProcedureFsm = m_FsmManager.CreateFsm<IProcedureManager>(string.Empty, this, procedures);
            ((Fsm<IProcedureManager>)m_ProcedureFsm).StateChanged = OnProcedureChanged;
        }

        public void StartProcedure(Type procedureType)
        {
            if (m_ProcedureFsm == null)
            {
                throw new GameFrameworkException("You must initialize procedure first.");
            }
            m_ProcedureFsm.Start(procedureType);
        }

        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
        }

        public override void Shutdown()
        {
            if (m_FsmManager != null && m_ProcedureFsm != null && !m_ProcedureFsm.IsDestroyed)
            {
                m_FsmManager.DestroyFsm<IProcedureManager>(string.Empty);
            }
            m_ProcedureFsm = null;
            m_FsmManager = null;
        }

        private void OnProcedureChanged(FsmState<IProcedureManager> previous, FsmState<IProcedureManager> next)
        {
            if (previous == null)
            {
                GameFrameworkLog.Info("Procedure start: " + next.GetType().Name);
            }
            else
            {
                GameFrameworkLog.Info("Procedure change: " + previous.GetType().Name + " -> " + next.GetType().Name);
            }
        }
    }
}
