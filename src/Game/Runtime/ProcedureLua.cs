/*
 * Starts the Lua game, then hands each frame to it. OnEnter installs the script loader before
 * requiring main, because require needs that loader to find the cached scripts. It then fetches
 * the global OnGameUpdate as a delegate, and OnUpdate calls that delegate with both elapsed times.
 */
using GameFramework;
using UnityEngine;
using UnityGameFramework.Runtime;
using XLua;

namespace Game.Runtime
{
	public class ProcedureLua : ProcedureBase
	{
        private bool isDone;

        private System.Action<float, float> luaOnUpdate;
        public override bool UseNative
        {
            get
            {
                return true;
            }
        }

        protected override void OnEnter(GameFramework.Fsm.IFsm<GameFramework.Procedure.IProcedureManager> procedureOwner)
		{
            base.OnEnter(procedureOwner);

            ClientApp.Lua.InitLua();
            ClientApp.Lua.StartLua("main");
            ClientApp.Lua.Env.Global.Get<string , System.Action<float,float>>("OnGameUpdate", out luaOnUpdate);
            isDone = true;
        }

        protected override void OnLeave(GameFramework.Fsm.IFsm<GameFramework.Procedure.IProcedureManager> procedureOwner, bool isShutdown)
		{
			base.OnLeave(procedureOwner, isShutdown);
        }

        protected override void OnUpdate(GameFramework.Fsm.IFsm<GameFramework.Procedure.IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
		{
			base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
            if (isDone) {
                // If main defines no OnGameUpdate, the delegate stays null and updates do nothing.
                if (luaOnUpdate != null)
                {
                    luaOnUpdate(elapseSeconds, realElapseSeconds);
                }
            }
		}
	}
}
