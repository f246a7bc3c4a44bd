/*
 * Binds a FairyGUI form to a Lua script. OnInit runs the script in its own environment table,
 * which falls back to globals, and pulls out lifecycle callbacks by name; each framework lifecycle
 * call is then forwarded to its callback when the script defines one. Windows are created from the
 * form's package on demand and cached by name, and named children are injected into the Lua
 * environment as variables. Entities shown through AttachEntity are tracked by id until the
 * framework's show-success event wraps them into their GGraph, and videos play into GLoaders
 * through a render texture. OnClose releases the timers, entities, videos and window listeners the
 * form owns; Clear disposes the windows and the Lua environment on destroy or quit.
 */
using GameFramework;
using GameFramework.Resource;
using UnityGameFramework.Runtime;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using FairyGUI;
using LitJson;
using Game.Runtime;
using GameFramework.Event;
using XLua;
using UnityEngine.Networking;
using System.Collections;
using UnityEngine.Video;
using System.Linq;

namespace Game.Runtime
{
    public class UILogic : UIFormLogic
    {

        /// <summary>
        /// 全部的视频资源
        /// </summary>
        private class videoRes
        {
            //视频资源
            public object Asset;
            //视频实例
            public GameObject video;
        }
        /// <summary>
        /// 生成一个定时器
        /// </summary>
        /// <param name="delay"> 延后时间</param>
        /// <param name="cycle">循环次数</param>        
        /// <param name="handler"></param>
        /// <returns></returns>
        public int CreateTimer(int delay, int cycle, Func<int, bool> handler)
        {
            // The id is recorded so that OnClose deletes the timer even if the caller never calls
            // DeleteTimer.
            int id = ClientApp.Timer.AddUnscaled(delay, cycle, handler);
            timerList.Add(id);
            return id;
        }

        /// <summary>
        /// 根据timerID删除定时器
        /// </summary>
        /// <param name="id"></param>
        public void DeleteTimer(int id)
        {
            // List.Remove ignores an id that is not tracked, so deleting a timer twice, or one
            // created elsewhere, only reaches the timer service.
            timerList.Remove(id);
            ClientApp.Timer.DeleteUnscaled(id);
        }


        /// <summary>
        /// 给GameObject应用高斯模糊特效
        /// </summary>
        /// <param name="obj"></param>
        public void BackgroundBlur(GameObject obj)
        {
            // The work is deferred to the end of the frame by WaitOneFrame. The blur and eblur
            // fields are shared by every call: eblur is replaced by each call, so
            // CloseBackgroundBlur and UpdateBlur act only on the object passed last. If
            // StageCamera.main is null, a blur left over from an earlier call is re-enabled.
            StartCoroutine(WaitOneFrame(() =>
            {
                Camera camera = StageCamera.main;
                if (camera != null)
                {
                    blur = camera.GetComponent<GaussianBlur>();
                    if (blur == null)
                    {
                        blur = camera.gameObject.AddComponent<GaussianBlur>();
                    }
                }

                if (blur != null)
                {
                    blur.enabled = true;
                    eblur = obj.GetComponent<ExceptGaussianBlur>();
                    if (eblur == null)
                    {
                        eblur = obj.AddComponent<ExceptGaussianBlur>();
                    }
                    eblur.SetCamera(StageCamera.main);
                    eblur.enabled = true;
                }
            }));


        }
        /// <summary>
        /// 关闭模糊效果
        /// </summary>
        public void CloseBackgroundBlur()
        {
            // The components are disabled, not removed, so a later BackgroundBlur call finds and
            // re-enables the same ones.
            if (blur != null && eblur != null)
            {
                blur.enabled = false;
                eblur.enabled = false;
            }
        }
        /// <summary>
        /// 根据UI界面的刷新绘制更新模糊效果
        /// </summary>
        public void UpdateBlur()
        {
            // Like BackgroundBlur, this waits for the end of the frame, so UpdateCamera runs after
            // the UI has redrawn in that frame.
            StartCoroutine(WaitOneFrame(() =>
            {
                if (eblur != null)
                {
                    eblur.UpdateCamera();
                }
            }));
        }
        /// <summary>
        /// 是camera可以摄像到运算后数据
        /// </summary>
        /// <param name="act"></param>
        /// <returns></returns>
        public IEnumerator WaitOneFrame(Action act)
        {
            // act runs once after the wait; a null act makes the coroutine a plain one-frame
            // delay.
            yield return YieldHelper.EndOfFrame;

            if (act != null)
                act();
        }
        /// <summary>
        /// 将实体挂载到UI上，为其创建EntityInstanceObject，用AssetName指名资源名，group指明类型。
        /// </summary>
        /// <param name="graph"></param>
        /// <param name="AssetName"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        public int AttachEntity(GGraph graph, string AssetName, string group)
        {
            // ShowEmptyEntity returns an id at once, but the graph stays empty until
            // OnShowEntitySuccess matches that id in WaitEntitysID. The graph and userData travel
            // to that handler inside the GoWarperData passed as the event's UserData.
            int entityID = ClientApp.Entity.ShowEmptyEntity(AssetName, group, new GoWarperData(graph, null));
            WaitEntitysID.Add(entityID);
            return entityID;
        }
        /// <summary>
        /// 将实体挂载到UI上，为其创建EntityInstanceObject，用AssetName指名资源名，group指明类型,userData为其他参数
        /// </summary>
        /// <param name="graph"></param>
        /// <param name="AssetName"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        public int AttachEntity(GGraph graph, string AssetName, string group, object userData)
        {
            // Same flow as the overload above, with userData passed on to the Lua OnAttachEntity
            // callback.
            int entityID = ClientApp.Entity.ShowEmptyEntity(AssetName, group, new GoWarperData(graph, userData));
            WaitEntitysID.Add(entityID);
            return entityID;
        }
        /// <summary>
        /// 将实体挂载到UI上，为其创建EntityInstanceObject，用AssetName指名资源名，group指明类型,isPre为是否先生成loadingModel，再创建Entity替换Model
        /// </summary>
        /// <param name="graph"></param>
        /// <param name="AssetName"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        public int AttachEntity(GGraph graph, string AssetName, string group, object userData, bool isPre)
        {
            // With isPre, a clone of the loading model fills the graph right away, and the Lua
            // callback receives the graph, the clone and userData. When the real entity arrives,
            // OnShowEntitySuccess replaces the graph's native object with it.
            if(isPre && ClientApp.LoadingModel != null)
            {
                GameObject loadingModelClone = UnityEngine.GameObject.Instantiate(ClientApp.LoadingModel);
                graph.SetNativeObjectEx(new GoWrapper(loadingModelClone));
                if (luaOnAttachLoadingModel != null)
                {
                    luaOnAttachLoadingModel(graph, loadingModelClone, userData);
                }
            }

            int entityID = ClientApp.Entity.ShowEmptyEntity(AssetName, group, new GoWarperData(graph, userData));
            WaitEntitysID.Add(entityID);
            return entityID;
        }
        /// <summary>
        /// Model初始化完成回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            // The event fires for every entity shown in the game. The WaitEntitysID check drops
            // entities requested by other forms and ids that were already handled.
            ShowEntitySuccessEventArgs ne = e as ShowEntitySuccessEventArgs;
            if (ne == null)
                return;

            if (!WaitEntitysID.Contains(ne.Entity.Id))
                return;

            // From here the id is tracked in PoolEntity instead, so OnClose hides it through that
            // map.
            WaitEntitysID.Remove(ne.Entity.Id);

            GoWarperData data = ne.UserData as GoWarperData;
            if (data == null)
            {
                return;
            }

            GoWrapper wrapper = new GoWrapper(ne.Entity.gameObject);
            wrapper.supportStencil = true;
            data.ui.SetNativeObjectEx(wrapper);

            // Each graph holds one entity. Attaching again to a graph hides the previous entity
            // and stores the new id: if graph G held entity 5 and entity 9 succeeds, 5 is hidden
            // and PoolEntity[G] becomes 9.
            if (PoolEntity.ContainsKey(data.ui))
            {
                var ID = PoolEntity[data.ui];
                ClientApp.Entity.SafeHideEntity(ID);
                PoolEntity[data.ui] = ne.Entity.Id;
            }
            else
            {
                PoolEntity.Add(data.ui, ne.Entity.Id);
            }

            // The transform is reset so the entity sits at the wrapper's origin with no rotation.
            ne.Entity.transform.localPosition = Vector3.zero;
            ne.Entity.transform.localEulerAngles = Vector3.zero;

            if (luaOnAttachEntity != null)
            {
                luaOnAttachEntity(data.ui, ne.Entity, data.userData);
            }

        }

        /// <summary>
        /// Holds one entry per loader. The entry is added before the asset starts loading, so a
        /// second PlayVideo on the same loader returns early. A StopVideo during loading removes
        /// the entry, and the success callback then only unloads the asset.
        /// </summary>
        private Dictionary<GLoader, videoRes> PoolVideos = new Dictionary<GLoader, videoRes>();
        /// <summary>
        /// Loader中播放视频
        /// </summary>
        /// <param name="loader"></param>
        /// <param name="VideoName"></param>
        /// <param name="startCallback"></param>
        /// <param name="action"></param>
        public void PlayVideo(GLoader loader, string VideoName, Action<object> startCallback, Action<object> action)
        {
            if (loader == null)
            {
                Debug.LogError("loader is nil");
                return;
            }

            // A loader that is already playing or still loading ignores further requests until
            // StopVideo removes its entry.
            if (PoolVideos.ContainsKey(loader))
            {
                return;
            }

            LoadAssetCallbacks loadAssetCallbacks = new LoadAssetCallbacks(
                (assetName, asset, duration, userData) =>
                {
                    // The check runs again because StopVideo or OnClose may have removed the entry
                    // while the asset was loading.
                    if (PoolVideos.ContainsKey(loader))
                    {
                        videoRes res = PoolVideos[loader];
                        res.video = new GameObject();
                        TextAsset dataAsset = asset as TextAsset;
                        // The asset's bytes are written to persistentDataPath/deVideos under the
                        // asset's name, replacing any older file. The player URL comes from
                        // AssetUtility.GetDeVideoPath(VideoName), so both names must resolve to
                        // this same file.
                        string deVideosPath = Application.persistentDataPath + "/deVideos";
                        if (!Directory.Exists(deVideosPath))
                        {
                            Directory.CreateDirectory(deVideosPath);
                        }
                        string filename = deVideosPath + "/" + dataAsset.name;
                        if (File.Exists(filename))
                        {
                            File.Delete(filename);
                        }
                        File.WriteAllBytes(filename, dataAsset.bytes);


                        // The asset is unloaded as soon as its bytes are on disk, because the
                        // player reads from the file.
                        ClientApp.Resource.UnloadAsset(asset);
                        // The player object survives scene loads, so it is destroyed only through
                        // StopVideo.
                        GameObject.DontDestroyOnLoad(res.video);
                        AudioSource audioSource = res.video.GetOrAddComponent<AudioSource>();
                        VideoPlayer videoPlayer = res.video.GetOrAddComponent<VideoPlayer>();
                        videoPlayer.source = VideoSource.Url;
                        // Sound is routed to the AudioSource on the same object as track 0.
                        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
                        videoPlayer.controlledAudioTrackCount = 1;
                        videoPlayer.SetTargetAudioSource(0, audioSource);
                        videoPlayer.renderMode = VideoRenderMode.RenderTexture;

                        videoPlayer.url = AssetUtility.GetDeVideoPath(VideoName);
                        // The texture takes the loader's size at this moment, truncated to int: a
                        // 640.5 x 360 loader gives 640 x 360 with a 24-bit depth buffer. Resizing
                        // the loader later does not resize the texture.
                        RenderTexture renderTexture = new RenderTexture((int)loader.width, (int)loader.height, 24);
                        videoPlayer.targetTexture = renderTexture;
                        loader.texture = new NTexture(videoPlayer.targetTexture);

                        // At the end of the video, StopVideo first releases the texture and
                        // removes the entry, then action runs. Because the entry is already gone,
                        // action can call PlayVideo on the same loader again.
                        videoPlayer.loopPointReached += (VideoPlayer vp) =>
                        {
                            StopVideo(loader);
                            if (action != null)
                            {
                                action(loader);
                            }
                        };

                        // startCallback fires once the player has prepared, just before playback
                        // begins.
                        videoPlayer.prepareCompleted += (VideoPlayer vp) =>
                        {
                            if (startCallback != null)
                            {
                                startCallback(loader);
                            }
                        };

                        videoPlayer.Play();
                    }
                    else
                    {
                        // The loader's entry was removed while loading, so the asset is released
                        // without playing.
                        ClientApp.Resource.UnloadAsset(asset);
                    }
                },
                (assetName, status, errorMessage, userData) =>
                {
                    // On a failed load the entry is removed so a later PlayVideo can retry;
                    // neither callback is invoked.
                    PoolVideos.Remove(loader);
                }
            );
            videoRes newRes = new videoRes();
            // The entry is added before LoadAsset so that a load which completes at once still
            // finds it in the success callback.
            PoolVideos.Add(loader, newRes);
            ClientApp.Resource.LoadAsset(AssetUtility.GetVideoPath(VideoName), loadAssetCallbacks);
        }

        /// <summary>
        /// 停止视频
        /// </summary>
        /// <param name="loader"></param>
        public void StopVideo(GLoader loader)
        {
            if (loader == null)
            {
                return;
            }

            // For a loader with no entry this does nothing, so calling it twice, or from both
            // loopPointReached and OnClose, has no further effect.
            if (PoolVideos.ContainsKey(loader))
            {
                videoRes res = PoolVideos[loader];
                if (res.video != null)
                {
                    VideoPlayer videoPlayer = res.video.GetComponent<VideoPlayer>();
                    // The render texture is released, destroyed and detached before the player
                    // object is destroyed.
                    if (videoPlayer.isPlaying)
                    {
                        videoPlayer.Stop();
                    }
                    if (videoPlayer.targetTexture != null)
                    {
                        videoPlayer.targetTexture.Release();
                        GameObject.Destroy(videoPlayer.targetTexture);
                        videoPlayer.targetTexture = null;
                    }

                    // The loader no longer points at the texture that was just destroyed.
                    loader.texture = null;

                    GameObject.Destroy(res.video);
                    res.video = null;
                }
                if (res.Asset != null)
                {
                    ClientApp.Resource.UnloadAsset(res.Asset);
                }
                // The entry is removed last, so PlayVideo on this loader works again afterwards.
                PoolVideos.Remove(loader);
            }
        }

        /// <summary>
        /// The UIAssets component on the same GameObject; it supplies the package that windows are
        /// created from.
        /// </summary>
        private UIAssets m_Assets = null;
        /// <summary>
        /// Set by InjectionVariable. GetOrCreateWindow loops over it when it creates a window, so
        /// it must be set before the first window is created.
        /// </summary>
        private UIInjection[] m_UIComponentInjections;
        /// <summary>
        /// The per-form Lua environment. The script's top-level functions and the injected UI
        /// variables live here.
        /// </summary>
        private LuaTable scriptEnv;
        /// <summary>
        /// Windows by name, created once and reused across opens; only Clear disposes them.
        /// </summary>
        private Dictionary<string, GObject> m_WindowMap = new Dictionary<string, GObject>();

        /// <summary>
        /// Each Lua callback is null when the script does not define that function, and every call
        /// site checks for null.
        /// </summary>
        private Action<object> luaOnInitVariable;
        private Action<object> luaOnInit;
        private Action<object> luaOnOpen;
        private Action<float, float> luaOnUpdate;
        private Action<string, object> luaOnEvent;
        private Action<object> luaOnClose;
        private Action<object, object, object> luaOnAttachEntity;
        private Action<object, object, object> luaOnAttachLoadingModel;
        private Action luaOnPause;
        private Action luaOnCover;
        private Action<int, int> luaOnDepthChanged;
        private Action luaOnRefocus;
        private Action luaOnResume;
        private Action luaOnReveal;
        private Action luaOnEscape;
        private Action luaLateUpdate;
        private Action luaFixedUpdate;
        public GObject MainWindow = null;

        public object UserData;
        /// <summary>
        /// Assigned when the "Main" window is created, if it has a child named _CloseUIButton.
        /// </summary>
        public GObject m_CloseBttun;

        private UILuaData luaData = null;

        /// <summary>
        /// Reset to true on every OnOpen; the script can set it to false so that Escape runs
        /// OnEscape without closing the form.
        /// </summary>
        public bool isCloseOnEsc = true;

        private GaussianBlur blur;

        private ExceptGaussianBlur eblur;

        /// <summary>
        /// 是否开启自动需区组件上下文功能
        /// </summary>
        private bool IsAutoVariable;
        /// <summary>
        /// UI挂偶上的特效和模型list
        /// </summary>
        private List<int> WaitEntitysID = new List<int>();
        /// <summary>
        /// 定时器List，在当次UI的OnClose中销毁
        /// </summary>
        private List<int> timerList = new List<int>();
        /// <summary>
        /// 添加UI挂偶ID的字典
        /// </summary>
        private Dictionary<GGraph, int> PoolEntity = new Dictionary<GGraph, int>();

        protected override void OnInit(object userData)
        {
            // A userData that is not UILuaData leaves luaData null, so the form gets base
            // initialisation and no Lua script.
            luaData = userData as UILuaData;

            m_Assets = GetComponent<UIAssets>();

            base.OnInit(userData);

            if (luaData == null)
            {
                return;
            }

            // The group and asset name are stored on luaData; BackUI later reopens a form from
            // them.
            luaData.GroupName = UIForm.UIGroup.Name;
            luaData.UIFormAssetName = UIForm.UIFormAssetName;

            byte[] luaScript = ClientApp.Lua.GetScripts(luaData.fn);

            LuaEnv luaenv = ClientApp.Lua.Env;

            luaenv.NewTable();

            // The metatable's __index points at the Lua globals, so the script can read globals
            // while its own definitions stay in scriptEnv.
            scriptEnv = luaenv.NewTable();

            LuaTable meta = luaenv.NewTable();

            meta.Set<string, LuaTable>("__index", luaenv.Global);

            scriptEnv.SetMetaTable(meta);

            // Only the C# handle is released here; scriptEnv still holds the metatable in Lua.
            meta.Dispose();

            scriptEnv.Set<string, UILogic>("self", this);


            // The script runs with scriptEnv as its environment, so the functions it defines land
            // in scriptEnv, where the lookups below find them.
            luaenv.DoString(luaScript, luaData.fn, scriptEnv);

            luaOnInitVariable = scriptEnv.Get<Action<object>>("OnInitVariable");
            luaOnInit = scriptEnv.Get<Action<object>>("OnInit");
            scriptEnv.Get<string, Action<object>>("OnOpen", out luaOnOpen);
            scriptEnv.Get<string, Action<float, float>>("OnUpdate", out luaOnUpdate);
            scriptEnv.Get<string, Action<object>>("OnClose", out luaOnClose);
            scriptEnv.Get<string, Action>("OnPause", out luaOnPause);
            scriptEnv.Get<string, Action>("OnCover", out luaOnCover);
            scriptEnv.Get<string, Action<int, int>>("OnDepthChanged", out luaOnDepthChanged);
            scriptEnv.Get<string, Action>("OnRefocus", out luaOnRefocus);
            scriptEnv.Get<string, Action>("OnResume", out luaOnResume);
            scriptEnv.Get<string, Action>("OnReveal", out luaOnReveal);
            scriptEnv.Get<string, Action>("OnEscape", out luaOnEscape);
            scriptEnv.Get<string, Action<string, object>>("OnEvent", out luaOnEvent);
            scriptEnv.Get<string, Action<object, object, object>>("OnAttachEntity", out luaOnAttachEntity);
            scriptEnv.Get<string, Action>("LateUpdate", out luaLateUpdate);
            scriptEnv.Get<string, Action>("FixedUpdate", out luaFixedUpdate);
            scriptEnv.Get<string, Action<object, object, object>>("OnAttachLoadingModel", out luaOnAttachLoadingModel);


            // The form's GameObject is named after the asset file without its extension, for
            // example UI/Bag.prefab becomes Bag. GetPackageName and the fired events use this
            // name.
            string AssetName = Path.GetFileNameWithoutExtension(UIForm.UIFormAssetName);
            gameObject.name = AssetName;

            TextAsset asset = m_Assets.GetAsset(typeof(TextAsset), AssetName) as TextAsset;

            // OnInitVariable runs before OnInit, and both receive luaData.userData.
            if (luaOnInitVariable != null)
            {
                luaOnInitVariable(luaData.userData);
            }

            if (luaOnInit != null)
            {
                luaOnInit(luaData.userData);
            }
        }

        public void SetAutoInjectionVariable(bool isAuto)
        {
            IsAutoVariable = isAuto;
        }

        public void InjectionVariable(UIInjection[] uIInjection)
        {
            m_UIComponentInjections = uIInjection;
        }

        /// <summary>
        /// Walks the whole object tree. A name starting with "mx_" becomes a Lua variable under the
        /// full name, and a later duplicate name overwrites an earlier one. A graph whose name
        /// starts with "ef_" gets the rest of the name as an effect: "ef_fire" loads
        /// GetEffectPath("fire") in group Effect. Children are scanned whatever their parent's
        /// name.
        /// </summary>
        private void ScanAutoInjectionVariable(GObject go)
        {
            // Names shorter than three characters cannot carry a prefix, and this check keeps
            // Substring(0, 3) in range.
            if (go.name.Length > 2)
            {
                string prefix = go.name.Substring(0, 3);
                if (prefix.CompareTo("mx_") == 0)
                {
                    scriptEnv.Set<string, GObject>(go.name, go);
                }
                else if (prefix.CompareTo("ef_") == 0)
                {
                    string AssetName = go.name.Substring(3, go.name.Length - 3);
                    GGraph graph = go.asGraph;
                    if (graph != null)
                    {
                        AttachEntity(graph, AssetUtility.GetEffectPath(AssetName), "Effect", null);
                    }
                }
            }


            if (go.asCom != null)
            {
                GObject[] children = go.asCom.GetChildren();

                for (int index = 0; index < children.Length; index++)
                {
                    ScanAutoInjectionVariable(children[index]);
                }
            }
        }

        /// <summary>
        /// Each window is created once per name and cached. Later calls show it again (a close hid
        /// it), re-parent it and fire the event again.
        /// </summary>
        public GObject GetOrCreateWindow(string windowName, GComponent parent = null, bool IsClearParentChilds = false)
        {
            GObject go = null;
            if (m_WindowMap.ContainsKey(windowName))
            {
                go = m_WindowMap[windowName];
                go.visible = true;
            }
            else
            {
                // First creation: the window is built from the package and cached before any
                // injection runs.
                go = m_Assets.Package.CreateObject(windowName);
                go.asCom.fairyBatching = true;
                m_WindowMap.Add(windowName, go);

                if (windowName.CompareTo("Main") == 0)
                {
                    m_CloseBttun = go.asCom.GetChild("_CloseUIButton");
                    if (m_CloseBttun != null)
                    {
                        // onClick.Set replaces any existing click handlers on the button with
                        // OnClickClose.
                        m_CloseBttun.asButton.onClick.Set(OnClickClose);
                    }
                }

                // Auto-scanning runs before the explicit injections, so an explicit variable with
                // the same name overwrites the scanned one.
                if (IsAutoVariable)
                {
                    ScanAutoInjectionVariable(go);
                }

                // Only the first entry whose ComponentName equals the window name is applied, and
                // the window itself is bound under that entry's WindowName.
                for (int i = 0; i < m_UIComponentInjections.Length; i++)
                {
                    if (m_UIComponentInjections[i].ComponentName.CompareTo(windowName) == 0)
                    {
                        scriptEnv.Set<string, GObject>(m_UIComponentInjections[i].WindowName, go);
                        Injection[] injections = m_UIComponentInjections[i].injections;
                        for (int index = 0; index < injections.Length; index++)
                        {
                            string VariableName = injections[index].VariableName;
                            string ComponentName = injections[index].ComponentName;
                            // ComponentName is a dotted path walked child by child: "top.btnOk"
                            // resolves GetChild("top") and then GetChild("btnOk") on it. Every
                            // segment except the last must be a component.
                            string[] Comlist = ComponentName.Split('.');
                            GObject com = go;
                            for (int nIndex = 0; nIndex < Comlist.Length; nIndex++)
                            {
                                com = com.asCom.GetChild(Comlist[nIndex]);

                                if (com == null)
                                {
                                    Debug.LogError("ComponentName: " + ComponentName + "   " + Comlist[nIndex]);
                                    break;
                                }
                            }

                            // A missing segment was already logged, so that variable is skipped
                            // and the other injections still apply.
                            if (com == null)
                                continue;

                            scriptEnv.Set<string, GObject>(VariableName, com);
                        }
                        break;
                    }
                }

            }
            if (go == null)
            {
                return null;
            }

            // Without a parent the window goes under GRoot.inst.
            if (parent == null)
            {
                parent = GRoot.inst;
            }

            // This removes every child of the parent, including other windows already placed
            // there.
            if (IsClearParentChilds)
            {
                parent.RemoveChildren();
            }
            // Runs on every call, so a cached window is re-parented each time it is requested.
            parent.AddChild(go);

            if (windowName.CompareTo("Main") == 0)
            {
                go.MakeFullScreen();
            }

            // The event is fired on every call, whether the window was created or reused.
            ClientApp.Event.Fire(this, ReferencePool.Acquire<GetOrCreateWindowEventArgs>().Fill(gameObject.name, windowName, go, UIForm.SerialId, UIForm.UIGroup.Name, luaData));

            return go;
        }

        public string GetPackageName()
        {
            return gameObject.name;
        }

        /// <summary>
        /// Closes this form and reopens the form recorded in LastLuaData with its own group and
        /// data. Returns the OpenUI result, or -1 when there is no earlier form.
        /// </summary>
        public int BackUI()
        {
            Close();
            if (luaData.LastLuaData != null)
            {
                Debug.Log("luaData.LastLuaData.UIFormAssetName: " + luaData.LastLuaData.UIFormAssetName + " luaData.LastLuaData.GroupName " + luaData.LastLuaData.GroupName);
                return ClientApp.UI.OpenUI(Path.GetFileNameWithoutExtension(luaData.LastLuaData.UIFormAssetName), luaData.LastLuaData.GroupName, luaData.LastLuaData);
            }

            return -1;
        }

        public int ChangeUI(string assetName, string groupName, UILuaData luaData)
        {
            Close();

            // The parameter hides the field, hence this.luaData. Linking the current data lets
            // BackUI on the new form return here.
            luaData.LastLuaData = this.luaData;

            return ClientApp.UI.OpenUI(assetName, groupName, luaData);
        }

        private void OnClickClose()
        {
            Close();
        }

        public void Close()
        {
            ClientApp.UI.SafeCloseUIForm(UIForm.SerialId);
        }

        /// <summary>
        /// Unlike Close(), this overload passes userData through to the form's close handling.
        /// </summary>
        public void Close(object userData)
        {
            ClientApp.UI.CloseUIForm(UIForm.SerialId, userData);
        }

        public void FireEvent(string eventName, object args)
        {
            OnEvent(eventName, args);
        }

        private void OnEvent(string eventName, object args)
        {
            if (luaOnEvent != null)
            {
                luaOnEvent(eventName, args);
            }
        }

        /// <summary>
        /// luaData is read again on every open because a reused form can be opened with different
        /// userData.
        /// </summary>
        protected override void OnOpen(object userData)
        {
            luaData = userData as UILuaData;
            if (luaData != null)
            {
                luaData.GroupName = UIForm.UIGroup.Name;
                luaData.UIFormAssetName = UIForm.UIFormAssetName;
            }

            isCloseOnEsc = true;

            base.OnOpen(userData);

            if(luaData == null)
            {
                return;
            }
            
            // The entity event is subscribed only when Lua data is present, while OnClose always
            // unsubscribes.
            ClientApp.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);

            if (luaOnOpen != null)
            {
                luaOnOpen(luaData.userData);
            }

            UIExtension.AddUIToList(UIForm.SerialId, UIForm.UIGroup.Name);
        }

        /// <summary>
        /// Cleanup runs in this order: unsubscribe first, so no entity arrives during teardown;
        /// detach and hide attached and pending entities; remove window listeners and hide the
        /// windows, keeping them for reuse; stop videos and delete timers; then run Lua OnClose,
        /// fire the close event and drop the form from the UI list.
        /// </summary>
        protected override void OnClose(object userData)
        {
            base.OnClose(userData);
            ClientApp.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            
            //移除所有ENTITY
            foreach (var pair in PoolEntity)
            {
                // The wrapper is detached from the entity object before the entity is hidden.
                GoWrapper wrapper = pair.Key.displayObject as GoWrapper;
                if (wrapper != null && wrapper.wrapTarget != null)
                {
                    wrapper.wrapTarget = null;
                }

                ClientApp.Entity.SafeHideEntity(pair.Value);
            }
            PoolEntity.Clear();

            for (int index = 0; index < WaitEntitysID.Count; index++)
            {
                ClientApp.Entity.SafeHideEntity(WaitEntitysID[index]);
            }

            WaitEntitysID.Clear();

            //移除所有UI上的Listener和UI
            foreach (var pair in m_WindowMap)
            {
                GObject go = pair.Value;
                // The null check uses Unity's overloaded comparison, so windows whose GameObject
                // was already destroyed are skipped.
                if (go.displayObject.gameObject != null)
                {
                    go.RemoveEventListeners();
                    go.visible = false;
                }
            }

            // The dictionary is copied first because StopVideo removes entries while the loop
            // runs.
            foreach (var pair in PoolVideos.ToList())
            {
                StopVideo(pair.Key);
            }
            PoolVideos.Clear();


            for (int index = 0; index < timerList.Count; index++)
            {
                ClientApp.Timer.DeleteUnscaled(timerList[index]);
            }
            timerList.Clear();

            if (luaOnClose != null)
            {
                luaOnClose(userData);
            }

            ClientApp.Event.Fire(this, ReferencePool.Acquire<CloseUIFormEventArgs>().Fill(gameObject.name, UIForm.SerialId, UIForm.UIGroup.Name, luaData));

            UIExtension.DelUIFromList(UIForm.SerialId);
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (luaOnPause != null)
            {
                luaOnPause();
            }
        }

        protected override void OnCover()
        {
            base.OnCover();
            if (luaOnCover != null)
            {
                luaOnCover();
            }
        }

        /// <summary>
        /// The Main window's sorting order becomes group depth plus depth within the group: 100 and
        /// 3 give 103.
        /// </summary>
        protected override void OnDepthChanged(int uiGroupDepth, int depthInUIGroup)
        {
            base.OnDepthChanged(uiGroupDepth, depthInUIGroup);

            if (m_WindowMap.ContainsKey("Main"))
            {
                m_WindowMap["Main"].sortingOrder = uiGroupDepth + depthInUIGroup;
            }

            if (luaOnDepthChanged != null)
            {
                luaOnDepthChanged(uiGroupDepth, depthInUIGroup);
            }
        }

        protected override void OnRefocus(object userData)
        {
            base.OnRefocus(userData);
            if (luaOnRefocus != null)
            {
                luaOnRefocus();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (luaOnResume != null)
            {
                luaOnResume();
            }
        }

        protected override void OnReveal()
        {
            base.OnReveal();
            if (luaOnReveal != null)
            {
                luaOnReveal();
            }
        }

        /// <summary>
        /// The Lua OnEscape runs first, so it can clear isCloseOnEsc and keep the form open.
        /// </summary>
        public void OnEscape()
        {
            if (luaOnEscape != null)
            {
                luaOnEscape();
            }

            if (isCloseOnEsc)
                Close();
        }

        /// <summary>
        /// LateUpdate and FixedUpdate are Unity messages called on this component directly, not by
        /// the UI framework's lifecycle.
        /// </summary>
        private void LateUpdate()
        {
            if (luaLateUpdate != null)
            {
                luaLateUpdate();
            }
        }

        private void FixedUpdate()
        {
            if (luaFixedUpdate != null)
            {
                luaFixedUpdate();
            }
        }

        /// <summary>
        /// The Lua OnUpdate receives both the elapsed time and the real elapsed time.
        /// </summary>
        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);

            if (luaOnUpdate != null)
            {
                luaOnUpdate(elapseSeconds, realElapseSeconds);
            }

        }

        /// <summary>
        /// 销毁时
        /// </summary>
        private void Clear()
        {

            foreach (var pair in m_WindowMap)
            {
                GObject go = pair.Value;
                if (go.displayObject.gameObject != null)
                {
                    go.RemoveFromParent();
                    go.Dispose();
                }
            }

            foreach (var pair in PoolVideos.ToList())
            {
                StopVideo(pair.Key);
            }
            PoolVideos.Clear();

            m_WindowMap.Clear();

            if (scriptEnv != null)
                scriptEnv.Dispose();

            luaOnInitVariable = null;
            scriptEnv = null;
            luaOnInit = null;
            luaOnOpen = null;
            luaOnUpdate = null;
            luaOnClose = null;
            luaOnPause = null;
            luaOnCover = null;
            luaOnDepthChanged = null;
            luaOnRefocus = null;
            luaOnResume = null;
            luaOnReveal = null;
            luaOnEscape = null;
            luaOnEvent = null;
            luaLateUpdate = null;
            luaFixedUpdate = null;
            luaOnAttachEntity = null;
            luaOnAttachLoadingModel = null;
            m_Assets = null;
        }

        private void OnDestroy()
        {
            Clear();
        }

        private void OnApplicationQuit()
        {
            Clear();
        }
    }
}
