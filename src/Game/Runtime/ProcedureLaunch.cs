/*
 * First startup procedure. OnEnter sets the UI scale, opens the native loading form, registers the
 * UI, entity and sound groups, and starts SDK initialization. OnUpdate waits until an SDK callback
 * has fired and the loading UI exists. If the SDK failed, it shows a quit box; if the SDK is open,
 * it waits on the storage check. It then picks the next procedure from the resource mode. The two
 * flags are the only state shared between the SDK callbacks and OnUpdate.
 */
using GameFramework;
using UnityEngine;
using UnityGameFramework.Runtime;
using XLua;
using FairyGUI;
namespace Game.Runtime
{
	public class ProcedureLaunch : ProcedureBase
	{
        private bool IsInit = false;
        private bool IsSDKError = false;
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
            // Reset on every entry, so OnUpdate waits again for an SDK callback.
            IsInit = false;
            // Sets the FairyGUI content scale from a 720 by 1280 design resolution.
            GRoot.inst.SetContentScaleFactor(720, 1280);
            ClientApp.UINative.OpenUIForm(AssetUtility.GetNativeUIPath("loading_1000"));
            //初始化UIGroup
            ClientApp.UI.AddUIGroup("Package", -1);
            // The second argument is the group depth, so HeadBar at -10000 sits below every other
            // group and Cloud at 600 sits above them.
            ClientApp.UI.AddUIGroup("UI", 50);
            ClientApp.UI.AddUIGroup("Main", 100);
            ClientApp.UI.AddUIGroup("Box", 200);
            ClientApp.UI.AddUIGroup("WaitBox", 300);
            ClientApp.UI.AddUIGroup("HeadBar", -10000);
            ClientApp.UI.AddUIGroup("Border",400);
            ClientApp.UI.AddUIGroup("Broadcast",500);
            ClientApp.UI.AddUIGroup("Tips",550);
            ClientApp.UI.AddUIGroup("Guide",580);
            ClientApp.UI.AddUIGroup("Cloud", 600);

            //初始化EntityGroup
            ClientApp.Entity.AddEntityGroup("ShowActor2", 60f, 1, 60f, 100);
            // The groups differ only in the third argument, e.g. 150 for Effect against 1 for
            // Light. The other values are shared.
            ClientApp.Entity.AddEntityGroup("ShowActor", 60f, 5, 60f, 100);
            ClientApp.Entity.AddEntityGroup("Player", 60f, 3, 60f, 100);
            ClientApp.Entity.AddEntityGroup("Camera", 60f, 3, 60f, 100);
            ClientApp.Entity.AddEntityGroup("Monster", 60f, 20, 60f, 100);
            ClientApp.Entity.AddEntityGroup("Equip", 60f, 1, 60f, 100);
            ClientApp.Entity.AddEntityGroup("Effect", 60f, 150, 60f, 100);
            ClientApp.Entity.AddEntityGroup("UIEffect", 60f, 50, 60f, 100);
            ClientApp.Entity.AddEntityGroup("Pet", 60f, 5, 60f, 100);
            ClientApp.Entity.AddEntityGroup("TDPet", 60f, 10, 60f, 100);
            ClientApp.Entity.AddEntityGroup("TDMonster", 60f, 20, 60f, 100);
            ClientApp.Entity.AddEntityGroup("Light", 60f, 1, 60f, 100);
            ClientApp.Entity.AddEntityGroup("MainCamera", 60f, 1, 60f, 100);
            ClientApp.Entity.AddEntityGroup("loadingModel", 60f, 1, 60f, 100);

            //初始化SoundGroup
            ClientApp.Sound.AddSoundGroup("EffectMusic", true, false, 0.3f, 10);

            // Both callbacks set IsInit, so OnUpdate moves on either way. The failure callback
            // also sets IsSDKError.
            ClientApp.SDK.Initialized(() => {
                IsInit = true;
            }, () => {
                IsInit = true;
                IsSDKError = true;
        });
		}

		protected override void OnUpdate(GameFramework.Fsm.IFsm<GameFramework.Procedure.IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
		{
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
            if (!IsInit)
                return;
            if (LoadingUILogic.Instance == null)
            {
                return;
            }

            // A failed SDK stops startup here, and the OK button quits the application.
            if (IsSDKError ) {
                LoadingUILogic.Instance.OKBox("sdk inited faild", () => {
                    UnityEngine.Application.Quit();
                });
                return;
            }

            if (ClientApp.SDK.m_IsOpenSDK)
            {
                // While DiskSpace reads "0", the loading bar shows a storage check at 0 of 1 and
                // the procedure stays put.
                if (ClientApp.SDK.DiskSpace == "0")
                {
                    LoadingUILogic.Instance.SetProgress("檢查存儲空間中",0,1);
                    return;
                }
            }

            // Editor resource mode takes precedence over ResourceMode. Any ResourceMode other than
            // Updatable or Package leaves the procedure waiting.
            if (ClientApp.Base.EditorResourceMode)
            {
                ChangeState<ProcedureEditorMode>(procedureOwner);
            }
            else
            {
                if (ClientApp.Resource.ResourceMode == GameFramework.Resource.ResourceMode.Updatable)
                {
                    ChangeState<ProcedureUpdatableMode>(procedureOwner);
                }
                else if (ClientApp.Resource.ResourceMode == GameFramework.Resource.ResourceMode.Package)
                {
                    ChangeState<ProcedurePackageMode>(procedureOwner);
                }
            }
        }
	}
}
