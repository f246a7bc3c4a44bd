/*
 * Startup step for package mode. It starts resource initialization, sets the version label, and
 * moves to ProcedurePreLoad on the first update after the init callback has set IsDone.
 */
using GameFramework;
using GameFramework.Resource;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
	public class ProcedurePackageMode : ProcedureBase
	{

        private bool IsDone;	
    public override bool UseNative
        {
            get
            {
                return false;
            }
        }
        
		protected override void OnEnter(GameFramework.Fsm.IFsm<GameFramework.Procedure.IProcedureManager> procedureOwner)
		{
            base.OnEnter(procedureOwner);

            // Initialization completes asynchronously. OnInitResourcesComplete only raises the
            // flag, and the state change waits for OnUpdate.
            ClientApp.Resource.InitResources(OnInitResourcesComplete);
            // For example, 1.2.3 becomes 1_2_3 and shows as ver.1_2_3.
            ClientApp.Version = UnityEngine.Application.version.Replace(".", "_");
            LoadingUILogic.Instance.SetVer("ver." + ClientApp.Version);
        }

        private void OnInitResourcesComplete()
        {
            IsDone = true;
        }

        protected override void OnUpdate(GameFramework.Fsm.IFsm<GameFramework.Procedure.IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
		{
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
            if (IsDone)
            {
                ChangeState<ProcedurePreLoad>(procedureOwner);
            }
		}
	}
}
