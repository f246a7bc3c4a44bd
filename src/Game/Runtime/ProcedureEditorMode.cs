/*
 * Startup step for editor resources. It sets the version label, then on its first update moves
 * straight to ProcedurePreLoad without initializing resources.
 */
using GameFramework;
using UnityGameFramework.Runtime;
using XLua;
namespace Game.Runtime
{
	public class ProcedureEditorMode : ProcedureBase
	{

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
            // Dots become underscores, so version 1.2.3 shows as ver.1_2_3.
            ClientApp.Version = UnityEngine.Application.version.Replace('.','_');
            LoadingUILogic.Instance.SetVer("ver." + ClientApp.Version );
            
        }

		protected override void OnUpdate(GameFramework.Fsm.IFsm<GameFramework.Procedure.IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
		{
			base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
            ChangeState<ProcedurePreLoad>(procedureOwner);
        }
	}
}
