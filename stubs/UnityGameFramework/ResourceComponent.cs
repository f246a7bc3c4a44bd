// Stand-in for UnityGameFramework.Runtime's ResourceComponent: asset loading from the asset root or the read-only path (replacement for UnityGameFramework).
using System.Collections.Generic;
using System.IO;
using GameFramework;
using GameFramework.Resource;
using UnityEngine;
using UnityEngine.StandIn;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Asset names are project paths (Assets/...). Editor resource mode reads them under Engine.AssetRoot,
    /// otherwise under ReadWritePath (if there) then ReadOnlyPath. Loads complete on the next framework update.
    /// </summary>
    public partial class ResourceComponent : GameFrameworkComponent
    {
        private sealed class LoadRequest
        {
            public string AssetName;
            public LoadAssetCallbacks Callbacks;
            public object UserData;
            public float StartTime;
        }

        private sealed class LoadedAsset
        {
            public string AssetName;
            public object Asset;
            public int ReferenceCount;
        }

        private readonly List<LoadRequest> m_LoadRequests = new List<LoadRequest>();
        private readonly Dictionary<string, LoadedAsset> m_LoadedAssets = new Dictionary<string, LoadedAsset>();
        private readonly List<InitResourcesCompleteCallback> m_InitCallbacks = new List<InitResourcesCompleteCallback>();
        private string m_ReadOnlyPath;
        private string m_ReadWritePath;

        public ResourceMode ResourceMode { get; set; } = ResourceMode.Package;

        /// <summary>
        /// Folder holding the packaged assets (default: the engine's asset root).
        /// </summary>
        public string ReadOnlyPath
        {
            // Defaults to Engine.AssetRoot, while UnityGameFramework uses
            // Application.streamingAssetsPath as the read-only path.
            get { return m_ReadOnlyPath ?? Engine.AssetRoot; }
            set { m_ReadOnlyPath = value; }
        }

        /// <summary>
        /// Folder holding updated assets (default: persistent data path).
        /// </summary>
        public string ReadWritePath
        {
            get { return m_ReadWritePath ?? Application.persistentDataPath; }
            set { m_ReadWritePath = value; }
        }

        protected override void Awake()
        {
            base.Awake();
            ComponentModule<ResourceComponent>.Register(50, OnFrameworkUpdate, OnFrameworkShutdown);
        }

        /// <summary>
        /// Package mode: prepares the read-only resources; the callback runs on the next framework update.
        /// </summary>
        public void InitResources(InitResourcesCompleteCallback initResourcesCompleteCallback)
        {
            if (initResourcesCompleteCallback == null)
            {
                throw new GameFrameworkException("Init resources complete callback is invalid.");
            }
            // Only queues the callback and reads no resource list, while UnityGameFramework's
            // InitResources first parses the packaged version list from the read-only path.
            m_InitCallbacks.Add(initResourcesCompleteCallback);
        }

        public void LoadAsset(string assetName, LoadAssetCallbacks loadAssetCallbacks)
        {
            LoadAsset(assetName, loadAssetCallbacks, null);
        }

        public void LoadAsset(string assetName, LoadAssetCallbacks loadAssetCallbacks, object userData)
        {
            if (string.IsNullOrEmpty(assetName))
            {
                throw new GameFrameworkException("Asset name is invalid.");
            }
            if (loadAssetCallbacks == null)
            {
                throw new GameFrameworkException("Load asset callbacks is invalid.");
            }
            m_LoadRequests.Add(new LoadRequest { AssetName = assetName, Callbacks = loadAssetCallbacks, UserData = userData, StartTime = Time.realtimeSinceStartup });
        }

        /// <summary>
        /// Releases one reference of a loaded asset; the last release forgets it.
        /// </summary>
        public void UnloadAsset(object asset)
        {
            if (asset == null)
            {
                throw new GameFrameworkException("Asset is invalid.");
            }
            foreach (LoadedAsset loaded in m_LoadedAssets.Values)
            {
                if (ReferenceEquals(loaded.Asset, asset))
                {
                    if (--loaded.ReferenceCount <= 0)
                    {
                        m_LoadedAssets.Remove(loaded.AssetName);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// The file an asset name is read from in the current mode.
        /// </summary>
        private string GetAssetFullPath(string assetName)
        {
            BaseComponent baseComponent = GameEntry.GetComponent<BaseComponent>();
            if (baseComponent == null || baseComponent.EditorResourceMode)
            {
                return Path.Combine(Engine.AssetRoot ?? string.Empty, assetName);
            }
            if (ResourceMode == ResourceMode.Updatable)
            {
                string updated = Path.Combine(ReadWritePath ?? string.Empty, assetName);
                if (File.Exists(updated))
                {
                    return updated;
                }
            }
            return Path.Combine(ReadOnlyPath ?? string.Empty, assetName);
        }

        /// <summary>
        /// Loads now (no callbacks): the asset or null. Used by the components that need it at once.
        /// </summary>
        internal object LoadAssetNow(string assetName)
        {
            LoadedAsset loaded;
            if (m_LoadedAssets.TryGetValue(assetName, out loaded))
            {
                loaded.ReferenceCount++;
                return loaded.Asset;
            }
            string fullPath = GetAssetFullPath(assetName);
            if (!File.Exists(fullPath))
            {
                return null;
            }
            // Reads the asset straight from a file named by the asset name, while
            // UnityGameFramework loads assets out of asset bundles listed in its version lists.
            object asset = AssetFile.Load(fullPath);
            if (asset == null)
            {
                return null;
            }
            m_LoadedAssets[assetName] = new LoadedAsset { AssetName = assetName, Asset = asset, ReferenceCount = 1 };
            return asset;
        }

        private void OnFrameworkUpdate(float elapseSeconds, float realElapseSeconds)
        {
            if (m_InitCallbacks.Count > 0)
            {
                InitResourcesCompleteCallback[] callbacks = m_InitCallbacks.ToArray();
                m_InitCallbacks.Clear();
                foreach (InitResourcesCompleteCallback callback in callbacks)
                {
                    callback();
                }
            }
            if (m_LoadRequests.Count == 0)
            {
                return;
            }
            LoadRequest[] requests = m_LoadRequests.ToArray();
            m_LoadRequests.Clear();
            foreach (LoadRequest request in requests)
            {
                object asset = LoadAssetNow(request.AssetName);
                float duration = Time.realtimeSinceStartup - request.StartTime;
                if (asset != null)
                {
                    request.Callbacks.LoadAssetSuccessCallback(request.AssetName, asset, duration, request.UserData);
                    continue;
                }
                string errorMessage = "Can not load asset '" + request.AssetName + "' from '" + GetAssetFullPath(request.AssetName) + "'.";
                if (request.Callbacks.LoadAssetFailureCallback != null)
                {
                    // Every failure is reported as NotExist here, including a file that exists but
                    // AssetFile.Load returns null for, while UnityGameFramework reports other
                    // statuses such as AssetError for such cases.
                    request.Callbacks.LoadAssetFailureCallback(request.AssetName, LoadResourceStatus.NotExist, errorMessage, request.UserData);
                }
                else
                {
                    Debug.LogError(errorMessage);
                }
            }
        }

        private void OnFrameworkShutdown()
        {
            m_LoadRequests.Clear();
            m_InitCallbacks.Clear();
            m_LoadedAssets.Clear();
        }
    }

    /// <summary>
    /// Resource helper reachable from Lua: reads file bytes, unloads scenes, releases assets.
    /// </summary>
    public class DefaultResourceHelper
    {
        public void LoadBytes(string fileUri, LoadBytesCallback loadBytesCallback)
        {
            string path = fileUri;
            if (path != null && path.StartsWith("file://"))
            {
                path = new System.Uri(path).LocalPath;
            }
            byte[] bytes = null;
            string errorMessage = null;
            try
            {
                // Reads synchronously, so the callback runs before LoadBytes returns, while
                // UnityGameFramework's helper reads through UnityWebRequest and calls back on a
                // later frame.
                bytes = File.ReadAllBytes(path);
            }
            catch (System.Exception exception)
            {
                errorMessage = exception.Message;
            }
            if (loadBytesCallback != null)
            {
                loadBytesCallback(fileUri, bytes, errorMessage);
            }
        }

        public void UnloadScene(string sceneAssetName, UnloadSceneCallbacks unloadSceneCallbacks, object userData)
        {
            bool unloaded = SceneComponent.UnloadEngineScene(sceneAssetName);
            if (unloadSceneCallbacks == null)
            {
                return;
            }
            if (unloaded)
            {
                unloadSceneCallbacks.UnloadSceneSuccessCallback(sceneAssetName, userData);
            }
            else if (unloadSceneCallbacks.UnloadSceneFailureCallback != null)
            {
                unloadSceneCallbacks.UnloadSceneFailureCallback(sceneAssetName, userData);
            }
        }

        public void Release(object objectToRelease)
        {
            ResourceComponent resourceComponent = GameEntry.GetComponent<ResourceComponent>();
            if (resourceComponent != null && objectToRelease != null)
            {
                resourceComponent.UnloadAsset(objectToRelease);
            }
        }
    }
}
