// Stand-in for UnityGameFramework.Runtime's FsmComponent and ProcedureComponent (replacement for UnityGameFramework).
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Only an FsmManager is registered here; the real component's public FSM members, such as
    /// Count, HasFsm, CreateFsm, GetFsm and DestroyFsm, are absent.
    /// </summary>
    public sealed class FsmComponent : GameFrameworkComponent
    {
        private FsmManager m_FsmManager;

        protected override void Awake()
        {
            base.Awake();
            m_FsmManager = new FsmManager();
            GameFrameworkEntry.RegisterModule(m_FsmManager);
        }

        internal static FsmManager GetOrCreateManager()
        {
            FsmManager fsmManager = GameFrameworkEntry.GetModule<FsmManager>();
            if (fsmManager == null)
            {
                fsmManager = new FsmManager();
                GameFrameworkEntry.RegisterModule(fsmManager);
            }
            return fsmManager;
        }

    }

    public sealed class ProcedureComponent : GameFrameworkComponent
    {
        private ProcedureManager m_ProcedureManager;
        private ProcedureBase m_EntranceProcedure;
        private bool m_Started;

        /// <summary>
        /// Full type names of the procedures to create (any loaded assembly).
        /// </summary>
        public string[] AvailableProcedureTypeNames { get; set; } = new string[0];

        public string EntranceProcedureTypeName { get; set; }

        public ProcedureBase CurrentProcedure
        {
            get { return m_ProcedureManager != null ? m_ProcedureManager.CurrentProcedure : null; }
        }

        protected override void Awake()
        {
            base.Awake();
            m_ProcedureManager = new ProcedureManager();
            GameFrameworkEntry.RegisterModule(m_ProcedureManager);
        }

        /// <summary>
        /// Creates the configured procedures; the entrance one is entered on the first Update, after every Start has run.
        /// </summary>
        private void Start()
        {
            List<ProcedureBase> procedures = new List<ProcedureBase>();
            foreach (string typeName in AvailableProcedureTypeNames ?? new string[0])
            {
                Type procedureType = GameEntry.FindType(typeName);
                if (procedureType == null)
                {
                    Debug.LogError("Can not find procedure type '" + typeName + "'.");
                    // A type that cannot be found is logged and skipped, and the remaining
                    // procedures still load; the real component stops creating procedures at the
                    // first such error.
                    continue;
                }
                ProcedureBase procedure = Activator.CreateInstance(procedureType) as ProcedureBase;
                if (procedure == null)
                {
                    Debug.LogError("Can not create procedure instance '" + typeName + "'.");
                    continue;
                }
                procedures.Add(procedure);
                if (typeName == EntranceProcedureTypeName)
                {
                    m_EntranceProcedure = procedure;
                }
            }
            if (m_EntranceProcedure == null)
            {
                Debug.LogError("Entrance procedure is invalid.");
                return;
            }
            m_ProcedureManager.Initialize(FsmComponent.GetOrCreateManager(), procedures.ToArray());
        }

        private void Update()
        {
            if (!m_Started && m_EntranceProcedure != null)
            {
                m_Started = true;
                m_ProcedureManager.StartProcedure(m_EntranceProcedure.GetType());
            }
        }

    }
}
