/*
 * Runs the preload stage: it loads a text asset listing asset names, queues every line with the
 * preload manager, and reacts as each asset arrives. Per-asset events drive the loading bar and
 * route assets by path to shader warm-up, the Lua script registry, the behavior registry or video
 * files on disk. When the all-complete event fires, isDone is set and the next OnUpdate moves to
 * ProcedureLua; OnLeave removes the two subscriptions added in OnEnter.
 */
using System;
using System.IO;
using GameFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityGameFramework.Runtime;
using GameFramework.Resource;
using GameFramework.Event;

namespace Game.Runtime
{
    public class ProcedurePreLoad : ProcedureBase
    {
        private bool isDone = false;
        private Action<float, float> luaOnUpdate;


        public override bool UseNative
        {
            get
            {
                return true;
            }
        }

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);
            // Subscribed before the list is requested, so the handlers are in place before
            // StartPreLoad runs.
            ClientApp.Event.Subscribe(PreLoadCompleteEventArgs.EventId, OnPreLoadComplete);
            ClientApp.Event.Subscribe(PreLoadAllCompleteEventArgs.EventId, OnPreLoadAllComplete);
            Debug.Log("time:" + DateTime.Now.ToString());
            ClientApp.SDK.CallPlatformAction("SDK_PlatformCallback", "logCustomInfo", "preload#" + ClientApp.SDK.UniqueId);
            // Only a success callback is given; each non-empty line of the list becomes one
            // preload entry, and the list asset is unloaded once all entries are queued.
            LoadAssetCallbacks loadAssetCallbacks = new LoadAssetCallbacks((assetName, asset, duration, userData) =>
            {
                TextAsset textAsset = asset as TextAsset;
                string[] texts = textAsset.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < texts.Length; i++)
                {
                    ClientApp.PreLoad.AddPreLoad(texts[i]);
                }
                ClientApp.PreLoad.StartPreLoad();
                //釋放listtxt
                ClientApp.Resource.UnloadAsset(asset);
            }
            );
            ClientApp.Resource.LoadAsset(AssetUtility.GetPreloadFileListPath(), loadAssetCallbacks);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            base.OnLeave(procedureOwner, isShutdown);
            ClientApp.Event.Unsubscribe(PreLoadCompleteEventArgs.EventId, OnPreLoadComplete);
            ClientApp.Event.Unsubscribe(PreLoadAllCompleteEventArgs.EventId, OnPreLoadAllComplete);
        }

        private void OnPreLoadComplete(object sender, GameEventArgs e)
        {
            PreLoadCompleteEventArgs args = (PreLoadCompleteEventArgs)e;
            LoadingUILogic.Instance.SetProgress("預加載中", args.Progress, args.MaxProgress);
            // Any asset that is a ShaderVariantCollection is warmed up, whatever its path.
            ShaderVariantCollection shaderVariantCollection = args.Asset as ShaderVariantCollection;
            if (shaderVariantCollection != null)
            {
                shaderVariantCollection.WarmUp();
            }

            // The path checks are separate ifs using Contains, so an asset name matching more than
            // one folder is handled by each matching block.
            if (args.AssetName.Contains("Assets/Game/BuildResources/LuaScripts"))
            {
                TextAsset luaScript = args.Asset as TextAsset;
                if (luaScript != null)
                {
                    // Bytes are decrypted before registration, then the preloaded asset is
                    // unloaded because the Lua registry now holds the script bytes.
                    byte[] bytes = luaScript.bytes;
                    //解密
                    bytes = CryptUtility.DecryptLuaScripts(bytes);
                    ClientApp.Lua.AddScripts(args.AssetName, bytes);
                    ClientApp.PreLoad.UnLoadAsset(args.AssetName);
                }
            }

            if (args.AssetName.Contains("Assets/Game/BuildResources/behavior"))
            {
                BehaviorDesigner.Runtime.ExternalBehavior behaviorData = args.Asset as BehaviorDesigner.Runtime.ExternalBehavior;
                if (behaviorData != null)
                {
                    // Behavior assets are registered as objects and are not unloaded here.
                    ClientApp.BehaviorAsset.AddBehavior(args.AssetName, behaviorData);
                }
            }
            if (args.AssetName.Contains("Assets/Game/BuildResources/Videos"))
            {
                TextAsset video = args.Asset as TextAsset;
                if (video != null)
                {
                    // Videos are written to persistentDataPath/deVideos/<asset name>, creating the
                    // folder on first use and overwriting an existing file of that name.
                    string targetPath = Application.persistentDataPath + "/deVideos";
                    if (!Directory.Exists(targetPath))
                    {
                        Directory.CreateDirectory(targetPath);
                    }
                    File.WriteAllBytes(targetPath + "/" + video.name, video.bytes);
                }
                // Unloaded even when the asset was not a TextAsset and nothing was written.
                ClientApp.PreLoad.UnLoadAsset(args.AssetName);

            }
        }

        private void OnPreLoadAllComplete(object sender, GameEventArgs e)
        {
            PreLoadAllCompleteEventArgs args = (PreLoadAllCompleteEventArgs)e;
            LoadingUILogic.Instance.SetProgress("預加載完成", 1, 1);
            // OnUpdate polls this flag, so the state change happens on the next update and not
            // inside the event handler.
            isDone = true;
            Debug.Log("time:" + DateTime.Now.ToString());
            ClientApp.SDK.CallPlatformAction("SDK_PlatformCallback", "logCustomInfo", "preloadOver#" + ClientApp.SDK.UniqueId);

        }
        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
            if (isDone)
            {
                ChangeState<ProcedureLua>(procedureOwner);
            }

        }
    }
}
