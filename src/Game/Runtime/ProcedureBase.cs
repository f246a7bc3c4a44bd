/*
 * Base class for the game's procedures. On top of the framework procedure, it adds an abstract
 * UseNative flag that each concrete procedure must report.
 */
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityEngine;
using XLua;
using UnityGameFramework.Runtime;
using GameFramework.Localization;
namespace Game.Runtime
{
	public abstract class ProcedureBase : GameFramework.Procedure.ProcedureBase{
	    /// <summary>
        /// 是否使用Native资源。
        /// </summary>
        public abstract bool UseNative
        {
            get;
        }
	}
}
